using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the eyes the brain boss drops (SniperEye objects EyeLeft, EyeRight, EyeLeft2, EyeRight2 of
/// BrainBoss on this object). BossCicle enables it when the shield drops; the eyes then take turns:
/// the left eyes aim and shoot for turnTime seconds, then the right eyes. Once the boss health falls
/// under midHealth it starts BossSecondWave, which drops the second pair and sets fourEyesActivated.
/// deadEyes (set by BrainDeath) kills the eyes still up and stops this script.
/// </summary>
public class BrainBossEyesManagger : MonoBehaviour
{
    public BrainBoss bossScript;
    public Health hpScript;

    [Header("Eyes Settings -----------")]
    public float midHealth;
    public bool fourEyesActivated;
    public bool deadEyes;
    public float turnTime;
    public int currentTurn;

    List<SniperEye> eyes = new List<SniperEye>();
    List<SniperEye> startedEyes = new List<SniperEye>();
    float elapsedTurn;
    bool secondWave;

    void Start()
    {
        if (bossScript == null)
        {
            bossScript = GetComponent<BrainBoss>();
        }
        if (hpScript == null)
        {
            hpScript = GetComponent<Health>();
        }

        // Order matters: even indices are the left eyes, odd the right ones, the first pair is
        // dropped by BossCicle and the second by BossCicle2.
        AddEye(bossScript.EyeLeft);
        AddEye(bossScript.EyeRight);
        AddEye(bossScript.EyeLeft2);
        AddEye(bossScript.EyeRight2);
    }

    void AddEye(GameObject eye)
    {
        eyes.Add(eye != null ? eye.GetComponent<SniperEye>() : null);
    }

    void Update()
    {
        if (deadEyes)
        {
            KillEyes();
            // OnDisable stops whatever eye was still on its turn.
            this.enabled = false;
            return;
        }

        // Only once: nothing else calls BossSecondWave.
        if (!secondWave && hpScript.CurrentHp < midHealth)
        {
            secondWave = true;
            bossScript.BossSecondWave();
        }

        int eyesInPlay = fourEyesActivated ? 4 : 2;

        // An eye starts (target, shield off) the first frame it is seen active after its drop.
        for (int i = 0; i < eyesInPlay && i < eyes.Count; i++)
        {
            if (eyes[i] != null && eyes[i].gameObject.activeInHierarchy && !startedEyes.Contains(eyes[i]))
            {
                eyes[i].StartEnemy();
                startedEyes.Add(eyes[i]);
            }
        }

        elapsedTurn += Time.deltaTime;
        if (turnTime > 0 && elapsedTurn >= turnTime)
        {
            elapsedTurn = elapsedTurn % turnTime;
            currentTurn = (currentTurn + 1) % 2;
        }

        for (int i = 0; i < eyes.Count; i++)
        {
            if (eyes[i] != null && startedEyes.Contains(eyes[i]))
            {
                // With no turnTime set, every eye in play attacks at once.
                eyes[i].canAttack = i < eyesInPlay && (turnTime <= 0 || i % 2 == currentTurn);
            }
        }
    }

    void OnDisable()
    {
        foreach (SniperEye eye in startedEyes)
        {
            if (eye != null)
            {
                eye.canAttack = false;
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
            if (eye != null && eye.gameObject.activeInHierarchy)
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
