/*
 * Drives a shader dissolve effect. Once enabled and started, Update raises _DissolveAmount by
 * dissolveSpeed per second; while not dissolving, it holds the value at zero.
 */
using UnityEngine;

public class DissolveSphere : MonoBehaviour
{
    public Material mat;

    public bool Dissolving;
    public float dissolveSpeed;
    public float dissolveAmmount; 

    public bool dissolveHeart;

    public bool manualMaterial;
    // Start is called before the first frame update
    void Start()
    {
        if(!manualMaterial)
        {
            mat = GetComponent<Renderer>().material;
        }
        
        // Replaces any inspector value, so the amount grows by 0.5 per second and goes from 0 to 1
        // in two seconds.
        dissolveSpeed = .5f;

        this.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {

        if (!Dissolving)
        {
            mat.SetFloat("_DissolveAmount", 0);
        }
        if (Dissolving)
        {
            // Adds to the field's current value, because StartMatDissolve resets only the shader
            // property and not this field.
            dissolveAmmount += dissolveSpeed * Time.deltaTime;
            mat.SetFloat("_DissolveAmount", dissolveAmmount);
        }

    }

    public void StartMatDissolve()
    {
        mat.SetFloat("_DissolveAmount", 0);
        Dissolving = true;
    }

    private void OnDisable()
    {
        if(dissolveHeart)
        {
            mat.SetFloat("_DissolveAmount", 0);
        }
    }

}
