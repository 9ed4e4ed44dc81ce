/*
 * Drives a hold-to-charge meter for one player: while canPush is set, each frame checks whether
 * the player is holding only the button named by buttonPress, and raises the matching power on
 * endStageScript or drains it. Start resolves the Rewired player, picks the charge rate from the
 * difficulty, and stores the names of the keyboard keys bound to Shoot, Jump and Bomb. Update
 * turns those names into KeyCodes, then runs one of three blocks built the same way, each
 * accepting a face button, the generic Rewired action or the keyboard key.
 */
using System;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerChargeButtons : MonoBehaviour
{
    /// <summary>
    /// Selects both the Rewired player and the meter written: 0 updates p1Power, 1 updates p2Power,
    /// and any other value reads input but changes neither.
    /// </summary>
    public int playerId = 0;
    private Player player;
    public EndStageManagger endStageScript;
    /// <summary>
    /// Action that must be held: "Shoot", "Jump" or "Bomb". Any other value matches no block in
    /// Update, so neither meter moves.
    /// </summary>
    public string buttonPress;
    /// <summary>
    /// Charge rate in power per second; draining runs at a third of it. Start overwrites it only
    /// for difficulties 0 and 1, so any other difficulty keeps the Inspector value.
    /// </summary>
    public float ammountIncrease;
    /// <summary>
    /// Gate for all charging and draining; while false, Update only refreshes the key codes and the
    /// correct* flags keep their last values.
    /// </summary>
    public bool canPush;

    //Keyboard and Rewired Key codes
    public string attackKey;
    public string jumpKey;
    public string bombKey;
    public KeyCode attackKeyCode;
    public KeyCode jumpKeyCode;
    public KeyCode bombKeyCode;
    /// <summary>
    /// Each correct* flag is set and then re-checked within the same frame, so after Update it is
    /// true only while its input is held without a conflicting button.
    /// </summary>
    public bool correctAttackKeyboard;
    public bool correctAttackSquare;
    public bool correctAttackGeneric;
    public bool correctJumpKeyboard;
    public bool correctJumpCross;
    public bool correctJumpGeneric;
    public bool correctBombKeyboard;
    public bool correctBombCircle;
    public bool correctBombGeneric;

    // Start is called before the first frame update
    void Start()
    {
        player = ReInput.players.GetPlayer(playerId);

        // Difficulty 1 charges at 1.2 per second and drains at 0.4; difficulty 0 charges at 1.5
        // and drains at 0.5. Example: holding cleanly for 2 seconds on difficulty 0 adds 1.5 × 2 =
        // 3.0.
        if (SettingsGamemanagger.Instance.gameDifficulty == 1)
        {
            ammountIncrease = 1.2f;
        }


        if (SettingsGamemanagger.Instance.gameDifficulty == 0)
        {
            ammountIncrease = 1.5f;
        }



        // Walks every keyboard map entry bound to Shoot; entries with no key are skipped and, if
        // several keys qualify, the last one visited becomes attackKey.
        foreach (var aem in player.controllers.maps.ButtonMapsWithAction(ControllerType.Keyboard, "Shoot"))
        {
            InputAction current = ReInput.mapping.GetAction(aem.actionId);
            if (current != null && aem.keyCode != KeyCode.None)
            {
                string action = current.descriptiveName;
                attackKey = aem.keyCode.ToString();
            }
        }

        

        // Same lookup for Jump; the Jump and Bomb key names are also used to reject mixed key
        // presses in the other blocks.
        foreach (var aem in player.controllers.maps.ButtonMapsWithAction(ControllerType.Keyboard, "Jump"))
        {
            InputAction current = ReInput.mapping.GetAction(aem.actionId);
            if (current != null && aem.keyCode != KeyCode.None)
            {
                string action = current.descriptiveName;
                jumpKey = aem.keyCode.ToString();
            }
        }

        foreach (var aem in player.controllers.maps.ButtonMapsWithAction(ControllerType.Keyboard, "Bomb"))
        {
            InputAction current = ReInput.mapping.GetAction(aem.actionId);
            if (current != null && aem.keyCode != KeyCode.None)
            {
                string action = current.descriptiveName;
                bombKey = aem.keyCode.ToString();
            }
        }
       
    }

    // Update is called once per frame
    void Update()
    {
        // Parsed every frame from the strings found in Start; if an action has no keyboard key the
        // string stays unset and the key code is KeyCode.None.
        attackKeyCode = string.IsNullOrEmpty(attackKey) ? KeyCode.None : (KeyCode)Enum.Parse(typeof(KeyCode), attackKey);
        jumpKeyCode = string.IsNullOrEmpty(jumpKey) ? KeyCode.None : (KeyCode)Enum.Parse(typeof(KeyCode), jumpKey);
        bombKeyCode = string.IsNullOrEmpty(bombKey) ? KeyCode.None : (KeyCode)Enum.Parse(typeof(KeyCode), bombKey);

        if (canPush == true)
        {
            // The three sources are checked independently, so any one held cleanly is enough to
            // charge.
            if (buttonPress == "Shoot")
            {
                // Holding Square sets the flag; whether Circle or Cross is also down is judged in
                // the reset step below.
                if (player.GetButton("Square"))
                {
                    correctAttackSquare = true;
                }
                

                // Shoot counts through the generic action only while Square is not down.
                if (player.GetButton("Shoot") && !player.GetButton("Square"))
                {
                    correctAttackGeneric = true;
                }


                if (Input.GetKey(attackKeyCode))
                {
                    correctAttackKeyboard = true;
                }

                //------------------resets

                if (correctAttackSquare == true)
                {
                    // Running right after the set step, this clears the flag in the same frame
                    // when Circle or Cross is also held or Square is up, so pressing Square
                    // together with Circle does not charge.
                    if (player.GetButton("Circle") || player.GetButton("Cross") || !player.GetButton("Square"))
                    {
                        correctAttackSquare = false;
                    }
                }

                if (correctAttackGeneric == true)
                {
                    if (player.GetButton("Jump") || player.GetButton("Bomb") || !player.GetButton("Shoot"))
                    {
                        correctAttackGeneric = false;
                    }
                }

                if (correctAttackKeyboard == true)
                {
                    // Keyboard equivalent: the jump or bomb key held with the attack key, or the
                    // attack key released, clears the flag.
                    if (Input.GetKey(jumpKeyCode) || Input.GetKey(bombKeyCode) || !Input.GetKey(attackKeyCode))
                    {
                        correctAttackKeyboard = false;
                    }
                }


                //-----------------put power up or down

                if (correctAttackGeneric == true || correctAttackKeyboard == true || correctAttackSquare == true)
                {
                    if (playerId == 0)
                    {
                        // Multiplying by Time.deltaTime makes the gain per second independent of
                        // frame rate; several clean sources at once still add only one step.
                        endStageScript.p1Power += ammountIncrease * Time.deltaTime;
                    }


                    if (playerId == 1)
                    {
                        endStageScript.p2Power += ammountIncrease * Time.deltaTime;
                    }
                }
                else
                {
                    if (playerId == 0)
                    {
                        // Without a clean hold the meter falls at a third of the charge rate, e.g.
                        // 1.2 / 3 = 0.4 per second on difficulty 1.
                        endStageScript.p1Power -= (ammountIncrease / 3) * Time.deltaTime;
                    }

                    if (playerId == 1)
                    {
                        endStageScript.p2Power -= (ammountIncrease / 3) * Time.deltaTime;
                    }
                }
            }



            // Jump block: Cross is the face button, and Shoot or Bomb held at the same time counts
            // as a mixed press.
            if (buttonPress == "Jump")
            {
                if (player.GetButton("Cross"))
                {
                    correctJumpCross = true;
                }


                if (player.GetButton("Jump") && !player.GetButton("Cross"))
                {
                    correctJumpGeneric = true;
                }


                if (Input.GetKey(jumpKeyCode))
                {
                    correctJumpKeyboard = true;
                }

                //------------reset ---------------

                if (correctJumpCross == true)
                {
                    // Circle or Square held with Cross, or Cross released, clears the Cross hold.
                    if (player.GetButton("Circle") || player.GetButton("Square") || !player.GetButton("Cross"))
                    {
                        correctJumpCross = false;
                    }
                }

                if (correctJumpGeneric == true)
                {
                    if (player.GetButton("Shoot") || player.GetButton("Bomb") || !player.GetButton("Jump"))
                    {
                        correctJumpGeneric = false;
                    }
                }

                if (correctJumpKeyboard == true)
                {
                    if (Input.GetKey(attackKeyCode) || Input.GetKey(bombKeyCode) || !Input.GetKey(jumpKeyCode))
                    {
                        correctJumpKeyboard = false;
                    }
                }



                //----------------put power

                if (correctJumpGeneric == true || correctJumpKeyboard == true || correctJumpCross == true)
                {
                    if (playerId == 0)
                    {
                        endStageScript.p1Power += ammountIncrease * Time.deltaTime;
                    }


                    if (playerId == 1)
                    {
                        endStageScript.p2Power += ammountIncrease * Time.deltaTime;
                    }
                }
                else
                {
                    if (playerId == 0)
                    {
                        endStageScript.p1Power -= (ammountIncrease / 3) * Time.deltaTime;
                    }

                    if (playerId == 1)
                    {
                        endStageScript.p2Power -= (ammountIncrease / 3) * Time.deltaTime;
                    }
                }
            }



            // Bomb block: Circle is the face button, and Shoot or Jump held at the same time
            // counts as a mixed press.
            if (buttonPress == "Bomb")
            {
                if (player.GetButton("Circle"))
                {
                    correctBombCircle = true;
                }


                if (player.GetButton("Bomb") && !player.GetButton("Circle"))
                {
                    correctBombGeneric = true;
                }


                if (Input.GetKey(bombKeyCode))
                {
                    correctBombKeyboard = true;
                }

                //------------------resets

                if (correctBombCircle == true)
                {
                    if (player.GetButton("Cross") || player.GetButton("Square") || !player.GetButton("Circle"))
                    {
                        correctBombCircle = false;
                    }
                }

                if (correctBombGeneric == true)
                {
                    if (player.GetButton("Shoot") || player.GetButton("Jump") || !player.GetButton("Bomb"))
                    {
                        correctBombGeneric = false;
                    }
                }

                if (correctBombKeyboard == true)
                {
                    if (Input.GetKey(attackKeyCode) || Input.GetKey(jumpKeyCode) || !Input.GetKey(bombKeyCode))
                    {
                        correctBombKeyboard = false;
                    }
                }


                //------------------------put power

                if (correctBombGeneric == true || correctBombKeyboard == true || correctBombCircle == true)
                {
                    if (playerId == 0)
                    {
                        endStageScript.p1Power += ammountIncrease * Time.deltaTime;
                    }


                    if (playerId == 1)
                    {
                        endStageScript.p2Power += ammountIncrease * Time.deltaTime;
                    }
                }
                else
                {
                    if (playerId == 0)
                    {
                        endStageScript.p1Power -= (ammountIncrease / 3) * Time.deltaTime;
                    }

                    if (playerId == 1)
                    {
                        endStageScript.p2Power -= (ammountIncrease / 3) * Time.deltaTime;
                    }
                }
            }
        }
    }



   

  
    
}
