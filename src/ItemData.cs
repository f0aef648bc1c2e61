/*
 * Holds an item's name, category and recolorable material slot, and spawns the hit effect as a
 * child on the first collision only.
 */
using UnityEngine;

public class ItemData : MonoBehaviour
{
    public string itemName;
    public category itemCategory;
    public bool changeableMaterial = false;
    public int mainMaterial;
    public GameObject HitVFXPrefab;
    private bool onetime = true;

    void OnCollisionEnter(Collision collision)
    {
        if (onetime)
        {
            GameObject particle = Instantiate(HitVFXPrefab, transform);
            particle.SetActive(true);
            onetime = false;
        }
    }
}
