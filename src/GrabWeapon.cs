/*
 * Spins a weapon pickup and, when a Player with PlayerData enters its trigger, passes the weapon
 * name and number to that player, plays the grab sound and hides the pickup.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class GrabWeapon : MonoBehaviour {
    public string weaponName;
    public int weaponNumber;
    public GameObject cubeModel;
		public float rotateSpeed;

    void Update()
		{
            cubeModel.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
        }
         

    void OnTriggerEnter(Collider other) {
        if(other.transform.tag == "Player") {
            PlayerData hp = other.GetComponent<PlayerData>();
            // A tagged player without PlayerData leaves the pickup in place.
            if(hp != null) {
                hp.GrabWeapon(weaponName, weaponNumber);
                MasterAudio.AudioResources.GrabWeapon();
                gameObject.SetActive(false);
            }
        }

    }

}
