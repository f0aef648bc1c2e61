/*
 * Runs the PC player's item drafting. changeCategoryItems builds one toggle per item in the
 * current category, and each toggle calls spawn with that item's index in items. spawn
 * instantiates a mouse-following copy under TempParent and tags it with the current player.
 * setItem moves it under ItemParent and starts following, and EnableItems later makes everything
 * under ItemParent visible and physical for the VR turn.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SpawnItem : MonoBehaviour
{
    //The parent of the placed items
    public Transform ItemParent;
    public List<GameObject> items = new List<GameObject>();

    //The item a player is currently customizing
    public GameObject currentItem;

    //The 3d parent object
    public Transform TempParent;

    //Renders the draft canvas
    public GameObject DraftCanvas;

    //Renders the set canvas
    public GameObject SetCanvas;

    //Renders the item toggle
    public GameObject ItemToggles;

    //Creates corresponding toggles for the item
    public GameObject TogglePrefab;

    public RoundSystem roundSystem;

    public GameObject SpawnParticle;

    public void changeCategoryItems(category currentCategory)
    {
        foreach (Transform child in ItemToggles.transform)
        {
            Destroy(child.gameObject);
        }

        int amountToggles = 0;
        int i = 0;

        foreach (var item in items)
        {
            if (item.GetComponent<ItemData>().itemCategory == currentCategory)
            {
                // Copies i so each listener captures its own index; otherwise every toggle would
                // use the final loop count. Example: for items A(X), B(Y), C(X) and category X,
                // the toggles get indices 0 and 2.
                int j = i;
                GameObject Toggle = Instantiate(TogglePrefab, ItemToggles.transform);
                // The listener ignores the bool, so spawn also runs when a toggle is switched off.
                Toggle.GetComponent<Toggle>().onValueChanged.AddListener(delegate (bool a) { spawn(j); });
                Toggle.GetComponentInChildren<TMP_Text>(true).text = item.GetComponent<ItemData>().itemName;
                Toggle.GetComponent<Toggle>().group = Toggle.transform.parent.GetComponent<ToggleGroup>();
                amountToggles++;
            }
            i++;
        }
    }

    //Spawns an item to customize
    public void spawn(int i)
    {
        // At most one unplaced copy exists, so choosing another item discards the previous one.
        if (currentItem)
        {
            Destroy(currentItem);
        }

        if (i >= items.Count)
        {
            Debug.LogError("Invalid item index, not spawning");
            return;
        }

        RoundSystem roundSystem = GetComponent<RoundSystem>();
        // RoundSystem must be on this same GameObject; otherwise spawn stops here after the old
        // copy is already destroyed.
        if (roundSystem == null)
        { Debug.LogError("roundSystem is null"); return; }

        GameObject instance = items[i];

        currentItem = Instantiate(instance, TempParent);

        Rigidbody itemRigidbody = currentItem.GetComponent<Rigidbody>();
        if (itemRigidbody)
        {
            itemRigidbody.constraints = RigidbodyConstraints.FreezeRotation;
        }
        // For prefabs without followMouse, the collider is disabled until placement, and a
        // Rigidbody is required and made kinematic until EnableItems turns physics on.
        if (!currentItem.GetComponent<followMouse>())
        {
            currentItem.AddComponent<followMouse>();
            BoxCollider boxCollider = currentItem.GetComponent<BoxCollider>();

            if (boxCollider)
            {
                boxCollider.enabled = false;
            }

            currentItem.GetComponent<Rigidbody>().isKinematic = true;


        }

        // Records the drafting player; InteractableItem reads it to award that player's point.
        playerInformation playerInfo = currentItem.GetComponent<playerInformation>();
        if (playerInfo == null)
            playerInfo = currentItem.AddComponent<playerInformation>();

        playerInfo.player = roundSystem.currentPlayer;
    }
    /// <summary>
    /// Recolors only the slot at ItemData.mainMaterial; Renderer.materials gives per-renderer
    /// instances, so the prefab is untouched.
    /// </summary>
    public void ChangeRandomColor()
    {
        if (currentItem.GetComponent<ItemData>().changeableMaterial)
        {
            Renderer renderer = currentItem.GetComponent<MeshRenderer>();
            renderer.materials[currentItem.GetComponent<ItemData>().mainMaterial].color = Random.ColorHSV();
        }
    }

    //Changes the color
    public void changecolor(GameObject obj)
    {
        if (currentItem.GetComponent<ItemData>().changeableMaterial)
        {
            Color color = obj.GetComponent<Image>().color;
            var renderer = currentItem.GetComponent<MeshRenderer>();
            renderer.materials[currentItem.GetComponent<ItemData>().mainMaterial].color = color;
        }
    }

    //Sets the item in focus
    public void setItem()
    {
        // Placing the item under ItemParent is what lets EnableItems find it.
        currentItem.transform.parent = ItemParent;
        currentItem.GetComponent<followMouse>().allowFollow = true;
        SetPlaceCanvasActive();

        // Cleared so the next spawn does not destroy the item just placed.
        currentItem = null;
    }

    public void SetDraftCanvasActive() {
        SetCanvas.SetActive(false);
        DraftCanvas.SetActive(true);
    }

    public void SetPlaceCanvasActive() {
        SetCanvas.SetActive(true);
        DraftCanvas.SetActive(false);
    }

    //Enables the items in VR Renderer
    public void EnableItems()
    {
        foreach (Transform child in ItemParent)
        {
            child.gameObject.layer = LayerMask.NameToLayer("VrVisible");


            FMOD.Studio.EventInstance ObjectAppear = FMODUnity.RuntimeManager.CreateInstance("event:/Objects/Object Appear");
            ObjectAppear.set3DAttributes(FMODUnity.RuntimeUtils.To3DAttributes(child.transform));
            ObjectAppear.start();
            // Releasing right after start lets FMOD free the instance once it finishes.
            ObjectAppear.release();


            // Only direct children change layer; deeper descendants keep theirs.
            for (int i = 0; i < child.childCount; i++) {
                child.GetChild(i).gameObject.layer = LayerMask.NameToLayer("VrVisible");
            }

            Instantiate(SpawnParticle, child);

            if( child.GetComponent<Rigidbody>()) {
                child.GetComponent<Rigidbody>().useGravity = true;
                child.GetComponent<Rigidbody>().isKinematic = false;
            }
        }
    }
}
