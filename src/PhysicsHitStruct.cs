/*
 * Holds one physics query result: hit Transform, point, direction, an optional point array, and a
 * type code (0 ray, 1 sphere, 2 box).
 */
using UnityEngine;

public struct PhysicsHitStruct
{
    public Transform hitTransform;
    public Vector3 hitPoint;
    public Vector3 directions;
    /// <summary>
    /// Only the array reference is stored, so later changes to the caller's array show here.
    /// </summary>
    public Vector3[] hitPoints;

    /*
     * type=0  射线碰撞结果
     * type=1 球类
     * type=2 方形
     * 
     */
    public int type;

    public PhysicsHitStruct(Transform hit,Vector3 hitPoint , Vector3 dir,Vector3[] hitPoints , int type)
    {
        this.hitTransform = hit;
        this.hitPoint = hitPoint;
        this.directions = dir;
        this.hitPoints = hitPoints;
        this.type = type;
    }
}
