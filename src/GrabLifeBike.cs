/*
 * Spinning pickup that grants a life or ten bombs, depending on ItemName, when a player bike
 * touches it, then deactivates itself. The touching collider's playerBikeHitbox supplies the
 * player id and the scripts that hold bombs and the HUD. Life counts live in the shared
 * SettingsGamemanagger.
 */
using static MasterAudio;
using SWS;
using UnityEngine;

public class GrabLifeBike : MonoBehaviour
{
    public string ItemName;
    public GameObject cubeModel;
    public float rotateSpeed;


    void Update()
    {
        cubeModel.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "Player")
        {
            if (ItemName == "Life")
            {
                // Assumes any Player-tagged collider carries playerBikeHitbox. Ids 0 and 1 map to
                // player 1 and player 2; any other id still plays the sound and consumes the item
                // without effect.
                int playerReturnID = other.GetComponent<playerBikeHitbox>().playerId;

                MasterAudio.AudioResources.PlayLifeUp();

                if (playerReturnID == 0)
                {

                    SettingsGamemanagger.Instance.player1Lives++;
                    int playerLives = SettingsGamemanagger.Instance.player1Lives;
                    other.GetComponent<playerBikeHitbox>().dataScript.UpdateLives(playerLives);


                    // In story mode, the matching player canvas, found by tag, also gets its rank
                    // restored.
                    if (SettingsGamemanagger.Instance.storyMode)
                    {
                        GameObject.FindGameObjectWithTag("CanvasPlayer1").gameObject.GetComponent<CanvasStoryModeManagger>().LifeUpRecoverRank();
                    }

                }

                if (playerReturnID == 1)
                {
                    SettingsGamemanagger.Instance.player2Lives++;
                    int playerLives = SettingsGamemanagger.Instance.player2Lives;
                    other.GetComponent<playerBikeHitbox>().dataScript.UpdateLives(playerLives);

                    if (SettingsGamemanagger.Instance.storyMode)
                    {
                        GameObject.FindGameObjectWithTag("CanvasPlayer2").gameObject.GetComponent<CanvasStoryModeManagger>().LifeUpRecoverRank();
                    }
                }

                gameObject.SetActive(false);
            }
            if (ItemName == "Bombs")
            {
                int playerReturnID = other.GetComponent<playerBikeHitbox>().playerId;

                MasterAudio.AudioResources.PlayBombsUp();

                if (playerReturnID == 0)
                {
                    // Bombs are stored on the player's movement script, and the HUD is updated
                    // from the new total; for example, 3 bombs become 13.
                    other.GetComponent<playerBikeHitbox>().moveScript.currentBombs += 10;
                    int currentBombs = other.GetComponent<playerBikeHitbox>().moveScript.currentBombs;
                    other.GetComponent<playerBikeHitbox>().dataScript.UpdateBombs(currentBombs);
                }

                if (playerReturnID == 1)
                {
                    other.GetComponent<playerBikeHitbox>().moveScript.currentBombs += 10;
                    int currentBombs = other.GetComponent<playerBikeHitbox>().moveScript.currentBombs;
                    other.GetComponent<playerBikeHitbox>().dataScript.UpdateBombs(currentBombs);

                }


                gameObject.SetActive(false);
            }

        }
    }

    
}
