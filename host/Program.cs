// The start: plays Unity's part when the game launches. It builds the boot scene, runs frames (the first argument,
// default 300 = five seconds of game time) and prints the log, with a line whenever the scene, the fade or the
// game pause changes.
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : 300;
		EngineLoop.EchoLog = true;
		SceneManager scene = BootScene.Build();
		string last = null;
		for (int frame = 1; frame <= frames; ++frame)
		{
			EngineLoop.Step();
			string now = "scene " + scene.GetNowScene() + ", fade " + (scene.GetFadeFlg() ? "on" : "off")
				+ ", pause " + (StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME) ? "GAME" : "NONE");
			if (now != last) Console.WriteLine("[frame " + frame + "] " + now);
			last = now;
		}
		return 0;
	}
}
