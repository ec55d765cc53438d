// Stand-in for the Unity engine's rendering: cameras, renderers, materials, textures, sprites, text meshes,
// particle systems, lights and animators hold their data; nothing is drawn.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
	}
	public class Renderer : Component
	{
		public bool enabled = true;
	}
	public class ParticleSystem : Component
	{
	}
}
