/*
 * Reads the URL scheme string from a static method of an Android Java plugin class.
 */
using UnityEngine;


public class URLScehmeManager : MonoBehaviour
{
	public static string getURLScheme()
	{
		string URLScheme;
		using (var pluginClass = new AndroidJavaClass("com.example.unityplugin.UnityActivity"))
		{
			URLScheme = pluginClass.CallStatic<string>("getURLScheme");
		}
		return URLScheme;
	}

}
