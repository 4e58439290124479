using UnityEngine;

public class GamersNetworkInstantiation : SingletonMonoBehaviour<GamersNetworkInstantiation>
{
	// Makes sure the games service object exists before GamersNetwork.Initialize() is called.
	public void OnGamersNetworkButtonClicked()
	{
		if (!TordeRel.GamersNetwork.GamersNetwork.DoesInstanceExist())
		{
			Debug.Log("GamersNetworkInstantiation: creating the gamers network");
			gameObject.AddComponent<BridgeConstructorGamersNetwork>();
		}
	}
}
