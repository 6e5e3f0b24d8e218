/*
 * Tutorial step that force-starts the port entity from the current player's entities; with no port
 * it logs and still completes.
 */
using Mimenia.SDK.Entities;
using static Mimenia.SDK.Player;
using Mimenia.SDK.Tutorial;
using UnityEngine;


public class TutorialActionStartShip : TutorialAction
{
	public const string Name = "Misc/StartShip";
	

	protected override void Begin()
	{

		var port = Current.Entities.GetEntity<EntityPort>();
		if (port == null)
		{
			Debug.Log("Port is not found!");
			Complete();
			return;
		}
		
		port.ForceStart();

		Complete();
	}
}
