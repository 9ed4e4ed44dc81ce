/*
 * Runs player two's character-select panel. A Rewired player browses three characters with the
 * horizontal axis and two colors with the vertical axis, and the preview models, stat icons,
 * swatch and name label follow the choice. Confirming writes character and color strings into the
 * SettingsGamemanagger singleton, sets p2Ready on the SelectionManagger and asks it to check both
 * players. Cancelling clears that flag until the manager locks both players in. In this selector
 * charId 0 is Asuna, 1 is Ray and 2 is Z.
 */
using Rewired;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SelectCharacterP2 : MonoBehaviour
{
    /// <summary>
    /// Shared manager: this selector sets and clears its p2Ready flag, and its readyPlayers flag
    /// ends the chance to cancel.
    /// </summary>
    public SelectionManagger managerScript;

    /// <summary>
    /// Rewired player index; browsing, confirming and the Start setup only happen when it is 1.
    /// </summary>
    [Header("General Settings -----------")]
    public int playerId;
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
    /// Hair and body pairs: entries 0 and 1 are used for colorId 0, entries 2 and 3 for colorId 1.
    /// </summary>
    public List<Material> asunaMaterials;
    public Material[] ZarrayOrig;
    public Material[] ZarrayAlt;

    /// <summary>
    /// Kept between 0 and maxCharID by the horizontal handlers; values other than 0, 1 and 2 match
    /// no branch anywhere in this class.
    /// </summary>
    public int charId;
    public int colorId;
    public int maxCharID;
    public GameObject p2MenuValues;
    public GameObject p2NameTextObj;
    public GameObject p2Light;

    /// <summary>
    /// True while this player may browse and confirm. It is cleared on confirm and by the manager
    /// once both are ready, and set again on cancel.
    /// </summary>
    [Header("Input Settings -----------")]
    public bool canPlay;
    public bool onsecondConfirmMenu;
    public bool verticalInputPressed;
    /// <summary>
    /// Allows one character step per stick push; cleared when the horizontal axis returns to 0.
    /// </summary>
    public bool horizontalInputPressed;
    public bool firstConfirm;
    public List<Sprite> characterValues;
    /// <summary>
    /// Entries 0 to 2 take stat sprites and entry 3 takes the swatch color, so at least four are
    /// needed.
    /// </summary>
    public List<Image> menuValues;
    /// <summary>
    /// Six swatch colors in pairs by character, not by charId: Ray uses 0 and 1, Asuna 2 and 3, Z 4
    /// and 5, and colorId picks the member of the pair.
    /// </summary>
    public List<Color> lastValueColors;

    [Header("Reconfirm Settings -----------")]
    public GameObject reconfirmMenu;

    /// <summary>
    /// Each animator's full bool plays the confirm pose. Ray's is cleared on cancel, and Asuna's
    /// and Z's by timed callbacks.
    /// </summary>
    public Animator rayAnim;
    public Animator asunaAnim;
    public Animator zAnim;

    public TMP_Text nameText;
    public AudioSource selectedCharsound;
    public float resetAsunaAnimTime;
    /// <summary>
    /// Shown for Z while story mode is not completed, the same condition that blocks confirming Z.
    /// </summary>
    public GameObject zStatusObj;


    private void Start()
    {
        // For any other id, neither branch runs and canPlay keeps its inspector value.
        player = ReInput.players.GetPlayer(playerId);

        if (playerId == 1)
        {
            if (!SettingsGamemanagger.Instance.p2GameOver)
            {
                canPlay = true;
                asunaModel.SetActive(true);
                p2MenuValues.SetActive(true);
                p2NameTextObj.SetActive(true);
                p2Light.SetActive(true);
            }
            
            if(SettingsGamemanagger.Instance.p2GameOver)
            {
                // Disabling the component stops Update, so a player in game over gets no input
                // here; the manager counts them as ready instead.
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

            if (playerId == 1)
            {
                // Up selects color 0. The colorId test makes this fire once per change, so no
                // latch is needed, and the exact match with 1 needs a full axis deflection.
                if (player.GetAxisRaw("MoveVertical") == 1 && colorId == 1)
                {
                    colorId = 0;
                    if (charId == 1)
                    {
                        menuValues[3].color = lastValueColors[0];
                    }
                    if(charId == 0)
                    {
                        menuValues[3].color = lastValueColors[2];
                    }
                    if(charId == 2)
                    {
                        menuValues[3].color = lastValueColors[4];
                    }

                    // Only the character on show is recolored here; UpdateMaterials brings the
                    // others into line when charId next changes.
                    if (charId == 1)
                    {
                        rayModel.GetComponent<SkinnedMeshRenderer>().material = rayMaterials[0];
                    }
                    if (charId == 0)
                    {
                       asunaHair.material = asunaMaterials[0];
                       asunaBody.material = asunaMaterials[1];
                    }
                    if (charId == 2)
                    {
                        zBody.sharedMaterials = ZarrayOrig;
                    }
                }
                // Down selects color 1 and the odd swatch index; for example, charId 0 (Asuna)
                // gives lastValueColors[3] and asunaMaterials 2 and 3.
                if (player.GetAxisRaw("MoveVertical") == -1 && colorId == 0)
                {
                    colorId = 1;
                    if (charId == 1)
                    {
                        menuValues[3].color = lastValueColors[1];
                    }
                    if(charId == 0)
                    {
                        menuValues[3].color = lastValueColors[3];
                    }
                    if(charId == 2)
                    {
                        menuValues[3].color = lastValueColors[5];
                    }

                    if (charId == 1)
                    {
                        rayModel.GetComponent<SkinnedMeshRenderer>().material = rayMaterials[1];
                    }
                    if (charId == 0)
                    {
                        asunaHair.material = asunaMaterials[2];
                        asunaBody.material = asunaMaterials[3];
                    }
                    if (charId == 2)
                    {
                        zBody.sharedMaterials = ZarrayAlt;
                    }

                }

                // Steps right up to maxCharID. Materials are refreshed before stats and models, so
                // the newly shown character already wears the current color.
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

                // && binds tighter than ||, so this reads as Cross before a first confirm, or Jump
                // at any time while canPlay is set.
                if (player.GetButtonDown("Cross") && !firstConfirm || player.GetButtonDown("Jump"))
                {
                    // Asuna and Ray confirm at once; Z needs story mode completed, otherwise the
                    // press does nothing.
                    if (charId == 0 || charId == 1)
                    {
                        selectedCharsound.Play();
                        firstConfirm = true;
                        SelectedCharacter();
                        canPlay = false;
                    }
                    if (charId == 2 && SettingsGamemanagger.Instance.storyModeCompleted)
                    {
                        selectedCharsound.Play();
                        firstConfirm = true;
                        SelectedCharacter();
                        canPlay = false;
                    }

                }
            }
        }

        // The cancel window opens after a confirm and stays open until CheckPlayersStatus sets
        // readyPlayers.
        if (!canPlay  && !managerScript.readyPlayers)
        {
            // Circle cancels unless Jump was also pressed this frame. Only Ray's full bool is
            // cleared here; Asuna's and Z's reset through their timers.
            if (player.GetButtonDown("Circle") && !player.GetButtonDown("Jump"))
            {
                managerScript.p2Ready = false;
                firstConfirm = false;
                canPlay = true;
                rayAnim.SetBool("full", false);
            }
        }
    }

    /// <summary>
    /// Stores the choice as strings that SelectionManagger.CheckCharacters compares. colorId 0
    /// gives RayGreen, AsunaRed or Zorig, and colorId 1 gives RayRed, AsunaBlue or Zalt.
    /// </summary>
    private void SelectedCharacter()
    {
        if (playerId == 1)
        {
            if (charId == 1)
            {
                SettingsGamemanagger.Instance.p2Character = "Ray";
                rayAnim.SetBool("full", true);

                if(colorId == 0)
                {
                    SettingsGamemanagger.Instance.p2CharacterColor = "RayGreen";
                }
                if(colorId == 1)
                {
                    SettingsGamemanagger.Instance.p2CharacterColor = "RayRed";
                }
            }

            if (charId == 0)
            {
                SettingsGamemanagger.Instance.p2Character = "Asuna";
                asunaAnim.SetBool("full", true);
                // Invoke finds Reseting by its name, so renaming the method stops the timed reset
                // without a compile error.
                Invoke("Reseting", resetAsunaAnimTime);

                if (colorId == 0)
                {
                    SettingsGamemanagger.Instance.p2CharacterColor = "AsunaRed";
                }
                if (colorId == 1)
                {
                    SettingsGamemanagger.Instance.p2CharacterColor = "AsunaBlue";
                }
            }

            if (charId == 2)
            {
                SettingsGamemanagger.Instance.p2Character = "Z";
                zAnim.SetBool("full", true);
                Invoke("ResetingZ", resetAsunaAnimTime);

                if (colorId == 0)
                {
                    SettingsGamemanagger.Instance.p2CharacterColor = "Zorig";
                }
                if (colorId == 1)
                {
                    SettingsGamemanagger.Instance.p2CharacterColor = "Zalt";
                }
            }

            // p2Ready is set first because CheckPlayersStatus proceeds only when both flags are
            // true.
            managerScript.p2Ready = true;
            managerScript.CheckPlayersStatus();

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
    /// Fills the three stat icons and tints the swatch for a character. For example, Ray (1) with
    /// colorId 0 shows sprites 1, 2, 0 and lastValueColors[0]. For Z with story mode completed,
    /// zStatusObj keeps its last state.
    /// </summary>
    private void UpdateCharsStats(int characterValue)
    {
        if(characterValue ==1)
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

            zStatusObj.SetActive(false);
        }
        if(characterValue ==0)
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

            zStatusObj.SetActive(false);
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

            if(!SettingsGamemanagger.Instance.storyModeCompleted)
            {
                zStatusObj.SetActive(true);
            }

        }
    }

    /// <summary>
    /// Sets the name label and shows only the given character's preview objects; Ray uses both
    /// rayModel and raymodelFull.
    /// </summary>
    void UpdateModelsOnOff(int characterValue)
    {
        //ray
        if(characterValue == 1)
        {
            nameText.text = "Ray";
            raymodelFull.SetActive(true);
            rayModel.SetActive(true);
            asunaModel.SetActive(false);
            zModelFull.SetActive(false);
        }

        //asuna
        if (characterValue == 0)
        {
            nameText.text = "Asuna";
            raymodelFull.SetActive(false);
            rayModel.SetActive(false);
            asunaModel.SetActive(true);
            zModelFull.SetActive(false);
        }

        //z
        if (characterValue == 2)
        {
            nameText.text = "Z";
            raymodelFull.SetActive(false);
            rayModel.SetActive(false);
            asunaModel.SetActive(false);
            zModelFull.SetActive(true);
        }
    }


    /// <summary>
    /// Recolors all three characters to the current colorId and sets the swatch for charId, so
    /// switching characters keeps the color choice. A colorId outside 0 and 1 changes nothing.
    /// </summary>
    void UpdateMaterials()
    {
        if (colorId == 0)
        {
            if (charId == 1)
            {
                menuValues[3].color = lastValueColors[0];
            }
            if (charId == 0)
            {
                menuValues[3].color = lastValueColors[2];
            }
            if (charId == 2)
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
            if (charId == 1)
            {
                menuValues[3].color = lastValueColors[1];
            }
            if (charId == 0)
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
