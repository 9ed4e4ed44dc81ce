/*
 * Counts destroyed mines and briefly shows the tally, unlocking an extra life item once 52 are
 * reached.
 */
using TMPro;
using UnityEngine;

public class MinesCounter : MonoBehaviour
{
    public int minesDestroyed;
    public TMP_Text minesCounterText;
    public GameObject extraLifeItem;


    /// <summary>
    /// Only counts; TextOnScreen must be called separately to refresh and show the tally.
    /// </summary>
    public void MinesCurrentCounter()
    {
        minesDestroyed += 1;
    }

    public void TextOnScreen()
    {
        // Pads to two digits: 7 shows as 07/52, and 12 shows as 12/52.
        if(minesDestroyed < 10)
        {
            minesCounterText.text = "0" + minesDestroyed.ToString() + "/52";
        }
        if (minesDestroyed >= 10)
        {
            minesCounterText.text = minesDestroyed.ToString() + "/52";
        }

        if(minesDestroyed >= 52)
        {
            extraLifeItem.SetActive(true);
        }

        minesCounterText.gameObject.SetActive(true);
        Invoke("TextOff", 2f);
    }

    void TextOff()
    {
        minesCounterText.gameObject.SetActive(false);
    }
}
