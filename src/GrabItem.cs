/*
 * Spins a pickup's model and, when a Player enters its trigger, applies the effect selected by
 * ItemName, then hides the pickup. Shield and Bombs apply only if the player has the needed
 * component, while Life always applies and always hides the pickup.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class GrabItem : MonoBehaviour {
    public string ItemName;
    public GameObject cubeModel;
		public float rotateSpeed;

    void Update()
		{
            // Rotation is scaled by deltaTime, so rotateSpeed is in degrees per second around the
            // Y axis.
            cubeModel.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
        }

    void OnTriggerEnter(Collider other) {
        if(other.transform.tag == "Player") {
            if(ItemName == "Shield") {
                Health hp = other.GetComponent<Health>();
                if(hp != null) {
                    MasterAudio.AudioResources.PlayShieldOn();
                    // The shield runs as a coroutine on the player's Health, so it keeps running
                    // after this pickup is deactivated.
                    hp.StartCoroutine("shieldOnControlItem");
                    gameObject.SetActive(false);
                    
                    
                }
            }

            if(ItemName == "Bombs") {
                PlayerWeapon weaponScript = other.GetComponent<PlayerWeapon>();
                if(weaponScript != null) {
                    
                    MasterAudio.AudioResources.PlayBombsUp();
                    // Adds 10 bombs to the current count; for example, 3 bombs become 13, and
                    // PlayerData receives the new total for display.
                    weaponScript.currentBombs = weaponScript.currentBombs + 10;
                    PlayerData playerData = other.GetComponent<PlayerData>();
                    playerData.UpdateBombs(weaponScript.currentBombs);
                    
                    gameObject.SetActive(false);
                }
            }

            if(ItemName == "Life") {
                
                // The player id comes from PlayerMovement, and lives are kept in the
                // SettingsGamemanagger singleton rather than on the player.
                int id = other.GetComponent<PlayerMovement>().playerId;
                MasterAudio.AudioResources.PlayLifeUp();

                if(id == 0) {
                    SettingsGamemanagger.Instance.player1Lives = SettingsGamemanagger.Instance.player1Lives + 1;
                    int cantidadLives = SettingsGamemanagger.Instance.player1Lives;
                    other.GetComponent<PlayerData>().UpdateLives(cantidadLives);
                    // In story mode, the matching player's canvas, found by tag, is told about the
                    // extra life.
                    if(SettingsGamemanagger.Instance.storyMode) {
                        GameObject.FindGameObjectWithTag("CanvasPlayer1").gameObject.GetComponent<CanvasStoryModeManagger>().LifeUpRecoverRank();
                    }
                }

                if(id == 1) {
                    SettingsGamemanagger.Instance.player2Lives = SettingsGamemanagger.Instance.player2Lives + 1;
                    int cantidadLives = SettingsGamemanagger.Instance.player2Lives;
                    other.GetComponent<PlayerData>().UpdateLives(cantidadLives);
                    if(SettingsGamemanagger.Instance.storyMode) {
                        GameObject.FindGameObjectWithTag("CanvasPlayer2").gameObject.GetComponent<CanvasStoryModeManagger>().LifeUpRecoverRank();
                    }
                    }
                // The Life pickup is hidden for any player id, including ids other than 0 and 1,
                // which add no life.
                gameObject.SetActive(false);

            }
            
        }

    }

}
