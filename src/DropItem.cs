/*
 * Reveals a hidden item object the first time DroppingItem is called; the flag makes later calls
 * do nothing.
 */
using static MasterAudio;
using UnityEngine;

public class DropItem : MonoBehaviour
{

    public GameObject itemDrop;
    bool droppedItem;


    public void DroppingItem()
    {
        if (!droppedItem)
        {
            itemDrop.SetActive(true);
            droppedItem = true;
        }
        
    }

}
