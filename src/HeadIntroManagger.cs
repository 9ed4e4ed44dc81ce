/*
 * Runs the head boss's intro as a chain of phases in Update, each started by a bool flag that the
 * previous phase sets. Players are locked and lifted to a set height, the camera glides to the
 * boss pose, and a sphere moves, grows, stretches and thins out. The sphere then fades while the
 * head fades in, stretches and settles to a fixed size. Timed Invoke calls then release the
 * players and wake the boss. Nothing in the sphere phase runs unless firstFace is already true
 * when the camera arrives.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HeadIntroManagger : MonoBehaviour
{
    public List<GameObject> CurrentPlayers = new List<GameObject>();

    public HeadSound soundScript;
    public bool onIntro;
    public HeadBossMovement bossScript;


    [Header("Camera Settings -----------")]
    public GameObject mainCamera;
    public Transform camBossPos;
    public float speedCam;
    public float speedRotCam;
    public bool moveCam;



    [Header("Sphere intro Settings -----------")]
    public GameObject sphereIntro;
    public Transform sphereTarget;
    public GameObject headMasterObj;
    public BackGroundScroll scrollScript;
    public float sphereSpeed;
    public float increaseAmmount;
    public float LimitYSphere;
    public bool firstFace;
    public bool secondFace;
    public bool thirFace;
    public bool introSphereMove;

    //Sphere Fade Settings
    public MeshRenderer sphereRender;
    public Material sphereMaterial;
    public float fadeSpeed;
    public bool fadeOut;
    public float timeFade;
    public float counterFadeS;
    public float counterFadeSvalue;



    [Header("Head intro Settings -----------")]
    public GameObject HeadObj;
    public SkinnedMeshRenderer headRenderer;
    public Material headMat;
    public bool fadeIn;
    public float HeadTimeFade;
    float counterFade;
    public float CounterFadeValue;

    public bool estirarCara;
    public float CaraSpeed;
    public bool caraNormalSize;

    public float localZvalue;

    public GameObject HeadObjEyes;
    public MeshRenderer headRendererEyes;
    public Material headMatEyes;
    public float alphaValueEyes;
    public Color whiteColor;
    public float eyesSpeed;
    public bool activateEyes;

    public GameObject fightEyes;

    [Header("Head duplicado Settings -----------")]
    //Head duplicado
    public SkinnedMeshRenderer headIntroRenderer;

    [Header("Effect intro Settings -----------")]
    public GameObject fxDistortion;

    public float increasePlus;
    public float minsPlus;


    [Header("Players intro Settings -----------")]
    public float Yvalue;
    public float speedPlayers;

    public Vector3 p1Pos;
    public Vector3 p2Pos;



    [Header("Canvas Settings -----------")]
    public CanvasGroup canvasHead;
    public Slider sliderHead;
    public bool awakeCanvas;
    public float refillSpeed;
    public float fadeSpeedCanvas;



    /// <summary>
    /// Prepares the intro head as fully transparent so the later fade-in starts from alpha 0. It
    /// also marks the global settings as being in the head boss fight.
    /// </summary>
    void Start()
    {
        // Reading .material gives this renderer its own material instance, so alpha changes here
        // affect only this head.
        headMat = headIntroRenderer.material;
        Color whiteColor = headMat.color;
        headMat.color = new Color(whiteColor.r, whiteColor.g, whiteColor.b, 0f);
        headIntroRenderer.enabled = true;

        headMatEyes = headRendererEyes.material;

        fxDistortion.SetActive(true);


        SettingsGamemanagger.Instance.isHeadBossFight = true;

    }

    void Update()
    {
    

        // Once the intro sound starts, the boss canvas fades in at fadeSpeedCanvas alpha per
        // second and the health slider fills at refillSpeed per second.
        if(awakeCanvas)
        {
            if(canvasHead.alpha < 1)
            {
                canvasHead.alpha += fadeSpeedCanvas * Time.deltaTime;
            }

            sliderHead.value += refillSpeed * Time.deltaTime;
        }

       




        // The player list is rebuilt every frame. Only counts of one or two are handled. Each ship
        // is kept locked while it moves straight toward height Yvalue, with x and z unchanged.
        if (onIntro)
        {
            CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));
            if(CurrentPlayers.Count == 1)
            {
                CurrentPlayers[0].GetComponent<PlayerShipMovement>().canMove = false;
                CurrentPlayers[0].GetComponent<PlayerShipMovement>().canShoot = false;
                p1Pos = new Vector3(CurrentPlayers[0].transform.position.x, Yvalue, CurrentPlayers[0].transform.position.z);
                CurrentPlayers[0].transform.position = Vector3.MoveTowards(CurrentPlayers[0].transform.position, p1Pos, speedPlayers * Time.deltaTime);
            }
            if (CurrentPlayers.Count == 2)
            {
                CurrentPlayers[0].GetComponent<PlayerShipMovement>().canMove = false;
                CurrentPlayers[0].GetComponent<PlayerShipMovement>().canShoot = false;
                p1Pos = new Vector3(CurrentPlayers[0].transform.position.x, Yvalue, CurrentPlayers[0].transform.position.z);
                CurrentPlayers[0].transform.position = Vector3.MoveTowards(CurrentPlayers[0].transform.position, p1Pos, speedPlayers * Time.deltaTime);

                CurrentPlayers[1].GetComponent<PlayerShipMovement>().canMove = false;
                CurrentPlayers[1].GetComponent<PlayerShipMovement>().canShoot = false;
                p2Pos = new Vector3(CurrentPlayers[1].transform.position.x, Yvalue, CurrentPlayers[1].transform.position.z);
                CurrentPlayers[1].transform.position = Vector3.MoveTowards(CurrentPlayers[1].transform.position, p2Pos, speedPlayers * Time.deltaTime);
            }
        }



        if (moveCam)
        {
            mainCamera.transform.position = Vector3.MoveTowards(mainCamera.transform.position, camBossPos.position, speedCam * Time.deltaTime);
            // The turn step is in degrees: for example, speedRotCam 0.9 gives 90 degrees per
            // second.
            float rotSpeedNew = speedRotCam * 100 * Time.deltaTime;
            mainCamera.transform.rotation = Quaternion.RotateTowards(mainCamera.transform.rotation, camBossPos.rotation,  rotSpeedNew);

            // MoveTowards and RotateTowards land exactly on their targets, so this check becomes
            // true once both have arrived. Background scrolling then stops and the sphere phase
            // begins.
            if(mainCamera.transform.position == camBossPos.position && mainCamera.transform.rotation == camBossPos.rotation)
            {
                scrollScript.speed = 0;
                scrollScript.enabled = false;
                introSphereMove = true;

                moveCam = false;

            }
    

        }


        if (introSphereMove)
        {
            // Phase one moves the sphere toward sphereTarget while it grows evenly on all axes. On
            // arrival it plays the intro sound and wakes the canvas.
            if(firstFace)
            {
                //1.Movimiento.
                sphereIntro.transform.position = Vector3.MoveTowards(sphereIntro.transform.position, sphereTarget.position, sphereSpeed * Time.deltaTime);

                //2.Aumentar y cara se asoma
                sphereIntro.transform.localScale = sphereIntro.transform.localScale + new Vector3(increaseAmmount * Time.deltaTime, increaseAmmount * Time.deltaTime, increaseAmmount * Time.deltaTime);


                if (sphereIntro.transform.position == sphereTarget.position)
                {
                    secondFace = true;
                    firstFace = false;
                    soundScript.PlayIntro();
                    awakeCanvas = true;
                }
            }

            // Phase two stretches only y. Once y reaches LimitYSphere, the sphere's material
            // instance is cached for the fade, and the fade is scheduled timeFade seconds later.
            if(secondFace)
            {
                sphereIntro.transform.localScale = sphereIntro.transform.localScale + new Vector3(0, increaseAmmount * Time.deltaTime, 0);
                
                if (sphereIntro.transform.localScale.y >= LimitYSphere)
                {
                    thirFace = true;
                    secondFace = false;

                    sphereMaterial = sphereRender.material;
                    Invoke("FadeSphere", timeFade);
                }
            }

            // Phase three shrinks x through zero into negative values. Below -200 it deactivates
            // the GameObject this component is on, which stops this Update.
            if(thirFace)
            {
                sphereIntro.transform.localScale = sphereIntro.transform.localScale + new Vector3(-increaseAmmount * Time.deltaTime, 0, 0);

                if(sphereIntro.transform.localScale.x < -200)
                {
                    thirFace = false;
                    gameObject.SetActive(false);
                }
            }

        }



        //Produce Fadeout sphere
        if(fadeOut)
        {
            // The sphere alpha drops by fadeSpeed per second for counterFadeSvalue seconds; the
            // counter is not reset here.
            Color currentAlpha = sphereMaterial.color;
            sphereMaterial.color = new Color(currentAlpha.r, currentAlpha.g, currentAlpha.b, currentAlpha.a - fadeSpeed * Time.deltaTime);

            counterFadeS += Time.deltaTime;

            if (counterFadeS > counterFadeSvalue)
            {
                fadeOut = false;
            }


        }

        //Fade in of head
        if (fadeIn)
        {
            // The head alpha rises by HeadTimeFade per second. counterFade is never reset, so this
            // swap happens only once per component.
            Color currentAlpha = headMat.color;
            headMat.color = new Color(currentAlpha.r, currentAlpha.g, currentAlpha.b, currentAlpha.a + HeadTimeFade * Time.deltaTime);

            counterFade += Time.deltaTime;

            if (counterFade > CounterFadeValue)
            {
                // When the fade ends, the drunk camera effect is switched off and the transparent
                // intro head is replaced by the real head and its eyes. The stretch phase then
                // starts.
                CameraPlay.Drunk_OFF(0.5f);
                estirarCara = true;
                headIntroRenderer.enabled = false;
                headRenderer.enabled = true;
                 fadeIn = false;
                headRendererEyes.enabled = true;


            }


        }

        // The head grows along z at CaraSpeed per second until z passes 14. The distortion effect
        // is then turned off.
        if(estirarCara)
        {
            HeadObj.transform.localScale = HeadObj.transform.localScale + new Vector3(0, 0, CaraSpeed * Time.deltaTime);
            localZvalue = HeadObj.transform.localScale.z;

            if (HeadObj.transform.localScale.z > 14)
            {
                fxDistortion.SetActive(false);
                estirarCara = false;
                caraNormalSize = true;
            }
        }


        if(caraNormalSize)
        {
            // The head shrinks back and is snapped to a uniform 8. For example, with CaraSpeed 4,
            // going from 14 down to 8 takes about 1.5 seconds. The intro then ends: players are
            // released after 0.5 s and the eyes wake after 1 s.
            HeadObj.transform.localScale = HeadObj.transform.localScale - new Vector3(0, 0, CaraSpeed * Time.deltaTime);

            if (HeadObj.transform.localScale.z <= 8)
            {
                HeadObj.transform.localScale = new Vector3(8, 8, 8);
                caraNormalSize = false;
                onIntro = false;
                Invoke ("RestartPlayers", 0.5f);
                Invoke("EyesOn", 1f);

            }
        }



        // Once set, this block runs every frame and keeps the boss movement and fight eyes on.
        if (activateEyes)
        {
            Color asdas = headMatEyes.color;

            bossScript.enabled = true;

            fightEyes.SetActive(true);
        }
  
    }

    /// <summary>
    /// Called by Invoke one second after the head settles. It lets Update turn on the boss and
    /// plays the awake sound.
    /// </summary>
    void EyesOn()
    {
        activateEyes = true;
        soundScript.PlayAwake();
    }


    /// <summary>
    /// Called by Invoke after timeFade. It starts the sphere fade-out and head fade-in together,
    /// and turns on the drunk camera effect.
    /// </summary>
    void FadeSphere()
    {
        fadeOut = true;
        fadeIn = true;

        CameraPlay.Drunk_ON(CameraPlay.Drunk_Preset.Drunk_To_Much, 1);
    }


    /// <summary>
    /// Finds the player ships again and gives back movement and shooting only to those that are
    /// neither dead nor returning. Those ships stay locked here.
    /// </summary>
    void RestartPlayers()
    {
        CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));
        if (CurrentPlayers.Count == 1)
        {
            bool muerto1 = CurrentPlayers[0].GetComponent<PlayerShipMovement>().isDead;
            bool ReturningP2 = CurrentPlayers[0].GetComponent<PlayerShipMovement>().isReturning;

            if (!muerto1 && !ReturningP2)
            {
                CurrentPlayers[0].GetComponent<PlayerShipMovement>().canMove = true;
                CurrentPlayers[0].GetComponent<PlayerShipMovement>().canShoot = true;
            }
        }
        if (CurrentPlayers.Count == 2)
        {
            bool muerto1 = CurrentPlayers[0].GetComponent<PlayerShipMovement>().isDead;
            bool ReturningP2 = CurrentPlayers[0].GetComponent<PlayerShipMovement>().isReturning;

            if (!muerto1 && !ReturningP2)
            {
                CurrentPlayers[0].GetComponent<PlayerShipMovement>().canMove = true;
                CurrentPlayers[0].GetComponent<PlayerShipMovement>().canShoot = true;
            }


            bool muerto2 = CurrentPlayers[1].GetComponent<PlayerShipMovement>().isDead;
            bool ReturningP12 = CurrentPlayers[1].GetComponent<PlayerShipMovement>().isReturning;

            if (!muerto2 && !ReturningP12)
            {
                CurrentPlayers[1].GetComponent<PlayerShipMovement>().canMove = true;
                CurrentPlayers[1].GetComponent<PlayerShipMovement>().canShoot = true;
            }
        }
    }


}
