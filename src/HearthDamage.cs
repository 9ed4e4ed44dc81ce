/*
 * Flashes an enemy's materials to damageColor on each hit. After damageRedColorTimer seconds it
 * restores colors chosen by the typeOfRobot string. ReceiveHit restarts the timer, Update advances
 * it, and RecoveryOriginalColor resets the colors. For every listed type except LowCanonBoss, it
 * also stops counting.
 */
using System.Collections.Generic;
using UnityEngine;

public class HearthDamage : MonoBehaviour
{
    public string typeOfCharacter;
    public string typeOfRobot;
    public List<Material> myMaterials;
    public Color normalColor;
    public Color damageColor;
    public List<Color> specialNormalColors;

    float elapdsedRedColor;
    public float damageRedColorTimer;
    bool counting;

    public bool isSubBossTower;


    private void Update()
    {
        if (counting)
        {
            elapdsedRedColor += Time.deltaTime;

            if (elapdsedRedColor >= damageRedColorTimer)
            {
                // Keeps the overshoot; for example, a timer of 0.2 and an elapsed time of 0.23
                // leave 0.03.
                elapdsedRedColor %= damageRedColorTimer;
                RecoveryOriginalColor();
            }
        }
    }

    public void ReceiveHit()
    {
        // A sub-boss tower ignores hits while its TorretaSubBoss reports towerOn as false, so it
        // neither flashes nor starts the timer. The TorretaSubBoss component must be on the same
        // object.
        if (isSubBossTower)
        {
            if (!GetComponent<TorretaSubBoss>().towerOn)
            {
                return;
            }
        }


        print("receive hit");
        // Resetting the timer means repeated hits extend the flash.
        elapdsedRedColor = 0;
        foreach (var item in myMaterials)
        {
            item.color = damageColor;
        }
        counting = true;

        if (typeOfRobot == "LowCanonBoss")
        {
            myMaterials[1].SetColor("_EmissionColor", Color.red);
        }

        // Door materials are also tinted through a _MainColor property, in addition to the
        // standard color.
        if(typeOfRobot == "Door")
        {
            foreach (var item in myMaterials)
            {
                item.SetColor("_MainColor", damageColor);
            }
        }
    }

    private void RecoveryOriginalColor()
    {
        if (typeOfRobot == "Tank")
        {
            foreach (var item in myMaterials)
            {
                item.color = normalColor;
            }
            // Tank needs at least two materials and one special color. Its first two materials
            // take specialNormalColors[0] instead of normalColor.
            myMaterials[0].color = specialNormalColors[0];
            myMaterials[1].color = specialNormalColors[0];
            counting = false;
        }

        if (typeOfRobot == "JetBomb")
        {
            foreach (var item in myMaterials)
            {
                item.color = normalColor;
            }
            counting = false;
        }

        if (typeOfRobot == "ShootingJet")
        {

            foreach (var item in myMaterials)
            {
                item.color = normalColor;
            }
            counting = false;
        }

        if (typeOfRobot == "Terminator")
        {
            foreach (var item in myMaterials)
            {
                item.color = normalColor;
            }
            counting = false;
        }

        if (typeOfRobot == "HighCanonBoss")
        {
            foreach (var item in myMaterials)
            {
                item.color = normalColor;
            }
            counting = false;
        }

        // LowCanonBoss needs two materials and two special colors. Because counting stays true,
        // Update repeats this restore every damageRedColorTimer seconds.
        if (typeOfRobot == "LowCanonBoss")
        {
            myMaterials[0].color = normalColor;
            myMaterials[1].color = specialNormalColors[0];
            myMaterials[1].SetColor("_EmissionColor", specialNormalColors[1]);
        }

        if(typeOfRobot == "Door")
        {
            foreach (var item in myMaterials)
            {
                item.SetColor("_MainColor", normalColor);
            }
            counting = false;
        }
    }

}
