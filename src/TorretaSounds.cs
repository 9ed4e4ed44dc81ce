/*
 * Plays a turret's attack, explosion and movement sounds on three AudioSources, each with a pitch
 * picked from 0.8 to 1.1 on every call.
 */
using UnityEngine;
using System.Collections.Generic;



public class TorretaSounds : MonoBehaviour
{


    public List<AudioClip> attackClips;

    public List<AudioClip> explotionClips;

    public List<AudioClip> movementClips;

    public AudioSource attackSound;

    public AudioSource explotionSound;

    public AudioSource movementSound;




    public bool randomAttackSound;
    public bool randomExplotionSound;
    public bool randomeMovementSound;












    public void AttackPlay()
    {

        // Integer Random.Range(0, Count) never returns Count, so any clip can be picked. Without
        // the flag clip 0 is used, so the list needs at least one entry.
        if (randomAttackSound)
        {
            int selectedClip = Random.Range(0, attackClips.Count);


            attackSound.clip = attackClips[selectedClip];
        }
        else
        {
            attackSound.clip = attackClips[0];
        }

        float randomPitch = Random.Range(0.8f, 1.1f);
        attackSound.pitch = randomPitch;


        attackSound.Play();
    }



    public void ExplotionPlay()
    {

        if (randomExplotionSound)
        {
            int selectedClip = Random.Range(0, explotionClips.Count);


            explotionSound.clip = explotionClips[selectedClip];
        }
        else
        {
            explotionSound.clip = explotionClips[0];
        }


        float randomPitch = Random.Range(0.8f, 1.1f);
        explotionSound.pitch = randomPitch;

        explotionSound.Play();
    }


    public void MovementPlay()
    {

        // Without randomeMovementSound the clip already on the source is kept, which is why
        // TorretaAim assigns a clip before calling this.
        if (randomeMovementSound)
        {
            int selectedClip = Random.Range(0, movementClips.Count);

            movementSound.clip = movementClips[selectedClip];

        }

        float randomPitch = Random.Range(0.8f, 1.1f);
        movementSound.pitch = randomPitch;

        movementSound.Play();
    }
}
