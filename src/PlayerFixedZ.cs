using UnityEngine;

public class PlayerFixedZ : MonoBehaviour
{
    public bool holdZ;
    public float zPos;
    public float speedCorrect;
    public PlayerMovement moveScript;

    void Start()
    {
        if (SettingsGamemanagger.Instance.isStage7TrainZ) //En la stage 7 se vuelve un poco dificil mantenerse en la plataforma por el tren
        {
            if (moveScript.playerId==0)
            {
                zPos = -11.3f;
            }
            if (moveScript.playerId == 1)
            {
                zPos = -10.6f;
            }
        }
    }

    /// <summary>
    /// Pulls the player toward zPos at speedCorrect units per second rather than snapping; this is
    /// skipped on back-cam levels.
    /// </summary>
    private void Update()
    {
        if (holdZ && !moveScript.backCamLevel && transform.position.z != zPos) //si es true y tambien no es un level de tiempo inverso
        {
            Vector3 newPos = new Vector3(transform.position.x, transform.position.y, zPos);
            transform.position = Vector3.MoveTowards(transform.position, newPos, speedCorrect * Time.deltaTime);


            // On the stage 7 train the target depth is set again each frame, so any other change
            // to zPos is overwritten.
            if (SettingsGamemanagger.Instance.isStage7TrainZ) //En la stage 7 se vuelve un poco dificil mantenerse en la plataforma por el tren
            {
                if (moveScript.playerId == 0)
                {
                    zPos = -11.3f;
                }
                if (moveScript.playerId == 1)
                {
                    zPos = -10.6f;
                }
            }

        }
    }

}
