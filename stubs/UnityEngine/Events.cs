// A plain stand-in for the Unity engine's events namespace, not the engine itself: MenuManager names
// the namespace and uses nothing in it.
namespace UnityEngine.Events
{
    class Placeholder { }
}
