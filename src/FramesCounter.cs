using UnityEngine;
using Rewired;

/// <summary>
/// Counts seconds, not frames, from the first Shoot press until the tank's HP reaches 0.
/// </summary>
public class FramesCounter : MonoBehaviour
{
    public Health tankHp;
    public float currentFrames;
    public int playerId;
    Player player;
    public bool startCounting;

    // Start is called before the first frame update
    void Start()
    {
        player = ReInput.players.GetPlayer(playerId);
    }

    // Update is called once per frame
    void Update()
    {
        if(startCounting == true && tankHp.CurrentHp > 0)
        {
            currentFrames += Time.deltaTime;
        }

        if (player.GetButtonDown("Shoot"))
        {
            startCounting = true;
        }
    }
}
