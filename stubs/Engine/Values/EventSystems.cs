// Stand-in for UnityEngine.EventSystems.PhysicsRaycaster: the component a camera carries to let the event system
// ray-cast 3D colliders; the code only switches it on and off.
namespace UnityEngine.EventSystems
{
    public class PhysicsRaycaster : MonoBehaviour { }
}
