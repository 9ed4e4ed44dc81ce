/*
 * Runs player one's character-select panel with the same flow as the player two selector. A
 * Rewired player steps through three characters and two colors, confirms into the
 * SettingsGamemanagger singleton, sets p1Ready on the SelectionManagger and asks it to check both
 * players. Here charId 0 is Ray, 1 is Asuna and 2 is Z, so the Z lock notice is driven from
 * UpdateModelsOnOff, and the confirm and cancel buttons differ from player two's.
 */
using Rewired;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SelectCharactersMaster : MonoBehaviour
{
    /// <summary>
    /// Receives p1Ready and CheckPlayersStatus calls; its readyPlayers flag closes the cancel
    /// window.
    /// </summary>
    public SelectionManagger managerScript;

    /// <summary>
    /// Rewired player index; browsing and confirming run only for 0.
    /// </summary>
    [Header("General Settings -----------")]
    public int playerId;
    /// <summary>
    /// Fetched in Start and read every Update frame.
    /// </summary>
    private Player player;

    public GameObject rayModel;
    public GameObject asunaModel;
    public GameObject raymodelFull;
    public GameObject zModelFull;

    public SkinnedMeshRenderer asunaHair;
    public SkinnedMeshRenderer asunaBody;
    public SkinnedMeshRenderer zBody;
    public List<Material> rayMaterials;
    /// <summary>
    /// Hair and body pairs: entries 0 and 1 for color 0, entries 2 and 3 for color 1.
    /// </summary>
    public List<Material> asunaMaterials;
    /// <summary>
    /// Complete material arrays for the Z body, assigned whole through sharedMaterials and chosen
    /// by colorId.
    /// </summary>
    public Material[] ZarrayOrig;
    public Material[] ZarrayAlt;

    /// <summary>
    /// The horizontal handlers keep it between 0 and maxCharID; values other than 0, 1 and 2 match
    /// no branch in this class.
    /// </summary>
    public int charId;
    public int colorId;
    public int maxCharID;

    /// <summary>
    /// Open while browsing. It is cleared on confirm and by the manager when both players are
    /// ready, and reopened on cancel.
    /// </summary>
    [Header("Input Settings -----------")]
    public bool canPlay;
    public bool onsecondConfirmMenu;
    public bool verticalInputPressed;
    /// <summary>
    /// One step per push: set on a step, cleared when the axis is back at 0.
    /// </summary>
    public bool horizontalInputPressed;
    /// <summary>
    /// Blocks a second confirm through UISubmit or Jump until a cancel clears it.
    /// </summary>
    public bool firstConfirm;
    public List<Sprite> characterValues;
    /// <summary>
    /// Slots 0 to 2 take stat sprites and slot 3 takes the swatch color.
    /// </summary>
    public List<Image> menuValues;
    /// <summary>
    /// Pairs by character: Ray 0 and 1, Asuna 2 and 3, Z 4 and 5, with colorId picking the member.
    /// </summary>
    public List<Color> lastValueColors;

    [Header("Reconfirm Settings -----------")]
    public GameObject reconfirmMenu;

    public Animator rayAnim;
    public Animator asunaAnim;
    public Animator zAnim;

    public TMP_Text nameText;
    public AudioSource selectedCharsound;
    /// <summary>
    /// Seconds until Asuna's or Z's full bool is switched back off after a confirm.
    /// </summary>
    public float resetAsunaAnimTime;
    public GameObject zStatusObj;

    private void Start()
    {
        player = ReInput.players.GetPlayer(playerId);

        // Only Rewired player 0 activates this selector. If player one is in game over, the script
        // disables itself and the manager treats P1 as ready.
        if (playerId == 0)
        {
            if(!SettingsGamemanagger.Instance.p1GameOver)
            {
                canPlay = true;
                raymodelFull.SetActive(true);
                // Ray's two preview objects are the ones shown at start, matching charId 0 in this
                // selector.
                rayModel.SetActive(true);
            }

            if (SettingsGamemanagger.Instance.p1GameOver)
            {
                this.enabled = false;
            }
        }

    }

    private void Update()
    {
        if (canPlay)
        {
            //prevents input spam
            if (horizontalInputPressed && player.GetAxisRaw("MoveHorizontal") == 0)
            {
                horizontalInputPressed = false;
            }

            if (playerId == 0)
            {
                // Up selects color 0, and the colorId test stops repeats while the stick is held.
                // For example, charId 1 (Asuna) tints the swatch with lastValueColors[2] and puts
                // asunaMaterials 0 and 1 on hair and body.
                if (player.GetAxisRaw("MoveVertical") == 1 && colorId == 1)
                {
                    colorId = 0;
                    if(charId == 0)
                    {
                        menuValues[3].color = lastValueColors[0];
                    }
                    if(charId == 1)
                    {
                        menuValues[3].color = lastValueColors[2];
                    }
                    if(charId == 2)
                    {
                        menuValues[3].color = lastValueColors[4];
                    }

                    // Only the character on show is recolored now; UpdateMaterials catches up the
                    // rest on the next character switch.
                    if(charId == 0)
                    {
                        rayModel.GetComponent<SkinnedMeshRenderer>().material = rayMaterials[0];
                    }
                    if(charId == 1)
                    {
                        asunaHair.material = asunaMaterials[0];
                        asunaBody.material = asunaMaterials[1];
                    }
                    if(charId == 2)
                    {
                        zBody.sharedMaterials = ZarrayOrig;
                    }
                }
                // Down selects color 1 and the odd swatch index; for example, Z (charId 2) takes
                // lastValueColors[5] and ZarrayAlt.
                if (player.GetAxisRaw("MoveVertical") == -1 && colorId == 0)
                {
                    colorId = 1;
                    if(charId == 0)
                    {
                        menuValues[3].color = lastValueColors[1];
                    }
                    if(charId == 1)
                    {
                        menuValues[3].color = lastValueColors[3];
                    }
                    if(charId == 2)
                    {
                        menuValues[3].color = lastValueColors[5];
                    }

                    if(charId == 0)
                    {
                        rayModel.GetComponent<SkinnedMeshRenderer>().material = rayMaterials[1];
                    }
                    if(charId == 1)
                    {
                        asunaHair.material = asunaMaterials[2];
                        asunaBody.material = asunaMaterials[3];
                    }
                    if(charId == 2)
                    {
                        zBody.sharedMaterials = ZarrayAlt;
                    }
                    
                }

                // One step right, capped at maxCharID. Materials are refreshed before stats and
                // models, so the new character appears in the current color.
                if (player.GetAxisRaw("MoveHorizontal") == 1 && !horizontalInputPressed && charId < maxCharID)
                {
                    horizontalInputPressed = true;
                    charId += 1;
                    UpdateMaterials();
                    UpdateCharsStats(charId);
                    UpdateModelsOnOff(charId);
                    
                }

                if (player.GetAxisRaw("MoveHorizontal") == -1 && !horizontalInputPressed && charId > 0)
                {
                    horizontalInputPressed = true;
                    charId -= 1;
                    UpdateMaterials();
                    UpdateCharsStats(charId);
                    UpdateModelsOnOff(charId);
                }

                // Reads as UISubmit, or Jump on a frame without UISubmit, and in both cases only
                // before a first confirm.
                if (player.GetButtonDown("UISubmit") && !firstConfirm || player.GetButtonDown("Jump") && !player.GetButtonDown("UISubmit") && !firstConfirm)
                {
                    // Ray and Asuna confirm at once; Z needs story mode completed, otherwise the
                    // press is ignored.
                    if (charId == 0 || charId == 1)
                    {
                        selectedCharsound.Play();
                        firstConfirm = true;
                        SelectedCharacter();
                        // SelectedCharacter has already reported to the manager, which may have
                        // locked both players by this point.
                        canPlay = false;
                    }
                    if(charId == 2 && SettingsGamemanagger.Instance.storyModeCompleted)
                    {
                        selectedCharsound.Play();
                        firstConfirm = true;
                        SelectedCharacter();
                        canPlay = false;
                    }
                    
                }
            }

        }

        // After a confirm and until the manager sets readyPlayers, the player may take the choice
        // back.
        if(!canPlay && !managerScript.readyPlayers)
        {
            // Amounts to UICancel or Bomb. Only Ray's full bool is cleared here; Asuna and Z reset
            // through their Invoke timers.
            if(player.GetButtonDown("UICancel") || !player.GetButtonDown("UICancel") && player.GetButtonDown("Bomb"))
            {
                managerScript.p1Ready = false;
                firstConfirm = false;
                canPlay = true;
                rayAnim.SetBool("full", false);
            }
        }

    }

    /// <summary>
    /// Stores player one's choice as strings that CheckCharacters compares. colorId 0 gives
    /// RayGreen, AsunaRed or Zorig, and colorId 1 gives RayRed, AsunaBlue or Zalt. It also starts
    /// the full pose and, for Asuna and Z, schedules its reset.
    /// </summary>
    private void SelectedCharacter()
    {
        if (playerId == 0)
        {
            if (charId == 0)
            {
                SettingsGamemanagger.Instance.p1Character = "Ray";
                rayAnim.SetBool("full", true);

                if(colorId == 0)
                {
                    SettingsGamemanagger.Instance.p1CharacterColor = "RayGreen";
                }
                if(colorId == 1)
                {
                    SettingsGamemanagger.Instance.p1CharacterColor = "RayRed";
                }
            }

            if (charId == 1)
            {
                SettingsGamemanagger.Instance.p1Character = "Asuna";
                asunaAnim.SetBool("full", true);
                // Invoke resolves Reseting by name, so a rename silently stops the reset.
                Invoke("Reseting", resetAsunaAnimTime);

                if (colorId == 0)
                {
                    SettingsGamemanagger.Instance.p1CharacterColor = "AsunaRed";
                }
                if (colorId == 1)
                {
                    SettingsGamemanagger.Instance.p1CharacterColor = "AsunaBlue";
                }
            }

            if(charId == 2)
            {
                SettingsGamemanagger.Instance.p1Character = "Z";
                zAnim.SetBool("full", true);
                Invoke("ResetingZ", resetAsunaAnimTime);

                if (colorId == 0)
                {
                    SettingsGamemanagger.Instance.p1CharacterColor = "Zorig";
                }
                if (colorId == 1)
                {
                    SettingsGamemanagger.Instance.p1CharacterColor = "Zalt";
                }
            }

            // p1Ready is set before the check because CheckPlayersStatus only proceeds when both
            // flags are true.
            managerScript.p1Ready = true;
            managerScript.CheckPlayersStatus();
               
        }
    }

    /// <summary>
    /// Picks three stat sprites and the swatch for a character. For example, Asuna (1) with colorId
    /// 1 shows sprites 2, 1, 0 and lastValueColors[3].
    /// </summary>
    private void UpdateCharsStats(int characterValue)
    {
        if(characterValue == 0)
        {
            menuValues[0].sprite = characterValues[1];
            menuValues[1].sprite = characterValues[2];
            menuValues[2].sprite = characterValues[0];

            if(colorId == 0)
            {
                menuValues[3].color = lastValueColors[0];
            }
            if(colorId == 1)
            {
                menuValues[3].color = lastValueColors[1];
            }
        }
        if(characterValue == 1)
        {
            menuValues[0].sprite = characterValues[2];
            menuValues[1].sprite = characterValues[1];
            menuValues[2].sprite = characterValues[0];

            if (colorId == 0)
            {
                menuValues[3].color = lastValueColors[2];
            }
            if (colorId == 1)
            {
                menuValues[3].color = lastValueColors[3];
            }
        }
        if (characterValue == 2)
        {
            menuValues[0].sprite = characterValues[0];
            menuValues[1].sprite = characterValues[0];
            menuValues[2].sprite = characterValues[1];

            if (colorId == 0)
            {
                menuValues[3].color = lastValueColors[4];
            }
            if (colorId == 1)
            {
                menuValues[3].color = lastValueColors[5];
            }
        }
    }

    void Reseting()
    {
        asunaAnim.SetBool("full", false);
    }

    void ResetingZ()
    {
        zAnim.SetBool("full", false);
    }

    /// <summary>
    /// Sets the name label and shows only the given character's preview objects. The Z notice is
    /// hidden for Ray and Asuna and shown for Z while story mode is incomplete; once story mode is
    /// complete, the notice keeps its previous state.
    /// </summary>
    void UpdateModelsOnOff(int characterValue)
    {
        //ray
        if (characterValue == 0)
        {
            nameText.text = "Ray";
            raymodelFull.SetActive(true);
            rayModel.SetActive(true);
            asunaModel.SetActive(false);
            zModelFull.SetActive(false);
            zStatusObj.SetActive(false);
        }

        //asuna
        if (characterValue == 1)
        {
            nameText.text = "Asuna";
            raymodelFull.SetActive(false);
            rayModel.SetActive(false);
            asunaModel.SetActive(true);
            zModelFull.SetActive(false);
            zStatusObj.SetActive(false);
        }

        //z
        if (characterValue == 2)
        {
            nameText.text = "Z";
            raymodelFull.SetActive(false);
            rayModel.SetActive(false);
            asunaModel.SetActive(false);
            zModelFull.SetActive(true);
            if(!SettingsGamemanagger.Instance.storyModeCompleted)
            {
                zStatusObj.SetActive(true);
            }

        }
    }


    /// <summary>
    /// Recolors all three characters to the current colorId and sets the swatch for charId, so a
    /// character switch keeps the chosen color. A colorId outside 0 and 1 leaves everything
    /// unchanged.
    /// </summary>
    void UpdateMaterials()
    {
        if(colorId == 0)
        {
            if(charId == 0)
            {
                menuValues[3].color = lastValueColors[0];
            }
            if(charId == 1)
            {
                menuValues[3].color = lastValueColors[2];
            }
            if(charId == 2)
            {
                menuValues[3].color = lastValueColors[4];
            }

            rayModel.GetComponent<SkinnedMeshRenderer>().material = rayMaterials[0];
            asunaHair.material = asunaMaterials[0];
            asunaBody.material = asunaMaterials[1];
            zBody.sharedMaterials = ZarrayOrig;
        }
        if (colorId == 1)
        {
            if (charId == 0)
            {
                menuValues[3].color = lastValueColors[1];
            }
            if (charId == 1)
            {
                menuValues[3].color = lastValueColors[3];
            }
            if (charId == 2)
            {
                menuValues[3].color = lastValueColors[5];
            }

            rayModel.GetComponent<SkinnedMeshRenderer>().material = rayMaterials[1];
            asunaHair.material = asunaMaterials[2];
            asunaBody.material = asunaMaterials[3];
            zBody.sharedMaterials = ZarrayAlt;
        }
    }
}
