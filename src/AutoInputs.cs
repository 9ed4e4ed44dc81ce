/*
 * Looks up the Rewired player for playerId on Awake; Update does nothing.
 */
using Rewired;
using UnityEngine;

public class AutoInputs : MonoBehaviour
{
	public int playerId;

	private Rewired.Player player;

	private void Awake()
	{
		player = ReInput.players.GetPlayer(playerId);
	}

	private void Update()
	{
	}
}
