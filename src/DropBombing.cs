/*
 * Pressing H activates a fixed list of bomb objects in a scripted, timed sequence. The one flag
 * allows this at most once, because this class only ever sets it and never clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DropBombing : MonoBehaviour
{
    public List<GameObject> bombs;
    public bool one;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.H) && !one)
        {
            // The coroutine is started by its name as a string, so renaming DropBombs would break
            // this without a compile error.
            StartCoroutine("DropBombs");
        }
    }

    /// <summary>
    /// Bombs mostly drop in groups of three, 0.75 s apart, with 4 s pauses between groups. The
    /// first bomb drops 2 s after the start. The list needs at least 22 entries (indices 0 to 21).
    /// </summary>
    public IEnumerator DropBombs()
    {
        // The flag is set before the first wait, so H presses during the sequence cannot start a
        // second copy.
        one = true;
        yield return new WaitForSeconds(2f);
        bombs[0].SetActive(true);
        yield return new WaitForSeconds(0.75f);
        bombs[1].SetActive(true);
        yield return new WaitForSeconds(0.75f);
        bombs[2].SetActive(true);
        yield return new WaitForSeconds(4f);
        bombs[3].SetActive(true);
        yield return new WaitForSeconds(0.75f);
        bombs[4].SetActive(true);
        yield return new WaitForSeconds(0.75f);
        bombs[5].SetActive(true);
        yield return new WaitForSeconds(4f);
        bombs[6].SetActive(true);
        yield return new WaitForSeconds(0.75f);
        bombs[7].SetActive(true);
        yield return new WaitForSeconds(0.75f);
        bombs[8].SetActive(true);
        yield return new WaitForSeconds(4f);
        bombs[9].SetActive(true);
        yield return new WaitForSeconds(0.75f);
        bombs[10].SetActive(true);
        yield return new WaitForSeconds(0.75f);
        bombs[11].SetActive(true);
        yield return new WaitForSeconds(4f);
        bombs[12].SetActive(true);
        yield return new WaitForSeconds(0.75f);
        bombs[13].SetActive(true);
        yield return new WaitForSeconds(2f);
        bombs[14].SetActive(true);
        yield return new WaitForSeconds(0.75f);
        bombs[15].SetActive(true);
        yield return new WaitForSeconds(4f);

        // Index 16 is skipped here and activated last, 1.25 s after index 21. For these entries,
        // list order therefore differs from drop order.
        bombs[17].SetActive(true);
        yield return new WaitForSeconds(0.75f);
        bombs[18].SetActive(true);
        yield return new WaitForSeconds(0.75f);
        bombs[19].SetActive(true);
        yield return new WaitForSeconds(0.75f);
        bombs[20].SetActive(true);
        yield return new WaitForSeconds(0.75f);
        bombs[21].SetActive(true);
        yield return new WaitForSeconds(1.25f);
        bombs[16].SetActive(true);
    }
}
