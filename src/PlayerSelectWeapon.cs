/*
 * Lets one player pick two weapons, one from each of two columns, before a story stage. Horizontal
 * input switches the active column, vertical input steps the weapon index in it, and confirming
 * writes both picks as weapon ids into the settings singleton and marks this player ready on the
 * shared weapon-select script. The stage index taken from the level menu sets how far each column
 * can scroll. Each repaint shows only the chosen entry's object in both columns and colours the
 * active column's entry on and the other off.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Rewired;

public class PlayerSelectWeapon : MonoBehaviour
{
    Player player;
    public int playerId = 0;
    /// <summary>
    /// Once true, all input is ignored, so the selection is written exactly once.
    /// </summary>
    public bool selected;
    public int stageSelected;
    public int maxWpns;
    
    [Header("Input Settings -----------")]
    public bool pressingHorizontalAxis;
    public bool pressingVerticalAxis;

    [Header("Aguilas Settings -----------")]
    public bool lista1;
    public Color aguilaOn;
    public Color aguilaOff;
    public Image aguila1Img;
    public Image aguila2Img;

    [Header("Letras Settings -----------")]
    public List<Image> Lista1wpnsImg;
    public List<Image> Lista2wpnsImg;
    public List<GameObject> Lista1wpnsObj;
    public List<GameObject> Lista2wpnsObj;
   
    public Color spriteOn;
    public Color spriteOff;
    /// <summary>
    /// Current positions in column one and column two, each from 0 to maxWpns.
    /// </summary>
    public int numWpn1;
    public int numWpn2;
    public StoryModeSelectionMenu scriptLoadLevel;
    public StoryModeSelectWeapon masterScript;
    public GameObject opacarF1;
    public GameObject opacarF2;

   

    private void Start()
    {
        player = ReInput.players.GetPlayer(playerId);

        // Stage 1 or 2 allows indices 0 to 2, stage 3 or 4 allows 0 to 4, and stage 5 and up
        // allows 0 to 5; stage 0 matches no branch and keeps the Inspector value. Both lists need
        // maxWpns + 1 entries.
        stageSelected = scriptLoadLevel.currentOption;
        if(stageSelected > 0 && stageSelected < 3)
        {
            maxWpns = 2;
        }
        if (stageSelected >= 3 && stageSelected < 5)
        {
            maxWpns = 4;
        }
        if (stageSelected >= 5)
        {
            maxWpns = 5;
        }
        // Starts with column one active regardless of its Inspector state.
        lista1 = true;
        Lista1ON();
        // LetrasLista2(0) dims column one's entry, so the next four lines repaint column one as
        // active and column two as inactive, matching lista1.
        LetrasLista1(0);
        LetrasLista2(0);
        Lista1wpnsImg[0].color = spriteOn;
        Lista2wpnsImg[0].color = spriteOff;
        opacarF1.SetActive(false);
        opacarF2.SetActive(true);
    }

    private void Update()
    {
        if(!selected)
        {
            if (player.GetAxisRaw("MoveHorizontal") == 0)
            {
                pressingHorizontalAxis = false;
            }

            if (player.GetAxisRaw("MoveVertical") == 0)
            {
                pressingVerticalAxis = false;
            }

            // Only raw values of exactly 1 or -1 act; a partial tilt neither steps nor clears the
            // latch, which only a value of 0 resets.
            if (player.GetAxisRaw("MoveHorizontal") == 1 && !pressingHorizontalAxis && lista1)
            {
                pressingHorizontalAxis = true;
                lista1 = false;
                Lista2ON();
            }

            if (player.GetAxisRaw("MoveHorizontal") == -1 && !pressingHorizontalAxis && !lista1)
            {
                pressingHorizontalAxis = true;
                lista1 = true;
                Lista1ON();
            }

            // Up raises the index; the latch is set only when a step happens, so pushing past
            // maxWpns leaves it clear.
            if (player.GetAxisRaw("MoveVertical") == 1 && !pressingVerticalAxis && lista1)
            {
                if(numWpn1 < maxWpns)
                {
                    pressingVerticalAxis = true;
                    numWpn1++;
                    LetrasLista1(numWpn1);
                }
            }

            if (player.GetAxisRaw("MoveVertical") == -1 && !pressingVerticalAxis && lista1)
            {
                if (numWpn1 > 0)
                {
                    pressingVerticalAxis = true;
                    numWpn1--;
                    LetrasLista1(numWpn1);
                }
            }

            if (player.GetAxisRaw("MoveVertical") == 1 && !pressingVerticalAxis && !lista1)
            {
                if (numWpn2 < maxWpns)
                {
                    pressingVerticalAxis = true;
                    numWpn2++;
                    LetrasLista2(numWpn2);
                }
            }

            if (player.GetAxisRaw("MoveVertical") == -1 && !pressingVerticalAxis && !lista1)
            {
                if (numWpn2 > 0)
                {
                    pressingVerticalAxis = true;
                    numWpn2--;
                    LetrasLista2(numWpn2);
                }
            }

            // Cross or Jump confirms.
            if (player.GetButtonDown("Cross") || !player.GetButtonDown("Cross") && player.GetButtonDown("Jump"))
            {
                
                selected = true;
                OrderSelection();
            }

            // The Space key is read through Unity's own Input rather than Rewired and confirms
            // only for player 0.
            if(playerId == 0 && Input.GetKeyDown(KeyCode.Space) )
            {
                
                selected = true;
                OrderSelection();
            }


        }
    }

    /// <summary>
    /// Makes column one active: aguila1Img and its current entry turn on, column two's turn off,
    /// and opacarF2 is shown over column two while opacarF1 is hidden.
    /// </summary>
    void Lista1ON()
    {
        aguila1Img.color = aguilaOn;
        aguila2Img.color = aguilaOff;
        Lista1wpnsImg[numWpn1].color = spriteOn;
        Lista2wpnsImg[numWpn2].color = spriteOff;
        opacarF1.SetActive(false);
        opacarF2.SetActive(true);
    }

    void Lista2ON()
    {
        aguila2Img.color = aguilaOn;
        aguila1Img.color = aguilaOff;
        Lista2wpnsImg[numWpn2].color = spriteOn;
        Lista1wpnsImg[numWpn1].color = spriteOff;
        opacarF2.SetActive(false);
        opacarF1.SetActive(true);
    }

    /// <summary>
    /// Repaints both columns: only the chosen object in each stays active, with column one coloured
    /// on at wpnNumber and column two coloured off at numWpn2. LetrasLista2 is the mirror image.
    /// </summary>
    void LetrasLista1(int wpnNumber)
    {
        foreach(GameObject obj in Lista1wpnsObj)
        {
            obj.SetActive(false);
        }
        Lista1wpnsObj[wpnNumber].SetActive(true);
        Lista1wpnsImg[wpnNumber].color = spriteOn;

        foreach (GameObject obj in Lista2wpnsObj)
        {
            obj.SetActive(false);
        }
        Lista2wpnsObj[numWpn2].SetActive(true);
        Lista2wpnsImg[numWpn2].color = spriteOff;



    }
    void LetrasLista2(int wpnNumber)
    {
        foreach (GameObject obj in Lista1wpnsObj)
        {
            obj.SetActive(false);
        }
        Lista1wpnsObj[numWpn1].SetActive(true);
        Lista1wpnsImg[numWpn1].color = spriteOff;

        foreach (GameObject obj in Lista2wpnsObj)
        {
            obj.SetActive(false);
        }
        Lista2wpnsObj[wpnNumber].SetActive(true);
        Lista2wpnsImg[wpnNumber].color = spriteOn;


    }

    /// <summary>
    /// Maps each column index to a weapon id with the same table for both slots and both players: 0
    /// to 0, 1 to 3, 2 to 4, 3 to 5, 4 to 7, 5 to 2. For example, numWpn1 2 and numWpn2 5 give slot
    /// A id 4 and slot B id 2.
    /// </summary>
    void OrderSelection()
    {
        if(playerId == 0)
        {
            if(numWpn1 == 0)
            {
                SettingsGamemanagger.Instance.player1SlotAId = 0;
            }
            if (numWpn1 == 1)
            {
                SettingsGamemanagger.Instance.player1SlotAId = 3;
            }
            if (numWpn1 == 2)
            {
                SettingsGamemanagger.Instance.player1SlotAId = 4;
            }
            if (numWpn1 == 3)
            {
                SettingsGamemanagger.Instance.player1SlotAId = 5;
            }
            if (numWpn1 == 4)
            {
                SettingsGamemanagger.Instance.player1SlotAId = 7;
            }
            if (numWpn1 == 5)
            {
                SettingsGamemanagger.Instance.player1SlotAId = 2;
            }
            if (numWpn2 == 0)
            {
                SettingsGamemanagger.Instance.player1SlotBId = 0;
            }
            if (numWpn2 == 1)
            {
                SettingsGamemanagger.Instance.player1SlotBId = 3;
            }
            if (numWpn2 == 2)
            {
                SettingsGamemanagger.Instance.player1SlotBId = 4;
            }
            if (numWpn2 == 3)
            {
                SettingsGamemanagger.Instance.player1SlotBId = 5;
            }
            if (numWpn2 == 4)
            {
                SettingsGamemanagger.Instance.player1SlotBId = 7;
            }
            if (numWpn2 == 5)
            {
                SettingsGamemanagger.Instance.player1SlotBId = 2;
            }
            // Player 0's picks go to the player1 slots and set player1Ready; player 1 fills the
            // player2 slots. Any other playerId writes nothing but still plays the sound.
            masterScript.player1Ready = true;
        }
        if(playerId == 1)
        {
            if (numWpn1 == 0)
            {
                SettingsGamemanagger.Instance.player2SlotAId = 0;
            }
            if (numWpn1 == 1)
            {
                SettingsGamemanagger.Instance.player2SlotAId = 3;
            }
            if (numWpn1 == 2)
            {
                SettingsGamemanagger.Instance.player2SlotAId = 4;
            }
            if (numWpn1 == 3)
            {
                SettingsGamemanagger.Instance.player2SlotAId = 5;
            }
            if (numWpn1 == 4)
            {
                SettingsGamemanagger.Instance.player2SlotAId = 7;
            }
            if (numWpn1 == 5)
            {
                SettingsGamemanagger.Instance.player2SlotAId = 2;
            }
            if (numWpn2 == 0)
            {
                SettingsGamemanagger.Instance.player2SlotBId = 0;
            }
            if (numWpn2 == 1)
            {
                SettingsGamemanagger.Instance.player2SlotBId = 3;
            }
            if (numWpn2 == 2)
            {
                SettingsGamemanagger.Instance.player2SlotBId = 4;
            }
            if (numWpn2 == 3)
            {
                SettingsGamemanagger.Instance.player2SlotBId = 5;
            }
            if (numWpn2 == 4)
            {
                SettingsGamemanagger.Instance.player2SlotBId = 7;
            }
            if (numWpn2 == 5)
            {
                SettingsGamemanagger.Instance.player2SlotBId = 2;
            }
            masterScript.player2Ready = true;
        }
        masterScript.playSelectedSound();
    }




}
