using UnityEngine;

public class GamersNetworkButton : MonoBehaviour
{
	public void OnButtonClicked()
	{
		bool signedIn = TordeRel.GamersNetwork.GamersNetwork.Instance.isPlayerAuthenticated;
		Debug.Log("GamersNetworkButton: player " + (signedIn ? "signed in" : "not signed in"));
	}
}
