/*
 * Plays boss damage feedback. Level 1 plays a voice line, an impact sound and an explosion, then
 * repeats a lightning effect every two seconds. Level 2 turns on sparks instead of lightning, and
 * NeedAssistance plays another voice line.
 */
using UnityEngine;

public class ShebotSparksDamage : MonoBehaviour
{
    public ParticleSystem lightning;
    public GameObject sparks;
    public ParticleSystem explosionLvl1;
    public Stage2BossSoundB soundScript;

    public void DamageLevel1()
    {
        soundScript.PlayVoiceSound(2);
        MasterAudio.AudioResources.PlaySmallExplotionImpact();
        explosionLvl1.Play();

        InvokeRepeating("PlayLight", 0f, 2f);
    }

    void PlayLight() 
    {
        lightning.Play();
    }

    public void DamageLevel2()
    {
        soundScript.PlayVoiceSound(2);
        explosionLvl1.Play();
        MasterAudio.AudioResources.PlaySmallExplotionImpact();
        sparks.SetActive(true);
    }

    public void NeedAssistance()
    {
        soundScript.PlayVoiceSound(4);
    }
}
