using UnityEngine;

/// <summary>
/// Holds a player number and an interactable flag; it has no behaviour of its own.
/// </summary>
public class ItemInteraction : MonoBehaviour
{
    public int Playernumber;

    public bool interactable = true;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }  
}
