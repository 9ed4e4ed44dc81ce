/*
 * While the bike's returnposition flag is set, forces this object's local scale to 1 and its local
 * position to a fixed offset every frame, and logs a message. ResetGeneral sets the animator's
 * Grounded flag to true.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZdeadFix : MonoBehaviour
{
    public Animator anim;
    public Material upMat;
    public Material dwMat;
    public SkinnedMeshRenderer Myrenderer;
    public GameObject myFx;
    public List<Material> currentMaterials;
    public PlayerMoveBike moveScript;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (moveScript.returnposition == true)
        {
            transform.localScale = new Vector3(1f, 1f, 1f);
            transform.localPosition = new Vector3(-0.04f, -0.78f, -0.33f);

            print("reposicionar");
        }
    }

    public void ResetGeneral()
    {
        anim.SetBool("Grounded", true);
    }
}
