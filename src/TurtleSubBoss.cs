using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Boss flow: falls in from its spawn point, then cycles AcidCoroutine, ShakingCoroutine and
/// HitGroundCoroutine through currentAttack, pausing for a stun below 700 and below 400 HP, each
/// stun raising playSpeed.
/// </summary>
public class TurtleSubBoss : MonoBehaviour
{
    public bool isDead;

    public bool onFight;

    //SCRIPT 
    public BigHeadStart bigheadStartScript;

    public TurtleSubAssistant assistantScript;

    public Animator anim;

    /// <summary>
    /// Index of the next attack to start: 0 acid, 1 shaking, 2 hit ground. Each attack sets it
    /// before calling CheckNextMove.
    /// </summary>
    public int currentAttack;

    /// <summary>
    /// Speed tier 0, 1 or 2, raised by one per StunReset. The attacks only branch on these three
    /// values, so a higher tier would skip every wait.
    /// </summary>
    public int playSpeed;

    public bool checkState;

    /// <summary>
    /// Wait times for tier 0. Index 0 to 3 are the acid attack gaps, 4 the gap between cannon shots
    /// and 5 the pause after an attack, so each list needs at least six entries.
    /// </summary>
    public List<float> waitSpeeds;

    /// <summary>
    /// Same layout as waitSpeeds, used at tier 1.
    /// </summary>
    public List<float> waitSpeeds2;

    /// <summary>
    /// Same layout as waitSpeeds, used at tier 2.
    /// </summary>
    public List<float> waitSpeeds3;

    //Velocidades de animacion
    public List<float> animSpeeds;

    [Header("Intro Settings -----------")]

    public bool onIntro;

    public Transform fightPosition;

    public float introSpeed;


    //Fade del slider de la vida
    public UnityEngine.UI.Slider turtleSlider;

    public CanvasGroup turtleCanvasGroup;

    public float refillSpeed;

    public float fadeSpeed;

    public Health hpScript;

    public bool goSlider;

    public float falltime;

    /// <summary>
    /// Copied into introSpeed by StartFall. Until then introSpeed keeps its inspector value, so a
    /// zero there holds the boss still for falltime seconds.
    /// </summary>
    public float introSpeedValue;

    public ParticleSystem groundSplashFx;

    [Header("Acid Attack Settings -----------")]

    public bool onAcidAttack;

    public GameObject soldierPrefab;

    public GameObject soldierPrefabR;

    public Transform leftSpawner;

    public Transform rightSpawner;

    [Header("Shake Attack Settings -----------")]

    public string liquidTag;

    public List<Transform> liquidPoints;

    // Start is called before the first frame update
    void Start()
    {
        // Update drives the intro movement as long as this stays true.
        onIntro = true;

        // The fall only starts once falltime seconds have passed, when StartFall sets the movement
        // speed.
        Invoke("StartFall", falltime);


    }

    // Update is called once per frame
    void Update()
    {
        //Si la variable del intro esta on el boss se traslada hasta la posicion elegida y el fight de pone on y el shielOn off
        if (onIntro)
        {

            IntroControl();

        }

        //Actualiza la cantidad de vida que va perdiendo el boss mientras pelea
        if (onFight)
        {

            // The slider follows live HP only after landing. During the intro it fills gradually
            // instead.
            turtleSlider.value = hpScript.CurrentHp;
           
        }


    }
    // timer para iniciar la caida
    void StartFall()
    {
        introSpeed = introSpeedValue;
    }
   
    void IntroControl()
    {

        
        if (goSlider)
        {
            

            // The maximum follows current HP every frame of the intro, so the bar's full value is
            // the HP at landing.
            turtleSlider.maxValue = hpScript.CurrentHp;

            if (turtleCanvasGroup.alpha < 1)
            {

                turtleCanvasGroup.alpha += fadeSpeed * Time.deltaTime;

            }

            if (turtleSlider.value < turtleSlider.maxValue)
            {

                turtleSlider.value += refillSpeed * Time.deltaTime;

            }

        }

        //Moviento intro
        transform.position = Vector3.MoveTowards(transform.position,fightPosition.position,introSpeed*Time.deltaTime);

        // This exact match is reached because MoveTowards clamps onto the target and never
        // overshoots it.
        if (transform.position == fightPosition.position)
        {

            onIntro = false;

            // Landing happens once. onIntro is cleared first, so the shake, shield drop, splash
            // and first acid attack are not repeated next frame.
            assistantScript.BigShaking();

            hpScript.shieldOn = false;

            
            onFight = true;

            groundSplashFx.Play();

            StartCoroutine("AcidCoroutine");

        }

    }

    //FUNCION QUE COMPRUEBA SI EL BOSS AUN NO HA MUERTO Y POR LO TANTO SEGUIR EJECUTANDO SUS ATAQUES
    void CheckNextMove()
    {
        // The && binds tighter than ||. The first stun fires below 700 HP at tier 0, the second
        // below 400 HP at tier 0 or 1. Example: at 650 HP and tier 1 there is no stun. At 350 HP
        // and tier 1 the boss stuns.
        if (hpScript.CurrentHp < 700 && playSpeed == 0 || hpScript.CurrentHp < 400 && playSpeed < 2)
        {

            // While checkState is true no attack is started here. StunReset is the only thing that
            // resumes the cycle.
            checkState = true;

            anim.SetBool("stun", true);

        }

        if (checkState == false)
        {

            if (currentAttack == 0)
            {

                checkState = false;

                StartCoroutine("AcidCoroutine");

            }

            if (currentAttack == 1)
            {

                checkState = false;

                StartCoroutine("ShakingCoroutine");

            }


            if (currentAttack == 2)
            {

                checkState = false;

                StartCoroutine("HitGroundCoroutine");

            }

        }

    }

    /// <summary>
    /// Ends a stun. It raises the tier, speeds up the idle animation and restarts whatever attack
    /// currentAttack points at.
    /// </summary>
    public void StunReset()
    {

        checkState = false;

        // At most two stuns are triggered, so this reaches 2 at most through the thresholds above.
        playSpeed += 1;

        anim.SetBool("stun", false);

        if (playSpeed == 1)
        {

            anim.SetFloat("IdleSpeed", 1.5f);

        }

        if (playSpeed == 2)
        {

            anim.SetFloat("IdleSpeed", 2f);

        }

        if (currentAttack == 0)
        {

            checkState = false;

            StartCoroutine("AcidCoroutine");

        }

        if (currentAttack == 1)
        {

            checkState = false;

            StartCoroutine("ShakingCoroutine");

        }


        if (currentAttack == 2)
        {

            checkState = false;

            StartCoroutine("HitGroundCoroutine");

        }
    }
  
   

    //PRIMER ATAQUE VACIAR COLECTOR Y ROMPER COLECTOR
    IEnumerator AcidCoroutine()
    {
        //SETEO VELOCIDAD ANIMACION ROAR Y SPEED COLLIDER
        if (playSpeed == 0)
        {

            anim.SetFloat("roarSpeed", 1f);

            assistantScript.acidColliderSpeed = 5f;

        }

        if (playSpeed == 1)
        {

            anim.SetFloat("roarSpeed", 1.5f);

            assistantScript.acidColliderSpeed = 7.5f;

        }

        if (playSpeed == 2)
        {

            anim.SetFloat("roarSpeed", 2f);

            assistantScript.acidColliderSpeed = 10f;

        }

        //ESPERA 1S HASTA DAR EL PRIMER SALTO
        yield return new WaitForSeconds(1f);

        //SPAWNER DE ENEMIGOS
        Instantiate(soldierPrefab, leftSpawner.position, leftSpawner.rotation);

        Instantiate(soldierPrefabR, rightSpawner.position, rightSpawner.rotation);


        //SEGUN VELOCIDAD
        if (playSpeed == 0)
        {

            //COGE EL TIEMPO DE ESPERA DE LA RUGIDA
            yield return new WaitForSeconds(waitSpeeds[3]);

        }

        if (playSpeed == 1)
        {

            //COGE EL TIEMPO DE ESPERA DE LA RUGIDA
            yield return new WaitForSeconds(waitSpeeds2[3]);


        }

        if (playSpeed == 2)
        {

            //COGE EL TIEMPO DE ESPERA DE LA RUGIDA
            yield return new WaitForSeconds(waitSpeeds3[3]);


        }

        //CONMOCION
        anim.SetBool("roar", true);

        yield return new WaitForSeconds(.5f);

        anim.SetBool("roar", false);

        //SEGUN VELOCIDAD
        if (playSpeed == 0)
        {

            //COGE EL TIEMPO DE ESPERA DE LA RUGIDA
            yield return new WaitForSeconds(waitSpeeds[0]);

        }

        if (playSpeed == 1)
        {

            //COGE EL TIEMPO DE ESPERA DE LA RUGIDA
            yield return new WaitForSeconds(waitSpeeds2[0]);

        }

        if (playSpeed == 2)
        {

            //COGE EL TIEMPO DE ESPERA DE LA RUGIDA
            yield return new WaitForSeconds(waitSpeeds3[0]);

        }

        //SPAWNER DE ENEMIGOS
        Instantiate(soldierPrefab, leftSpawner.position, leftSpawner.rotation);

        Instantiate(soldierPrefabR, rightSpawner.position, rightSpawner.rotation);

        //SEGUN VELOCIDAD
        if (playSpeed == 0)
        {

            //COGE EL TIEMPO DE ESPERA DE LA RUGIDA
            yield return new WaitForSeconds(waitSpeeds[1]);

        }

        if (playSpeed == 1)
        {

            //COGE EL TIEMPO DE ESPERA DE LA RUGIDA
            yield return new WaitForSeconds(waitSpeeds2[1]);


        }

        if (playSpeed == 2)
        {

            //COGE EL TIEMPO DE ESPERA DE LA RUGIDA
            yield return new WaitForSeconds(waitSpeeds3[1]);


        }

        //SPAWNER DE ENEMIGOS
        Instantiate(soldierPrefab, leftSpawner.position, leftSpawner.rotation);

        Instantiate(soldierPrefabR, rightSpawner.position, rightSpawner.rotation);

        //SEGUN VELOCIDAD
        if (playSpeed == 0)
        {

            //COGE EL TIEMPO DE ESPERA DE LA RUGIDA
            yield return new WaitForSeconds(waitSpeeds[2]);

        }

        if (playSpeed == 1)
        {

            //COGE EL TIEMPO DE ESPERA DE LA RUGIDA
            yield return new WaitForSeconds(waitSpeeds2[2]);


        }

        if (playSpeed == 2)
        {

            //COGE EL TIEMPO DE ESPERA DE LA RUGIDA
            yield return new WaitForSeconds(waitSpeeds3[2]);


        }

        //SETEA PORQUE EL SIGUIENTE ATAQUE ES EL TRES
        currentAttack = 1;

        //COMPRUEBA SI EL BOSS AUN ESTA VIVO PARA CONTINUAR CON EL SIGUIENTE ATAQUE
        CheckNextMove();

    }


    //SEGUNDO ATAQUE ROMPE COLECTOR
    IEnumerator HitGroundCoroutine()
    {
        //SETEA LA VELOCIDAD DE LAS ANIMACIONES
        if (playSpeed == 0)
        {
            anim.SetFloat("HitPositiveSpeed", 1f);
        }

        if (playSpeed == 1)
        {
            anim.SetFloat("HitPositiveSpeed", 1.5f);
        }

        if (playSpeed == 2)
        {
            anim.SetFloat("HitPositiveSpeed", 2f);
        }

        //CONMOCION
        anim.SetBool("hitGround", true);

        yield return new WaitForSeconds(.5f);
    }

    //TERCER ATAQUE TANQUE BASURA
    IEnumerator ShakingCoroutine()
    {

        //SETEO VELOCIDADES ANIMACION
        if (playSpeed == 0)
        {

            anim.SetFloat("ShakeSpeed", 1f);

        }

        if (playSpeed == 1)
        {

            anim.SetFloat("ShakeSpeed", 1.3f);

        }

        if (playSpeed == 2)
        {

            anim.SetFloat("ShakeSpeed", 1.6f);

        }

        

        //ESPERA PARA DAR EL SIGUIENTE
        yield return new WaitForSeconds(1f);

       

        //ANIMACION
        anim.SetBool("shake", true);

        //SI NO ES EL ULTIMO STUN HACE PARTE DE ESTE DO
        if (playSpeed < 2)
        {

            if (playSpeed == 0)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds[4]);

            }

            if (playSpeed == 1)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds2[4]);


            }

            if (playSpeed == 2)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds3[4]);


            }

            //TUBERIA LATERAL DERECHA
            SpawnLiquid(0);

            if (playSpeed == 0)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds[4]);

            }

            if (playSpeed == 1)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds2[4]);


            }

            if (playSpeed == 2)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds3[4]);


            }


            //TUBERIA LATERAL IZQUIERDA
            SpawnLiquid(1);

            if (playSpeed == 0)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds[4]);

            }

            if (playSpeed == 1)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds2[4]);


            }

            if (playSpeed == 2)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds3[4]);


            }

            //MEDIO TUBERIA DE DETRAS
            SpawnLiquid(2);

            if (playSpeed == 0)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds[4]);

            }

            if (playSpeed == 1)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds2[4]);


            }

            if (playSpeed == 2)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds3[4]);


            }

            //TUBERIA LATERAL IZQUIERDA
            SpawnLiquid(1);

            if (playSpeed == 0)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds[4]);

            }

            if (playSpeed == 1)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds2[4]);


            }

            if (playSpeed == 2)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds3[4]);


            }

            //MEDIO TUBERIA DE DETRAS
            SpawnLiquid(2);

            if (playSpeed == 0)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds[4]);

            }

            if (playSpeed == 1)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds2[4]);


            }

            if (playSpeed == 2)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds3[4]);


            }

            //TUBERIA LATERAL DERECHA
            SpawnLiquid(0);

            if (playSpeed == 0)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds[4]);

            }

            if (playSpeed == 1)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds2[4]);


            }

            if (playSpeed == 2)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds3[4]);
            }

            //MEDIO TUBERIA DE DETRAS
            SpawnLiquid(2);

            if (playSpeed == 0)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds[4]);

            }

            if (playSpeed == 1)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds2[4]);


            }

            if (playSpeed == 2)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds3[4]);
            }

            //TUBERIA LATERAL DERECHA
            SpawnLiquid(0);

            anim.SetBool("shake", false);

            //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
            if (playSpeed == 0)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds[4]);

            }

            if (playSpeed == 1)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds2[4]);


            }

            if (playSpeed == 2)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds3[4]);


            }

            //SI ES EL ULTIMO NO TIRA LA BOMBA, GUARDA PARA EL ULITMO ESTIRON
            if (playSpeed == 0)
            {

                //TUBERIA LATERAL IZQUIERDA
                SpawnLiquid(1);

            }
        }


        // Inside this block playSpeed is 2, so only the waitSpeeds3 branches take effect.
        if (playSpeed >= 2)
        {

            //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
            if (playSpeed == 0)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds[4]);

            }

            if (playSpeed == 1)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds2[4]);


            }

            if (playSpeed == 2)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds3[4]);


            }

            //TUBERIA LATERAL DERECHA
            SpawnLiquid(0);

            if (playSpeed == 0)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds[4]);

            }

            if (playSpeed == 1)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds2[4]);


            }

            if (playSpeed == 2)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds3[4]);


            }

            //TUBERIA LATERAL IZQUIERDA
            SpawnLiquid(1);

            if (playSpeed == 0)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds[4]);

            }

            if (playSpeed == 1)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds2[4]);


            }

            if (playSpeed == 2)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds3[4]);


            }

            //TUBERIA LATERAL DERECHA
            SpawnLiquid(0);

            if (playSpeed == 0)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds[4]);

            }

            if (playSpeed == 1)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds2[4]);


            }

            if (playSpeed == 2)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds3[4]);


            }

            //MEDIO TUBERIA DE DETRAS
            SpawnLiquid(2);

            if (playSpeed == 0)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds[4]);

            }

            if (playSpeed == 1)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds2[4]);


            }

            if (playSpeed == 2)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds3[4]);


            }

            //TUBERIA LATERAL IZQUIERDA
            SpawnLiquid(1);

            if (playSpeed == 0)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds[4]);

            }

            if (playSpeed == 1)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds2[4]);


            }

            if (playSpeed == 2)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds3[4]);


            }

            //MEDIO TUBERIA DE DETRAS
            SpawnLiquid(2);

            if (playSpeed == 0)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds[4]);

            }

            if (playSpeed == 1)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds2[4]);


            }

            if (playSpeed == 2)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds3[4]);


            }

            //TUBERIA LATERAL DERECHA
            SpawnLiquid(0);

            if (playSpeed == 0)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds[4]);

            }

            if (playSpeed == 1)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds2[4]);


            }

            if (playSpeed == 2)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds3[4]);


            }

            //MEDIO TUBERIA DE DETRAS
            SpawnLiquid(2);

            anim.SetBool("shake", false);



            //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
            if (playSpeed == 0)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds[4]);

            }

            if (playSpeed == 1)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds2[4]);


            }

            if (playSpeed == 2)
            {

                //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
                yield return new WaitForSeconds(waitSpeeds3[4]);


            }

            //TUBERIA LATERAL IZQUIERDA
            SpawnLiquid(1);

        }

        //SETEA EL SIGIENTE COMO EL ATAQUE X2
        currentAttack = 2;

        //ESPERA A FINALIZAR
        if (playSpeed == 0)
        {

            //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
            yield return new WaitForSeconds(waitSpeeds[5]);

        }

        if (playSpeed == 1)
        {

            //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
            yield return new WaitForSeconds(waitSpeeds2[5]);


        }

        if (playSpeed == 2)
        {

            //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
            yield return new WaitForSeconds(waitSpeeds3[5]);


        }

    
        CheckNextMove();
    

    }

    //SPAWNEA EL LIQUIDO 
    void SpawnLiquid(int spawnNumber)
    {

        assistantScript.ShootCanonnns(spawnNumber);

    }

    //CUANDO SE TERMINAN TODOS LOS ATAQUES EL JEFE SE ASOMBRA
    public IEnumerator LastHitGround()
    {

        anim.SetBool("hitGround", false);

        // Reset before the wait so that CheckNextMove, or a StunReset after a stun, restarts at
        // acid.
        currentAttack = 0;

        //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
        if (playSpeed == 0)
        {

            //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
            yield return new WaitForSeconds(waitSpeeds[5]);

        }

        if (playSpeed == 1)
        {

            //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
            yield return new WaitForSeconds(waitSpeeds2[5]);


        }

        if (playSpeed == 2)
        {

            //COGE EL TIEMPO DE ESPERA SEGUN VELOCIDAD DE LA ANIMACION
            yield return new WaitForSeconds(waitSpeeds3[5]);


        }

       
        CheckNextMove();
    }


    //FUNCION QUE CHOCA CON LA ESPALDA DEL ENEMIGO Y ACABA CON EL JEFE FINAL
    public void TurTleDeath(string typeOfDeath)
    {

        if (isDead == false)
        {

            isDead = true;

            onFight = false;

            anim.SetBool("dead", true);

            anim.SetBool("shake", false);

            anim.SetBool("roar", false);

            anim.SetBool("hitGround", false);

            
            // Stops pending attack coroutines so no spawns or cannon shots happen after death.
            StopAllCoroutines();

            assistantScript.TurtleIsDead();

            turtleCanvasGroup.gameObject.SetActive(false);

            assistantScript.enabled = false;

            bigheadStartScript.enabled = true;

            // Disabled last, which also stops Update from writing to the hidden slider.
            this.enabled = false;

        }

        
    }


}
