// Stand-in for VRTK: the interactable object that the game's items derive from, and the controller's
// use component. The start calls StartUsing and StopUsing as the controller's trigger would.
namespace VRTK
{
    public class VRTK_InteractUse : UnityEngine.MonoBehaviour { }

    public class VRTK_InteractableObject : UnityEngine.MonoBehaviour
    {
        public virtual void StartUsing(VRTK_InteractUse usingObject) { }
        public virtual void StopUsing(VRTK_InteractUse usingObject) { }
        protected virtual void Update() { }
    }
}
