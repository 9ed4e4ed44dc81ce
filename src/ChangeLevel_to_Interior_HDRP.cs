/*
 * Pressing L loads the scene named Scene_Biomass_Interior_HDRP, which replaces the current one.
 */
using UnityEngine;

public class ChangeLevel_to_Interior_HDRP : MonoBehaviour
{
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.L))
        {
            Application.LoadLevel("Scene_Biomass_Interior_HDRP");
        }
    }
}
