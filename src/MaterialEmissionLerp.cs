/*
 * Pulses this object's material alpha: it rises at speedLerp per second to 0.7, pauses for
 * TimeToReactivate seconds, falls at fadeSpeed per second to 0 and pauses again. Disabling
 * restarts the cycle with a rise from 0.
 */
using UnityEngine;
public class MaterialEmissionLerp : MonoBehaviour
{
    [SerializeField]
    public float alpha = 1.0f;
    private Renderer r;

    private bool fadeOut;
    public float speedLerp;
    public float fadeSpeed;

    public bool UseLerp;
    public float TimeToReactivate;
    // Start is called before the first frame update
    void Start()
    {
        r = GetComponent<Renderer>();
    }

    void OnDisable()
    {
        alpha = 0;
        fadeOut = false;
        UseLerp = true;
    }
    // Update is called once per frame
    void Update()
    {
        // The alpha written here is last frame's value, so the visible color trails the step below
        // by one frame.
        Material m = r.material;
        Color color = m.color;
        color = new Color(color.r, color.g, color.b, alpha);
        m.color = color;


        if (UseLerp)
        {
            if (!fadeOut)
            {
                alpha += speedLerp * Time.deltaTime;

                // With speedLerp 1 at 60 frames per second alpha gains about 0.017 a frame,
                // reaching 0.7 after about 42 frames.
                if (alpha >= 0.7f)
                {
                    fadeOut = true;
                    Invoke("Reactivate", TimeToReactivate);
                    UseLerp = false;
                }
            }

            if (fadeOut)
            {
                alpha -= fadeSpeed * Time.deltaTime;

                if (alpha <= 0)
                {
                    fadeOut = false;
                    alpha = 0;
                    Invoke("Reactivate", TimeToReactivate);
                    UseLerp = false;
                }
            }
        }
    }

    void Reactivate()
    {
        UseLerp = true;
    }
}
