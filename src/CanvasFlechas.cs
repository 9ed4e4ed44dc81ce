/*
 * Animates a RUN prompt while enabled: arrow objects light up one at a time in a loop, and the
 * text object's Y scale pulses between minSize and maxSize. OnEnable restarts the cycle at the
 * first arrow and sets the label from the language setting, and OnDisable leaves only the first
 * arrow showing.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class CanvasFlechas : MonoBehaviour
{
    public List<GameObject> Arrows;
    public bool anim;
    public int currentArrow;
    public float timeNextArrow;
    float elapsedArrowTime;
    public GameObject text;

    public bool increase;
    public float maxSize;
    public float minSize;
    public float ammountIncrease;
    public float ySize;

    public TMP_Text textRun;

    public AudioSource runSound;
    private void OnEnable()
    {
        // Arrows needs at least one entry, because the first one is switched on here and in
        // OnDisable.
        currentArrow = 0;
        elapsedArrowTime = 0;
        anim = true;
        Arrows[0].SetActive(true);

        // Language values other than english or spanish leave the label text unchanged.
        if (SettingsGamemanagger.Instance.lenguage == "english")
        {
            textRun.text = "RUN!";
        }

        if (SettingsGamemanagger.Instance.lenguage == "spanish")
        {
            textRun.text = "CORRE!";
        }
    }

    void Update()
    {

        // ySize is sampled before this frame's scale change, so the direction flips below act on
        // the previous frame's scale.
        ySize = text.transform.localScale.y;

        if(anim)
        {
            elapsedArrowTime += Time.deltaTime;


            if (elapsedArrowTime >= timeNextArrow)
            {
                // The modulo keeps leftover time: with timeNextArrow 0.2 and 0.25 elapsed, the
                // next step counts from 0.05 instead of 0.
                elapsedArrowTime = elapsedArrowTime % timeNextArrow;

                if (currentArrow < Arrows.Count - 1)
                {
                    currentArrow++;

                    foreach(GameObject item in Arrows)
                    {
                        item.SetActive(false);
                    }

                    Arrows[currentArrow].SetActive(true);
                }
                else
                {
                    // After the last arrow the next step wraps to the first.
                    currentArrow = 0;
                    foreach (GameObject item in Arrows)
                    {
                        item.SetActive(false);
                    }
                    Arrows[currentArrow].SetActive(true);
                }
            }
            


            // The scale changes by ammountIncrease units per second and can pass a bound by up to
            // one frame's step before ySize flips the direction.
            if(increase == false && text.transform.localScale.y > minSize)
            {
                text.transform.localScale -= new Vector3(0, ammountIncrease * Time.deltaTime, 0);

            }
            if(increase == true && text.transform.localScale.y < maxSize)
            {
                text.transform.localScale += new Vector3(0, ammountIncrease * Time.deltaTime, 0);
            }

            if(ySize >= maxSize)
            {
                increase = false;
                print("SCALE false");
            }

            if(ySize <= minSize)
            {
                increase = true;
                print("SCALE TRUE");
            }
        }
        

    }

    void OnDisable()
    {
        foreach (GameObject item in Arrows)
        {
            item.SetActive(false);
        }
        Arrows[0].SetActive(true);
    }
}
