/*
 * On Start, caches mySphere's MeshRenderer and its material instance.
 */
using UnityEngine;

public class SphereAccess : MonoBehaviour
{
	public GameObject mySphere;

	public Material mat;

	public MeshRenderer myMat;

	private void Start()
	{
		myMat = mySphere.GetComponent<MeshRenderer>();
		mat = myMat.material;
	}
}
