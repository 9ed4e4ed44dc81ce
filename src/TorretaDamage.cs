/*
 * Runs a turret's death, chosen by the typeOfTorret string: "SixBullets" and "OneBullet" each have
 * a branch, and any other value does nothing. TorretaDead switches off the matching aim or front
 * script, plays explosion effects and sound, shakes the camera and sets isDead. isDead makes
 * TorretaDead run once and lets Update animate the detached wreck until timeDeactive, when it
 * disables the related script and itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class TorretaDamage : MonoBehaviour
{

    public ParticleSystem smokeFx;
    public ParticleSystem explotionFx;


    public string typeOfTorret;

    public TorretaSounds soundScript;


    [Header("Death Parts Settings -----------")]

    public List<GameObject> partsToMove;

    /// <summary>
    /// Units per second for the flying part; its downward drift is a quarter of this.
    /// </summary>
    public float moveSpeed;

    public float rotateSpeed;

    public bool isDead;

    public TorretaAim aimScript;

    float eladpsedDeath;

    public float timeDeactive;

    public TorretaFront frontScript;

    public SoldierTorreta soldierScript;

    public float baseSpeed;

    public Transform torretaDosSmokePos;

    public bool useStrikers;

    public List<Health> strikersHp;




    // Update is called once per frame
    void Update()
    {
        if (isDead)
        {

            // Translate and Rotate here act in the part's own local space.
            if (typeOfTorret == "SixBullets")
            {
                partsToMove[0].transform.Translate(moveSpeed * Time.deltaTime, -moveSpeed / 4 * Time.deltaTime, moveSpeed * Time.deltaTime);
                partsToMove[0].transform.Rotate(0, 0, rotateSpeed * Time.deltaTime);

                eladpsedDeath += Time.deltaTime;

                if (eladpsedDeath >= timeDeactive)
                {
                    // Untagging removes the turret from tag lookups such as
                    // FindGameObjectsWithTag.
                    gameObject.tag = "Untagged";
                    partsToMove[0].SetActive(false);
                    aimScript.enabled = false;
                    enabled = false;
                }
            }

            if (typeOfTorret == "OneBullet")
            {
                partsToMove[0].transform.Translate(0, -moveSpeed / 4 * Time.deltaTime, -moveSpeed * Time.deltaTime);
                partsToMove[0].transform.Rotate(0, rotateSpeed * Time.deltaTime, rotateSpeed * Time.deltaTime);

                eladpsedDeath += Time.deltaTime;

                if (eladpsedDeath >= timeDeactive)
                {
                    partsToMove[0].SetActive(false);
                    partsToMove[1].SetActive(false);
                    frontScript.enabled = false;
                    enabled = false;
                }

                // Each frame partsToMove[2] covers baseSpeed × deltaTime of its remaining gap to
                // partsToMove[3] in position, rotation and scale. With baseSpeed 3 at 60 fps that
                // is 5% per frame, so it eases in, and it stops when the script disables itself.
                partsToMove[2].transform.position = Vector3.Lerp(partsToMove[2].transform.position, partsToMove[3].transform.position, baseSpeed * Time.deltaTime);
                partsToMove[2].transform.rotation = Quaternion.Lerp(partsToMove[2].transform.rotation, partsToMove[3].transform.rotation, baseSpeed * Time.deltaTime);
                partsToMove[2].transform.localScale = Vector3.Lerp(partsToMove[2].transform.localScale, partsToMove[3].transform.localScale, baseSpeed * Time.deltaTime);


            }


        }
    }

    public void SmokeOn()
    {
        smokeFx.Play();

    }

    public void TorretaDead(string typeOfDeath)
    {
        if (!isDead)
        {

            if (typeOfTorret == "SixBullets")
            {
                // isDead on the aim script is set before its coroutines stop, so its Update and
                // any later shot see the turret as dead.
                aimScript.isDead = true;
                aimScript.StopAllCoroutines();
                isDead = true;

                // Detaching the part lets it fly off in world space independent of the turret.
                partsToMove[0].transform.parent = null;
                explotionFx.Play();
                aimScript.bc.enabled = false;
                aimScript.DeadRobot();

                soundScript.ExplotionPlay();

                // Needs an object tagged MainCamera that carries CamPlataforma.
                GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CamPlataforma>().camNormalShake();

                soundScript.movementSound.volume = 0;
                soundScript.attackSound.volume = 0;






            }

            if (typeOfTorret == "OneBullet")
            {
                partsToMove[0].transform.parent = null;
                frontScript.isDead = true;
                frontScript.bc.enabled = false;
                // Stops the player polling, so the front script's list is no longer refreshed.
                frontScript.CancelInvoke("CheckPlayers");
                soundScript.ExplotionPlay();
                GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CamPlataforma>().camSmallShake();

                soundScript.attackSound.volume = 0;




                frontScript.anim.SetBool("Dead", true);
                explotionFx.Play();

                isDead = true;

                soldierScript.DeadExplotion();
                smokeFx.transform.position = torretaDosSmokePos.position;

                // Each Health in strikersHp takes 1000 Normal damage credited to this object.
                if (useStrikers)
                {
                    foreach (Health hp in strikersHp)
                    {
                        hp.ReceiveDamage("Normal", 1000, gameObject);
                    }
                }




            }
        }

    }



}
