/*
 * Raises the platform camera's height cap as the camera crosses a stretch of the stage, and only
 * when one of the active characters is Z. Start reads each player's character unless that player
 * is game over, and disables the component if neither character is Z.
 */
using UnityEngine;

public class HelperCamSt5 : MonoBehaviour
{

    public float distanciaEntrePuntos;
    public float distanceToA;
    public float startX;
    public float effectValue;
    public float ammountYPlus;
    public float multiple;
    public CamPlataforma camScript;
    public float goalX;
    public GameObject Thecamera;
    public string p1Name, p2Name;
    public bool go;
    // Start is called before the first frame update
    void Start()
    {
        if(!SettingsGamemanagger.Instance.p1GameOver)
        {
            p1Name = SettingsGamemanagger.Instance.p1Character;
        }

        if (!SettingsGamemanagger.Instance.p2GameOver)
        {
            p2Name = SettingsGamemanagger.Instance.p2Character;
        }
        // A player who is game over keeps the name set in the inspector for this check.
        if (p1Name != "Z" && p2Name != "Z" )
        {
            this.enabled = false; //DEsactivamos este component esde el start. dejamos existir el resto para cuando Z esta presente
        }

        if(p1Name == "Z"|| p2Name == "Z"   )
        {
            go = true;
        }
       
    }

    // Update is called once per frame
    void Update()
    {
        if (go)
        {
            // Between startX and goalX the cap grows in a straight line with progress: with startX
            // 10, goalX 50, multiple 6 and X 30, effectValue is 0.5 and maxYpos becomes 0.5 × 6 −
            // 2 = 1.
            if (transform.position.x >= startX && transform.position.x <= goalX)
            {
                distanciaEntrePuntos = Mathf.Abs(startX - goalX);
                distanceToA = Mathf.Abs(startX - transform.position.x);

                effectValue = distanceToA / distanciaEntrePuntos;
                ammountYPlus = effectValue * multiple - 2;

                camScript.useMaxYpos = true;
                camScript.maxYpos = ammountYPlus;
            }

            // Past X 150 the cap is switched off, and CamPlataforma follows the players' height
            // without it; this check runs after the one above, so it wins.
            if (transform.position.x >= 150)
            {
                camScript.useMaxYpos = false;
            }
        }

        


        
    }
}
