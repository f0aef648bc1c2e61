/*
 * Destroys every direct child of this object when removeChildren is called.
 */
using UnityEngine;

public class ChildRemover : MonoBehaviour
{
    public void removeChildren()
    {
        foreach(Transform child in transform)
        {
            Destroy(child.gameObject);
        }
    }
}
