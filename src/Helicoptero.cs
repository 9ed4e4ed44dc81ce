/*
 * Animates a 2D helicopter scene built from UI images. Start schedules three repeating timers: one
 * flips the up/down direction, one swaps both rotor sprites and one steps the two fire animations.
 * Update moves the helicopter, grows the city image and runs three alpha fades on CanvasGroups.
 * The light fade and the first storm fade are small state machines driven by pairs of on/off flags
 * and an elapsed timer. The first storm flash schedules PlayStormm, which also starts the StormTwo
 * coroutine once; that coroutine drives the second storm image through a fixed timed sequence read
 * from times and Speeds.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Helicoptero : MonoBehaviour
{

    [Header("General Settings --------")]
    //General Info
    public GameObject helicoptero;

    public float speed;

    public bool up;                                       //El helicoptero sube o baja 

    public float timeStart;                              //Tiempo que tarda en empezar a subir y bajar 

    public float timeReset;                              //Tiempo que tarda en hacer el siguiente cambio

    public AudioSource helicopterSound;

    public GameObject cityImg;

    public float sizeSpeed;

    [Header("Helices Settings --------")]
    //Helices
    public UnityEngine.UI.Image heliceImg;

    public Sprite heliceA;

    public Sprite heliceB;

    public float heliceTimer;

    private bool spriteA;

    public UnityEngine.UI.Image helice2Img;

    public Sprite helice2A;

    public Sprite helice2B;

    [Header("Fire Settings --------")]
    //Fire Animation

    public UnityEngine.UI.Image fire1;               //Primer fuego

    public System.Collections.Generic.List<UnityEngine.Sprite> fireSprites;  //Lista de sprites del fuego

    public UnityEngine.UI.Image fire2;               //Segundo fuego

    public System.Collections.Generic.List<UnityEngine.Sprite> fireSprites2;

    public float timeNextSprite; //Tiempo que tarda su animacion en finalizar

    public int currentSprite;    //Sprite actual

    [Header("Light Settings --------")]
    //Light Animation
    public CanvasGroup lightImg;

    public bool LightOn;

    public bool LightOff;

    public float timeNextLight;

    /// <summary>
    /// Seconds spent in the fading-out state; the modulo in LightControl carries any overshoot into
    /// the next cycle.
    /// </summary>
    float elapsedNextLight = 0f; 

    public float speedLight;


    [Header("Storm Settings --------")]
    //Storm Animation
    public CanvasGroup stormImg;

    public bool LightOn2;

    public bool LightOff2;

   

    public float timeNextLight2;

    float elapsedNextLight2 = 0f;

    public float speedLight2;

    public AudioSource stormSound;

    /// <summary>
    /// Makes the storm sound start only on the first storm cycle.
    /// </summary>
    bool onePlayMusic;

    //Storm 2 Animation
    public CanvasGroup Storm2;      //Storm 2 Image

    public List<float> times;       //Times of next On to Off

    public List<float> Speeds;      //Speed to make On or Off

    
    /// <summary>
    /// Index into Speeds; StormTwo raises it three times, so Speeds needs at least four entries.
    /// </summary>
    public int currentSpeed;        //Current Speed

    private bool storm2On;          //Storm 2 On

    private bool storm2Off;         //Storm 2 Off

    private bool oneCallCoroutine2; //Call Coroutine once
    void Start()
    {

        // The direction flips every timeReset seconds after a timeStart delay. Because Update
        // moves at speed units per second, the helicopter bobs about speed * timeReset units each
        // way.
        InvokeRepeating("MoverHelicoptero", timeStart, timeReset);

        InvokeRepeating("AnimacionHelice", heliceTimer, heliceTimer);

        InvokeRepeating("AnimFires", timeNextSprite, timeNextSprite);

    }

    void Update()
    {

        HelicopterMovement();

        LightControl();

        StormControl();

        Storm2Control();

        CityControl();

    }


    //Light Functions
    void LightControl()   //Light Animation
    {
        // In the fade-out phase alpha drops toward 0 while the timer runs; the wait is
        // timeNextLight seconds however fast the fade itself finishes.
        if (LightOff == true)
        {

            if (lightImg.alpha > 0)
            {

                lightImg.alpha -= speedLight * Time.deltaTime;

            }

            elapsedNextLight += Time.deltaTime;
            if (elapsedNextLight >= timeNextLight)
            {
                LightOn = true;
                LightOff = false;
                // The modulo keeps the overshoot so cycles don't drift by frame length. For
                // example, timeNextLight 2 and elapsed 2.03 leave 0.03.
                elapsedNextLight %= timeNextLight;
            }
            
           
        }

        // This is checked after the switch above, so the fade-in starts in the same frame the
        // timer expires. If both flags start false, nothing animates.
        if (LightOn == true)
        {

            if (lightImg.alpha < 1)
            {

                lightImg.alpha += speedLight * Time.deltaTime;

            }

            if (lightImg.alpha >= 1)
            {

                LightOff = true;

                LightOn = false;

            }

        }

    }

    void StormControl()   //Storm 1 Animation
    {
        if (LightOff2 == true)
        {

            if (stormImg.alpha > 0)
            {

                stormImg.alpha -= speedLight2 * Time.deltaTime;

            }

            elapsedNextLight2 += Time.deltaTime;
            if (elapsedNextLight2 >= timeNextLight2)
            {
                LightOff2 = false;
                elapsedNextLight2 = 0;

                // Only the first wait uses the inspector value; every later cycle waits 11
                // seconds.
                timeNextLight2 = 11f;

                // Neither flag is set for the next half second, so the storm image holds its alpha
                // until PlayStormm turns LightOn2 on.
                Invoke("PlayStormm",.5f);

                if (onePlayMusic == false)
                {

                    stormSound.Play();

                    onePlayMusic = true;

                }

            }


        }

        // The fade-in climbs to 1 and then hands back to the fade-out state, whose timer was reset
        // to 0.
        if (LightOn2 == true)
        {

            if (stormImg.alpha < 1)
            {

                stormImg.alpha += speedLight2 * Time.deltaTime;

            }

            if (stormImg.alpha >= 1)
            {

                LightOff2 = true;

                LightOn2 = false;

            }

        }

    }

    //Start Storm
    void PlayStormm()
    {

        LightOn2 = true;

        // PlayStormm runs on every storm cycle, but this flag lets StormTwo start only once.
        if (oneCallCoroutine2 == false)
        {

            StartCoroutine("StormTwo");

            oneCallCoroutine2 = true;

        }

    
       
    }

    //Storm 2 Control
    void Storm2Control()
    {

        if (storm2On == true)
        {

            if (Storm2.alpha < 1)
            {

                // The step is added per frame with no Time.deltaTime factor, so the fade length is
                // counted in frames. For example, a step of 0.05 takes alpha from 0 to 1 in 20
                // frames.
                Storm2.alpha += Speeds[currentSpeed];

            }

        }

        if (storm2Off == true)
        {

            if (Storm2.alpha > 0)
            {

                Storm2.alpha -= Speeds[currentSpeed];

            }

        }

    }

    //Helicopter Movement
    void HelicopterMovement()
    {
        if (up == true)
        {

            helicoptero.transform.Translate(0, speed * Time.deltaTime, 0);

        }

        else
        {

            helicoptero.transform.Translate(0, -speed * Time.deltaTime, 0);

        }

    }

    public void MoverHelicoptero()
    {

        up = !up;

    }

    //Helice Movement
    public void AnimacionHelice()
    {
        // Flipping before the checks makes the frames alternate A, B, A on each timer tick, and
        // both rotors always show the same letter.
        spriteA = !spriteA;

        if (spriteA == true)
        {
            heliceImg.sprite = heliceA;

            helice2Img.sprite = helice2A;

        }
        if (spriteA == false)
        {
            heliceImg.sprite = heliceB;

            helice2Img.sprite = helice2B;

        }
    }

    //Fire Movement
    public void AnimFires()
    {

        // Both fires share one index, so fireSprites2 needs at least as many entries as
        // fireSprites.
        fire1.sprite = fireSprites[currentSprite];

        fire2.sprite= fireSprites2[currentSprite];

        if (currentSprite < fireSprites.Count)
        {

            currentSprite += 1;

        }

        // Wraps after the last sprite; with 4 sprites the index goes 0, 1, 2, 3 and back to 0.
        if (currentSprite >= fireSprites.Count)
        {

            currentSprite = 0;

        }


    }

    //Storm 2
    IEnumerator StormTwo()
    {

            // Nine waits run from times[0] to times[8]: on, off, then three more on/off pairs,
            // each one Speeds step faster. storm2Off is left set at the end, so the image drains
            // to 0 and stays there.
            yield return new WaitForSeconds(times[0]);

        //Cloud Storm
        storm2On = true;

            yield return new WaitForSeconds(times[1]);

        //Clean Cloud
        storm2On = false;

        storm2Off = true;

            yield return new WaitForSeconds(times[2]);

        //Change Speed
        currentSpeed += 1;

        //Cloud Storm
        storm2Off = false;

        storm2On = true;

            yield return new WaitForSeconds(times[3]);

        //Clean Cloud
        storm2On = false;

        storm2Off = true;

            yield return new WaitForSeconds(times[4]);

        //Change Speed
        currentSpeed += 1;

        //Cloud Storm
        storm2Off = false;

        storm2On = true;

            yield return new WaitForSeconds(times[5]);

        //Clean Cloud
        storm2On = false;

        storm2Off = true;

            yield return new WaitForSeconds(times[6]);

        //Change Speed
        currentSpeed += 1;

        //Cloud Storm
        storm2Off = false;

        storm2On = true;

            yield return new WaitForSeconds(times[7]);

        //Clean Cloud
        storm2On = false;

        storm2Off = true;

            yield return new WaitForSeconds(times[8]);





    }

    //City Size Change
   void CityControl()
    {

        // The scale grows by sizeSpeed per second on x and y while z stays unchanged; this code
        // sets no upper limit.
        cityImg.transform.localScale += new Vector3(sizeSpeed*Time.deltaTime,sizeSpeed*Time.deltaTime,0);

    }

}
