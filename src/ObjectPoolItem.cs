/*
 * Holds Inspector-editable settings for one kind of pooled object.
 */
using UnityEngine;

[System.Serializable]
public class ObjectPoolItem
{
    public GameObject objectToPool;
    public int amountToPool;
    public Transform contenedor;
    public bool shouldExpand = true;
}
