// Stand-in for the Ogury ad-network adapter: never has an ad; the base class logs what was asked.
using TordeRel.AdProvider;

public class AdProviderImplementation_Ogury : AdProviderImplementationBase
{
}
