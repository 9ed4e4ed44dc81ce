/*
 * Quits on each frame Escape is held; Application.Quit is ignored inside the Editor.
 */
using UnityEngine;

public class EscapeQuitsGame : MonoBehaviour
{
    private void Update()
    {
        if (Input.GetKey("escape"))
        {
            Application.Quit();
        }
    }
}
