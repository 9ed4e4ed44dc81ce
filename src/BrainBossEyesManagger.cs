using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the eyes the brain boss drops (SniperEye objects EyeLeft, EyeRight, EyeLeft2, EyeRight2 of
/// BrainBoss on this object). BossCicle enables it when the shield drops; each eye is started once
/// as it drops. Once the boss health falls under midHealth it starts BossSecondWave, which drops the
/// second pair and sets fourEyesActivated.
/// deadEyes (set by BrainDeath) kills the eyes still up and stops this script.
/// </summary>
public class BrainBossEyesManagger : MonoBehaviour
{
    [Header("Eyes Settings -----------")]
    public float midHealth;
    public bool fourEyesActivated;
    public bool deadEyes;

    BrainBoss bossScript;
    Health hpScript;
    List<SniperEye> eyes = new List<SniperEye>();
    List<SniperEye> startedEyes = new List<SniperEye>();
    bool secondWave;

    void Start()
    {
        bossScript = GetComponent<BrainBoss>();
        hpScript = GetComponent<Health>();
        foreach (GameObject eye in new GameObject[] { bossScript.EyeLeft, bossScript.EyeRight, bossScript.EyeLeft2, bossScript.EyeRight2 })
        {
            eyes.Add(eye.GetComponent<SniperEye>());
        }
    }

    void Update()
    {
        if (deadEyes)
        {
            KillEyes();
            this.enabled = false;
            return;
        }

        // Only once: nothing else calls BossSecondWave.
        if (!secondWave && hpScript.CurrentHp < midHealth)
        {
            secondWave = true;
            bossScript.BossSecondWave();
        }

        // An eye starts (target, shield off) the first frame it is seen active after its drop.
        foreach (SniperEye eye in eyes)
        {
            if (eye.gameObject.activeInHierarchy && !startedEyes.Contains(eye))
            {
                eye.StartEnemy();
                startedEyes.Add(eye);
            }
        }
    }

    /// <summary>
    /// Same rule as HearthManagger's sniper eyes: autoKill is set before Death, so the eyes play
    /// the shared eye death sound (which does not stack) instead of each its own.
    /// </summary>
    void KillEyes()
    {
        SniperEye last = null;
        foreach (SniperEye eye in eyes)
        {
            if (eye.gameObject.activeInHierarchy)
            {
                eye.autoKill = true;
                eye.Death("Fire");
                last = eye;
            }
        }
        if (last != null)
        {
            last.AutoKillOnlySound();
        }
    }
}
