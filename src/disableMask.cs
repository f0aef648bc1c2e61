/*
 * Removes layer 9 from this object's camera culling mask on Awake.
 */
using UnityEngine;

public class disableMask : MonoBehaviour
{
    private void Awake()
    {
        GetComponent<Camera>().cullingMask &= ~(1 << 9);
    }
}
