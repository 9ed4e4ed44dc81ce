using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerFadeRespawn : MonoBehaviour {

    public GameObject thePlayer;
    public float fadeSpeed;
    public float fadepYspeed;
    public float UpSpeed;   

    public bool searchSpawnpoint;

    public bool bioPlayer;

    [Header("---Respawn Settings---")]
    public float rayLength;
    public LayerMask GroundLayer;

    CamPlataforma mainCameraScript;

    bool check1Ground;
    bool playerFaded;

    public bool DestroyThePlayer;

    public List<Transform> RespawnPositions;

    public Transform currentRespawnPos;

    public float elapsedSearch;
    public float maxTimeWait; //Tiempo máximo antes de hacer un recorrido entre todos los respawn

    private int respawnChecked; //Cuantas posiciones se han checkeado

    int playerId;

    public bool isGameOver;

    [Header("Fixed Respawn Settings---")]
    public bool useFixedRespawn;

    public int numOfRespawnPosition;

    //Elementos para la aparicion con el respawn del player mutant
    public bool bioMutantPlayer;//Chequeo para saber si el player es de tipo player+mutant

    public float gameSpeed;
    public float mutantFadeSpeed;
    public bool deadMutantPlayer;
    public bool deadMutantPlayerGameOver;




    // Use this for initialization
    void Start () {

        //Asigna a una lista local todas las posiciones de respawn pasadas a través del script del objeto de la camara
        mainCameraScript = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CamPlataforma>();

        // Camera points are merged in without duplicates, so points already set in the inspector
        // keep their places and indices.
        if(mainCameraScript != null)
        {
            for (int i = 0; i < mainCameraScript.RespawnPositions.Count; i++)
            {
                if (!RespawnPositions.Contains(mainCameraScript.RespawnPositions[i])) //Si esta lista no contiene esta posicion, la agrega
                {
                    RespawnPositions.Add(mainCameraScript.RespawnPositions[i]);
                }
            }
        }

        

        //Asigna el ID del player actual
        playerId = GetComponent<PlayerMovement>().playerId;

        // Indices 2 and 3 must exist in the merged list or this throws.
        if (playerId == 0)
        {
            currentRespawnPos = RespawnPositions[3]; //Asigna como posicion de respawn a la posicion localizada en la plataforma de encima
        }
        if (playerId==1)
        {
            currentRespawnPos = RespawnPositions[2]; //Asigna como posicion de respawn a la posicion localizada en la plataforma de encima
        }

    }

    /// <summary>
    /// Runs on every enable, so the fixed-respawn setting follows the current stage each time the
    /// player comes back.
    /// </summary>
    void OnEnable()
    {
        if (SettingsGamemanagger.Instance.isBackCamStage) // SI la etapa tiene esta configuracion
        {
            //Hace las configuraciones necesarias
            useFixedRespawn = true;

            if(GetComponent<PlayerMovement>().playerId == 0)
            {
                numOfRespawnPosition = 14;
            }    

            if (GetComponent<PlayerMovement>().playerId == 1)
            {
                numOfRespawnPosition = 15;
            }
        }

        if (!SettingsGamemanagger.Instance.isBackCamStage) // SI la etapa NO tiene esta configuracion
        {
            //Anula las configuraciones necesarias
            useFixedRespawn = false;
            numOfRespawnPosition = 0;
        }
    }


    // Update is called once per frame
    void Update () {

        // Game-over path for a bio+mutant player: time scale is raised back toward game speed, and
        // only when it gets there is the game-over canvas shown and the object disabled.
        if (deadMutantPlayerGameOver) //si muere el player mutado q tiene un personaje bio
        {
            if (!SettingsGamemanagger.Instance.turboMode)
            {
                gameSpeed = 1.0f;
            }
            if (SettingsGamemanagger.Instance.turboMode)
            {
                gameSpeed = 1.2f;
            }

            // While paused the time scale is left alone, so the ramp waits rather than fighting
            // the pause.
            if (Time.timeScale < gameSpeed && !SettingsGamemanagger.Instance.onPause)
            {
                Time.timeScale += mutantFadeSpeed * Time.deltaTime;
            }

            if (Time.timeScale >= gameSpeed)
            {
                GetComponent<PlayerData>().myDataCanvas.SetActive(false);
                GetComponent<PlayerData>().myGameOverCanvas.SetActive(true);

                if (GetComponent<PlayerDeath>().playerID == 0)
                {
                    SettingsGamemanagger.Instance.p1GameOver = true;
                    SettingsGamemanagger.Instance.CheckGameOver();
                }
                if (GetComponent<PlayerDeath>().playerID == 1)
                {
                    SettingsGamemanagger.Instance.p2GameOver = true;
                    SettingsGamemanagger.Instance.CheckGameOver();
                }

                gameObject.SetActive(false);
            }
   
        }

        // Same ramp as above, but it ends on the continue canvas instead of game over.
        if (deadMutantPlayer) //si muere el player mutado q tiene un personaje bio
        {
            if (!SettingsGamemanagger.Instance.turboMode)
            {
                gameSpeed = 1.0f;
            }
            if (SettingsGamemanagger.Instance.turboMode)
            {
                gameSpeed = 1.2f;
            }

            if (Time.timeScale < gameSpeed && !SettingsGamemanagger.Instance.onPause)
            {
                Time.timeScale += mutantFadeSpeed * Time.deltaTime;
            }

            if(Time.timeScale >= gameSpeed)
            {
                GetComponent<PlayerData>().myContinueCanvas.SetActive(true);
                gameObject.SetActive(false);
            }

        }


        // The fade shrinks only the z scale; once it reaches zero or below the next block runs
        // exactly once, because playerFaded latches it until OnDisable clears it.
        if (thePlayer.transform.localScale.z>0 && !playerFaded)
        {
            thePlayer.transform.localScale += new Vector3(0, 0, -fadeSpeed * Time.deltaTime);
        }

        if (thePlayer.transform.localScale.z <= 0 && !playerFaded)
        {

            //ACCIONES DEPENDIENDO EL BACK CAM LEVEL
            //Si despues de este fade queda muerto, entra la lógica si es apagarlo o ponerlo en Game Over
            if (DestroyThePlayer)
            {
                // With lives left the player goes to the continue screen; a bio+mutant player
                // instead sets deadMutantPlayer so the slow time-scale ramp runs first.
                if (!isGameOver) //si falta uno para perder
                {
                    if (!bioMutantPlayer) //Si el player no es bio+mutant
                    {
                        GetComponent<PlayerData>().myContinueCanvas.SetActive(true);
                        gameObject.SetActive(false);
                    }

                    if (bioMutantPlayer) //Si el player es bio+mutant
                    {
                        deadMutantPlayer = true;
                    }
                }

                if (isGameOver) //Si se acabaron vidas
                {
                    if (!bioMutantPlayer) //Si el player no es bio+mutant
                    {
                        GetComponent<PlayerData>().myDataCanvas.SetActive(false);
                        GetComponent<PlayerData>().myGameOverCanvas.SetActive(true);

                        if (GetComponent<PlayerDeath>().playerID == 0)
                        {
                            SettingsGamemanagger.Instance.p1GameOver = true;
                            SettingsGamemanagger.Instance.CheckGameOver();
                        }
                        if (GetComponent<PlayerDeath>().playerID == 1)
                        {
                            SettingsGamemanagger.Instance.p2GameOver = true;
                            SettingsGamemanagger.Instance.CheckGameOver();
                        }

                        gameObject.SetActive(false);
                    }

                    if (bioMutantPlayer) //Si el player es bio+mutant
                    {
                        deadMutantPlayerGameOver = true;
                    }
                }
              
                
            }

            //NO SE PORQUE NO CALLA ESTA VAINA, POR ESO SE PUSO UNA SOLUCION, DESACTIVAR LOS COMPONENTES ANTES DE 
            //CAMBIAR LA POSICION POR FUERZA
            playerFaded = true;
            // Movement and weapon are switched off before the position is forced, so neither
            // script can move the player again this frame.
            GetComponent<PlayerMovement>().enabled = false;
            GetComponent<PlayerWeapon>().enabled = false;
            


            // The scale is restored here because the fade left z at zero or below; bio players use
            // their larger size.
            if (!bioPlayer)
            {
                thePlayer.transform.localScale = new Vector3(1, 1, 1); //Reseteamos la escala del player a su tamaño original
            }

            if (bioPlayer)
            {
                thePlayer.transform.localScale = new Vector3(1.3f, 1.17f, 1.17f); //El player bio es mas grande que el normal
            }

            // The player is parked at index 2 until a proper respawn point is found, so
            // RespawnPositions needs at least 3 entries.
            transform.position = RespawnPositions[2].position; //Posición de respawn por defecto

        }


        //Si la opcion searchSpawnpoint es verdadera (esto solo aplica si el modo sensitivo se activa), se correra una instrucción para
        //buscar un spawnpoint (Osea por donde sea que esté la pantalla, lo va a movuer a lo que la camara esté mostrando en pantalla)
        if (searchSpawnpoint && playerFaded && !useFixedRespawn)
        {


            RaycastGroundCheck(); //Comprueba si el player está en un lugar donde puede haber un respawn

            if (check1Ground)
            {              
                //PARA ACTIVAR ESTE SCRIPT  Y QUE REVIVA EN UNA PLATAFORMA DECLARADA SE UTILIZA ESTE COMANDO
                GetComponent<PlayerDeath>().StartCoroutine("PlayerPlayAgain");


                // On back-cam levels player 2 is nudged 0.6 along x so both players do not land on
                // the same point.
                if (GetComponent<PlayerMovement>().playerId == 1 && GetComponent<PlayerMovement>().backCamLevel)
                {
                    transform.position = new Vector3(transform.position.x + 0.6f, transform.position.y, transform.position.z);
                    print("reajuste");
                }

                // Resetting the search timer and wait to 1 second keeps the next death's search
                // from starting in the sweep state.
                elapsedSearch = 0;
                maxTimeWait = 1.0f;

                enabled = false; //Desactivamos este script
            }
          
        }

        // Fixed respawn skips the ground check and uses the index set in OnEnable, 14 or 15, so
        // the list needs at least 16 entries on those stages.
        if (searchSpawnpoint && playerFaded && useFixedRespawn) //Si esta activo el respawn fijo (las plataformas exactas hacia donde tiene que ir el player en los backward level)
        {       
            currentRespawnPos = RespawnPositions[numOfRespawnPosition]; //Si esta usando respawns invertidos o backward asigna uno de los dos unicamente a todos los 
            transform.position = currentRespawnPos.position; //Mueve el player a esa posicion

            //PARA ACTIVAR ESTE SCRIPT  Y QUE REVIVA EN UNA PLATAFORMA DECLARADA SE UTILIZA ESTE COMANDO
            GetComponent<PlayerDeath>().StartCoroutine("PlayerPlayAgain");

            elapsedSearch = 0;
            maxTimeWait = 1.0f;

            enabled = false; //Desactivamos este script
        }

    }


    /// <summary>
    /// Casts a ray straight down from currentRespawnPos on GroundLayer; on a hit the player is
    /// moved there, otherwise the wait timer runs and after maxTimeWait a sweep through all respawn
    /// points starts.
    /// </summary>
    void RaycastGroundCheck()
    {
        //DIBUJA EL RAYO EN EL EDITOR
        Vector3 fwd = currentRespawnPos.transform.TransformDirection(-Vector3.up); //Utilizo esta, pero como que me lo invierte como si fuera un espejo
        Debug.DrawRay(currentRespawnPos.position, fwd * rayLength, Color.red);


        //GROUND DETECTION FUNCTION
        RaycastHit hit;               
        if (Physics.Raycast(currentRespawnPos.position, fwd, out hit, rayLength, GroundLayer)) //Si el rayo detecta esta Layer  
        {      
            transform.position = currentRespawnPos.position; //Lo reubicamos en el respawn actual

            check1Ground = true;
            print(hit.transform.gameObject.name + " este es el piso detectado");
            CancelInvoke("CheckAllRespawnPositions"); //Cancela la invocacion de este metodo
        }       
        else
        {
            check1Ground = false;

            elapsedSearch += Time.deltaTime;
            if (elapsedSearch >= maxTimeWait) //Si en el tiempo de espera el player no encuentra un nuevo respawn
            {
                respawnChecked = 0;
                InvokeRepeating("CheckAllRespawnPositions", 0.05f, 0.05f); //Activa este método para que pase por todos los respawn disponibles
                elapsedSearch = 0;
                // After the sweep starts, the wait is pushed so high the timer cannot trigger it
                // again; the success path puts it back to 1.
                maxTimeWait = 99999; //Le da un valor de espera máximo muy grande al elapsedSearch para reiniciarlo ya que ya va a estar seteado en 0, esto es para que salga de ese otro if y no ocupe pasar de nuevo por todos los checks
            }
        }    
    }

    /// <summary>
    /// Called every 0.05 s by the sweep; each call moves currentRespawnPos to the next index so the
    /// next frame's raycast tests it.
    /// </summary>
    void CheckAllRespawnPositions()
    {
        currentRespawnPos = RespawnPositions[respawnChecked]; //La posicion actual de Respawn igual el que determina los ciclos del respawnChecked
      
        // Only indices 0 to 13 are visited: after 13 the counter wraps to 0, so points 14 and up
        // are never tried by the sweep.
        if(respawnChecked<14)
        {
            respawnChecked++;
        }

        if (respawnChecked >= 14) //Si el numero de aleatorio por el que va la funcion llega a 14 reinicia todo a 0
        {
            respawnChecked = 0;
        }
    }

    /// <summary>
    /// Clears the fade and search state so the next enable starts a new fade; the default points 9
    /// and 10 need at least 11 entries.
    /// </summary>
    void OnDisable()
    {
        playerFaded = false;
        searchSpawnpoint = false;

        check1Ground = false;

         //AL RESETEAR ESTE SCRIPT DEJA LA POSICION DE RESPAWN EN LA PLATAFORMA PREDETERMINADA PARA PLAYER1 Y 2
        if (playerId==0)
        {
            currentRespawnPos = RespawnPositions[9]; 
        }
        if (playerId==1)
        {
            currentRespawnPos = RespawnPositions[10]; 
        }

    }
}
