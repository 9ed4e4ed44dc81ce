/*
 * Flashes an enemy's materials to damageColor when it is hit, and restores them after
 * damageRedColorTimer seconds. ReceiveHit or ReceiveHitTurtleBoss recolors the materials and turns
 * on counting; Update then times the flash and calls RecoveryOriginalColor. typeOfRobot chooses
 * how each kind is tinted and restored: through the main color, the _MainColor or _EmissionColor
 * properties, or by swapping the heart's material.
 */
using System.Collections.Generic;
using UnityEngine;

public class RedMetalControl : MonoBehaviour
{
    public string typeOfCharacter;
    public string typeOfRobot;

    public List<Material> myMaterials;
    public Color normalColor;
    public Color damageColor;
    public List<Color> specialNormalColors;

    public float damageRedColorTimer;
    /// <summary>
    /// Seconds since the last reset; ReceiveHit sets it back to zero, so repeated hits lengthen the
    /// flash.
    /// </summary>
    private float elapdsedRedColor;
    public bool counting;

    public bool isSubBossTower;
    public GameObject MaterialOwnerHearth;
    public Material HearthRedMaterial;
    public Material HearthVioletMaterial;
    public bool heartDead;
    /// <summary>
    /// HP passed in by the last turtle hit; it picks the color the turtle is restored to.
    /// </summary>
    public float turtleCurrentPoints;

    /// <summary>
    /// E.g. with a 0.2 second timer and ReceiveHit at 0 and again at 0.1, colors come back at 0.3.
    /// ReceiveHitTurtleBoss does not reset the elapsed time, so its flash can end sooner.
    /// </summary>
    void Update()
    {
        if(counting)
        {
            elapdsedRedColor += Time.deltaTime;
            if(elapdsedRedColor >= damageRedColorTimer)
            {
                elapdsedRedColor = 0f;
                RecoveryOriginalColor();
            }
        }
    }

    public void ReceiveHitTurtleBoss(float currentHpPoints)
    {
        turtleCurrentPoints = currentHpPoints;
        foreach (Material item in myMaterials)
        {
            item.color = damageColor;
        }
        counting = true;
    }

    public void ReceiveHit()
    {
        // Hits on a sub-boss tower are ignored while its TorretaSubBoss has towerOn false; that
        // component must be present when isSubBossTower is set.
        if (isSubBossTower && GetComponent<TorretaSubBoss>().towerOn == false)
        {
            return;
        }
        else
        {
            elapdsedRedColor = 0f;

            // Every type gets its material color set first; the type checks below add shader
            // properties or swap materials.
            foreach (Material item in myMaterials)
            {
                item.color = damageColor;
            }

            counting = true;

            if (typeOfRobot == "LowCanonBoss")
            {
                myMaterials[1].SetColor("_EmissionColor", Color.red);
            }
            if(typeOfRobot == "Door")
            {
                foreach (Material item in myMaterials)
                {
                    item.SetColor("_MainColor", damageColor);
                }
            }
            if(typeOfRobot == "Hearth" && !heartDead)
            {
                MaterialOwnerHearth.GetComponent<SkinnedMeshRenderer>().material = HearthVioletMaterial;
            }
            if(typeOfRobot == "Watcher")
            {
                foreach (Material item in myMaterials)
                {
                    item.color = damageColor;
                }
            }
            if (typeOfRobot == "BigHeadBoss")
            {
                foreach (Material item in myMaterials)
                {
                    item.SetColor("_MainColor", damageColor);
                }
            }
        }
    }

    /// <summary>
    /// Types not listed here keep the damage tint and leave counting on. LowCanonBoss and a dead
    /// Hearth also leave counting on, so they run this again every damageRedColorTimer seconds.
    /// </summary>
    private void RecoveryOriginalColor()
    {
        if(typeOfRobot == "Tank")
        {
            foreach (Material item in myMaterials)
            {
                item.color = normalColor;
            }

            // Needs at least two materials and one special color; the first two materials end up
            // with specialNormalColors[0] rather than normalColor.
            myMaterials[0].color = specialNormalColors[0];
            myMaterials[1].color = specialNormalColors[0];

            counting = false;
        }
        if (typeOfRobot == "JetBomb")
        {
            foreach (Material item in myMaterials)
            {
                item.color = normalColor;
            }

            counting = false;
        }
        if (typeOfRobot == "ShootingJet")
        {
            foreach (Material item in myMaterials)
            {
                item.color = normalColor;
            }

            counting = false;
        }
        if (typeOfRobot == "Terminator")
        {
            foreach (Material item in myMaterials)
            {
                item.color = normalColor;
            }

            counting = false;
        }
        if (typeOfRobot == "HighCanonBoss")
        {
            foreach (Material item in myMaterials)
            {
                item.color = normalColor;
            }

            counting = false;
        }
        if (typeOfRobot == "LowCanonBoss")
        {
            myMaterials[0].color = normalColor;
            myMaterials[1].color = specialNormalColors[0];
            myMaterials[1].SetColor("_EmissionColor", specialNormalColors[1]);
        }
        if (typeOfRobot == "Door")
        {
            foreach (Material item in myMaterials)
            {
                item.SetColor("_MainColor", normalColor);
            }

            counting = false;
        }
        if (typeOfRobot == "Hearth")
        {
            if (!heartDead)
            {
                MaterialOwnerHearth.GetComponent<SkinnedMeshRenderer>().material = HearthRedMaterial;
                counting = false;
            }
        }
        if (typeOfRobot == "Watcher")
        {
            foreach (Material item in myMaterials)
            {
                item.color = normalColor;
            }
            counting = false;
        }
        if(typeOfRobot == "TurtleBoss")
        {
            // At 700 or more specialNormalColors[0] is used, from 400 up to below 700 [1], and
            // below 400 [2]; e.g. 550 gives [1]. Three special colors are needed.
            if(turtleCurrentPoints >= 700f)
            {
                myMaterials[0].color = specialNormalColors[0];
            }
            if(turtleCurrentPoints < 700f && turtleCurrentPoints >= 400f)
            {
                myMaterials[0].color = specialNormalColors[1];
            }
            if(turtleCurrentPoints < 400f)
            {
                myMaterials[0].color = specialNormalColors[2];
            }

            counting = false;
        }
        if(typeOfRobot == "BigHeadBoss")
        {
            foreach (Material item in myMaterials)
            {
                item.SetColor("_MainColor", normalColor);
            }

            counting = false;
        }
    }
}
