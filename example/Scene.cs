// Builds the game's scene from the real classes, as the engine's loader would from the lost scene file.
// The start and the tests both use it.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using VRTK;

public static class Scene
{
    /// <summary>
    /// Positions are world values, and parent only sets the hierarchy. A child made at the default
    /// 0, 0, 0 therefore sits at the origin, whatever its parent's position.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var o = new GameObject(name);
        o.transform.parent = parent?.transform;
        o.transform.position = new Vector3(x, y, z);
        return o;
    }

    static TextMeshProUGUI Text(string name, GameObject parent) => Make(name, parent).AddComponent<TextMeshProUGUI>();

    static void Box(GameObject o, float x, float y, float z) => o.AddComponent<BoxCollider>().size = new Vector3(x, y, z);

    public static void Build()
    {
        // Engine keeps its objects in static lists, so each Build first empties them; this lets
        // the tests build a fresh scene for every test.
        Engine.Reset();
        // Naming layer 9 here makes NameToLayer("VrVisible") give 9. The tests expect VR items on
        // layer 9 and the PC camera's mask to lose bit 9.
        LayerMask.names[9] = "VrVisible";

        // The camera sits 20 above the origin, looking down. With orthographicSize 5 and a
        // 600-pixel screen, one pixel is 10 / 600 = 1/60 of a unit, so mouse x 580 maps to world x
        // (580 - 400) / 60 = 3 and mouse y 300 maps to z 0.
        GameObject camera = Make("PcCamera", null, 0, 20, 0);
        camera.tag = "PcCamera";
        camera.AddComponent<Camera>().orthographicSize = 5;
        camera.AddComponent<disableMask>();

        // The floor's top is at 0, the table's at 1, from x 1 to 5 and z -1 to 1.
        GameObject room = Make("Room");
        Box(Make("Floor", room, 0, -0.5f, 0), 20, 1, 20);
        // Mouse x 580 (world x 3) therefore lands over the table, where a one-unit item rests with
        // its centre at 1.5. Mouse x 200 (world x -3.33) lands over the floor, where the centre is
        // 0.5.
        Box(Make("Table", room, 3, 0.5f, 0), 4, 1, 2);
        GameObject itemParent = Make("ItemParent", room);
        itemParent.AddComponent<ChildRemover>();

        GameObject playerCanvas = Make("PlayerCanvas");
        GameObject draftCanvas = Make("DraftCanvas", playerCanvas);
        // The "toggle" command flips this object's child at the given index, so toggles are
        // addressed by their order here.
        GameObject itemToggles = Make("ItemToggles", draftCanvas);
        itemToggles.AddComponent<ToggleGroup>();
        // Swatches are passed by name to changecolor, and the tests expect the draft to take the
        // red swatch's colour.
        Make("RedSwatch", draftCanvas).AddComponent<Image>().color = new Color(1, 0, 0);
        Make("BlueSwatch", draftCanvas).AddComponent<Image>().color = new Color(0, 0, 1);
        GameObject setCanvas = Make("SetCanvas", playerCanvas);
        // SetCanvas starts hidden; the tests expect setItem to show it and hide DraftCanvas.
        setCanvas.SetActive(false);
        GameObject vrCanvas = Make("VrPlayerCanvas");

        GameObject scoreView = Make("ScoreView");
        ScoreLabelManager labels = scoreView.AddComponent<ScoreLabelManager>();
        labels.winningPlayer = Text("WinningPlayer", scoreView);
        labels.winningScore = Text("WinningScore", scoreView);
        labels.secondPlayer = Text("SecondPlayer", scoreView);
        labels.secondScore = Text("SecondScore", scoreView);
        labels.thirdPlayer = Text("ThirdPlayer", scoreView);
        labels.thirdScore = Text("ThirdScore", scoreView);
        scoreView.SetActive(false);

        // Prefabs wait under an inactive holder, so they neither wake nor update.
        GameObject prefabs = Make("Prefabs");
        prefabs.SetActive(false);
        GameObject toggle = Make("Toggle", prefabs);
        toggle.AddComponent<Toggle>();
        Text("Label", toggle);
        GameObject spawnParticle = Make("SpawnParticle", prefabs);
        GameObject hitParticle = Make("HitParticle", prefabs);
        GameObject chooseParticle = Make("ChooseParticle", prefabs);
        var items = new List<GameObject>();
        // Each category has one item with a changeable material and one without. The colour test
        // needs this to find one of each among the current topic's toggles.
        foreach (var (name, itemCategory, changeable) in new[] {
            ("Chair", category.Furniture, true), ("Lamp", category.Furniture, false),
            ("Cactus", category.Plants, false), ("Fern", category.Plants, true),
            ("Vase", category.Misc, true), ("Clock", category.Misc, false) })
        {
            GameObject item = Make(name, prefabs);
            ItemData data = item.AddComponent<ItemData>();
            data.itemName = name;
            data.itemCategory = itemCategory;
            data.changeableMaterial = changeable;
            data.HitVFXPrefab = hitParticle;
            Box(item, 1, 1, 1);
            item.AddComponent<Rigidbody>();
            // Each prefab gets its own grey material, so a test can check that the prefab stays
            // grey after its clone is recoloured.
            item.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material { color = new Color(0.5f, 0.5f, 0.5f) } };
            item.AddComponent<InteractableItem>().Chooseparticle = chooseParticle;
            items.Add(item);
        }

        GameObject manager = Make("GameManager");
        RoundSystem round = manager.AddComponent<RoundSystem>();
        round.amountPlayers = 3;
        round.PointDisplay = new List<GameObject> { Make("Points1", playerCanvas), Make("Points2", playerCanvas), Make("Points3", playerCanvas) };
        round.VrPlayerCanvas = vrCanvas;
        round.PlayerCanvas = playerCanvas;
        round.TimerText = Text("TimerText", vrCanvas);
        round.currentPlayerText = Text("currentPlayerText", vrCanvas);
        round.RoundCategoryText = Text("RoundCategoryText", vrCanvas);
        round.RoundNumberText = Text("RoundNumberText", vrCanvas);
        round.ScoreView = scoreView;
        round.pcCamera = camera.GetComponent<Camera>();
        // Private serialized fields, set as the engine's loader sets them.
        typeof(RoundSystem).GetField("roundTime", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(round, 30f);
        // The tests depend on these values: a turn timer counting down from 30 seconds, and a win
        // at 3 points.
        typeof(RoundSystem).GetField("maximumPoints", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(round, 3);

        SpawnItem spawn = manager.AddComponent<SpawnItem>();
        spawn.ItemParent = itemParent.transform;
        spawn.items = items;
        spawn.TempParent = Make("TempParent", null, 0, 5, 0).transform;
        spawn.DraftCanvas = draftCanvas;
        spawn.SetCanvas = setCanvas;
        spawn.ItemToggles = itemToggles;
        spawn.TogglePrefab = toggle;
        spawn.roundSystem = round;
        spawn.SpawnParticle = spawnParticle;

        // With a one-second delay, the tests expect no ambience event after 0.5 s and exactly one
        // after 2.5 s.
        Make("Ambience").AddComponent<soundengine>().StartDelay = 1;
        Make("Fan", room, 0, 3, 0).AddComponent<rotator>();
        // The "use" command passes this component as the hand.
        Make("Controller").AddComponent<VRTK_InteractUse>();
    }
}
