/*
 * Loads the scene named by LevelToLoad, replacing the current one, when L is pressed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class WarpLevel : MonoBehaviour
{
    public string LevelToLoad;

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.L))
        {
            SceneManager.LoadScene(LevelToLoad);
        }
    }
}
