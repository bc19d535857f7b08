/*
 * Static helpers that create a named manager object with a component of type T, and destroy or
 * dispose a reference only when it is non-null.
 */
using UnityEngine;
using System;

public class ResourceLib
{
    //A function to create a manager if it is open
    public static bool CreateManager<T>(
        ref GameObject managerObj,
        string name) where T : Component
    {
        //If the object already exists
        if (managerObj != null)
            return false;
        
        //Create the object
        managerObj = new GameObject(name);

        //Add a new manager component
        if (managerObj != null)
        {
            // If AddComponent yields null the method returns false, but the new GameObject stays
            // assigned to managerObj.
            Component manager = managerObj.AddComponent<T>();

            if (manager == null)
                return false;
        }

        //The code worked
        return true;
    }

    //A function that safely destroys an object
    public static void SafeDestroy(ref GameObject gameObj)
    {
        //If the object exists
        if (gameObj != null)
            //Destroy the object
            UnityEngine.Object.Destroy(gameObj);
    }

    //A function that safetly disposes a resource
    public static void SafeDispose<T>(ref T obj) where T : IDisposable
    {
        //If the resource is attached
        if (obj != null)
            //Dispose the resource
            obj.Dispose();
    }
}
