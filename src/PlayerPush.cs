/*
 * Shows the character model chosen for this player slot and turns that player's attack presses
 * into pushes. Awake activates one model from the saved character and color for player 0 or 1;
 * Start resolves the Rewired player and the keyboard key bound to Shoot. While unpaused with
 * canPush set, Update calls pushControllerScript.PlayerPush once per new press. After
 * StartPushingSounds, PushObject repeats every two seconds, playing voice clips for both players
 * from one shared index until pushControllerScript.killPlayers turns true.
 */
using System;
using System.Collections.Generic;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerPush : MonoBehaviour
{
    public string attackKey;
    public KeyCode attackKeyCode;

    //Multiplayer
    public int playerId = 0;
    private Player player;

    /// <summary>
    /// Green and red variants of the Ray model; Awake activates at most one of the six model
    /// objects, and only when the saved name and color match exactly.
    /// </summary>
    public GameObject characterModel;
    public GameObject characterModelRed;
    public Animator anim;

    public LeviathanStreetAssistant pushControllerScript;

    public bool canPush;


    public List<AudioClip> pushVoices;
    /// <summary>
    /// Index into the voice lists, shared by both players' clips; it only grows, one step per clip
    /// played.
    /// </summary>
    private int currentSound = 0;
    public AudioSource pushSound;

    /// <summary>
    /// Must be true for PushObject to play anything.
    /// </summary>
    public bool useAudioSource;
    public GameObject asunaModel;
    public GameObject asunaModelBlue;
    public List<AudioClip> pushVoicesFemeninas;


    public GameObject ZorigModel;
    public GameObject ZaltModel;
    public List<AudioClip> pushVoicesZ;
    public AudioSource pushSound2;

    /// <summary>
    /// Presence flags set by PushObject from the saved characters; this class turns them on but
    /// never back off, and they pick which voice list each player uses.
    /// </summary>
    public bool rayPresente;
    public bool asunaPresente;
    public bool zPresente;

    public bool rayPresentep2;
    public bool asunaPresentep2;
    public bool zPresentep2;


    private void Awake()
    {
        // Only slots 0 and 1 get a model; a character or color string that matches no case leaves
        // every model inactive.
        if (playerId == 0)
        {
            

            if (SettingsGamemanagger.Instance.p1Character == "Ray")
            {
                if (SettingsGamemanagger.Instance.p1CharacterColor == "RayGreen")
                {
                    characterModel.SetActive(true);
                }

                if (SettingsGamemanagger.Instance.p1CharacterColor == "RayRed")
                {
                    characterModelRed.SetActive(true);
                }


            }

            if (SettingsGamemanagger.Instance.p1Character == "Asuna")
            {
                if (SettingsGamemanagger.Instance.p1CharacterColor == "AsunaRed")
                {
                    asunaModel.SetActive(true);
                }

                if (SettingsGamemanagger.Instance.p1CharacterColor == "AsunaBlue")
                {
                    asunaModelBlue.SetActive(true);
                }


            }

            if (SettingsGamemanagger.Instance.p1Character == "Z")
            {
                if (SettingsGamemanagger.Instance.p1CharacterColor == "Zorig")
                {
                    ZorigModel.SetActive(true);
                }

                if (SettingsGamemanagger.Instance.p1CharacterColor == "Zalt")
                {
                    ZaltModel.SetActive(true);
                }


            }
        }


        //Player 2

        if (playerId == 1)
        {
            
            if (SettingsGamemanagger.Instance.p2Character == "Ray")
            {
                if (SettingsGamemanagger.Instance.p2CharacterColor == "RayGreen")
                {
                    characterModel.SetActive(true);
                }

                if (SettingsGamemanagger.Instance.p2CharacterColor == "RayRed")
                {
                    characterModelRed.SetActive(true);
                }


            }


            if (SettingsGamemanagger.Instance.p2Character == "Asuna")
            {
                if (SettingsGamemanagger.Instance.p2CharacterColor == "AsunaRed")
                {
                    asunaModel.SetActive(true);
                }

                if (SettingsGamemanagger.Instance.p2CharacterColor == "AsunaBlue")
                {
                    asunaModelBlue.SetActive(true);
                }


            }


            if (SettingsGamemanagger.Instance.p2Character == "Z")
            {
                if (SettingsGamemanagger.Instance.p2CharacterColor == "Zorig")
                {
                    ZorigModel.SetActive(true);
                }

                if (SettingsGamemanagger.Instance.p2CharacterColor == "Zalt")
                {
                    ZaltModel.SetActive(true);
                }


            }
        }

    }
    // Start is called before the first frame update
    void Start()
    {
        // GetComponent returns the first PlayerPush on this object; with a single such component
        // that is this one, so playerId keeps its Inspector value.
        playerId = gameObject.GetComponent<PlayerPush>().playerId;
        player = ReInput.players.GetPlayer(playerId);

        // Keeps the last keyboard key bound to Shoot; attackKey keeps its Inspector value when no
        // bound key is found.
        foreach (var aem in player.controllers.maps.ButtonMapsWithAction(ControllerType.Keyboard, "Shoot"))
        {
            InputAction current = ReInput.mapping.GetAction(aem.actionId);
            if (current != null && aem.keyCode != KeyCode.None)
            {
                string action = current.descriptiveName;
                attackKey = aem.keyCode.ToString();
            }
        }

    }

    // Update is called once per frame
    void Update()
    {
        attackKeyCode = (KeyCode)Enum.Parse(typeof(KeyCode), attackKey);

        if (SettingsGamemanagger.Instance.onPause == false)
        {
            // Because && binds tighter than ||, canPush applies to each alternative: a new Square
            // press, a new keyboard attack press, or a new Shoot press without a new Square press.
            // These checks are true only on the frame of the press, so holding does not repeat
            // pushes.
            if ((player.GetButtonDown("Square") && canPush == true) || Input.GetKeyDown(attackKeyCode) && canPush == true || (!player.GetButtonDown("Square") && player.GetButtonDown("Shoot")) && canPush == true)
            {
                pushControllerScript.PlayerPush();
            }
        }
    }

    public void StartPushingSounds()
    {
        // First call after 2 seconds, then every 2 seconds until PushObject cancels it.
        InvokeRepeating("PushObject", 2f, 2f);
    }


    public void PushObject()
    {

        // Reads both players' characters whatever this object's playerId is, so one PushObject
        // call can voice both players.
        if (SettingsGamemanagger.Instance.p1Character == "Ray")
        {
            rayPresente = true;
        }


        if (SettingsGamemanagger.Instance.p1Character == "Asuna")
        {
            asunaPresente = true;
        }


        if (SettingsGamemanagger.Instance.p1Character == "Z")
        {
            zPresente = true;
        }





        if (SettingsGamemanagger.Instance.p2Character == "Ray")
        {
            rayPresentep2 = true;
        }

        if (SettingsGamemanagger.Instance.p2Character == "Asuna")
        {
            asunaPresentep2 = true;
        }


        if (SettingsGamemanagger.Instance.p2Character == "Z")
        {
            zPresentep2 = true;
        }



        // The clip is assigned before killPlayers is checked; once killPlayers is true, the first
        // branch reached cancels the repeating call and mutes its source.
        if (canPush == true && useAudioSource == true)
        {

            if (SettingsGamemanagger.Instance.p1GameOver == false)
            {
                if (rayPresente == true)
                {
                    pushSound.clip = pushVoices[currentSound];

                    if (pushControllerScript.killPlayers == false)
                    {
                        pushSound.Play();
                        // Example with two Ray players: the first call plays pushVoices[0] for
                        // player 1 and pushVoices[1] for player 2, leaving currentSound at 2 for
                        // the next call.
                        currentSound = currentSound + 1;
                    }

                    if (pushControllerScript.killPlayers == true)
                    {
                        // Stops the schedule from StartPushingSounds; the rest of this call still
                        // runs.
                        CancelInvoke("PushObject");
                        pushSound.volume = 0;
                    }
                }


                if (asunaPresente == true)
                {
                    pushSound.clip = pushVoicesFemeninas[currentSound];

                    if (pushControllerScript.killPlayers == false)
                    {
                        pushSound.Play();
                        currentSound = currentSound + 1;
                    }


                    if (pushControllerScript.killPlayers == true)
                    {
                        CancelInvoke("PushObject");
                        pushSound.volume = 0;
                    }
                }


                if (zPresente == true)
                {
                    pushSound.clip = pushVoicesZ[currentSound];

                    if (pushControllerScript.killPlayers == false)
                    {
                        pushSound.Play();
                        currentSound = currentSound + 1;
                    }

                    if (pushControllerScript.killPlayers == true)
                    {
                        CancelInvoke("PushObject");
                        pushSound.volume = 0;
                    }
                }
            }






            // Skipped while player 2's game is over, in which case player 1 alone advances the
            // shared index; otherwise player 2's clip follows player 1's in list order.
            if (SettingsGamemanagger.Instance.p2GameOver == false)
            {
                if (rayPresentep2 == true)
                {
                    pushSound2.clip = pushVoices[currentSound];

                    if (pushControllerScript.killPlayers == false)
                    {
                        pushSound2.Play();
                        currentSound = currentSound + 1;
                    }

                    if (pushControllerScript.killPlayers == true)
                    {
                        CancelInvoke("PushObject");
                        pushSound2.volume = 0;
                    }
                }


                if (asunaPresentep2 == true)
                {
                    pushSound2.clip = pushVoicesFemeninas[currentSound];

                    if (pushControllerScript.killPlayers == false)
                    {
                        pushSound2.Play();
                        currentSound = currentSound + 1;
                    }


                    if (pushControllerScript.killPlayers == true)
                    {
                        CancelInvoke("PushObject");
                        pushSound2.volume = 0;
                    }
                }


                if (zPresentep2 == true)
                {
                    pushSound2.clip = pushVoicesZ[currentSound];

                    if (pushControllerScript.killPlayers == false)
                    {
                        pushSound2.Play();
                        currentSound = currentSound + 1;
                    }

                    if (pushControllerScript.killPlayers == true)
                    {
                        CancelInvoke("PushObject");
                        pushSound2.volume = 0;
                    }
                }
            }
        }
    }
}
