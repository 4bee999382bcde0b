// The host program: plays Unity's part for Cooking Blitz. It loads the first scene, steps frames and takes
// typed commands, one a line: frames N, call OBJECT METHOD [ARG], drop SOURCE TARGET, drag OBJECT DX DY, back, show, quit.
using System;
using System.Globalization;
using Mercury.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public const float FrameTime = 1f / 30f;

    public static int Main(string[] args)
    {
        Scenes.Register();
        Application.LoadLevel(args.Length > 0 ? args[0] : "Boot");
        Frames(2);
        string line;
        while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            if (words[0] == "quit") break;
            Console.WriteLine("> " + line.Trim());
            try { Run(words); }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException) { Console.WriteLine("bad command: " + e.Message); }
        }
        return 0;
    }

    public static void Run(string[] words)
    {
        switch (words[0])
        {
            case "frames": Frames(int.Parse(words[1])); break;
            case "call": Call(words[1], words[2], words.Length > 3 ? words[3] : null); break;
            case "drop": Drop(words[1], words[2]); break;
            case "drag": Drag(words[1], new Vector2(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture))); break;
            case "back": EngineLoop.PressKey(KeyCode.Escape); Frames(1); break;
            case "show": Console.Write(Show()); break;
            default: Console.WriteLine("unknown command: " + words[0]); break;
        }
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) EngineLoop.Step(FrameTime);
    }

    static GameObject Find(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null) Console.WriteLine("no active object " + name);
        return go;
    }

    // What a button wired in the inspector does.
    public static void Call(string objectName, string method, string arg)
    {
        GameObject go = Find(objectName);
        if (go == null) return;
        go.SendMessage(method, arg);
        Frames(1);
    }

    // What the EventSystem does when the player drags source onto target.
    public static void Drop(string sourceName, string targetName)
    {
        GameObject source = Find(sourceName), target = Find(targetName);
        if (source == null || target == null) return;
        PointerEventData data = new PointerEventData(EventSystem.current) { pointerDrag = source };
        foreach (IBeginDragHandler h in source.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(data);
        foreach (IDragHandler h in source.GetComponents<IDragHandler>()) h.OnDrag(data);
        foreach (IDropHandler h in target.GetComponents<IDropHandler>()) h.OnDrop(data);
        foreach (IEndDragHandler h in source.GetComponents<IEndDragHandler>()) h.OnEndDrag(data);
        Frames(1);
    }

    // What the EventSystem does when the player drags the object by delta and lets it go.
    public static void Drag(string objectName, Vector2 delta)
    {
        GameObject go = Find(objectName);
        if (go == null) return;
        PointerEventData data = new PointerEventData(EventSystem.current) { pointerDrag = go, delta = delta };
        foreach (IBeginDragHandler h in go.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(data);
        foreach (IDragHandler h in go.GetComponents<IDragHandler>()) h.OnDrag(data);
        foreach (IEndDragHandler h in go.GetComponents<IEndDragHandler>()) h.OnEndDrag(data);
        Frames(1);
    }

    // What the screen shows: the active texts, the purse, and at the stall the customers' orders and the plate.
    public static string Show()
    {
        string s = string.Format("money {0} gold {1} stamina {2}\n", SaveGame.money, SaveGame.gold, SaveGame.stamina);
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
            if (text.text.Length > 0 && Visible(text.transform)) s += "  " + Path(text.transform) + ": " + text.text + "\n";
        foreach (ScrollRect scroll in UnityEngine.Object.FindObjectsOfType<ScrollRect>())
            if (Visible(scroll.transform)) s += string.Format(CultureInfo.InvariantCulture, "  {0}: scrolled to {1:0%}\n", Path(scroll.transform), 1 - scroll.verticalNormalizedPosition);
        if (Application.loadedLevelName == "Gameplay")
            s += string.Format(CultureInfo.InvariantCulture, "stage {0}: money {1}, time left {2:0.0}s, plate [{3}]\n",
                UIContext.Get("stage_name"), UIContext.Get("money"), UIContext.Get("game_timer"), Describe(UIContext.Get("displayed_receipt") as IOrder));
        foreach (CustomerBehavior customer in CustomerBehavior.customerList)
            s += string.Format(CultureInfo.InvariantCulture, "  customer {0}: {1} (patience used {2:0%})\n",
                customer.name, customer.Order == null ? "thinking" : "wants [" + Describe(customer.Order) + "]", customer.Progress);
        return s;
    }

    static string Describe(IOrder order)
    {
        if (order == null) return "";
        string s = "";
        foreach (IIngredientSlot slot in order.IngredientSlots)
            foreach (IIngredient ingredient in slot.Content) s += (s.Length > 0 ? " " : "") + ingredient.Id;
        return s;
    }

    // UI is drawn under a canvas; a canvas group at alpha 0 hides what it holds.
    static bool Visible(Transform t)
    {
        CanvasGroup group = t.GetComponent<CanvasGroup>();
        if (group != null && group.alpha == 0) return false;
        return t.parent == null ? t.GetComponent<Canvas>() != null : Visible(t.parent);
    }

    static string Path(Transform t)
    {
        return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }
}
