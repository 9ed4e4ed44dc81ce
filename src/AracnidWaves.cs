/*
 * Runs a timed wave of 18 spider enemies and then reports how many were killed. Start launches
 * AracnidsAttack, which detaches all of them and activates them one by one after the delays in
 * aracnidTimes. After the last spawn it sets checkDeadAracnids, so Update begins dropping inactive
 * spiders from the list. When the list is empty, ShowResults activates the train boss, writes the
 * kill count and gives a life item for a full 18. It then flashes the counter before hiding this
 * object.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class AracnidWaves : MonoBehaviour
{
    public List<GameObject> aracnid;
    /// <summary>
    /// Needs at least 21 entries: 0 to 17 are the per-spider spawn delays and 18 to 20 are the
    /// pauses in the result display.
    /// </summary>
    public List<float> aracnidTimes;
    public float maxTime;

    /// <summary>
    /// ShowResults reads this as the kill total; nothing in this class increments it.
    /// </summary>
    public int deadAracnids;
    public GameObject aracnidCounterObj;
    public TMP_Text counterText;
    public bool checkDeadAracnids;
    public GameObject trainBoss;
    public GameObject lifeItem;

    void Start()
    {
        StartCoroutine("AracnidsAttack");
    }
    private void Update()
    {
        if(checkDeadAracnids)
        {
            for (int i = 0; i < aracnid.Count; i++)
            {
                // Any spider no longer active in the hierarchy counts as gone, whether it was
                // killed or deactivated some other way.
                if(aracnid[i].activeInHierarchy == false)
                {
                    aracnid.Remove(aracnid[i]);
                }
            }
            if(aracnid.Count < 1)
            {
                // Cleared before starting ShowResults so the results coroutine starts only once.
                checkDeadAracnids = false;
                StartCoroutine("ShowResults");            
            }
        }
    }

    IEnumerator AracnidsAttack()
    {
        foreach (GameObject arana in aracnid)
        {
            arana.transform.parent = null;
        }
        // Each delay counts from the previous activation, so the times add up. With delays 1, 2
        // and 3, the third spider appears 6 seconds after start.
        yield return new WaitForSeconds(aracnidTimes[0]);
        aracnid[0].SetActive(true);
        yield return new WaitForSeconds(aracnidTimes[1]);
        aracnid[1].SetActive(true);
        yield return new WaitForSeconds(aracnidTimes[2]);
        aracnid[2].SetActive(true);
        yield return new WaitForSeconds(aracnidTimes[3]);
        aracnid[3].SetActive(true);
        yield return new WaitForSeconds(aracnidTimes[4]);
        aracnid[4].SetActive(true);
        yield return new WaitForSeconds(aracnidTimes[5]);
        aracnid[5].SetActive(true);
        yield return new WaitForSeconds(aracnidTimes[6]);
        aracnid[6].SetActive(true);
        yield return new WaitForSeconds(aracnidTimes[7]);
        aracnid[7].SetActive(true);
        yield return new WaitForSeconds(aracnidTimes[8]);
        aracnid[8].SetActive(true);
        yield return new WaitForSeconds(aracnidTimes[9]);
        aracnid[9].SetActive(true);
        yield return new WaitForSeconds(aracnidTimes[10]);
        aracnid[10].SetActive(true);
        yield return new WaitForSeconds(aracnidTimes[11]);
        aracnid[11].SetActive(true);
        yield return new WaitForSeconds(aracnidTimes[12]);
        aracnid[12].SetActive(true);
        yield return new WaitForSeconds(aracnidTimes[13]);
        aracnid[13].SetActive(true);
        yield return new WaitForSeconds(aracnidTimes[14]);
        aracnid[14].SetActive(true);
        yield return new WaitForSeconds(aracnidTimes[15]);
        aracnid[15].SetActive(true);
        yield return new WaitForSeconds(aracnidTimes[16]);
        aracnid[16].SetActive(true);
        yield return new WaitForSeconds(aracnidTimes[17]);
        aracnid[17].SetActive(true);

        // Set only after the last spawn, so spiders still waiting inactive to appear are not
        // mistaken for dead ones.
        checkDeadAracnids = true;
    }

    IEnumerator ShowResults()
    {
        trainBoss.SetActive(true);

        // Pads single digits to two places: 7 kills shows "07/18" and 12 kills shows "12/18".
        if(deadAracnids < 10)
        { 
        counterText.text = "0" + deadAracnids.ToString() + "/18";
        }
        if (deadAracnids >= 10)
        {
            counterText.text = deadAracnids.ToString() + "/18";
        }
        if (deadAracnids == 18)
        {
            lifeItem.SetActive(true);
            print("PREMIOOO");
        }
        // The last three delays time the result display: a wait before showing the counter, how
        // long it stays up, and a wait before this object is hidden.
        yield return new WaitForSeconds(aracnidTimes[18]);
        aracnidCounterObj.SetActive(true);
        yield return new WaitForSeconds(aracnidTimes[19]);
        aracnidCounterObj.SetActive(false);
        yield return new WaitForSeconds(aracnidTimes[20]);
        this.gameObject.SetActive(false);
    }

}
