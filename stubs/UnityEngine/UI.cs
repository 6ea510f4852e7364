// Stand-in for the Unity engine (not the engine itself): Aim.cs imports this namespace and uses nothing
// in it, and a namespace with no type in it would not exist.
namespace UnityEngine.UI;

class Placeholder
{
}
