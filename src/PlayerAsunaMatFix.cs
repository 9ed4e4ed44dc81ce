/*
 * Restores a two-player character's look. Start collects a material instance from each listed
 * skinned renderer. After that, CheckMat runs every timeRefresh seconds. While the effect object
 * is inactive and the first renderer no longer shows SourceMaterial, it writes the body and hair
 * textures for the player's color setting into the collected materials and puts a source material
 * back on that renderer.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerAsunaMatFix : MonoBehaviour
{
	public int playerID;

	public List<SkinnedMeshRenderer> searchMaterialSkinnedObjects;

	public List<Material> myMaterials;

	public Texture AsunaRed;

	public Texture AsunaBlue;

	public Texture AsunaRedHair;

	public Texture AsunaBlondeHair;

	public float timeRefresh;

	public Material SourceMaterial;

	public Material SourceMaterialBlue;

	public GameObject myFx;

	private void Start()
	{
		foreach (SkinnedMeshRenderer searchMaterialSkinnedObject in searchMaterialSkinnedObjects)
		{
			// Reading .material gives each renderer its own instance, so texture edits touch only
			// this character; as the list is appended to, indices 0 and 1 match the first two
			// renderers only if it starts empty.
			Material material = searchMaterialSkinnedObject.GetComponent<SkinnedMeshRenderer>().material;
			myMaterials.Add(material);
		}
		InvokeRepeating("CheckMat", timeRefresh, timeRefresh);
	}

	private void CheckMat()
	{
		if (!myFx.activeInHierarchy && searchMaterialSkinnedObjects[0].sharedMaterial != SourceMaterial)
		{
			if (playerID == 0)
			{
				if (SettingsGamemanagger.Instance.p1CharacterColor == "AsunaRed")
				{
					myMaterials[0].SetTexture("_MainTex", AsunaRed);
					myMaterials[1].SetTexture("_MainTex", AsunaRedHair);
					searchMaterialSkinnedObjects[0].material = SourceMaterial;
				}
				if (SettingsGamemanagger.Instance.p1CharacterColor == "AsunaBlue")
				{
					myMaterials[0].SetTexture("_MainTex", AsunaBlue);
					myMaterials[1].SetTexture("_MainTex", AsunaBlondeHair);
					searchMaterialSkinnedObjects[0].material = SourceMaterialBlue;
				}
			}
			if (playerID == 1)
			{
				if (SettingsGamemanagger.Instance.p2CharacterColor == "AsunaRed")
				{
					myMaterials[0].SetTexture("_MainTex", AsunaRed);
					myMaterials[1].SetTexture("_MainTex", AsunaRedHair);
					searchMaterialSkinnedObjects[0].material = SourceMaterial;
				}
				if (SettingsGamemanagger.Instance.p2CharacterColor == "AsunaBlue")
				{
					myMaterials[0].SetTexture("_MainTex", AsunaBlue);
					myMaterials[1].SetTexture("_MainTex", AsunaBlondeHair);
					searchMaterialSkinnedObjects[0].material = SourceMaterialBlue;
				}
			}
		}
	}
}
