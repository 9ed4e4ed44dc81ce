/*
 * Shows a zombie's dismemberment and death: skinned meshes are hidden, and separate loose part
 * objects are activated and flown, spinning, to target transforms until dropArmTimer runs out.
 * DropArm and DropHead each start one part and record it in handOff or headOff; FullExplodeBody
 * uses those flags to keep already lost parts hidden. ZombieDeath is the entry point for death and
 * picks effects, animation and voice from the damage type string.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZombieDamageSystem : MonoBehaviour
{
    public Animator anim;

    public ZombieSounds soundScript;

    [Header("Damaged Settings -----------")]

    public GameObject Head;

    public GameObject Larm;

    public List<GameObject> explodeParts;

    /// <summary>
    /// Matched by index with explodeParts; both need at least eight entries. Index 1 is skipped
    /// once headOff is set and index 2 once handOff is set.
    /// </summary>
    public List<Transform> explodePartsTargetPosition;


    /// <summary>
    /// Fraction rate for easing parts toward their targets and, times 300, their spin in degrees
    /// per second: speed 2 spins at 600 degrees per second.
    /// </summary>
    public float speed;

    public bool lerpHead;

    public bool lerpArm;

    public bool fullExplotion;

    public Transform headLerpPos;

    public Transform LarmLerpPos;

    public GameObject bloodFx;

    bool handOff;

    bool headOff;



    [Header("Original parts Settings -----------")]



    public SkinnedMeshRenderer origHead;
    public SkinnedMeshRenderer origLarm;
    public SkinnedMeshRenderer origLHand;
    public List<SkinnedMeshRenderer> origFullBody;

    [Header("Timer Settings -----------")]

    public float dropArmTimer;

    float elapsedTimerArm;
    float elapsedTimerHead;

    float elapsedTimerFull;



    [Header("Fire Laser Settings -----------")]

    public GameObject halffxObj;
    public PSMeshRendererUpdater fireFxScript;

    public GameObject fxObjb;

    public PSMeshRendererUpdater fireFxScriptb;

    public GameObject halffxObjLaser;

    public PSMeshRendererUpdater LaserFxScript;

    public GameObject fxObjLaserb;

    public PSMeshRendererUpdater LaserFxScriptb;




    // Update is called once per frame
    void Update()
    {
        if (lerpArm)
        {


            // Slerp by speed × deltaTime covers that fraction of the remaining way each frame, so
            // the arm slows as it nears LarmLerpPos.
            Larm.transform.position = Vector3.Slerp(Larm.transform.position, LarmLerpPos.position, speed * Time.deltaTime);
            Larm.transform.Rotate(0, speed * 300 * Time.deltaTime, 0);




            elapsedTimerArm += Time.deltaTime;

            if (elapsedTimerArm >= dropArmTimer)
            {
                Larm.SetActive(false);
                lerpArm = false;
            }
        }


        if (lerpHead)

        {
            Head.transform.position = Vector3.Slerp(Head.transform.position, headLerpPos.position, speed * Time.deltaTime);
            Head.transform.Rotate(0, speed * 300 * Time.deltaTime, 0);

            elapsedTimerHead += Time.deltaTime;

            if (elapsedTimerHead >= dropArmTimer)
            {
                Head.SetActive(false);
                lerpHead = false;
            }
        }

        if (fullExplotion)
        {
            // Parts already dropped are left where they are; FullExplodeBody has hidden them.
            if (!headOff)
            {
                explodeParts[1].transform.position = Vector3.Slerp(explodeParts[1].transform.position, explodePartsTargetPosition[1].position, speed * Time.deltaTime);
                explodeParts[1].transform.Rotate(0, speed * 300 * Time.deltaTime, 0);
            }
            if (!handOff)
            {
                explodeParts[2].transform.position = Vector3.Slerp(explodeParts[2].transform.position, explodePartsTargetPosition[2].position, speed * Time.deltaTime);
                explodeParts[2].transform.Rotate(0, speed * 300 * Time.deltaTime, 0);
            }
            explodeParts[0].transform.position = Vector3.Slerp(explodeParts[0].transform.position, explodePartsTargetPosition[0].position, speed * Time.deltaTime);
            explodeParts[3].transform.position = Vector3.Slerp(explodeParts[3].transform.position, explodePartsTargetPosition[3].position, speed * Time.deltaTime);
            explodeParts[4].transform.position = Vector3.Slerp(explodeParts[4].transform.position, explodePartsTargetPosition[4].position, speed * Time.deltaTime);
            explodeParts[5].transform.position = Vector3.Slerp(explodeParts[5].transform.position, explodePartsTargetPosition[5].position, speed * Time.deltaTime);
            explodeParts[6].transform.position = Vector3.Slerp(explodeParts[6].transform.position, explodePartsTargetPosition[6].position, speed * Time.deltaTime);
            explodeParts[7].transform.position = Vector3.Slerp(explodeParts[7].transform.position, explodePartsTargetPosition[7].position, speed * Time.deltaTime);

            explodeParts[0].transform.Rotate(0, speed * 300 * Time.deltaTime, 0);
            explodeParts[3].transform.Rotate(0, speed * 300 * Time.deltaTime, 0);
            explodeParts[4].transform.Rotate(0, speed * 300 * Time.deltaTime, 0);
            explodeParts[5].transform.Rotate(0, speed * 300 * Time.deltaTime, 0);
            explodeParts[6].transform.Rotate(0, speed * 300 * Time.deltaTime, 0);
            explodeParts[7].transform.Rotate(0, speed * 300 * Time.deltaTime, 0);

            elapsedTimerFull += Time.deltaTime;

            // Hides every explode part, including any already hidden, and ends the phase.
            if (elapsedTimerFull >= dropArmTimer)
            {
                foreach (GameObject bodypart in explodeParts)
                {
                    bodypart.SetActive(false);
                }
                fullExplotion = false;
            }
        }
    }

    /// <summary>
    /// Swaps the skinned arm and hand renderers for the loose Larm object and starts its flight;
    /// handOff keeps FullExplodeBody from showing a second arm.
    /// </summary>
    public void DropArm()
    {
        handOff = true;

        Larm.SetActive(true);
        origLarm.enabled = false;

        origLHand.enabled = false;



        lerpArm = true;

    }

    /// <summary>
    /// Works like DropArm for the head and also tells ZombieMovement and ZombieSounds, which must
    /// both be on this object.
    /// </summary>
    public void DropHead()
    {

        headOff = true;
        origHead.enabled = false;
        Head.SetActive(true);

        lerpHead = true;

        GetComponent<ZombieMovement>().headOff = true;

        GetComponent<ZombieSounds>().headOff = true;
    }


    public void FullExplodeBody()
    {
        foreach (SkinnedMeshRenderer bodyPart in origFullBody)
        {
            bodyPart.enabled = false;
        }


        foreach (GameObject bodypart in explodeParts)
        {
            bodypart.SetActive(true);
        }

        // Every part was just activated, so a lost head or arm is switched off again.
        if (headOff)
        {
            explodeParts[1].SetActive(false);
        }

        if (handOff)
        {
            explodeParts[2].SetActive(false);
        }


        fullExplotion = true;


        bloodFx.SetActive(true);

        // The sound plays through MasterAudio.AudioResources. ZombieMovement is optional here and
        // is flagged only when present.
        MasterAudio.AudioResources.PlayBloodExplotionSound();

        ZombieMovement zombie = GetComponent<ZombieMovement>();

        if (zombie != null)
        {
            zombie.fullbodyExplotionZombie = true;
        }

    }

    /// <summary>
    /// Activates one half of the burn effect and then calls UpdateMeshEffect on it; ZombieDeath
    /// with Fire adds the second half.
    /// </summary>
    public void HalfBurned()
    {
        halffxObj.SetActive(true);
        fireFxScript.UpdateMeshEffect();
    }



    public void HalfLight()
    {
        halffxObjLaser.SetActive(true);
        LaserFxScript.UpdateMeshEffect();
    }


    /// <summary>
    /// Calls DeadZombie first in every case, so ZombieMovement must be present. A damage type not
    /// matched below gets no animation, effect or voice.
    /// </summary>
    public void ZombieDeath(string typeDamage)
    {
        GetComponent<ZombieMovement>().DeadZombie();
        if (typeDamage == "Fire")
        {
            halffxObj.SetActive(true);
            fireFxScript.UpdateMeshEffect();

            fxObjb.SetActive(true);
            fireFxScriptb.UpdateMeshEffect();

            anim.SetBool("Death", true);

            // Fire and laser deaths use DeadVoices[2] at volume 0.8, so the list needs at least
            // three clips.
            soundScript.deadSound.clip = soundScript.DeadVoices[2];
            soundScript.deadSound.volume = 0.8f;
            soundScript.DeadVoicePlay();
        }



        if (typeDamage == "BigLaser" || typeDamage == "SmallLaser")
        {
            halffxObjLaser.SetActive(true);
            LaserFxScript.UpdateMeshEffect();

            fxObjLaserb.SetActive(true);
            LaserFxScriptb.UpdateMeshEffect();

            anim.SetBool("Death", true);


            soundScript.deadSound.clip = soundScript.DeadVoices[2];
            soundScript.deadSound.volume = 0.8f;

            soundScript.DeadVoicePlay();
        }



        // Explosion types only blow the body apart; no Death animation or voice is set here.
        if (typeDamage == "BigExplotion" || typeDamage == "PlasmaExplotionBig" || typeDamage == "PlasmaExplotion")
        {
            FullExplodeBody();
        }

        if (typeDamage == "Normal" || typeDamage == "SmallExplotion")
        {
            anim.SetBool("Death", true);

            // Random.Range(0, 100) gives 0 to 99: 51 to 99 picks DeadVoices[1] (49 values) and 0
            // to 50 picks DeadVoices[0] (51 values).
            int randomSound = Random.Range(0, 100);

            if (randomSound > 50)
            {
                soundScript.deadSound.clip = soundScript.DeadVoices[1];
            }
            if (randomSound <= 50)
            {
                soundScript.deadSound.clip = soundScript.DeadVoices[0];
            }

            soundScript.DeadVoicePlay();
        }

    }
}
