/*
 * Keeps one player's two weapon slots, their upgrade levels and the player's HUD in step. Start
 * sets the player id and takes HUD references from the tagged player canvas, retrying through
 * SearchCanvas each second if the canvas is absent. It then loads slot ids, weapon levels and
 * lives from SettingsGamemanagger and equips the slot A weapon. Update mirrors flame gas into the
 * sliders and switches slots on input. ChangeWeapon and ChangeWeaponSlotB share SlotInUse, turn
 * shooting off, swap the active weapon object and HUD highlights, and hand off to WeaponIsReady,
 * which turns shooting back on after InvokeSafeTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Rewired;
using TMPro;
public class PlayerData : MonoBehaviour {

    /// <summary>
    /// Rewired player index. Values 0 and 1 select the tagged canvas and the settings fields. On
    /// non-bike levels Start overwrites it with the value from PlayerMovement.
    /// </summary>
    public int playerId;
    private Player player;
    public bool playerDeath;
    [Header("Current Weapons Settings ---")]
    public int SlotInUse;
    public string SlotAweapon;
    public string SlotBweapon;

    /// <summary>
    /// Indexed by weapon id; Start reads the names for both slot ids from it.
    /// </summary>
    public List<string> weaponNames;
    public int slotAweaponNumber;
    public int slotBweaponNumber;
    /// <summary>
    /// Upgrade level per weapon id, in the order Start fills them, from 0 (BaseMgLevel) to 7
    /// (SuperMgLevel). Start assigns by index, so the list must already hold at least eight
    /// entries.
    /// </summary>
    public List<int> weaponsLevels;
    public PlayerWeapon playerWeaponScript;
    public PlayerMovement moveScript;

    /// <summary>
    /// Delay in seconds that WeaponIsReady waits before a newly selected weapon may fire.
    /// </summary>
    public float InvokeSafeTime;
    [Header("Visual Settings ---")]


    public List <GameObject> LetterSpritesSlotA;
    public List<GameObject> LetterSpritesSlotB;
    public PlayerHolderDataCanvas myPlayerCanvas;
    public Color colorOn;
    public Color colorOff;
    public TMP_Text CurrentBombsText;
    public int currentBombs;
    public TMP_Text currentLifeText;
    public int currentLifes;
    public GameObject skullImg;
    public GameObject HearthImg;

    public Slider fireSliderValue;
    public Slider fireSliderValueBSlot;
    public float currentFireValue;
    public float maxFireValue;
    public GameObject myContinueCanvas;
    public GameObject myGameOverCanvas;
    public GameObject myDataCanvas;
    public GameObject gunABackground;
    public GameObject gunBbackground;
    public Color gunsOn;
    public Color gunsOff;

    /// <summary>
    /// These overlays are toggled opposite to the active slot: the active slot's overlay is hidden
    /// and the other is shown.
    /// </summary>
    public GameObject opacadorAfill;
    public GameObject opacadorBfill;

    /// <summary>
    /// When set, playerId keeps its assigned value instead of being copied from moveScript.
    /// </summary>
    public bool isBikeLevel;

    void Awake()
    {

        // Each player starts on slot A; Start relies on this when it lights slot A and equips its
        // weapon.
        SlotInUse = 0;

        
    }
    // Use this for initialization
    void Start () {
     
        if (!isBikeLevel)
        {
            playerId = moveScript.playerId;
        }


        // Input checks in Update go through this Rewired player, so playerId must be final before
        // this line.
        player = ReInput.players.GetPlayer(playerId);

        // Only ids 0 and 1 have a canvas tag. Any other id leaves myPlayerCanvas as it was.
        if(playerId == 0)
        {
            myPlayerCanvas = GameObject.FindGameObjectWithTag("CanvasPlayer1").gameObject.GetComponent<PlayerHolderDataCanvas>();
        }
        if(playerId == 1)
        {
            myPlayerCanvas = GameObject.FindGameObjectWithTag("CanvasPlayer2").gameObject.GetComponent<PlayerHolderDataCanvas>();
        }


        // Copies HUD element references off this player's canvas, both for this class and for
        // PlayerWeapon's fill sliders.
        if (myPlayerCanvas != null)
        { 
            for (int i = 0; i < myPlayerCanvas.canvasLettersA.Count; i++)
            {
                if (!LetterSpritesSlotA.Contains(myPlayerCanvas.canvasLettersA[i]))
                {
                    LetterSpritesSlotA.Add(myPlayerCanvas.canvasLettersA[i]);
                }
            }

            for (int i = 0; i < myPlayerCanvas.canvasLettersB.Count; i++)
            {
                if (!LetterSpritesSlotB.Contains(myPlayerCanvas.canvasLettersB[i]))
                {
                    LetterSpritesSlotB.Add(myPlayerCanvas.canvasLettersB[i]);
                }
            }

            CurrentBombsText = myPlayerCanvas.bombText;
            currentLifeText = myPlayerCanvas.LifeText;
            skullImg = myPlayerCanvas.skullImg;
            HearthImg = myPlayerCanvas.hearthImg;


            fireSliderValue = myPlayerCanvas.fireSlider;
            fireSliderValueBSlot = myPlayerCanvas.fireSliderBSlot;

            myContinueCanvas = myPlayerCanvas.myContinueCanvas;
            myGameOverCanvas = myPlayerCanvas.GameOverCanvas;
            myDataCanvas = myPlayerCanvas.myDataCanvas;


            gunABackground = myPlayerCanvas.wpnAbackground;
            gunBbackground = myPlayerCanvas.wpnBbackground;

            playerWeaponScript.fillSliderA = myPlayerCanvas.fillSliderA;
            playerWeaponScript.fillSliderB = myPlayerCanvas.fillSliderB;

            opacadorAfill = myPlayerCanvas.OpacarAFill;
            opacadorBfill = myPlayerCanvas.OpacarBFill;
        }

        if (myPlayerCanvas == null)
        {
            // Polls once per second, starting after one second, until SearchCanvas finds the
            // canvas and cancels itself.
            InvokeRepeating("SearchCanvas",1,1);
        }

        // Slot ids and levels come from the settings singleton, so a loadout set earlier,
        // including weapons written by GrabWeapon, carries into this scene.
        if (playerId == 0)
        {
            slotAweaponNumber = SettingsGamemanagger.Instance.player1SlotAId;
            slotBweaponNumber = SettingsGamemanagger.Instance.player1SlotBId;

            weaponsLevels[0] = SettingsGamemanagger.Instance.p1baseMgLevel;
            weaponsLevels[1] = SettingsGamemanagger.Instance.p1LaserLevel;
            weaponsLevels[2] = SettingsGamemanagger.Instance.p1ChaserLevel;
            weaponsLevels[3] = SettingsGamemanagger.Instance.p1FireLevel;
            weaponsLevels[4] = SettingsGamemanagger.Instance.p1SpreadLevel;
            weaponsLevels[5] = SettingsGamemanagger.Instance.p1ShotgunLevel;
            weaponsLevels[6] = SettingsGamemanagger.Instance.p1RocketLevel;
            weaponsLevels[7] = SettingsGamemanagger.Instance.p1SuperMgLevel;

            // UpdateLives ignores the value while no canvas is found, so currentLifes stays as it
            // was in that case.
            int _currentLifes =  SettingsGamemanagger.Instance.player1Lives;
            UpdateLives(_currentLifes);
        }

        if (playerId == 1)
        {
            slotAweaponNumber = SettingsGamemanagger.Instance.player2SlotAId;
            slotBweaponNumber = SettingsGamemanagger.Instance.player2SlotBId;

            weaponsLevels[0] = SettingsGamemanagger.Instance.p2baseMgLevel;
            weaponsLevels[1] = SettingsGamemanagger.Instance.p2LaserLevel;
            weaponsLevels[2] = SettingsGamemanagger.Instance.p2ChaserLevel;
            weaponsLevels[3] = SettingsGamemanagger.Instance.p2FireLevel;
            weaponsLevels[4] = SettingsGamemanagger.Instance.p2SpreadLevel;
            weaponsLevels[5] = SettingsGamemanagger.Instance.p2ShotgunLevel;
            weaponsLevels[6] = SettingsGamemanagger.Instance.p2RocketLevel;
            weaponsLevels[7] = SettingsGamemanagger.Instance.p2SuperMgLevel;

            int _currentLifes = SettingsGamemanagger.Instance.player2Lives;
            UpdateLives(_currentLifes);

        }

        SlotAweapon = weaponNames[slotAweaponNumber];
        SlotBweapon = weaponNames[slotBweaponNumber];

            // Gas capacity depends on the flame weapon's level. For example, with weaponsLevels[3]
            // equal to 2, both slots start full at FlameShotMaxGas[2].
            maxFireValue = playerWeaponScript.FlameShotMaxGas[weaponsLevels[3]];
            fireSliderValue.maxValue = maxFireValue;
            playerWeaponScript.FlameShotCurrentGas = maxFireValue;
            playerWeaponScript.FlameShotCuurentGasBSlot = maxFireValue;
            fireSliderValue.value = maxFireValue;
        
        

        fireSliderValueBSlot.maxValue = maxFireValue;
        fireSliderValueBSlot.value = maxFireValue;

        // All weapon objects are hidden and every level is pushed to PlayerWeapon. Only then is
        // slot A's weapon shown, so it is the only weapon object this code leaves active.
        foreach (GameObject go in playerWeaponScript.allWeapons)
        {
            go.SetActive(false);
        }

        // OnResetState is set for the whole setup and cleared once StartGetWeapon has run.
        playerWeaponScript.OnResetState = true;
        playerWeaponScript.BaseMgLevel = weaponsLevels[0];
        playerWeaponScript.LasergunLevel = weaponsLevels[1];
        playerWeaponScript.ChaserLevel = weaponsLevels[2];
        playerWeaponScript.FlameshotLevel = weaponsLevels[3];
        playerWeaponScript.SpreadLevel = weaponsLevels[4];
        playerWeaponScript.ShotgunLevel = weaponsLevels[5];
        playerWeaponScript.RocketLevel = weaponsLevels[6];
        playerWeaponScript.SuperMgLevel = weaponsLevels[7];


       playerWeaponScript.allWeapons[slotAweaponNumber].SetActive(true);

        foreach (GameObject go in LetterSpritesSlotA)
        {
            go.SetActive(false);
        }
        LetterSpritesSlotA[slotAweaponNumber].SetActive(true);
        LetterSpritesSlotA[slotAweaponNumber].GetComponent<Image>().color = colorOn;

        // Slot B's icon is dimmed here and activated after the loop. Deactivating a GameObject
        // does not reset an Image color, so this order still leaves it dimmed.
        LetterSpritesSlotB[slotBweaponNumber].GetComponent<Image>().color = colorOff;

        foreach (GameObject go in LetterSpritesSlotB)
        {
            go.SetActive(false);
        }
        LetterSpritesSlotB[slotBweaponNumber].SetActive(true);

        playerWeaponScript.currentWeapon = slotAweaponNumber;
        playerWeaponScript.StartGetWeapon(slotAweaponNumber);
        playerWeaponScript.OnResetState = false;
        playerWeaponScript.usingBSlot = false;
        UpdateBombs(playerWeaponScript.currentBombs);
    }
	
	void Update ()
    {
        // While the player is dead, the sliders freeze and slot switching is blocked.
        if (playerDeath == false )
        {

            fireSliderValue.value = playerWeaponScript.FlameShotCurrentGas;
            fireSliderValueBSlot.value = playerWeaponScript.FlameShotCuurentGasBSlot;
            // A switch needs a fresh WeaponA or WeaponB press while Shoot is not held. It only
            // fires when the other slot is active, so pressing the current slot's button again
            // does not restart its weapon.
            if (SlotInUse != 0 && player.GetButtonDown("WeaponA") && !player.GetButton("Shoot"))
            {
                ChangeWeapon(slotAweaponNumber, weaponsLevels[slotAweaponNumber]);
            }

            if (SlotInUse != 1 && player.GetButtonDown("WeaponB") && !player.GetButton("Shoot"))
            {
                // Passes the stored SlotBweapon name. If that name is "None", ChangeWeaponSlotB
                // marks slot B active without equipping anything.
                ChangeWeaponSlotB(slotBweaponNumber, weaponsLevels[slotBweaponNumber], SlotBweapon);
            }
        }
    }

        
    
    /// <summary>
    /// Puts a picked-up weapon into the active slot. The id goes first to this player's slot field
    /// in the settings singleton, then to the local slot fields, and then the slot is re-equipped
    /// with weaponsLevels at the new id. Example: with slot B active and id 4 picked up,
    /// player1SlotBId or player2SlotBId becomes 4 and ChangeWeaponSlotB(4, weaponsLevels[4], name)
    /// runs.
    /// </summary>
    public void GrabWeapon(string weaponName, int weaponNumberId)
    {
       

        if(SlotInUse == 0)
        {
            if(playerId == 0)
            {
                SettingsGamemanagger.Instance.player1SlotAId = weaponNumberId;
            }
            if (playerId == 1)
            {
                SettingsGamemanagger.Instance.player2SlotAId = weaponNumberId;
            }
        }

        if (SlotInUse == 1)
        {
            if (playerId == 0)
            {
                SettingsGamemanagger.Instance.player1SlotBId = weaponNumberId;
            }
            if (playerId == 1)
            {
                SettingsGamemanagger.Instance.player2SlotBId = weaponNumberId;
            }
        }

        if (SlotInUse == 0 )
        {
            SlotAweapon = weaponName;
            slotAweaponNumber = weaponNumberId;
        }

        if (SlotInUse == 1)
        {
            SlotBweapon = weaponName;
            slotBweaponNumber = weaponNumberId;
        }
        
        if (SlotInUse == 0)
        {
            ChangeWeapon(weaponNumberId, weaponsLevels[slotAweaponNumber]);
        }
        if (SlotInUse == 1)
        {
            ChangeWeaponSlotB(weaponNumberId, weaponsLevels[slotBweaponNumber], weaponName);
        }

    }

    /// <summary>
    /// Makes slot A active with the given weapon. Shooting stays off until WeaponIsReady runs after
    /// InvokeSafeTime. Only the selected weapon's level is written; the other weapons keep the
    /// levels PlayerWeapon already holds.
    /// </summary>
    public void ChangeWeapon (int weaponNumberID, int weaponLevel)
    {
        SlotInUse = 0;
        playerWeaponScript.canShoot = false;

        foreach (GameObject go in playerWeaponScript.allWeapons)
        {
            go.SetActive(false);
        }

        playerWeaponScript.OnResetState = true;
        playerWeaponScript.allWeapons[weaponNumberID].SetActive(true);

       

        // Ids 0 to 7 follow the same weapon order as weaponsLevels.
        if (weaponNumberID == 0)
        {
            playerWeaponScript.BaseMgLevel = weaponLevel;
        }

        if (weaponNumberID == 1)
        {
            playerWeaponScript.LasergunLevel = weaponLevel;
        }

        if (weaponNumberID == 2)
        {
            playerWeaponScript.ChaserLevel = weaponLevel;
        }
        if (weaponNumberID == 3)
        {
            playerWeaponScript.FlameshotLevel = weaponLevel;
        }
        if (weaponNumberID == 4)
        {
            playerWeaponScript.SpreadLevel = weaponLevel;
        }
        if (weaponNumberID == 5)
        {
            playerWeaponScript.ShotgunLevel = weaponLevel;
        }
        if (weaponNumberID == 6)
        {
            playerWeaponScript.RocketLevel = weaponLevel;
        }
        if (weaponNumberID == 7)
        {
            playerWeaponScript.SuperMgLevel = weaponLevel;
        }

        playerWeaponScript.allWeapons[weaponNumberID].SetActive(true);
        playerWeaponScript.usingBSlot = false;
        StartCoroutine(WeaponIsReady(weaponNumberID));

        // HUD update: only the new weapon's slot A icon is shown and lit, slot B's icon is dimmed,
        // the backgrounds swap colors, and the fill overlay moves onto slot B.
        foreach (GameObject go in LetterSpritesSlotA)
        {
            go.SetActive(false);
        }
        LetterSpritesSlotA[weaponNumberID].SetActive(true);
        LetterSpritesSlotA[weaponNumberID].GetComponent<Image>().color = colorOn;
        LetterSpritesSlotB[slotBweaponNumber].GetComponent<Image>().color = colorOff;

        gunABackground.GetComponent<Image>().color = gunsOn;
        gunBbackground.GetComponent<Image>().color = gunsOff;

        opacadorAfill.SetActive(false);
        opacadorBfill.SetActive(true);

    }



    /// <summary>
    /// Slot B version of ChangeWeapon. The SlotBweapon parameter hides the field of the same name,
    /// so the "None" check uses the caller's value; GrabWeapon passes the picked-up weapon's name.
    /// </summary>
    public void ChangeWeaponSlotB(int weaponNumberID, int weaponLevel, string SlotBweapon)
    {

        // This is set before the "None" check. An empty slot B therefore still counts as active,
        // the slot A weapon stays equipped with its shooting state unchanged, and Update will then
        // allow a switch back to A.
        SlotInUse = 1;

        if (SlotBweapon == "None")
        {
            print("arma null y volvio");
            return;
        }


        playerWeaponScript.canShoot = false;

        foreach (GameObject go in playerWeaponScript.allWeapons)
        {
            go.SetActive(false);
        }

        playerWeaponScript.OnResetState = true;
        playerWeaponScript.allWeapons[weaponNumberID].SetActive(true);

        if (weaponNumberID == 0)
        {
            playerWeaponScript.BaseMgLevel = weaponLevel;
        }

        if (weaponNumberID == 1)
        {
            playerWeaponScript.LasergunLevel = weaponLevel;
        }

        if (weaponNumberID == 2)
        {
            playerWeaponScript.ChaserLevel = weaponLevel;
        }
        if (weaponNumberID == 3)
        {
            playerWeaponScript.FlameshotLevel = weaponLevel;
        }
        if (weaponNumberID == 4)
        {
            playerWeaponScript.SpreadLevel = weaponLevel;
        }
        if (weaponNumberID == 5)
        {
            playerWeaponScript.ShotgunLevel = weaponLevel;
        }
        if (weaponNumberID == 6)
        {
            playerWeaponScript.RocketLevel = weaponLevel;
        }
        if (weaponNumberID == 7)
        {
            playerWeaponScript.SuperMgLevel = weaponLevel;
        }

        // Flags slot B to PlayerWeapon before the ready delay starts.
        playerWeaponScript.usingBSlot = true;
        StartCoroutine(WeaponIsReady(weaponNumberID));

        foreach (GameObject go in LetterSpritesSlotB)
        {
            go.SetActive(false);
        }

        LetterSpritesSlotB[weaponNumberID].SetActive(true);
        LetterSpritesSlotB[weaponNumberID].GetComponent<Image>().color = colorOn;
        LetterSpritesSlotA[slotAweaponNumber].GetComponent<Image>().color = colorOff;

        gunABackground.GetComponent<Image>().color = gunsOff;
        gunBbackground.GetComponent<Image>().color = gunsOn;

        opacadorAfill.SetActive(true);
        opacadorBfill.SetActive(false);
    }

    /// <summary>
    /// Called from both change methods. The weapon id is committed and the timers reset even if the
    /// player died during the delay, but shooting and OnResetState are only restored while the
    /// player is alive; PlayerPlayAgain restores them on respawn.
    /// </summary>
    IEnumerator WeaponIsReady(int weaponNumberID)
    {        
        yield return new WaitForSeconds(InvokeSafeTime);
        playerWeaponScript.currentWeapon = weaponNumberID;
        playerWeaponScript.resetLaserOnce = false;

        if (playerDeath == false)
        {
            playerWeaponScript.canShoot = true;
            playerWeaponScript.OnResetState = false;
        }
        playerWeaponScript.ResetWeaponTimers();
    }

    /// <summary>
    /// Repeated by InvokeRepeating from Start until the canvas exists. It takes the same HUD
    /// references as Start, refills the main gas slider to FlameShotMaxGas at the flame level, and
    /// then cancels the repetition.
    /// </summary>
    void SearchCanvas ()
    {

        if (playerId == 0)
        {
            myPlayerCanvas = GameObject.FindGameObjectWithTag("CanvasPlayer1").gameObject.GetComponent<PlayerHolderDataCanvas>();
        }
        if (playerId == 1)
        {
            myPlayerCanvas = GameObject.FindGameObjectWithTag("CanvasPlayer2").gameObject.GetComponent<PlayerHolderDataCanvas>();
        }


        if (myPlayerCanvas != null)
        {
            for (int i = 0; i < myPlayerCanvas.canvasLettersA.Count; i++)
            {
                if (!LetterSpritesSlotA.Contains(myPlayerCanvas.canvasLettersA[i]))
                {
                    LetterSpritesSlotA.Add(myPlayerCanvas.canvasLettersA[i]);
                }
            }

            for (int i = 0; i < myPlayerCanvas.canvasLettersB.Count; i++)
            {
                if (!LetterSpritesSlotB.Contains(myPlayerCanvas.canvasLettersB[i]))
                {
                    LetterSpritesSlotB.Add(myPlayerCanvas.canvasLettersB[i]);
                }
            }

            CurrentBombsText = myPlayerCanvas.bombText;
            currentLifeText = myPlayerCanvas.LifeText;
            skullImg = myPlayerCanvas.skullImg;
            HearthImg = myPlayerCanvas.hearthImg;


            fireSliderValue = myPlayerCanvas.fireSlider;

            maxFireValue = playerWeaponScript.FlameShotMaxGas[weaponsLevels[3]];
            fireSliderValue.maxValue = maxFireValue;
            playerWeaponScript.FlameShotCurrentGas = maxFireValue;
            fireSliderValue.value = maxFireValue;

            fireSliderValueBSlot = myPlayerCanvas.fireSliderBSlot;
            myContinueCanvas = myPlayerCanvas.myContinueCanvas;
            myGameOverCanvas = myPlayerCanvas.GameOverCanvas;
            myDataCanvas = myPlayerCanvas.myDataCanvas;


            gunABackground = myPlayerCanvas.wpnAbackground;
            gunBbackground = myPlayerCanvas.wpnBbackground;

            playerWeaponScript.fillSliderA = myPlayerCanvas.fillSliderA;
            playerWeaponScript.fillSliderB = myPlayerCanvas.fillSliderB;

            opacadorAfill = myPlayerCanvas.OpacarAFill;
            opacadorBfill = myPlayerCanvas.OpacarBFill;

            // Stops the polling; without this the HUD lookup and gas refill would repeat every
            // second.
            CancelInvoke("SearchCanvas");
        }

     

    }

    /// <summary>
    /// Stores and shows the bomb count with at least two digits: 7 shows "07" and 12 shows "12".
    /// Without a canvas the call does nothing, and the count is not stored either.
    /// </summary>
    public void UpdateBombs(int currentBombsUpdated)
    {
        if(myPlayerCanvas != null)
        { 
        currentBombs = currentBombsUpdated;
        if (currentBombs > 9)
        {
            CurrentBombsText.text = currentBombs.ToString() + "";
        }
        if (currentBombs < 10)
        {
            CurrentBombsText.text = "0" + currentBombs.ToString();
        }
     }
    }


    /// <summary>
    /// The displayed number is one less than the stored lives, so 3 shows "02" and 11 shows "10".
    /// Below 1 the number is hidden and the skull replaces the heart.
    /// </summary>
    public void UpdateLives(int numberOfLives)
    {
        if (myPlayerCanvas != null)
        {
            currentLifes = numberOfLives;
            int temp = currentLifes - 1;
            if (temp >=10)
            {
                currentLifeText.text = temp.ToString()+ "";
            }
            if (temp < 10)
            {
                currentLifeText.text = "0" + temp.ToString();
            }

            // At 0 lives temp is -1, so the text would read "0-1"; this block blanks it and shows
            // the skull instead.
            if (currentLifes < 1)
            {
                skullImg.SetActive(true);
                currentLifeText.text ="";
                HearthImg.SetActive(false);
            }
        }
    }

}
