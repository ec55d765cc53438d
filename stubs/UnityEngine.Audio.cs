// Stand-in for the Unity engine's audio: sources and clips hold their state; nothing is heard.
using System;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
	}
}
