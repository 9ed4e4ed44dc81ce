/*
 * Runs a side-view boss fight: Start scales health by player count and begins filling a health
 * slider, Update tracks health thresholds and slides the body toward attack or idle points, and
 * coroutines pick and play attacks through Animator bools. The public hitbox, movement and sound
 * methods are not called here and only set flags or play effects. ResetCiclo2DFight ends each
 * attack and schedules the next cycle, or NewAttack once health reaches midHp.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Rewired;

public class Leviathan2dFight : MonoBehaviour
{
    public GameObject theCamera;
	public Animator animLeviathan;
	/// <summary>
	/// Warning signs used by the fire attack; indices 0 to 2 are read, so at least three are
	/// needed.
	/// </summary>
	public List<GameObject> carteles;
	public float timeReset;
	public LeviathanIdleRoar soundScript;
	public GameObject hitboxUp;
	public GameObject hitboxDown;
	public BoxCollider leviathanCollider;
	public List<ParticleSystem> fireFxs;
	public bool fire1;
	public bool fire2;
	public bool fire3;
	public Transform cartelesSpawnPos;
	public Health leviathanHp;
	public float midHp;
	public bool changeAttack;
	public PlayersOnZone zoneScript;

	[Header("physic fight Settings -----")]
	public Transform LevIdlePos;
	public Transform levLowAttackPos;
	public Transform levHighAttackPos;
	public float lowforwardSpeed;
	public float highForwardSpeed;
	public bool moveLow;
	public bool moveHigh;
	public bool backLow;
	public bool backHigh;
	public float backSpeedLow;
	public float backSpeedHigh;

	[Header("Lev Hitboxes Settings -----")]
	public BoxCollider poisonHitbox;
	public BoxCollider dmgCollider;
	public BoxCollider dmgCollider2;
	public List<GameObject> CurrentPlayers = new List<GameObject>();

	[Header("Slider Settings -----")]

	public Slider bossSlider;
	public GameObject sliderObj;

	public bool cargarValue;
    public float ammountValue;
    public float startValue;

    [Header("Audio Settings -----")]
    public AudioSource shootFireScream;
	public AudioSource preAttackHigh;
	public AudioSource preAttackLow;
	public AudioSource wooshLow;
	public AudioSource wooshHigh;

	// Start is called before the first frame update
	void Start()
    {
        // Unparenting keeps the camera still when its former parent moves.
        theCamera.transform.parent = null;
        poisonHitbox.center = new Vector3(0, 0, -0.25f);

        CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));

        // More than one tagged player raises health by half (1000 becomes 1500) and lowers the
        // shield; the slider max is set afterwards so it matches the scaled value.
        if (CurrentPlayers.Count > 1)
        {
            leviathanHp.CurrentHp = (leviathanHp.CurrentHp * 1.5f);

            leviathanHp.shieldOn = false;
        }

        bossSlider.maxValue = leviathanHp.CurrentHp;

        cargarValue = true;
        sliderObj.SetActive(true);


        StartCoroutine("Ciclo2DFight");
    }

    // Update is called once per frame
    void Update()
    {
        if (cargarValue)
        {
            bossSlider.value += ammountValue * Time.deltaTime;
            bossSlider.value = startValue;
            startValue += ammountValue * Time.deltaTime;

            // Once the fill reaches health, the fill stops and the shield drops; after that the
            // bar just tracks health.
            if (startValue >= leviathanHp.CurrentHp)
            {
                cargarValue = false;
                leviathanHp.shieldOn = false;
            }
        }

        if (sliderObj.activeInHierarchy && !cargarValue)
        {
            bossSlider.value = leviathanHp.CurrentHp;
        }

        // The phase change runs once: changeAttack latches it, so a single NewAttack is queued.
        if (leviathanHp.CurrentHp <= midHp && !changeAttack)
        {
            changeAttack = true;
            // Stops any running attack coroutine before the reset schedules NewAttack.
            StopAllCoroutines();
            ResetCiclo2DFight();
        }

        // This is reapplied every frame at 100 health or less, which keeps the shield on.
        if (leviathanHp.CurrentHp <= 100)
        {
            leviathanHp.shieldOn = true;
        }


        // Each move advances at most speed × deltaTime per frame and stops when MoveTowards lands
        // on the target; for example, speed 10 at 60 fps moves about 0.17 units a frame.
        if (moveLow)
        {
            transform.position = Vector3.MoveTowards(transform.position, levLowAttackPos.position, lowforwardSpeed * Time.deltaTime);
            if (transform.position == levLowAttackPos.position)
            {
                moveLow = false;
            }
        }

        if (moveHigh)
        {
            transform.position = Vector3.MoveTowards(transform.position, levHighAttackPos.position, highForwardSpeed * Time.deltaTime);
            if (transform.position == levHighAttackPos.position)
            {
                moveHigh = false;
            }
        }

        if (backLow)
        {
            transform.position = Vector3.MoveTowards(transform.position, LevIdlePos.position, backSpeedLow * Time.deltaTime);
            if (transform.position == LevIdlePos.position)
            {
                backLow = false;
            }
        }

        if (backHigh)
        {
            transform.position = Vector3.MoveTowards(transform.position, LevIdlePos.position, backSpeedHigh * Time.deltaTime);
            if (transform.position == LevIdlePos.position)
            {
                backHigh = false;
            }
        }
    }

	/// <summary>
	/// Waits 2 s and enters the loop with both attacks cleared, then after 1 s picks one:
	/// Random.Range(0, 100) gives 0..99, so 0..49, half the draws, choose the low attack.
	/// </summary>
	IEnumerator Ciclo2DFight()
	{
		yield return new WaitForSeconds(2);
		animLeviathan.SetBool("StartLoopFight", true);
		animLeviathan.SetBool("lowAttack", false);
		animLeviathan.SetBool("HighAttack", false);
		yield return new WaitForSeconds(1);

		if (Random.Range(0, 100) < 50)
		{
			animLeviathan.SetBool("lowAttack", true);
		}

		else
		{
			animLeviathan.SetBool("HighAttack", true);
		}
	}

	public void ResetCiclo2DFight()
	{
		animLeviathan.SetBool("StartLoopFight", false);
		animLeviathan.SetBool("lowAttack", false);
		animLeviathan.SetBool("HighAttack", false);
		animLeviathan.SetBool("ShootFireEnd", false);

		// Before the phase change the cycle restarts after timeReset seconds; after it, NewAttack
		// runs instead.
		if (!changeAttack)
		{
			Invoke("ReStartCicle", timeReset);
		}

		if (changeAttack)
		{
			Invoke("NewAttack", timeReset);
		}

	}

	void ReStartCicle()
	{
		StartCoroutine("Ciclo2DFight");
	}

	public void CrashGroundFight()
	{
		StartCoroutine("Ciclo2DFireShoots");
	}

	/// <summary>
	/// One lane stays safe: Random.Range(1, 4) yields 1..3 and leaves only that lane's flag false;
	/// for example, c = 2 leaves fire2 false, which shows carteles[2] and carteles[0]. ShootFireEnd
	/// is set 2 s after start.
	/// </summary>
	IEnumerator Ciclo2DFireShoots()
	{
		fire1 = false;
		fire2 = false;
		fire3 = false;

		int c = Random.Range(1, 4);

		if (c == 1)
		{
			fire2 = true;
			fire3 = true;
		}

		if (c == 2)
		{

			fire1 = true;
			fire3 = true;
		}

		if (c == 3)
		{
			fire1 = true;
			fire2 = true;
		}

		foreach (GameObject f in carteles)
		{
			f.transform.position = cartelesSpawnPos.position;
		}


		yield return new WaitForSeconds(.5f);

		foreach (ParticleSystem p in fireFxs)
		{

			p.Play();
		}

		if (!fire1)
		{
			carteles[1].SetActive(true);
		}

		if (!fire2)
		{
			carteles[2].SetActive(true);
		}

		if (!fire3)
		{
			carteles[0].SetActive(true);
		}

		if (!fire1)
		{
			carteles[2].SetActive(true);
		}

		if (!fire2)
		{
			carteles[0].SetActive(true);
		}

		if (!fire3)
		{
			carteles[1].SetActive(true);
		}


        shootFireScream.Play();

		yield return new WaitForSeconds(1.5f);
		animLeviathan.SetBool("ShootFireEnd", true);
	}


	public void HitboxUpStart()
	{
		hitboxUp.SetActive(true);
	}


	public void HitboxUpEnd()
	{
		hitboxUp.SetActive(false);

	}


	public void HitboxDownStart()
	{
		hitboxDown.SetActive(true);
	}


	public void HitboxDownEnd()
	{
		hitboxDown.SetActive(false);
	}


	/// <summary>
	/// Reached only through Invoke once changeAttack is set.
	/// </summary>
	void NewAttack()
	{
		zoneScript.Started();
	}

	public void MovingLow()
	{
		moveLow = true;
		wooshLow.Play();
	}

	/// <summary>
	/// Clearing moveLow keeps the forward and return moves from both running in the same frame.
	/// </summary>
	public void BackingLow()
	{
		moveLow = false;
		backLow = true;
	}


	public void MovingHigh()
	{
		moveHigh = true;
		wooshHigh.Play();
	}

	public void BackingHigh()
	{
		moveHigh = false;
		backHigh = true;
	}

	public void RugirPreLow()
	{
		preAttackLow.Play();
	}

	public void RugirPreHigh()
	{
		preAttackHigh.Play();
	}

}
