/*
 * Central sound player whose Awake stores the instance in the static AudioResources, which Health
 * and other callers use for impacts, item pickups and effects. Most methods randomize the pitch of
 * a dedicated AudioSource before playing it. Some sounds start only when their source is idle, so
 * repeated calls don't restart them. The laser and fire stop methods first check per-source flag
 * arrays.
 */
using System.Collections.Generic;
using UnityEngine;

public class MasterAudio : MonoBehaviour
{

    /// <summary>
    /// Holds the last MasterAudio to run Awake; Health calls through it with no null check, so one
    /// must exist before any hit is processed.
    /// </summary>
    public static MasterAudio AudioResources;



    public AudioSource NormalFleshImpacts;

    public AudioSource NormalMetalImpacts;
    public List<AudioClip> NormalMetalClips;



    public AudioSource SmallExplotionImpacts;
    public List<AudioClip> SmallExplotionClips;

    public AudioSource PlasmaExplode;

    public AudioSource PlasmaExplodeBig;

    public AudioSource BigExplotion;



    public AudioSource smallLaserImpact;


    public AudioSource BigLaserImpact;
    /// <summary>
    /// StopBigLaserSound stops the laser only when no entry here is true.
    /// </summary>
    public bool[] LaserDamaging;



    public AudioSource fireBurning;
    /// <summary>
    /// StopFireDamage stops the fire sound only when no entry here is true.
    /// </summary>
    public bool[] FireDamaging;


    public AudioSource smallBomb;

    public AudioSource bloodDestructionSound;

    //sonidos de item picked
    public List<AudioClip> itemgrabClips;
    public AudioSource itemgrabSound;


    //sonido nova

    public AudioSource novaSound;


    public AudioSource asteroidExplotion;


    public AudioSource MutantPlayerSuperLoud;

    private void Awake()
    {
                AudioResources = this;
    }

    public void PlayNormalFleshImpact()
    {
        // Random.Range with floats includes both ends, so the pitch lies between 0.5 and 0.75.
        float pitch =  Random.Range(0.5f, 0.75f);
        NormalFleshImpacts.pitch = pitch;
        NormalFleshImpacts.Play();
    }

    public void PlayNormalMetalImpact()
    {
        NormalMetalImpacts.volume = 0.15f;
        // The int overload excludes the upper bound: with 3 clips the index is 0 to 2.
        // NormalMetalClips must be non-empty or the index throws.
        int rand = Random.Range(0, NormalMetalClips.Count);
        NormalMetalImpacts.clip = NormalMetalClips[rand];
        float pitch = Random.Range(0.5f,0.7f);
        NormalMetalImpacts.pitch = pitch;
        NormalMetalImpacts.Play();

    }

    public void PlaySmallExplotionImpact()
    {
        print("sonido chaser");
	
        SmallExplotionImpacts.volume = 0.2f;

		
		float pitch = Random.Range(0.75f, 1.5f);
        SmallExplotionImpacts.pitch = pitch;
        SmallExplotionImpacts.Play();
    }

    public void PlayBigExplotionImpact()
    {
        float pitch = Random.Range(0.7f, 0.85f);
        BigExplotion.pitch = pitch;
        BigExplotion.Play();
    }

    public void PlaySmallExplotionImpactChaser()
    {
        print("sonido chaser");

        SmallExplotionImpacts.volume = 0.2f;

        float pitch = Random.Range(0.75f, 1.5f);
        SmallExplotionImpacts.pitch = pitch;
        SmallExplotionImpacts.Play();
    }



    public void PlayPlasmaExplotionImpact()
    {
        float pitch = Random.Range(0.6f, 1.2f);
        PlasmaExplode.pitch = pitch;
        PlasmaExplode.Play();
    }

	public void PlayPlasmaExplotionBigImpact()
	{
		float pitch = Random.Range(0.6f, 1.2f);
		PlasmaExplodeBig.pitch = pitch;
		PlasmaExplodeBig.Play();
	}

	public void PlaySmallLaserImpact()
    {
        float pitch = Random.Range(0.6f, 1.2f);
        smallLaserImpact.pitch = pitch;
        smallLaserImpact.Play();
    }

    public void PlayBigLaserImpact()
    {
		// Skips while already playing, so laser hits arriving every frame keep one sound running
		// instead of restarting it.
		if (!BigLaserImpact.isPlaying)
		{
			float pitch = Random.Range(0.7f, 1.1f);
			BigLaserImpact.pitch = pitch;
			BigLaserImpact.Play();
		}
    }

    public void StopBigLaserSound()
    {
        // Any flag still true keeps the sound going; an empty array lets it stop at once.
        foreach(bool x in LaserDamaging)
        {
            if(x == true)
            {
                return;
            }
        }

        BigLaserImpact.Stop();
    }

    public void PlayFireDamage()
    {
		if (!fireBurning.isPlaying)
		{
			float pitch = Random.Range(0.5f, 1.0f);
			fireBurning.pitch = pitch;
			fireBurning.Play();
		}
    }

    public void StopFireDamage()
    {
        foreach(bool x in FireDamaging)
        {
            if(x == true)
            {
                return;
            }
        }

        fireBurning.Stop();
    }

    public void PlaySmallBombExplotion()
    {
        if (!smallBomb.isPlaying)
        {
            float pitch = Random.Range(0.7f, 1.0f);
            smallBomb.pitch = pitch;
            smallBomb.Play();
        }


    }

    public void PlayBloodExplotionSound()
    {
        if (!bloodDestructionSound.isPlaying)

        {
            float pitch = Random.Range(0.8f, 1.1f);
            bloodDestructionSound.pitch = pitch;
            bloodDestructionSound.Play();
        }
    }

    //funciones para sonido de item picked
    public void PlayLifeUp()
    {
        itemgrabSound.volume = 0.85f;
        // Item sounds share one source and pick clips by fixed index, so itemgrabClips needs at
        // least three entries; playing a new clip cuts off the previous one.
        itemgrabSound.clip = itemgrabClips[0];

        itemgrabSound.Play();

    }

    public void PlayBombsUp()
    {
        itemgrabSound.volume = 0.85f;
        itemgrabSound.clip = itemgrabClips[1];

        itemgrabSound.Play();
    }

    public void PlayShieldOn()
    {
        itemgrabSound.volume = 0.4f;
        itemgrabSound.clip = itemgrabClips[2];

        itemgrabSound.Play();
    }


    public void GrabWeapon()
    {
        itemgrabSound.volume = 0.85f;
        // Uses the same clip and volume as PlayBombsUp.
        itemgrabSound.clip = itemgrabClips[1];

        itemgrabSound.Play();
    }

    public void KillFireandLaserSounds()
    {
        // Stops both sustained sounds without consulting the damage flags.
        if (fireBurning.isPlaying)
        {
            fireBurning.Stop();
        }

        if (BigLaserImpact.isPlaying)
        {
            BigLaserImpact.Stop();
        }


    }

    public void SpaceNovaExplotion()
    {
        if (novaSound.isPlaying == false)
        {
            novaSound.Play();
        }
    }

    public void AsteroidSpaceExplotion()
    {
        if (asteroidExplotion.isPlaying == false)
        {
            asteroidExplotion.Play();
        }
    }

    // sonido Mutante
    public void PlayMutantSuper()
    {
        MutantPlayerSuperLoud.Play();
    }


}
