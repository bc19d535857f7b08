using UnityEngine;

/// <summary>
/// A vertex of a body part's Graph. It stands on an object of the map, so it follows the map
/// wherever the map is moved. Routes are lists of vertices compared by reference: a route whose
/// last vertex is the same object as its first is a cycle.
/// </summary>
public class Vertex
{
    private Transform m_transform;

    public Vertex(Transform transform)
    {
        m_transform = transform;
    }

    /// <summary>
    /// The object the vertex stands on; a pathogen walks to its position.
    /// </summary>
    public Transform GetTransform()
    {
        return m_transform;
    }

    public Vector3 GetWorldPos()
    {
        return m_transform.position;
    }
}
