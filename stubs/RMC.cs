// Stand-in for the RMC ranking kit (RMCManager; namespaces RMCClass_V2 and RMC.Util, which the game names
// in `using` only). The kit's server can't be had, so every call answers the kit's "no network" code, 99:
// the score call's documented "network unreachable" code, and the same code among the init call's error
// codes (90/99/<0); registering answers it too.
public class RMCManager
{
	const int NO_NETWORK = 99;

	static readonly RMCManager instance = new RMCManager();

	public static RMCManager getInstance() { return instance; }

	public void init() { }

	public int rmc_app_regist(string urlScheme) { return NO_NETWORK; }

	public int rmc_app_init(string url, string appId, string debug, string urlScheme) { return NO_NETWORK; }

	public int rmc_app_score(string url, string appId, string score) { return NO_NETWORK; }

	public string rmc_get_message() { return "no network"; }
}

namespace RMCClass_V2
{
	// A namespace exists in a library only through a type in it.
	internal class NamespaceMarker { }
}

namespace RMC.Util
{
	internal class NamespaceMarker { }
}
