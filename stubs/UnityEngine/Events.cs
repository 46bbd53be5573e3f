// Stand-in for the Unity engine's UnityEngine.Events namespace: src imports it once and uses nothing from it;
// not Unity's code.
namespace UnityEngine.Events
{
    // Only so that the namespace exists.
    internal static class EventsNamespace
    {
    }
}
