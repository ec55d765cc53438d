// Stand-in for the Android Native plugin's AndroidSocialGate: there is no device share sheet, so a share
// opens nothing.
public class AndroidSocialGate
{
	public static void StartShareIntent(string caption, string message, string subject) { }
}
