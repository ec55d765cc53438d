// Namespaces the game names in a `using` but takes nothing from: CalculateUtility, Studio.SoldeTia.Com.Controller.
// A namespace exists in a library only through a type in it, hence the internal markers.
namespace CalculateUtility
{
	internal class NamespaceMarker { }
}

namespace Studio.SoldeTia.Com.Controller
{
	internal class NamespaceMarker { }
}
