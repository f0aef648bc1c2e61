using UnityEngine;

public class playerInformation : MonoBehaviour
{
    /// <summary>
    /// Index of the player who made the item; -1 means it can no longer be picked.
    /// </summary>
    public int player = 1;
    private void Start()
    {
      
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
