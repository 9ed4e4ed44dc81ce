/*
 * Every timeRefresh seconds, while the effect object is inactive, checks whether the renderer's
 * shared material has moved away from a stored baseline and, if so, assigns the green or red
 * source material for the player's color setting.
 */
using UnityEngine;

public class PlayerCheckMaterial : MonoBehaviour
{
	public int playerID;

	public SkinnedMeshRenderer rend;

	public GameObject myFx;

	public Material myMaterial;

	public float timeRefresh;

	public Material sourceMaterial;

	public Material sourceMaterialRed;

	private void Start()
	{
		// Holds this renderer's current material as a baseline; it is updated after each restore.
		myMaterial = rend.sharedMaterial;
		InvokeRepeating("CheckMat", timeRefresh, timeRefresh);
	}

	private void CheckMat()
	{
		if (!myFx.activeInHierarchy && rend.sharedMaterial != myMaterial)
		{
			if (playerID == 0)
			{
				if (SettingsGamemanagger.Instance.p1CharacterColor == "RayGreen")
				{
					rend.sharedMaterial = sourceMaterial;
				}
				if (SettingsGamemanagger.Instance.p1CharacterColor == "RayRed")
				{
					rend.sharedMaterial = sourceMaterialRed;
				}
			}
			if (playerID == 1)
			{
				if (SettingsGamemanagger.Instance.p2CharacterColor == "RayGreen")
				{
					rend.sharedMaterial = sourceMaterial;
				}
				if (SettingsGamemanagger.Instance.p2CharacterColor == "RayRed")
				{
					rend.sharedMaterial = sourceMaterialRed;
				}
			}
			// The baseline takes whatever is now on the renderer, so with a color other than
			// RayGreen or RayRed the changed material is simply accepted and nothing happens until
			// the next change.
			myMaterial = rend.sharedMaterial;
		}
	}
}
