/*
 * Runs a turret sub-boss. Three seconds after Start it lights its sphere, drops both shields,
 * enables its collider and starts a self-restarting loop coroutine. Each loop does four
 * alternating low-cannon shots, then five high-cannon bullets while that cannon lives, then
 * pauses. Low-cannon bullets come from the object pool through SpawnBulletFromCanonLow, whose
 * cannon index and z come from its caller. High-cannon bullets are preset objects aimed at paired
 * target lists. Update watches health and, when it reaches zero, ends the loop and shows the
 * cinematic once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TorretaSubBoss : MonoBehaviour
{
    [Header("General Settings -----------")]
    public bool towerOn;
    public BoxCollider bc;

    public Health hpScript;
    public MeshRenderer esfera;
    public Material esferaOnMat;
    public Color matOnColor;
    public Color matOnEmissiveColor;
    public List<AudioClip> machineClips;
    public AudioSource machineSound;

    // Canones altos
    public MeshRenderer highCanonObj;
    public Material highCanonOff;
    public Material highCanonOn;
    public ParticleSystem highCanonFx;
    public List<ParticleSystem> lowCanonShootFxs;
    public List<Animator> anim;
    public bool highCanonDead;
    public Health highCanonHp;
    

    [Header("Attack Settings -----------")]
    public bool onHighAttack;
    public List<Transform> spawners;
    public string bulletTagLow;
    public List<GameObject> highCanonBullets;
    public List<Transform> highCanonBTargetPos;
    public List<Transform> highCanonBTargetPosY;
    /// <summary>
    /// Index into the three high-cannon lists. It is reset to 0 each loop and raised per high shot,
    /// so each list needs at least five entries.
    /// </summary>
    public int currentBullet;

    [Header("Attack Timers -----------")]
    public float TimenextBullets;
    public float TimestartHighAttack;
    public float timenextHighAttack;
    public float timeNextWaveLoop;
    
    [Header("Attack Settings -----------")]
    public List<AudioClip> shootsClips;
    public AudioSource shootSound;


    /// <summary>
    /// Checked by the loop and both spawn paths, so no new bullets are activated after defeat.
    /// </summary>
    bool bossWasDefeated;

    public GameObject cinematicObj;

    /// <summary>
    /// Keeps BossDefeated from running every frame while health stays at zero or below.
    /// </summary>
    bool once;

    // Start is called before the first frame update
    void Start()
    {
        Invoke("StartTower", 3f);
    }

    // Update is called once per frame
    void Update()
    {
        if (hpScript.CurrentHp <= 0 && !once)
        {
            once = true;
            BossDefeated();
        }
    }
    void StartTower()
    {
        // Sets the emission color but turns the emission keyword off. The loop turns it on at its
        // start.
        esfera.material.color = matOnColor;
        esfera.material.SetColor("_EmissionColor", matOnEmissiveColor);

        esfera.material.DisableKeyword("_EMISSION");
        machineSound.clip = machineClips[0];
        machineSound.Play();
        bc.enabled = true;
        hpScript.shieldOn = false;
        towerOn = true;
        highCanonHp.shieldOn = false;
       
        StartCoroutine("SubBossLoop");
    }
    IEnumerator SubBossLoop()
    {
        // Once defeated, a pass ends without restarting itself.
        if (!bossWasDefeated)
        {
            currentBullet = 0;

            esfera.material.EnableKeyword("_EMISSION");
            yield return new WaitForSeconds(2f);
            // Left and right alternate. With TimenextBullets at 1, the shots land at 2, 3, 4 and 5
            // seconds into the pass.
            SpawnLowCanonBulletLeft();
            yield return new WaitForSeconds(TimenextBullets);
            SpawnLowCanonBulletRight();
            yield return new WaitForSeconds(TimenextBullets);
            SpawnLowCanonBulletLeft();
            yield return new WaitForSeconds(TimenextBullets);
            SpawnLowCanonBulletRight();


            yield return new WaitForSeconds(TimestartHighAttack);


            // With timenextHighAttack at 0.5, the first bullet fires TimenextBullets + 0.5 seconds
            // after the cannon lights, and the fifth 2 seconds after the first.
            if (!highCanonDead)
            {
                highCanonObj.material = highCanonOn;
                onHighAttack = true;
                machineSound.clip = machineClips[1];
                machineSound.Play();
                yield return new WaitForSeconds(TimenextBullets);
                highCanonFx.Play();

                yield return new WaitForSeconds(timenextHighAttack);

                HighCanonSpawnBullet();
                yield return new WaitForSeconds(timenextHighAttack);
                HighCanonSpawnBullet();
                yield return new WaitForSeconds(timenextHighAttack);
                HighCanonSpawnBullet();
                yield return new WaitForSeconds(timenextHighAttack);
                HighCanonSpawnBullet();
                yield return new WaitForSeconds(timenextHighAttack);
                HighCanonSpawnBullet();

                highCanonObj.material = highCanonOff;
                highCanonFx.Stop();
                onHighAttack = false;
                machineSound.Stop();
            }

           


            yield return new WaitForSeconds(timeNextWaveLoop);

            // The previous pass finishes right after this call, so only one loop instance runs at
            // a time.
            StartCoroutine("SubBossLoop");
        }





        
    }




    void SpawnLowCanonBulletLeft()
    {
        anim[0].SetTrigger("Shoot");

        lowCanonShootFxs[0].Play();
        // ResetCanon clears the Shoot trigger on both animators half a second later, so a trigger
        // not consumed by then does not fire late.
        Invoke("ResetCanon", 0.5f);

    }
    void SpawnLowCanonBulletRight()
    {
        anim[1].SetTrigger("Shoot");

        lowCanonShootFxs[1].Play();

        Invoke("ResetCanon", 0.5f);
    }

    /// <summary>
    /// numCanon indexes spawners, where index 2 belongs to the high cannon. If the pool returns
    /// null, nothing fires and no sound plays.
    /// </summary>
    public void SpawnBulletFromCanonLow(int numCanon, float zBullet)
    {
        GameObject bullet = ObjectPooler.SharedInstance.GetPooledObject(bulletTagLow);

        if (bullet != null)
        {
            bullet.transform.position = spawners[numCanon].transform.position;
            bullet.transform.rotation = spawners[numCanon].transform.rotation;

            BaseMgBullet bMg = bullet.GetComponent<BaseMgBullet>();

            bMg.hitboxOwner = gameObject;

            bMg.myZSpawnPos = zBullet;

            // After defeat, the bullet is still positioned and the sound still plays, but the
            // bullet is left inactive.
            if(!bossWasDefeated)
            bullet.SetActive(true);
            

            float rndPitch = Random.Range(0.8f, 1.15f);
            shootSound.pitch = rndPitch;
            shootSound.clip = shootsClips[0];
            shootSound.Play();
        }
    }

    void HighCanonSpawnBullet()
    {
        // After HighCanonIsDead or defeat, this returns without advancing currentBullet.
        if (!highCanonDead && !bossWasDefeated)
        {
            highCanonBullets[currentBullet].transform.position = spawners[2].position;
            highCanonBullets[currentBullet].GetComponent<HighCanonBullet>().xTargetPos = highCanonBTargetPos[currentBullet];
            highCanonBullets[currentBullet].GetComponent<HighCanonBullet>().yTargetPos = highCanonBTargetPosY[currentBullet];
            highCanonBullets[currentBullet].SetActive(true);

            float rndPitch = Random.Range(0.9f, 1.1f);
            shootSound.pitch = rndPitch;
            shootSound.clip = shootsClips[1];
            shootSound.Play();

            currentBullet++;

        }
    }

    void ResetCanon()
    {
        anim[0].ResetTrigger("Shoot");
        anim[1].ResetTrigger("Shoot");
    }

    /// <summary>
    /// Later loops skip the volley. With these values, the last low shot is followed 1.1 seconds
    /// later by the next pass and its 2 second warm-up.
    /// </summary>
    public void HighCanonIsDead()
    {
        highCanonDead = true;
        highCanonObj.material = highCanonOff;
        machineSound.volume = 0;
        highCanonFx.Stop();

        onHighAttack = false;
        TimestartHighAttack = 0.1f;
        timenextHighAttack = 0.1f;
        timeNextWaveLoop = 1;
    }

    /// <summary>
    /// StopAllCoroutines ends the loop at once, including a volley in progress. A pending
    /// ResetCanon Invoke is not affected.
    /// </summary>
    public void BossDefeated()
    {
        bossWasDefeated = true;
        StopAllCoroutines();

        cinematicObj.SetActive(true);
    }
}
