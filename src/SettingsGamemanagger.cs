/*
 * Keeps one persistent object that carries game state across scene loads: chosen characters, pause
 * state, mode flags, per-player lives, weapon levels and continues, stage flags and story
 * progress. On its first Start it either loads saved display, quality, audio and progress values
 * from a JSON file, or applies built-in defaults on a first launch. Save and Load move only the
 * persisted subset through the nested PlayerData class, while ResetCampaignValues restores the
 * per-run values before a new game. Pause, continue and game-over helpers work through
 * Time.timeScale, the collected PlayerPause components and the GameOverCanvas reference.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rewired;
using Rewired.UI.ControlMapper;
using Rewired.Demos;
using UnityEngine.UI;
using TMPro;
using System.IO;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using rnd = UnityEngine.Random;
using Rewired.Integration.UnityUI;


public class SettingsGamemanagger : MonoBehaviour
{
    
    /// <summary>
    /// Set by the first instance to wake; other scripts reach the shared state through it, and
    /// later copies destroy themselves in Awake.
    /// </summary>
    public static SettingsGamemanagger Instance;
    public GameObject controlMapperRewired;
    public GameObject controlMapperRewiredEsp;

    public GameObject canvasLoading;
    public ControlMapper controlMapper;
    public GameObject newChildMapper;
    public GameOverCanvas gameOverScript;

    
    
     //Characters settings
    [Header("Characters settings")]
    public string p1Character;
    public string p2Character;
    public string p1CharacterColor;
    public string p2CharacterColor;

    //PauseSettings
    [Header("Pause settings")]
    public bool onPause;
    /// <summary>
    /// Holds the Time.timeScale that PauseGame replaced, so UnPauseGame can put it back;
    /// ResetCampaignValues sets it to defaultTime.
    /// </summary>
    public float currentGameTime;
    public float defaultTime;
    public TMP_Text pauseText;
    public PlayerPause pauseScriptsp1;
    /// <summary>
    /// Filled in Start by appending every entry of pauseScriptsp1.pauseScripts; ActivatePause
    /// re-enables each one.
    /// </summary>
    public List<PlayerPause> pauseScripts;
    public bool p1OnContinue;
    public bool p2OnContinue;
    



    //Mode settings
    [Header("Mode settings")]
    public bool storyMode;
    public bool arcadeMode;
    public string p1Rank;
    public string p2Rank;
    public bool canSpawnPlayer;
    public int p1RankPoints;
    public int p2RankPoints;
   
   
    //screen settings
    [Header("Screen settings")]
    public int ScreenResolutionWidth;
    /// <summary>
    /// Refreshed from the live screen in Save and applied through Screen.SetResolution in Load.
    /// </summary>
    public int ScreenResolutionHeigth;
    public bool FullscreenValue;
    public string typeOfControlImages;
    /// <summary>
    /// Only the values "spanish" and "english" change the pause label in PauseGame; any other value
    /// leaves its text as it was.
    /// </summary>
    public string lenguage;

    // unity effects
    [Header("Unity Effects")]
    public int antiAliasing;
    public int TextureQuality;
    /// <summary>
    /// Stored as an index: in Load, 0 forces anisotropic filtering on, 1 enables it and 2 disables
    /// it.
    /// </summary>
    public int AnisotropicQuality;

    //unity shadows
    [Header("Unity Shadows")]
    public int ShadowsQuality;
    /// <summary>
    /// Index 0 to 3 that Load maps to Low, Medium, High and VeryHigh shadow resolution.
    /// </summary>
    public int ShadowsResolution;

    //sound values
    [Header("Sound Volume")]
    public AudioMixer masterMixer;
    /// <summary>
    /// Pushed to the mixer's exposed "Music" parameter, as FxsVolume is to "Fx"; a first launch
    /// uses 0 and -7.
    /// </summary>
    public float MusicVolume;
    public float FxsVolume;

    //player 1 weapons settings
    [Header("Player 1 weapons settings")]
    public int player1Lives;
    public int player1SlotAId;
    public int player1SlotBId;

    public int p1baseMgLevel;
    public int p1LaserLevel;
    public int p1ChaserLevel;
    public int p1FireLevel;
    public int p1SpreadLevel;
    public int p1ShotgunLevel;
    public int p1RocketLevel;
    public int p1SuperMgLevel;

    //player 2 weapons settings
    [Header("Player 2 weapons settings")]
    public int player2Lives;
    public int player2SlotAId;
    public int player2SlotBId;

    public int p2baseMgLevel;
    public int p2LaserLevel;
    public int p2ChaserLevel;
    public int p2FireLevel;
    public int p2SpreadLevel;
    public int p2ShotgunLevel;
    public int p2RocketLevel;
    public int p2SuperMgLevel;

    //general settings
    [Header("General settings")]
    public bool coopMode;
    public int gameDifficulty;
    public int p1Continues;
    public int p2Continues;
    public bool p1GameOver;
    public bool p2GameOver;
    public bool p1useContinue;
    public bool p2useContinue;
    
    public float player1Points;
    public float player2Points;
    public bool turboMode;
    public bool isBackCamStage;
    public bool shipLevelShadowsOn;
    public bool isFallingStage;
    public bool isFpsPlayMode;
    public bool isStage7TrainZ;
    public bool isBikeBackCam;
    public bool isBikeFrontCam;
    public bool isHeadBossFight;
    
    public bool p1OnContinueMenu;
    public bool p2OnContinueMenu;
     // story mode settings
    [Header("story mode settings")]
    public int levelsCompleted;
    public string BestRankStage1;
    public string BestRankStage2;
    public string BestRankStage3;
    public string BestRankStage4;
    public string BestRankStage5;
    public string BestRankStage6;
    public string BestRankStage7;
    public string BestRankStage8;
    public bool unlockedAlien;
    public bool storyModeCompleted;
    public bool arcadeModeCompleted;

    public DebugMode myDebug;
    
    
    /// <summary>
    /// JSON shape of the save file. JsonUtility uses these public field names as keys, so renaming
    /// one makes older saves load that value as its default. Only display, audio, difficulty,
    /// control-image and story values live here; lives, weapon levels and points are not saved.
    /// </summary>
    [System.Serializable]
    class PlayerData
    {
        //Screen settings
        public int ScreenResolutionWidth;
        public int ScreenResolutionHeigth;
        public bool FullScreenValue;
        public int AAValue;
        public int TextureQualityValue;
        public int AnisotropicValue;
        public int ShadowsQualityValue;
        public int ShadowsResolutionValue;
        
        //Sound Volume
        public float MusicVolValue;
        public float FxsVolValue;
        public int gameDifficultyValue;
        public string typeOfControlImagesValue;
        public int levelsCompletedValue;

        //Story mode settings
        
        public string BestRankStage1Value;
        public string BestRankStage2Value;
        public string BestRankStage3Value;
        public string BestRankStage4Value;
        public string BestRankStage5Value;
        public string BestRankStage6Value;
        public string BestRankStage7Value;
        public string BestRankStage8Value;
        public bool unlockedAlienValue;
        public bool storyModeCompletedValue;
        public bool arcadeModeCompletedValue;
    }
    
    private void Awake()
    {
        // A copy placed in a later scene destroys its own GameObject, so the first instance and
        // its inspector references stay in use across loads.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);

        }
        
        else
        {
            Destroy(gameObject);
        }
        
    }

    private void Start()
    {
        
        // PlayerPrefs.GetInt returns 0 for a missing key, so a fresh install takes the defaults
        // branch. The Load check runs before the key is set to 1, so a first launch does not also
        // load; any other stored value runs neither branch.
        if (PlayerPrefs.GetInt("FirstLaunch") == 1)
        {
            Load();
        }
        if (PlayerPrefs.GetInt("FirstLaunch") == 0)
        {
            PlayerPrefs.SetInt("FirstLaunch", 1);
            // Uses the monitor's current resolution in fullscreen for the first launch.
            Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
            QualitySettings.antiAliasing = 2;
            QualitySettings.masterTextureLimit = 1;
            QualitySettings.anisotropicFiltering = AnisotropicFiltering.ForceEnable;
            QualitySettings.shadows = ShadowQuality.All;
            QualitySettings.shadowResolution = ShadowResolution.Medium;

            MusicVolume = 0f;
            masterMixer.SetFloat("Music", MusicVolume);
            FxsVolume = -7f;
            masterMixer.SetFloat("Fx", FxsVolume);
            
            
            
        }
        // Appends rather than replaces, so entries assigned to pauseScripts in the inspector stay
        // in the list too.
        foreach(PlayerPause p in pauseScriptsp1.pauseScripts)
        {
            pauseScripts.Add(p);
        }
        
        
    }

    public void ActivatePause()
        {
        
        // Each collected PlayerPause gets both players' start flags cleared before it is enabled
        // again.
        foreach (var item in pauseScripts)
        {
            item.pressedStart = false;
            item.pressedStartp2 = false;
            item.enabled = true;
        }
        
        }

    public IEnumerator ResetP1OnContinue()
     {
        
            // WaitForSeconds follows scaled time, so while PauseGame holds timeScale at 0.0001
            // this one second would take about 10,000 real seconds.
            yield return new WaitForSeconds(1);
            p1OnContinue = false;
      }
     public IEnumerator ResetP2OnContinue()
         {
        
            yield return new WaitForSeconds(1);
            p2OnContinue = false;
        }

    public void ControlOpen()
    {
        controlMapper.Open();
    }

    // SAVE AND LOAD
    public void Save()
    {
        PlayerData data = new PlayerData();
        
        // Reads the live screen size and mode into the fields first, so the save matches what is
        // on screen rather than what was last loaded.
        ScreenResolutionWidth = Screen.width;
        ScreenResolutionHeigth = Screen.height;
        FullscreenValue = Screen.fullScreen;
        
        data.ScreenResolutionHeigth = ScreenResolutionHeigth;
        data.ScreenResolutionWidth = ScreenResolutionWidth;
        data.FullScreenValue = FullscreenValue;
        data.AAValue = antiAliasing;
        data.TextureQualityValue = TextureQuality;
        data.AnisotropicValue = AnisotropicQuality;
        data.ShadowsQualityValue = ShadowsQuality;
        data.ShadowsResolutionValue = ShadowsResolution;
        data.MusicVolValue = MusicVolume;
        data.FxsVolValue = FxsVolume;
        data.gameDifficultyValue = gameDifficulty;
        data.typeOfControlImagesValue = typeOfControlImages;
        
        //story mode settings
        data.levelsCompletedValue = levelsCompleted;
        data.BestRankStage1Value = BestRankStage1;
        data.BestRankStage2Value = BestRankStage2;
        data.BestRankStage3Value = BestRankStage3;
        data.BestRankStage4Value = BestRankStage4;
        data.BestRankStage5Value = BestRankStage5;
        data.BestRankStage6Value = BestRankStage6;
        data.BestRankStage7Value = BestRankStage7;
        data.BestRankStage8Value = BestRankStage8;
        data.unlockedAlienValue = unlockedAlien;
        data.storyModeCompletedValue = storyModeCompleted;
        data.arcadeModeCompletedValue = arcadeModeCompleted;

        // Overwrites playerInfo.dat under persistentDataPath with the JSON text; Load reads the
        // same path.
        File.WriteAllText(Application.persistentDataPath + "/playerInfo.dat", JsonUtility.ToJson(data));
    }

    public void Load()
    {
        // A missing file leaves every field and setting untouched, as does JSON that JsonUtility
        // rejects with an ArgumentException or that yields null.
        if(File.Exists(Application.persistentDataPath + "/playerInfo.dat"))
        {
            string json = File.ReadAllText(Application.persistentDataPath + "/playerInfo.dat");
            PlayerData data;
            try
            {
                data = JsonUtility.FromJson<PlayerData>(json);
            }
            catch (System.ArgumentException)
            {
                return;
            }
            if (data == null)
            {
                return;
            }
            
            ScreenResolutionWidth = data.ScreenResolutionWidth;
            ScreenResolutionHeigth = data.ScreenResolutionHeigth;
            FullscreenValue = data.FullScreenValue;
            Screen.SetResolution(ScreenResolutionWidth,ScreenResolutionHeigth,FullscreenValue);
           
         
            
            
            antiAliasing = data.AAValue;
            QualitySettings.antiAliasing = antiAliasing;

            TextureQuality = data.TextureQualityValue;
            QualitySettings.masterTextureLimit = TextureQuality;

            AnisotropicQuality = data.AnisotropicValue;
            // The separate ifs act as a lookup: a number outside the mapped range still lands in
            // the field but leaves QualitySettings as it was. The shadow blocks below follow the
            // same pattern.
            if(AnisotropicQuality == 0)
            {
                QualitySettings.anisotropicFiltering = AnisotropicFiltering.ForceEnable;
            }
            if(AnisotropicQuality == 1)
            {
                QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;
            }
            if(AnisotropicQuality == 2)
            {
                QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
            }

            ShadowsQuality = data.ShadowsQualityValue;
            if(ShadowsQuality == 0)
            {
                QualitySettings.shadows = ShadowQuality.All;
            }
            if(ShadowsQuality == 1)
            {
                QualitySettings.shadows = ShadowQuality.HardOnly;
            }
            if(ShadowsQuality == 2)
            {
                QualitySettings.shadows = ShadowQuality.Disable;
            }

            ShadowsResolution = data.ShadowsResolutionValue;
            if(ShadowsResolution == 0)
            {
                QualitySettings.shadowResolution = ShadowResolution.Low;
            }
            if(ShadowsResolution == 1)
            {
                QualitySettings.shadowResolution = ShadowResolution.Medium;
            }
            if(ShadowsResolution == 2)
            {
                QualitySettings.shadowResolution = ShadowResolution.High;
            }
            if(ShadowsResolution == 3)
            {
                QualitySettings.shadowResolution = ShadowResolution.VeryHigh;
            }

            MusicVolume = data.MusicVolValue;
            // Pushes the saved levels into the mixer as well as the fields, so audio matches the
            // save without waiting for a menu.
            masterMixer.SetFloat("Music", MusicVolume);
            FxsVolume = data.FxsVolValue;
            masterMixer.SetFloat("Fx", FxsVolume);
            gameDifficulty = data.gameDifficultyValue;
            typeOfControlImages = data.typeOfControlImagesValue;
            //load story mode settings
     
            BestRankStage1 = data.BestRankStage1Value;
            
            BestRankStage2 = data.BestRankStage2Value;
            
            BestRankStage3 = data.BestRankStage3Value;
            
            BestRankStage4 =  data.BestRankStage4Value;
            
            BestRankStage5 = data.BestRankStage5Value;
            
            BestRankStage6 = data.BestRankStage6Value;
            
            BestRankStage7 = data.BestRankStage7Value;
            
            BestRankStage8 = data.BestRankStage8Value;
            
            unlockedAlien = data.unlockedAlienValue;

            levelsCompleted = data.levelsCompletedValue; 
            storyModeCompleted = data.storyModeCompletedValue;
            arcadeModeCompleted = data.arcadeModeCompletedValue;


        }
    }
   
   public void PauseGame()
    {
        print("aplico pausa");
        
        currentGameTime = Time.timeScale;
        // Near zero rather than zero, with the previous scale stored first. Calling PauseGame
        // twice without unpausing stores 0.0001 as the scale to return to.
        Time.timeScale = 0.0001f;
        
        if(lenguage == "spanish")
        {
        pauseText.text = "Pausa";
        }
        if(lenguage == "english")
        {
        pauseText.text = "Pause";
        }
        
        pauseText.gameObject.SetActive(true);
        onPause = true;
    }

    public void UnPauseGame()
    {
        print("aplico unpaused");
        // Restores what PauseGame stored; with no PauseGame since the last reset, this is
        // defaultTime.
        Time.timeScale = currentGameTime;
        pauseText.gameObject.SetActive(false);
        onPause = false;
    }

    
    public void CheckGameOver()
    {
        // Game over starts only once both players are flagged out; the routine is started by name
        // on gameOverScript, so it runs on that component's object.
        if(p1GameOver && p2GameOver)
        {
            gameOverScript.StartCoroutine("GameOverRoutine");
        }
    }

    public void ResetGameOver()
    {
        gameOverScript.ResetGameOver();
    }

    public void LoadingOn()
    {
        canvasLoading.SetActive(true);
    }
    public void LoadingOff()
    {
        canvasLoading.SetActive(false);
    }
    
   

    /// <summary>
    /// Resets per-run state for a new campaign, leaving characters, language, display, audio and
    /// story progress as they are. Each player restarts with 3 lives, 2 continues and the same
    /// starting weapon levels.
    /// </summary>
    public void ResetCampaignValues()
    {

        onPause = false;
        //PlayerMode settings
        storyMode = false;
        arcadeMode = false;

        // player1 weapons settings
        player1Lives = 3;
        player1SlotAId = 0;
        player1SlotBId = 0;

        p1baseMgLevel = 1;
        p1LaserLevel = 1;
        p1ChaserLevel = 2;
        p1FireLevel = 1;
        p1SpreadLevel = 1;
        p1ShotgunLevel = 0;
        p1RocketLevel = 0;
                                  
        p1SuperMgLevel = 3;

        //player2 weapons settings
        player2Lives = 3;
        player2SlotAId = 0;
        player2SlotBId = 0;

        p2baseMgLevel = 1;
        p2LaserLevel = 1;
        p2ChaserLevel = 2;
        p2FireLevel = 1;
        p2SpreadLevel = 1;
        p2ShotgunLevel = 0;
        p2RocketLevel = 0;

        p2SuperMgLevel = 3;


        //general settings
        coopMode = false;
        p1Continues = 2;
        p2Continues = 2;
        p1GameOver = false;
        p2GameOver = false;
        p1useContinue = false;
        p2useContinue = false;

        
        player1Points = 0;
        player2Points = 0;
        turboMode = false;
        isBackCamStage = false;

        p1RankPoints = 0;
        p2RankPoints = 0;

        // An UnPauseGame before any PauseGame then returns to defaultTime rather than a scale left
        // over from the last run.
        currentGameTime = defaultTime;

        p1OnContinue = false;
        p2OnContinue = false;

        //gameplay Settings
        gameDifficulty = 1;
        //end game play settings
        Time.timeScale = 1;

        isStage7TrainZ = false;

        shipLevelShadowsOn = false;

        isFallingStage = false;
        isFpsPlayMode = false;
        isBikeBackCam = false;
        isBikeFrontCam = false;
        isHeadBossFight = false;
    }

     

    
   
    
   
    
}
