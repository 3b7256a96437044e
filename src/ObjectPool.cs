/*
 * Keeps a pool of inactive prefab copies and tracks them in three linked lists: objects holds
 * every copy, free the inactive ones and used the spawned ones. Spawn takes the first free copy,
 * or makes an extra one when none is free, then activates it and sends ManagedCreate with the
 * pool. Recycle moves a copy back and deactivates it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
    public GameObject prefab;

    public int howMany = 100;

    public bool createOnStart;

    public LinkedList<GameObject> objects = new LinkedList<GameObject>();
    public LinkedList<GameObject> free = new LinkedList<GameObject>();
    public LinkedList<GameObject> used = new LinkedList<GameObject>();

    public virtual void Start()
    {
        if (createOnStart)
        {
            for (int i = 0; i < howMany; i++)
            {
                _Instantiate();
            }
        }
    }

    /// <summary>
    /// Tops the pool up by one copy per frame until objects reaches howMany, which spreads the
    /// creation cost over frames.
    /// </summary>
    public virtual void Update()
    {
        if (objects.Count < howMany)
        {
            _Instantiate();
        }
    }

    private GameObject _Instantiate()
    {
        GameObject go = Instantiate(prefab) as GameObject;
        go.transform.parent = transform;
        go.SetActive(false);
        objects.AddLast(go);
        free.AddLast(go);
        return go;
    }

    public virtual GameObject Spawn()
    {
        GameObject go;
        if (free.Count > 0)
        {
            go = free.First.Value;
        }
        else
        {
            // The new copy goes to the end of an empty free list, so the RemoveFirst below takes
            // it off again.
            go = _Instantiate();
        }
        used.AddLast(go);
        free.RemoveFirst();
        go.gameObject.SetActive(true);
        // Passing the pool lets the spawned object keep a reference so it can later hand itself to
        // Recycle.
        go.SendMessage("ManagedCreate", this, SendMessageOptions.DontRequireReceiver);
        return go;
    }

    public virtual GameObject Spawn(Vector3 pos)
    {
        GameObject go = Spawn();
        go.transform.position = pos;
        return go;
    }

    public virtual GameObject Spawn(Vector3 pos, Quaternion rot)
    {
        GameObject go = Spawn();
        go.transform.position = pos;
        go.transform.rotation = rot;
        return go;
    }

    public void Recycle(GameObject go)
    {
        used.Remove(go);
        free.AddLast(go);
        go.SetActive(false);
    }

    public void RecycleAll()
    {
        // Each Recycle call removes the head of used, so the loop ends once the list is empty.
        while (used.Count > 0)
        {
            Recycle(used.First.Value);
        }
    }
}
