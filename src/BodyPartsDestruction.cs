/*
 * Detaches random body parts and slides them away before hiding them. Each PartOff call first
 * hides any parts still out from the previous call. It then takes one part, or up to three when
 * useGroup is set, out of bodyParts and picks a random up or down direction. Update slides the
 * chosen parts diagonally each frame while moveObject is set. PartDeactivate hides them after
 * timeOff seconds and stops the movement. Picked parts are never put back in the list, so repeated
 * calls empty it, and after that PartOff does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BodyPartsDestruction : MonoBehaviour
{
    /// <summary>
    /// When true, PartOff also fills objToFallb and objToFallc with extra parts, which move and are
    /// hidden together with objToFall.
    /// </summary>
    public bool useGroup;
    /// <summary>
    /// Pool of detachable parts; each PartOff removes the parts it picks, so the list only shrinks.
    /// </summary>
    public List<GameObject> bodyParts;
    /// <summary>
    /// Random Euler angles, each from 0 to 359, rewritten by every PartOff that finds parts.
    /// </summary>
    public Vector3 rotationPartsFalling;
    /// <summary>
    /// Sets the horizontal sign of the slide in Update: true moves along negative local x, false
    /// along positive x.
    /// </summary>
    public bool fallLeft;
    /// <summary>
    /// Units per second on each axis: with speed 2, a part moves 2 units sideways and 2 up or down
    /// every second.
    /// </summary>
    public float speed;
    /// <summary>
    /// Seconds PartDeactivate waits before hiding the parts and stopping the movement.
    /// </summary>
    public float timeOff;

    /// <summary>
    /// PartOff overwrites this, so a part assigned here beforehand is only hidden at the start of
    /// the first call.
    /// </summary>
    public GameObject objToFall;
    private GameObject objToFallb;
    private GameObject objToFallc;
    /// <summary>
    /// moveObject turns the per-frame slide on; up picks its vertical sign for the current fall.
    /// </summary>
    private bool moveObject, up;
    public AudioSource partsOffSound;

    /// <summary>
    /// Translate moves in the part's local space by (±speed·dt, ±speed·dt, 0); e.g. speed 3 at dt
    /// 0.02 moves 0.06 on each axis this frame.
    /// </summary>
    void Update()
    {
        if (moveObject)
        {
            if (fallLeft)
            {
                if (up)
                {
                    objToFall.transform.Translate(-speed * Time.deltaTime, speed * Time.deltaTime, 0f);
                    // The extra parts are null-checked because the list can run out before PartOff
                    // fills them.
                    if (useGroup)
                    {
                        if (objToFallb != null)
                        {
                            objToFallb.transform.Translate(-speed * Time.deltaTime, speed * Time.deltaTime, 0f);
                        }
                        if (objToFallc != null)
                        {
                            objToFallc.transform.Translate(-speed * Time.deltaTime, speed * Time.deltaTime, 0f);
                        }
                    }
                }
                // Written as a second if rather than else; nothing in the first block changes up,
                // so exactly one block runs.
                if (!up)
                {
                    objToFall.transform.Translate(-speed * Time.deltaTime, -speed * Time.deltaTime, 0f);
                    if (useGroup)
                    {
                        if (objToFallb != null)
                        {
                            objToFallb.transform.Translate(-speed * Time.deltaTime, -speed * Time.deltaTime, 0f);
                        }
                        if (objToFallc != null)
                        {
                            objToFallc.transform.Translate(-speed * Time.deltaTime, -speed * Time.deltaTime, 0f);
                        }
                    }
                }
            }

            if (!fallLeft)
            {
                if (up)
                {

                    objToFall.transform.Translate(speed * Time.deltaTime, speed * Time.deltaTime, 0f);
                    if (useGroup)
                    {
                        if (objToFallb != null)
                        {
                            objToFallb.transform.Translate(speed * Time.deltaTime, speed * Time.deltaTime, 0f);
                        }
                        if (objToFallc != null)
                        {
                            objToFallc.transform.Translate(speed * Time.deltaTime, speed * Time.deltaTime, 0f);
                        }
                    }
                }
                if (!up)
                {
                    objToFall.transform.Translate(speed * Time.deltaTime, -speed * Time.deltaTime, 0f);
                    if (useGroup)
                    {
                        if (objToFallb != null)
                        {
                            objToFallb.transform.Translate(speed * Time.deltaTime, -speed * Time.deltaTime, 0f);
                        }
                        if (objToFallc != null)
                        {
                            objToFallc.transform.Translate(speed * Time.deltaTime, -speed * Time.deltaTime, 0f);
                        }
                    }
                }
            }
        }
    }

    public void PartOff()
    {
        // With no parts left, nothing is picked and any fall still running carries on untouched.
        if(bodyParts.Count < 1)
        {
            return;
        }

        // Integer Random.Range excludes the maximum, so each angle is 0 to 359.
        float i = Random.Range(0, 360);
        float j = Random.Range(0, 360);
        float k = Random.Range(0, 360);
        rotationPartsFalling = new Vector3(i, j, k);

        // Parts from an earlier call are hidden at once, and the fields are cleared so that only
        // the new picks are moved.
        if (objToFall != null)
        {
            // A part named LeftShoulder is moved to (999, 999, 999) before it is disabled;
            // PartDeactivate does the same.
            if (objToFall.name == "LeftShoulder")
            {
                objToFall.transform.position = new Vector3(999f, 999f, 999f);
            }
            objToFall.SetActive(false);
            objToFall = null;
        }
        if (objToFallb != null)
        {
            if (objToFallb.name == "LeftShoulder")
            {
                objToFallb.transform.position = new Vector3(999f, 999f, 999f);
            }
            objToFallb.SetActive(false);
            objToFallb = null;
        }
        if (objToFallc != null)
        {
            if (objToFallc.name == "LeftShoulder")
            {
                objToFallc.transform.position = new Vector3(999f, 999f, 999f);
            }
            objToFallc.SetActive(false);
            objToFallc = null;
        }

        // The maximum is excluded, so index is always valid; removing the part by reference keeps
        // it from being picked again.
        int index = Random.Range(0, bodyParts.Count);

        objToFall = bodyParts[index];

        bodyParts.Remove(objToFall);

        // The count is checked again before each extra pick; with only one part left after the
        // first pick, only objToFallb is filled.
        if (useGroup)
        {
            if (bodyParts.Count >= 1)
            {
                int indexb = Random.Range(0, bodyParts.Count);
                objToFallb = bodyParts[indexb];
                bodyParts.Remove(objToFallb);
            }
            if (bodyParts.Count >= 1)
            {
                int indexc = Random.Range(0, bodyParts.Count);
                objToFallc = bodyParts[indexc];
                bodyParts.Remove(objToFallc);
            }
        }

        // Random.Range(0, 100) gives 0 to 99, so 51 to 99 (49 of 100) fall downward and 0 to 50
        // (51 of 100) rise.
        if (Random.Range(0, 100) > 50)
        {
            up = false;
        }
        else
        {
            up = true;
        }

        // The coroutine receives objToFall as it is now, but reads objToFallb and objToFallc from
        // the fields when its wait ends.
        moveObject = true;
        partsOffSound.Play();
        StartCoroutine(PartDeactivate(objToFall));
    }

    /// <summary>
    /// Waits timeOff seconds, then hides the given part and whatever objToFallb and objToFallc hold
    /// at that moment, and clears moveObject. If PartOff runs again during the wait, those fields
    /// hold the newer picks, and this older run hides them and stops the movement before the newer
    /// run's wait ends.
    /// </summary>
    IEnumerator PartDeactivate(GameObject obj)
    {
        yield return new WaitForSeconds(timeOff);
        if (obj.name == "LeftShoulder")
        {
            obj.transform.position = new Vector3(999f, 999f, 999f);
        }
        obj.SetActive(false);

        if (useGroup)
        {
            if (objToFallb != null)
            {
                if (objToFallb.name == "LeftShoulder")
                {
                    objToFallb.transform.position = new Vector3(999f, 999f, 999f);
                }
                objToFallb.SetActive(false);
            }
            if (objToFallc != null)
            {
                if (objToFallc.name == "LeftShoulder")
                {
                    objToFallc.transform.position = new Vector3(999f, 999f, 999f);
                }
                objToFallc.SetActive(false);
            }
        }
        moveObject = false;
    }
}
