/*
 * Static wrapper that calls the static Java method "Post" on an Android plugin class with text,
 * URL and image path. AndroidJavaClass works only in Android builds.
 */
using UnityEngine;

public class Twitter {

	private static string MINE_CLASS_NAME = "com.posttwitter.PostTwitter";    

	public static void Post(string _post_text, string _url, string _img_path) {
		_Post(_post_text,  _url, _img_path);
	}

	static void _Post(string _post_text, string _url, string _img_path)
	{
		using (var pluginClass = new AndroidJavaClass(MINE_CLASS_NAME))
		{
			pluginClass.CallStatic("Post", _post_text, _url, _img_path );
		}
	}
}
