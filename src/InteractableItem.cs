/*
 * When a VR user uses this item, it reads the player index stored on the item, spawns a selection
 * particle, sets the player index on every playerInformation under the Room object to -1, and
 * awards that player a point through RoundSystem. Awake finds Room by name and RoundSystem by
 * type.
 */
using UnityEngine;
using VRTK;

public class InteractableItem : VRTK_InteractableObject
{
    public RoundSystem roundSystem;
    public GameObject room;
    public GameObject Chooseparticle;

	public override void StartUsing(VRTK_InteractUse usingObject)
	{
		base.StartUsing(usingObject);
        int player = GetComponent<playerInformation>().player;

        Debug.Log(player);

        // A value of -1 means a point has already been given, so nothing happens.
        if (player == -1)
            return;

        GameObject particle = Instantiate(Chooseparticle, transform);
        particle.SetActive(true);

        if (room)
        {
            playerInformation[] items = room.GetComponentsInChildren<playerInformation>();

            foreach (playerInformation item in items)
                item.player = -1;
        }

        roundSystem.GiveRating(player);
    }
    public override void StopUsing(VRTK_InteractUse usingObject)
    {
		base.StopUsing(usingObject);
	}

    protected void Awake()
    {
        room = GameObject.Find("Room");
        roundSystem = FindObjectOfType<RoundSystem>();
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }
}
