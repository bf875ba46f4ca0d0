/*
 * Keeps inactive GameObjects in per-name stacks under one "PoolContainer" object so they can be
 * reused instead of destroyed and re-created. Pop hands out a stacked object or instantiates a new
 * one named after its tag, and Push, reached through Destroy, PoolMarkedObjects or Push(ref),
 * files an object under its current name, reparents it and deactivates it. The name is the only
 * key, so Pop's tag and the later Push must match. SwitchToStartScene blocks further pushing and
 * drops every stack and the container, and ApplicationQuit stops pooling for good.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class Pool
{
    private static List<Stack<GameObject>> poolListGameObjects = new List<Stack<GameObject>>();
    private static List<string> tagListGameObjects = new List<string>();
    private static GameObject poolContainer = null;
    private static List<Stack<GameObject>> poolListComponents = new List<Stack<GameObject>>();
    private static List<string> tagListComponents = new List<string>();
    private static bool isQuitting = false;
    private static bool isBlocked = false;

    public static bool IsBlocked
    {
        get { return isBlocked; }
        set { isBlocked = value; }
    }

    /// <summary>
    /// Every object under originObject that carries a PoolObjectMarker, itself and inactive
    /// children included, is pushed and so reparented to the pool container.
    /// </summary>
    public static void PoolMarkedObjects(GameObject originObject)
    {
        if (isQuitting)
        {
            return;
        }

        // store all marked objects in inactive stacks
        foreach (PoolObjectMarker marker in new List<PoolObjectMarker>(originObject.GetComponentsInChildren<PoolObjectMarker>(true)))
        {
            Push(marker.gameObject);
        }
    }

    public static void Destroy(GameObject destroyObject)
    {
        // overrides UnityEngines destroy Method to store GameObjects in pools, if marked
        if (destroyObject != null)
        {
            if (isQuitting)
            {
                Object.Destroy(destroyObject);
            }

            // Marked children are moved out to the pool container first, so destroying an unmarked
            // root below leaves them alive; a marked root is pooled instead of destroyed.
            PoolMarkedObjects(destroyObject);

            if (destroyObject.GetComponent<PoolObjectMarker>() == null)
            {
                Object.Destroy(destroyObject);
            }
        }
    }

    public static void Push(ref GameObject gameObject)
    {
        Push(gameObject);
        // Clears the caller's variable so it no longer points at an object that now lives in the
        // pool.
        gameObject = null;
    }

    static void Push(GameObject gameObject)
    {
        if (isQuitting || isBlocked)
        {
            return;
        }

        if (poolContainer == null)
        {
            poolContainer = new GameObject("PoolContainer");
        }

        // The object's name is the pool key; Pop renames new instances to their tag so that they
        // come back to the same stack.
        string tag = gameObject.name;
        Stack<GameObject> pool;
        int poolIndex = tagListGameObjects.IndexOf(tag);

        if (poolIndex >= 0)
        {
            pool = poolListGameObjects[poolIndex];
        }
        else
        {
            tagListGameObjects.Add(tag);
            poolListGameObjects.Add(pool = new Stack<GameObject>());
        }

        pool.Push(gameObject);
        gameObject.transform.SetParent(poolContainer.transform);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Example: Pop(prefab named "Coin", parent) with an empty "Coin" stack instantiates a copy,
    /// renames it "Coin" instead of Unity's "(Clone)" name and marks it, so a later Destroy pushes
    /// it onto the "Coin" stack and the next Pop reuses it.
    /// </summary>
    public static GameObject Pop(GameObject prefab, Transform parent, string tag = "")
    {
        tag = tag == "" ? prefab.name : tag;

        GameObject go;
        int poolIndex = tagListGameObjects.IndexOf(tag);
        
        if (poolIndex >= 0 && poolListGameObjects[poolIndex].Count > 0)
        {
            // object exists in pools, so reactivate it
            go = poolListGameObjects[poolIndex].Pop();
        }
        else
        {
            // create object if it doesn't exist in pools
            go = Object.Instantiate(prefab, parent, false);
            // add new instance name to list
            go.AddComponent<PoolObjectMarker>().Tag = tag;
            go.name = tag;
        }

        go.transform.SetParent(parent);

        return go;
    }

    public static T Pop<T>(Transform parent = null, string tag = "") where T : Component
    {
        // Without a tag the type's full name is the key, and pooled and new objects share the
        // stacks used by the GameObject overload.
        tag = tag == "" ? typeof(T).ToString() : tag;

        GameObject go;
        int poolIndex = tagListGameObjects.IndexOf(tag);

        if (poolIndex >= 0 && poolListGameObjects[poolIndex].Count > 0)
        {
            // object exists in pools, so reactivate it
            go = poolListGameObjects[poolIndex].Pop();
        }
        else
        {
            // create object if it doesn't exist in pools
            go = new GameObject(tag);
            go.AddComponent<T>();
            go.name = tag;
        }

        go.transform.SetParent(parent);

        return go.GetComponent<T>();
    }

    private static void Reset()
    {
        poolListGameObjects.Clear();
        tagListGameObjects.Clear();
        poolListComponents.Clear();
        tagListComponents.Clear();
        // Destroying the container also destroys every pooled object it holds.
        Object.Destroy(poolContainer);
        poolContainer = null;
    }

    public static void SwitchToStartScene()
    {
        // Stays set after Reset; only the IsBlocked setter clears it, and until then Push does
        // nothing.
        isBlocked = true;
        Reset();
    }

    public static void ApplicationQuit()
    {
        isQuitting = true;
    }
}





/**
* "Poolable" MonoBehaviour.
*/
public class PoolObjectMarker : MonoBehaviour
{
    public string Tag
    {
        get;
        set;
    }

    /// <summary>
    /// Logs whenever a marked object really is destroyed instead of returning to a pool.
    /// </summary>
    private void OnDestroy()
    {
        LOG.PrintSingle("Destroying " + this.name + " (pooling ignored)", LOG.COLOR.red, "#LOG ");
    }
}
