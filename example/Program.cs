// The start: plays the engine's part. It builds the scene, then takes one command a line from standard
// input, each followed by a frame of 0.1 s (see the README).
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using VRTK;

public static class Program
{
    public static void Main()
    {
        Scene.Build();
        string line;
        while ((line = Console.ReadLine()) != null)
            Run(line);
    }

    /// <summary>
    /// Each line is split on spaces and its first word picks the command. Any exception a command
    /// throws is caught and printed, and its frames still run, so one bad line never stops the
    /// input loop.
    /// </summary>
    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        // Every command except wait is followed by one frame. Wait replaces that frame with its
        // own count, so "wait 1.5" runs 15 frames and nothing more, while "wait 0" or "wait 0.04"
        // (rounded to 0) runs none.
        int frames = 1;
        try
        {
            switch (words[0])
            {
                case "start":
                    RoundSystem round = Find("GameManager").GetComponent<RoundSystem>();
                    round.SetNumberOfPlayers(int.Parse(words[1]));
                    round.StartGame();
                    break;
                case "toggle":
                    Toggle toggle = Find("ItemToggles").transform.GetChild(int.Parse(words[1])).GetComponent<Toggle>();
                    toggle.isOn = !toggle.isOn;
                    break;
                case "call":
                    Call(Find(words[1]), words[2], words.Length > 3 ? words[3] : null);
                    break;
                case "mouse":
                    // The cursor stays where it was put until the next mouse command.
                    Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
                    break;
                case "key":
                    // Engine clears pressed keys at the end of the frame that follows, so a key
                    // counts as down for exactly that one frame.
                    Input.keysDown.Add(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "wait":
                    frames = (int)Math.Round(float.Parse(words[1]) * 10);
                    break;
                case "use":
                    // As the controller's trigger does: pressed, then released.
                    InteractableItem item = Find("ItemParent").transform.GetChild(int.Parse(words[1])).GetComponent<InteractableItem>();
                    VRTK_InteractUse hand = Find("Controller").GetComponent<VRTK_InteractUse>();
                    item.StartUsing(hand);
                    item.StopUsing(hand);
                    break;
                case "show":
                    // Only root objects start the walk; Show descends into the children itself.
                    foreach (GameObject o in Engine.objects.Where(o => o.transform.parent == null))
                        Show(o, "");
                    break;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }
        catch (Exception e)
        {
            // Methods reached by reflection throw TargetInvocationException, so its inner
            // exception carries the useful message. Other failures, such as a missing word or a
            // number that does not parse, print their own message.
            Console.WriteLine((e.InnerException ?? e).Message);
        }
        for (int i = 0; i < frames; i++)
            Engine.Frame(0.1f);
    }

    /// <summary>
    /// Only active objects are found, so naming an inactive or unknown object fails here with its
    /// name, rather than with a null reference later.
    /// </summary>
    static GameObject Find(string name) => GameObject.Find(name) ?? throw new Exception("no active object " + name);

    // What a UI button does: calls the method on the object's component that has it, with a number or an object.
    static void Call(GameObject target, string method, string argument)
    {
        // Only components on the target itself count, not those of its children. GetMethod looks
        // for a public method with exactly this name, case included, and the first component that
        // has one wins.
        var (component, info) = target.GetComponentsInChildren<MonoBehaviour>().Where(c => c.gameObject == target)
            .Select(c => (c, c.GetType().GetMethod(method))).FirstOrDefault(found => found.Item2 != null);
        if (info == null)
            throw new Exception(target.name + " has no method " + method);
        // A number is converted to the type of the method's first parameter, for example 99 for an
        // int parameter. Any other word is looked up as an active object and passed as a
        // GameObject.
        object[] arguments = argument == null ? new object[0]
            : new[] { float.TryParse(argument, out float number) ? Convert.ChangeType(number, info.GetParameters()[0].ParameterType) : Find(argument) };
        info.Invoke(component, arguments);
    }

    static void Show(GameObject o, string indent)
    {
        // Camera masks print as eight hex digits, so ~(1 << 9) shows as FFFFFDFF. Each level of
        // depth adds two spaces of indent.
        string line = $"{indent}{o.name} {(o.activeSelf ? "" : "(inactive) ")}at {o.transform.position} turned {o.transform.eulerAngles.y:0.##} layer {o.layer}";
        if (o.GetComponent<TMP_Text>() is TMP_Text text)
            line += $" text \"{text.text}\"";
        if (o.GetComponent<Renderer>() is Renderer renderer)
            line += " colour " + renderer.sharedMaterials[0].color;
        if (o.GetComponent<Camera>() is Camera camera)
            line += $" depth {camera.depth} mask {camera.cullingMask:X8}";
        Console.WriteLine(line);
        foreach (Transform child in o.transform)
            Show(child.gameObject, indent + "  ");
    }
}
