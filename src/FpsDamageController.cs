/*
 * PlayerDeath acts only once until isDead is cleared, either by ResetPlayer after its 3-second
 * effect or by OnDisable. Story mode reports the death to the story lives manager and respawns.
 * Arcade mode takes one life from SettingsGamemanagger and, at zero lives, chooses the wait screen
 * or the game-over screen by the player's remaining continues.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Handles a player's death in the first-person segment. It plays a death scream, runs the respawn
/// effect and updates lives, continue and game-over screens for player 0 or 1.
/// </summary>
public class FpsDamageController : MonoBehaviour
{
    public int playerID;
    public GameObject fpsController;
    public bool isDead;

    public GameObject infoCanvas;
    public GameObject continueCanvas;
    public GameObject gameOverCanvas;
    public GameObject waitCanvas;

    public GameObject fxObj;
    public PSMeshRendererUpdater fireFxScript;
    public GameObject my2dCharacter;
    public Animator my3dCharacterAnim;
    public CanvasStoryModeManagger livesManaggerStoryMode;
    public string myName;
    public List<AudioClip> deathScreams;
    public AudioSource deathSound;

    /// <summary>
    /// Deactivating the object stops a running ResetPlayer, which would otherwise leave isDead set;
    /// clearing it here lets the next death register.
    /// </summary>
    private void OnDisable()
    {
        isDead = false;
    }
    public void PlayerDeath()
    {
        if (isDead == false)
        {
            isDead = true;
            // isDead is set before this check, so any other playerID blocks later calls without
            // doing anything.
            if (playerID == 0 || playerID == 1)
            {
                // storyMode and arcadeMode are tested separately, so both branches run if both
                // flags are set.
                if (SettingsGamemanagger.Instance.storyMode == true)
                {
                    livesManaggerStoryMode.Newp1Death();
                    StartCoroutine("ResetPlayer");
                    
                    // The clip is chosen by name: Ray and Z share index 0 and Asuna uses 1, while
                    // a name matching none plays nothing. The final arcade death uses 3 and 4, so
                    // deathScreams needs at least five clips.
                    if (myName == "Ray")
                    {
                        deathSound.clip = deathScreams[0];
                        deathSound.Play();
                    }
                    if (myName == "Asuna")
                    {
                        deathSound.clip = deathScreams[1];
                        deathSound.Play();
                    }
                    if (myName == "Z")
                    {
                        deathSound.clip = deathScreams[0];
                        deathSound.Play();
                    }
                }
                if (SettingsGamemanagger.Instance.arcadeMode == true)
                {
                    if (playerID == 0)
                    {
                        SettingsGamemanagger.Instance.player1Lives = SettingsGamemanagger.Instance.player1Lives - 1;
                    }
                    // Starts from player 1's lives and continues and switches to player 2's for
                    // playerID 1. For example, playerID 1 with 1 life drops to 0 and takes the
                    // final-death branch.
                    int lives = SettingsGamemanagger.Instance.player1Lives;
                    int continues = SettingsGamemanagger.Instance.p1Continues;
                    if (playerID == 1)
                    {
                        SettingsGamemanagger.Instance.player2Lives = SettingsGamemanagger.Instance.player2Lives - 1;
                        lives = SettingsGamemanagger.Instance.player2Lives;
                        continues = SettingsGamemanagger.Instance.p2Continues;
                    }
                    // No ResetPlayer is started on this path, so isDead stays true and further
                    // calls do nothing until OnDisable.
                    if (lives <= 0)
                    {
                        fpsController.SetActive(false);
                        my3dCharacterAnim.SetTrigger("GroundedFireDeath");
                        if (myName == "Ray")
                        {
                            deathSound.clip = deathScreams[3];
                            deathSound.Play();
                        }
                        if (myName == "Asuna")
                        {
                            deathSound.clip = deathScreams[4];
                            deathSound.Play();
                        }
                        if (myName == "Z")
                        {
                            deathSound.clip = deathScreams[3];
                            deathSound.Play();
                        }

                        // With continues left, only the wait canvas stays up; the 2D character is
                        // hidden on both paths.
                        if (continues > 0)
                        {
                            waitCanvas.SetActive(true);
                            continueCanvas.SetActive(false);
                            gameOverCanvas.SetActive(false);
                            infoCanvas.SetActive(false);
                            my2dCharacter.SetActive(false);

                        }
                        // Out of continues: marks this player's game over and lets
                        // SettingsGamemanagger check whether the whole game is over.
                        if (continues <= 0)
                        {
                            infoCanvas.SetActive(false);
                            continueCanvas.SetActive(false);
                            waitCanvas.SetActive(false);
                            gameOverCanvas.SetActive(true);
                            my2dCharacter.SetActive(false);
                            if (playerID == 0)
                            {
                                SettingsGamemanagger.Instance.p1GameOver = true;
                            }
                            if (playerID == 1)
                            {
                                SettingsGamemanagger.Instance.p2GameOver = true;
                            }
                            SettingsGamemanagger.Instance.CheckGameOver();
                        }


                    }
                    if (lives > 0)
                    {
                        StartCoroutine("ResetPlayer");
                        // Pushes the new lives count to the HUD. This relies on fpsController
                        // having FpsControllerIxlator with dataScript already set.
                        fpsController.GetComponent<FpsControllerIxlator>().dataScript.UpdateLives(lives);
                        if (myName == "Ray")
                        {
                            deathSound.clip = deathScreams[0];
                            deathSound.Play();
                        }
                        if (myName == "Asuna")
                        {
                            deathSound.clip = deathScreams[1];
                            deathSound.Play();
                        }
                        if (myName == "Z")
                        {
                            deathSound.clip = deathScreams[0];
                            deathSound.Play();
                        }
                    }
                }
            }
        }

    }

    /// <summary>
    /// Runs the mesh effect on fireFxScript.MeshObject for 3 seconds and then resets it; deaths
    /// during those 3 seconds are ignored because isDead stays true until the end.
    /// </summary>
    IEnumerator ResetPlayer()
    {
        fxObj.SetActive(true);
        GameObject newObj = fireFxScript.MeshObject;
        fireFxScript.UpdateMeshEffect(newObj);
        yield return new WaitForSeconds(3);
        fireFxScript.ResetMeshGoe();
        fxObj.SetActive(false);
        isDead = false;
    }

}
