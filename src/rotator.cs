using UnityEngine;

public class rotator : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Turns one degree per second around the vertical axis, whatever the frame rate.
        transform.eulerAngles += new Vector3(0, Time.deltaTime, 0);
    }
}
