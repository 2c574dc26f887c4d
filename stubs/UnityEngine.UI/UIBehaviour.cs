// Stand-in for UnityEngine.EventSystems.UIBehaviour: the base of the UI components (and of the scripts that derive from it).
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }
}
