/*
 * Drives a scrolling stage. Each frame it moves the listed objects on their x or z axes by speedX,
 * scrolls the mines, and leapfrogs two tunnel pieces once they pass minXvalue. It also activates
 * the boss once a per-second counter reaches valueBossOn. A coroutine started in Start switches on
 * wall setups at configured delays, then starts a speed boost and the signs, and finally starts an
 * alarm light cycle that Update runs. The player list is refreshed by tag every second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rewired;

public class ScrollStage : MonoBehaviour
{

    public GameObject stage;
    public bool boss2DFight;

    [Header("Movement Settings -----------")]
    public float speedX;
    public List<GameObject> moveOnXobj;
    public List<GameObject> bossTunnelMoveOnZ;

    public GameObject minesMaster;
    public float minesSpeed;

    public GameObject wallsMaster;
    public float wallsSpeed;

    public bool boostSpeed;

    [Header("Engage loop Settings -----------")]
    public GameObject TunelA, TunelB;
    public Transform TunelAEngage, TunelBEngage;

    [Header("Movement Settings -----------")]
    public GameObject boss;
    /// <summary>
    /// Seconds since Start, raised by SecondUp once per second and compared with valueBossOn in
    /// Update.
    /// </summary>
    public int timer;
    public bool bossOn;
    public int valueBossOn;
    /// <summary>
    /// World x threshold. A tunnel piece whose x falls below it is moved to the other piece's
    /// engage point.
    /// </summary>
    public float minXvalue;

    [Header("In loop Settings -----------")]
    public List<GameObject> rightWallColumns;

    [Header("In loop Settings -----------")]
    public List<GameObject> wallsSetups;
    public int currentwallSetup;

    /// <summary>
    /// Delays in seconds read by WallsControl, indices 0 through 7, so the list needs at least
    /// eight entries and wallsSetups at least six.
    /// </summary>
    public List<float> wallsStartTimes;

    [Header("signs Settings -----------")]
    public BarrierSounds barriersScript;

    [Header("Alarm Settings -----------")]


    public Light mainLight;


    /// <summary>
    /// Rate fed to both lerps of the alarm cycle. At zero, t would never move, so the color index
    /// would never advance.
    /// </summary>
    [SerializeField]
    [Range(0.0f, 5.0f)]
    private float lerpTime;
    /// <summary>
    /// Colors the alarm cycle steps through. colorIndex wraps to 0 once it reaches the array
    /// length.
    /// </summary>
    [SerializeField]
    Color[] myColors = null;
    public int colorIndex = 0;
    /// <summary>
    /// Progress toward the next color step. It eases toward 1, and each time it passes 0.9 the
    /// index advances.
    /// </summary>
    float t = 0f;

    public bool changeLightColors;

    public Color whiteColor, redColor;
    public AudioSource alarmSound;

    public List<GameObject> CurrentPlayers = new List<GameObject>();

    // Start is called before the first frame update
    void Start()
    {
        // SecondUp runs at once, so timer is 1 right after Start. CheckPlayers first runs one
        // second later.
        InvokeRepeating("SecondUp", 0f, 1f); 
        InvokeRepeating("CheckPlayers", 1f, 1f); 

        StartCoroutine("WallsControl");
    }

    // Update is called once per frame
    void Update()
    {
        // Objects in moveOnXobj move along their own x axis and tunnel objects along their own z
        // axis, both at speedX.
        foreach(GameObject o in moveOnXobj)
        {
            o.transform.Translate(speedX * Time.deltaTime, 0, 0);
        }

        foreach(GameObject o in bossTunnelMoveOnZ)
        {
            o.transform.Translate(0, 0, speedX * Time.deltaTime);
        }

        minesMaster.transform.Translate(minesSpeed * Time.deltaTime, 0, 0);

        // With valueBossOn at 60, timer reaches 60 about 59 seconds after Start, because the first
        // SecondUp call runs immediately. bossOn keeps this from running again.
        if(timer >= valueBossOn && !bossOn)
        {
            bossOn = true;
            boss.SetActive(true);
            speedX = -40;

            Invoke("ShowPlayersNumber", 3f);
        }

        // The tunnel pieces leapfrog: A is placed at B's engage point and B at A's, giving an
        // endless tunnel.
        if(TunelA.transform.position.x < minXvalue)
        {
            Engage2();
        }

        if(TunelB.transform.position.x < minXvalue)
        {
            Engage1();
        }

        // The boost lowers speedX by one per second until it reaches -20, then clears itself. For
        // example, from -10 it takes about ten seconds. If speedX is already -20 or lower, the
        // flag stays set and nothing changes.
        if (boostSpeed)
        {
            if(speedX > -20){
            speedX -= Time.deltaTime;
                
                if(speedX <= -20){
                boostSpeed = false;
                    
                }
            }
        }


        // The light eases toward the target color while t eases toward 1 at the same rate. When t
        // passes 0.9 it restarts at 0 and the next color becomes the target.
        if (changeLightColors)
        {
            mainLight.color = Color.Lerp(mainLight.color, myColors[colorIndex], lerpTime * Time.deltaTime);

            t = Mathf.Lerp(t, 1f, lerpTime * Time.deltaTime);
            if (t > .9f)
            {
                t = 0f;
                colorIndex++;

                // The alarm plays when the index becomes 1, 3 or 5, so it sounds three times per
                // run.
                if(colorIndex == 1 || colorIndex == 3 || colorIndex == 5)
                {
                    alarmSound.Play();
                }

                // The cycle stops once the index reaches 7, and the light keeps the color it had
                // reached. The wrap below still runs, so with a seven-color array the index ends
                // at 0.
                if(colorIndex >= 7)
                {
                    changeLightColors = false;
                }
                colorIndex = (colorIndex >= myColors.Length) ? 0 : colorIndex;
            }
        }
    }

    void ShowPlayersNumber()
    {

        // Players are looked up by tag when this runs. Each must carry a playerBikeHitbox, whose
        // ShowPlayerNumber coroutine is started by name.
        CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));

        foreach (GameObject g in CurrentPlayers)
        {
            g.GetComponent<playerBikeHitbox>().StartCoroutine("ShowPlayerNumber");
        }
    }

    void CheckPlayers()
    {

        // The list is rebuilt from tagged objects each second. With none left, only a console
        // message is printed.
        CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));

        if(CurrentPlayers.Count < 1)
        {
            print("pausar todo");
        }

    }

    void SecondUp()
    {
        timer++;
    }

    /// <summary>
    /// Called when tunnel B falls below minXvalue.
    /// </summary>
    public void Engage1()
    {
        TunelB.transform.position = TunelAEngage.position;
    }

    public void Engage2()
    {
        TunelA.transform.position = TunelBEngage.position;
    }

    /// <summary>
    /// Turns the right wall columns on. TurnOffRightWalls undoes it.
    /// </summary>
    public void finalCamera3d()
    {
        foreach (GameObject o in rightWallColumns)
        {
            o.SetActive(true);
        }
    }

    public void TurnOffRightWalls()
    {
        foreach (GameObject o in rightWallColumns)
        {
            o.SetActive(false);
        }
    }

    IEnumerator WallsControl()
    {
        // Each wait counts from the end of the previous step. With delays of 5 and 10, the second
        // setup appears 15 seconds after Start.
        yield return new WaitForSeconds(wallsStartTimes[0]);
        wallsMaster = wallsSetups[0];
        wallsMaster.SetActive(true);
        yield return new WaitForSeconds(wallsStartTimes[1]);
        wallsMaster = wallsSetups[1];
        wallsMaster.SetActive(true);
        yield return new WaitForSeconds(wallsStartTimes[2]);
        wallsMaster = wallsSetups[2];
        wallsMaster.SetActive(true);
        yield return new WaitForSeconds(wallsStartTimes[3]);
        wallsMaster = wallsSetups[3];
        wallsMaster.SetActive(true);
        yield return new WaitForSeconds(wallsStartTimes[4]);
        // This step starts the boost and the signs without activating a setup. Setups 4 and 5
        // follow after delays 5 and 6.
        boostSpeed = true;
        barriersScript.SignsTimer(.3f);
        yield return new WaitForSeconds(wallsStartTimes[5]);
        wallsMaster = wallsSetups[4];
        wallsMaster.SetActive(true);
        yield return new WaitForSeconds(wallsStartTimes[6]);
        wallsMaster = wallsSetups[5];
        wallsMaster.SetActive(true);
        yield return new WaitForSeconds(wallsStartTimes[7]);
        // The last delay starts the alarm color cycle run in Update.
        changeLightColors = true;
    }

}
