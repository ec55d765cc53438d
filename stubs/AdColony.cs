// Stand-in for the AdColony 2.x plugin: no video is ever available. Availability starts off and never
// changes, so OnAdAvailabilityChange is never raised; ShowV4VC plays nothing.
public class AdColony
{
	public delegate void AdAvailabilityChangeDelegate(bool available, string zoneId);
	public delegate void V4VCResultDelegate(bool success, string currencyName, int currencyAwarded);

	public static AdAvailabilityChangeDelegate OnAdAvailabilityChange;
	public static V4VCResultDelegate OnV4VCResult;

	public static void Configure(string appVersion, string appId, params string[] zoneIds) { }

	public static bool IsVideoAvailable(string zoneId) { return false; }

	public static bool ShowV4VC(bool popupResult, string zoneId) { return false; }
}
