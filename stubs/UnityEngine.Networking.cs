// Stand-in for the Unity engine's UnityEngine.Networking namespace: src names it in a using and takes nothing
// from it; a namespace exists in a referenced library only through a type, hence the marker.
namespace UnityEngine.Networking
{
	static class NamespaceMarker { }
}
