/*
 * Applies a player's chosen color once, in Start, to whichever character the flags mark. Ray and
 * Asuna get new textures written into material instances taken from the listed renderers. Z gets
 * one of two preset material arrays assigned to its first renderer. The flags are checked
 * independently, so more than one can apply, and later changes to the color setting are not picked
 * up by this component.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerColorConfig : MonoBehaviour
{
	public int playerID;

	public List<SkinnedMeshRenderer> searchMaterialSkinnedObjects;

	public List<Material> myMaterials;

	public bool isRay;

	public bool isAsuna;

	public bool isZ;

	public Texture SpriteRayGreen;

	public Texture SpriteRayRed;

	public Texture AsunaRed;

	public Texture AsunaBlue;

	public Texture AsunaRedHair;

	public Texture AsunaBlondeHair;

	public Texture ZorigUp;

	public Texture ZorigUpColor;

	public Texture ZorigDw;

	public Texture ZorigDwColor;

	public Texture ZaltUp;

	public Texture ZaltUpColor;

	public Texture ZaltDw;

	public Texture ZaltDwColor;

	public List<Material> bioMaterials;

	public Material[] arrayTest;

	public Material[] arrayTestAlt;

	private void Start()
	{
		// Z characters swap whole material arrays instead of textures, so no instances are
		// collected; if Ray or Asuna is also set, those branches use whatever myMaterials already
		// holds.
		if (!isZ)
		{
			foreach (SkinnedMeshRenderer searchMaterialSkinnedObject in searchMaterialSkinnedObjects)
			{
				Material material = searchMaterialSkinnedObject.GetComponent<SkinnedMeshRenderer>().material;
				myMaterials.Add(material);
			}
		}
		if (playerID == 0)
		{
			// Ray writes only into the first collected material, so one listed renderer is enough;
			// Asuna writes into the first two, body then hair.
			if (isRay)
			{
				if (SettingsGamemanagger.Instance.p1CharacterColor == "RayGreen")
				{
					myMaterials[0].SetTexture("_MainTex", SpriteRayGreen);
				}
				if (SettingsGamemanagger.Instance.p1CharacterColor == "RayRed")
				{
					myMaterials[0].SetTexture("_MainTex", SpriteRayRed);
				}
			}
			if (isAsuna)
			{
				if (SettingsGamemanagger.Instance.p1CharacterColor == "AsunaRed")
				{
					myMaterials[0].SetTexture("_MainTex", AsunaRed);
					myMaterials[1].SetTexture("_MainTex", AsunaRedHair);
				}
				if (SettingsGamemanagger.Instance.p1CharacterColor == "AsunaBlue")
				{
					myMaterials[0].SetTexture("_MainTex", AsunaBlue);
					myMaterials[1].SetTexture("_MainTex", AsunaBlondeHair);
				}
			}
			if (isZ)
			{
				if (SettingsGamemanagger.Instance.p1CharacterColor == "Zorig")
				{
					// arrayTest and arrayTestAlt are not filled in this class, so their contents
					// decide the full slot layout the renderer ends up with.
					searchMaterialSkinnedObjects[0].sharedMaterials = arrayTest;
				}
				if (SettingsGamemanagger.Instance.p1CharacterColor == "Zalt")
				{
					searchMaterialSkinnedObjects[0].sharedMaterials = arrayTestAlt;
				}
			}
		}
		// Player 2 mirrors player 1 but reads p2CharacterColor; a playerID other than 0 or 1, or
		// an unmatched color string, leaves the look unchanged.
		if (playerID == 1)
		{
			if (isRay)
			{
				if (SettingsGamemanagger.Instance.p2CharacterColor == "RayGreen")
				{
					myMaterials[0].SetTexture("_MainTex", SpriteRayGreen);
				}
				if (SettingsGamemanagger.Instance.p2CharacterColor == "RayRed")
				{
					myMaterials[0].SetTexture("_MainTex", SpriteRayRed);
				}
			}
			if (isAsuna)
			{
				if (SettingsGamemanagger.Instance.p2CharacterColor == "AsunaRed")
				{
					myMaterials[0].SetTexture("_MainTex", AsunaRed);
					myMaterials[1].SetTexture("_MainTex", AsunaRedHair);
				}
				if (SettingsGamemanagger.Instance.p2CharacterColor == "AsunaBlue")
				{
					myMaterials[0].SetTexture("_MainTex", AsunaBlue);
					myMaterials[1].SetTexture("_MainTex", AsunaBlondeHair);
				}
			}
			if (isZ)
			{
				if (SettingsGamemanagger.Instance.p2CharacterColor == "Zorig")
				{
					searchMaterialSkinnedObjects[0].sharedMaterials = arrayTest;
				}
				if (SettingsGamemanagger.Instance.p2CharacterColor == "Zalt")
				{
					searchMaterialSkinnedObjects[0].sharedMaterials = arrayTestAlt;
				}
			}
		}
	}
}
