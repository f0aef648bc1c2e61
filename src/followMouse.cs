/*
 * While allowFollow is true, moves an item under the PC mouse, rests it on whatever lies beneath,
 * turns it in 90-degree steps, recolors it with C and drops it with a left click. placeItem and
 * ReleaseItem both lift the item, stop following and re-enable its collider. ReleaseItem also ends
 * the turn through RoundSystem and shows SpawnItem's draft canvas.
 */
using UnityEngine;

public class followMouse : MonoBehaviour
{
    public bool allowFollow = false;
    public Camera PcCamera;

    void Awake()
    {
        // A camera tagged PcCamera must exist, or Awake throws.
        PcCamera = GameObject.FindWithTag("PcCamera").GetComponent<Camera>();
    }

    /// <summary>
    /// Collider bounds are in world space; mesh bounds are local. An empty Bounds has zero extents,
    /// so the cast acts like a ray.
    /// </summary>
    private Bounds bounds()
    {
        BoxCollider boxCollider = GetComponent<BoxCollider>();
        if (boxCollider != null)
        {
            return boxCollider.bounds;
        }
        MeshFilter meshFilter = GetComponent<MeshFilter>();
        if (meshFilter != null)
        {
            return meshFilter.mesh.bounds;
        }
        Debug.LogError("Could not determine bounds");
        return new Bounds();
    }

    void Update()
    {
        if (allowFollow)
        {
            // Input.mousePosition has z 0, and y is overwritten next, so only x and z of this
            // point are used.
            Vector3 PlaceAtPosition = PcCamera.ScreenToWorldPoint(Input.mousePosition);
            PlaceAtPosition.y = 3.0f;
            Vector3 castOrigin = PlaceAtPosition + Vector3.up * 100;
            transform.position = castOrigin + Vector3.up;

            RaycastHit downwardsHit = new RaycastHit();

            Vector3 halfExtents = bounds().extents;
            if (Physics.BoxCast(castOrigin, halfExtents, Vector3.down, out downwardsHit, transform.rotation))
            {
                // Example: a hit at y 0.5 with half-height 0.25 gives y 0.75; with no hit y stays
                // 3.
                PlaceAtPosition.y = downwardsHit.point.y + halfExtents.y;
            }

            transform.position = PlaceAtPosition;

            if (Input.GetKeyDown(KeyCode.LeftArrow))
                transform.eulerAngles -= new Vector3(0, 90, 0);
            else if (Input.GetKeyDown(KeyCode.RightArrow))
                transform.eulerAngles += new Vector3(0, 90, 0);

            if (Input.GetKeyDown(KeyCode.C))
            {
                ItemData data = GetComponent<ItemData>();
                if (data.changeableMaterial)
                {
                    GetComponent<MeshRenderer>().materials[data.mainMaterial].color = Random.ColorHSV();
                }
            }

            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                ReleaseItem();
            }
        }
    }

    public void placeItem()
    {

        // Lifted 5 units so the item falls onto the surface once EnableItems makes it dynamic.
        transform.position = transform.position + Vector3.up * 5;
        allowFollow = false;

        BoxCollider box = GetComponent<BoxCollider>();

        if (box)
        {
            box.enabled = true;
        }
    }
    public void ReleaseItem()
    {
        transform.position = transform.position + Vector3.up * 5;
        allowFollow = false;

        BoxCollider box = GetComponent<BoxCollider>();

        if (box)
        {
            box.enabled = true;
        }

        FindObjectOfType<RoundSystem>().SetItem();
        FindObjectOfType<SpawnItem>().SetDraftCanvasActive();
    }
}
