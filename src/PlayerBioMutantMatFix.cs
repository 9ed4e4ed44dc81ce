/*
 * Keeps a character's material set tied to the player's color setting. Start builds two material
 * arrays for myRenderer, one from the Orig source materials and one from the Alt ones.
 * RepararMaterial then runs first after startTimeZ seconds and every timeRefresh seconds after
 * that. Each run may switch the effect object off, and it stops while the effect is still active.
 * Otherwise it swaps the whole array onto myRenderer when the first searched renderer's material
 * does not match the chosen color.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerBioMutantMatFix : MonoBehaviour
{
	public int playerID;

	public List<SkinnedMeshRenderer> searchMaterialSkinnedObjects;

	public SkinnedMeshRenderer myRenderer;

	public List<Material> myMaterials;

	public List<Material> myMaterialsOrig;

	public List<Material> myMaterialsAlt;

	public Texture ZorigUp;

	public Texture ZorigUpColor;

	public Texture ZorigDw;

	public Texture ZorigDwColor;

	public Texture ZaltUp;

	public Texture ZaltUpColor;

	public Texture ZaltDw;

	public Texture ZaltDwColor;

	public float timeRefresh;

	public Material SourceMaterialOrig;

	public Material SourceMaterialOrigDw;

	public Material SourceMaterialAlt;

	public Material SourceMaterialAltDw;

	public GameObject myFx;

	public Material[] arrayTest;

	public Material[] arrayTestAlt;

	public float startTimeZ;

	public Health hpScript;

	public bool bikeShipLevel;

	private void Start()
	{
		// Both arrays take the renderer's slot count but fill only slots 0 and 1, so the renderer
		// needs at least two slots and any further slots are left null.
		arrayTest = new Material[myRenderer.sharedMaterials.Length];
		arrayTest[0] = SourceMaterialOrig;
		arrayTest[1] = SourceMaterialOrigDw;
		arrayTestAlt = new Material[myRenderer.sharedMaterials.Length];
		arrayTestAlt[0] = SourceMaterialAlt;
		arrayTestAlt[1] = SourceMaterialAltDw;
		InvokeRepeating("RepararMaterial", startTimeZ, timeRefresh);
	}

	private void RepararMaterial()
	{
		// Outside the bike-ship level the effect is kept only while the shield is on.
		if (!bikeShipLevel && !hpScript.shieldOn && myFx.activeInHierarchy)
		{
			myFx.SetActive(false);
		}
		if (myFx.activeInHierarchy)
		{
			return;
		}
		if (playerID == 0)
		{
			// The shared material is compared, as reading .material would make a new instance on
			// every tick.
			if (SettingsGamemanagger.Instance.p1CharacterColor == "Zorig" && searchMaterialSkinnedObjects[0].sharedMaterial != SourceMaterialOrig)
			{
				myRenderer.sharedMaterials = arrayTest;
			}
			if (SettingsGamemanagger.Instance.p1CharacterColor == "Zalt" && searchMaterialSkinnedObjects[0].sharedMaterial != SourceMaterialAlt)
			{
				myRenderer.sharedMaterials = arrayTestAlt;
			}
		}
		if (playerID == 1)
		{
			if (SettingsGamemanagger.Instance.p2CharacterColor == "Zorig" && searchMaterialSkinnedObjects[0].sharedMaterial != SourceMaterialOrig)
			{
				myRenderer.sharedMaterials = arrayTest;
			}
			if (SettingsGamemanagger.Instance.p2CharacterColor == "Zalt" && searchMaterialSkinnedObjects[0].sharedMaterial != SourceMaterialAlt)
			{
				myRenderer.sharedMaterials = arrayTestAlt;
			}
		}
	}
}
