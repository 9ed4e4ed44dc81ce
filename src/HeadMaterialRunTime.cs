/*
 * Steps the head material's metallic value with Z and X and its glossiness with C and V, 0.1 per
 * key press, starting both at 1 and checking the 0 to 1 bounds before each step.
 */
using UnityEngine;

public class HeadMaterialRunTime : MonoBehaviour
{
    public float currentValueMetallic;
    public float currentValueGlass;
    public Material myMat;
    public SkinnedMeshRenderer Renderer;
    void Start()
    {
        // Reading .material gives this renderer its own material instance, so the changes do not
        // affect other objects sharing the asset.
        myMat = Renderer.material;
        currentValueMetallic = 1;
        currentValueGlass = 1;
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Z))
        {
            // The bound is checked before the step, so a press at the limit changes nothing.
            if (currentValueMetallic > 0)
            {
                currentValueMetallic -= 0.1f;
                myMat.SetFloat("_Metallic", currentValueMetallic);
            }
        }
        if (Input.GetKeyDown(KeyCode.X))
        {
            if (currentValueMetallic < 1)
            {
                currentValueMetallic += 0.1f;
                myMat.SetFloat("_Metallic", currentValueMetallic);
            }
        }
        if (Input.GetKeyDown(KeyCode.C))
        {
            if (currentValueGlass > 0)
            {
                currentValueGlass -= 0.1f;
                myMat.SetFloat("_Glossiness", currentValueGlass);
            }
        }
        if (Input.GetKeyDown(KeyCode.V))
        {
            if (currentValueGlass < 1)
            {
                currentValueGlass += 0.1f;
                myMat.SetFloat("_Glossiness", currentValueGlass);
            }
        }
    }
}
