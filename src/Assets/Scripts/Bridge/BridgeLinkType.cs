public enum BridgeLinkType
{
	Wood,
	Steel,
	Concrete,
	Cable
}
