/*
 * Turns on one character model from players at startup. It picks the model from the character and
 * colour stored in the settings singleton for player one (playerID 0) or player two (playerID 1).
 * The code only activates models and never deactivates any.
 */
using UnityEngine;
using System.Collections.Generic;

public class FpsControllerCharacterSelect : MonoBehaviour 
{
	public int playerID;
	
	/// <summary>
	/// Must hold at least six models in the order RayGreen, RayRed, AsunaRed, AsunaBlue, Zorig,
	/// Zalt.
	/// </summary>
	public List<GameObject> players;
	
	void Start () 
	{
		// Any other playerID, or a character and colour pair that matches none of the listed
		// strings, activates nothing.
		if (playerID == 0)
		{
			// Colour strings include the character's name, so a colour meant for a different
			// character matches nothing. For example, character "Asuna" with colour "AsunaBlue"
			// activates players[3], but "Asuna" with "RayRed" activates no model.
			if (SettingsGamemanagger.Instance.p1Character == "Ray")
			{
				if (SettingsGamemanagger.Instance.p1CharacterColor == "RayGreen")
				{
					players[0].SetActive(true);
				}
				
				if (SettingsGamemanagger.Instance.p1CharacterColor == "RayRed")
				{
					players[1].SetActive(true);
				}
			}
			
			if (SettingsGamemanagger.Instance.p1Character == "Asuna")
			{
				if (SettingsGamemanagger.Instance.p1CharacterColor == "AsunaRed")
				{
					players[2].SetActive(true);
				}
				
				if (SettingsGamemanagger.Instance.p1CharacterColor == "AsunaBlue")
				{
					players[3].SetActive(true);
				}
			}

			if (SettingsGamemanagger.Instance.p1Character == "Z")
			{
				if (SettingsGamemanagger.Instance.p1CharacterColor == "Zorig")
				{
					players[4].SetActive(true);
				}
				
				if (SettingsGamemanagger.Instance.p1CharacterColor == "Zalt")
				{
					players[5].SetActive(true);
				}
			}
		}
		
		if (playerID == 1)
		{
			if (SettingsGamemanagger.Instance.p2Character == "Ray")
			{
				if (SettingsGamemanagger.Instance.p2CharacterColor == "RayGreen")
				{
					players[0].SetActive(true);
				}
				
				if (SettingsGamemanagger.Instance.p2CharacterColor == "RayRed")
				{
					players[1].SetActive(true);
				}
			}
			
			if (SettingsGamemanagger.Instance.p2Character == "Asuna")
			{
				if (SettingsGamemanagger.Instance.p2CharacterColor == "AsunaRed")
				{
					players[2].SetActive(true);
				}
				
				if (SettingsGamemanagger.Instance.p2CharacterColor == "AsunaBlue")
				{
					players[3].SetActive(true);
				}
			}
			
			if (SettingsGamemanagger.Instance.p2Character == "Z")
			{
				if (SettingsGamemanagger.Instance.p2CharacterColor == "Zorig")
				{
					players[4].SetActive(true);
				}
				
				if (SettingsGamemanagger.Instance.p2CharacterColor == "Zalt")
				{
					players[5].SetActive(true);
				}
			}	
		}
	}
}
