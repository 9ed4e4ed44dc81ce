using System.Collections.Generic;
using UnityEngine;

public class ObjectPooler : MonoBehaviour
{
    public static ObjectPooler SharedInstance;
    public List<GameObject> pooledObjects;                        //all the objects instantiate

    public List<ObjectPoolItem> itemsToPool;                      //Script ObjectPoolItem

    /// <summary>
    /// Set in Awake so other scripts that fetch objects in Start find the instance ready.
    /// </summary>
    void Awake()
    {
        SharedInstance = this;
    }
    void Start()
    {
        // Every pooled object starts inactive, because inactive means free to GetPooledObject.
        foreach (ObjectPoolItem item in itemsToPool)
        {
            //Amount to pool of every item to pool
            for (int i = 0; i < item.amountToPool; i++)
            {
                //Look in the object pooler the item and instantiate this, set active false.
                GameObject obj = Instantiate(item.objectToPool);
                obj.SetActive(false);
                obj.transform.parent = item.contenedor;
                //Add it to a list for access in any time
                pooledObjects.Add(obj);
            }

        }
    }

    //Get every object Item by a specified tag 
    public GameObject GetPooledObject(string tag)
    {
        //For all items to pool, if inactive and the item pooled exist
        for (int i = 0; i < pooledObjects.Count; i++)
        {
            if (!pooledObjects[i].activeInHierarchy && pooledObjects[i].tag == tag)
            {
                //return this item
                return pooledObjects[i];
            }
        }

        //if no return this item, debe existir, sino pasa al siguiente if. si existe mas de uno retorna el primero
        foreach (ObjectPoolItem item in itemsToPool)
        {
            //take item to pool tag in item to pool------------
            if (item.objectToPool.tag == tag)
            {
                //if expand is possible
                if (item.shouldExpand)
                {
                    //instantiate a new item, is not active and add to list
                    GameObject obj = Instantiate(item.objectToPool);
                    // The new object is returned inactive; the caller positions it and then
                    // activates it.
                    obj.SetActive(false);
                    pooledObjects.Add(obj);
                    obj.transform.parent = item.contenedor;
                    return obj;
                }
            }
        }
        return null;
    }

}
