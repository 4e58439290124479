public class BridgeConstructorGamersNetwork : TordeRel.GamersNetwork.GamersNetwork
{
	public enum AndroidGamersNetworkImplementation
	{
		GooglePlayGameServices,
		AmazonGameCircle
	}

	public AndroidGamersNetworkImplementation androidImplementation;
}
