// The example's typed commands, one a line; README.md lists them.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
    public static void Run(string line)
    {
        // Splitting with RemoveEmptyEntries lets words be separated by several spaces, and a blank
        // or all-space line gives no words, so FirstOrDefault is null and the command returns
        // without running a frame.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w.FirstOrDefault())
        {
            case null:
                return;
            // "click" takes a method name and at most one argument; any other word count falls
            // through to the unknown-command message.
            case "click" when w.Length == 2 || w.Length == 3:
                Click(w[1], w.Length == 3 ? w[2] : null);
                break;
            // The when clause covers all three words, so each needs exactly two object names; both
            // names are looked up before Deliver, so two missing objects print two messages, and a
            // failed delivery returns without a frame.
            case "enter" or "exit" or "hit" when w.Length == 3:
                if (!Deliver(w[0], Find(w[1]), Find(w[2]))) return;
                break;
            // Enum.TryParse is case-sensitive here, so "key Escape" works and "key escape" is
            // reported as unknown.
            case "key" when w.Length == 2 && Enum.TryParse(w[1], out KeyCode key):
                Engine.PressKey(key);
                break;
            // Parsing with the invariant culture means "0.5" is read the same whatever the
            // machine's locale; the drag is consumed by the single frame run at the end of this
            // method.
            case "drag" when w.Length == 2 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var dx):
                Engine.Drag(dx);
                break;
            // Engine.Run runs its own frames, so this returns instead of adding the extra frame
            // below; for example, "wait 1" runs 1 / 0.02 = 50 frames.
            case "wait" when w.Length == 2 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds):
                Engine.Run(seconds);
                return;
            case "show" when w.Length == 1:
                Show();
                return;
            default:
                Console.WriteLine("unknown command: " + line);
                return;
        }
        // Every command that reaches here gets exactly one frame, including a click that found no
        // method, so Start, Update, due Invokes and a pending scene load all happen before the
        // next command.
        Engine.Frame();
    }

    static GameObject Find(string name)
    {
        // GameObject.Find only sees objects active in the hierarchy, so an object that exists but
        // sits under an inactive parent is reported as missing too.
        var go = GameObject.Find(name);
        if (go == null) Console.WriteLine("no active object named " + name);
        return go;
    }

    // TRIGGER's scripts get OnTriggerEnter or OnTriggerExit with OTHER's collider; OBJECT's get
    // OnCollisionEnter from OTHER.
    static bool Deliver(string kind, GameObject target, GameObject other)
    {
        // A missing object was already reported by Find, so nothing more is printed.
        if (target == null || other == null) return false;
        if (kind == "hit")
        {
            // A hit needs no collider on the other object; the Collision carries only the other
            // GameObject.
            target.SendMessage("OnCollisionEnter", new Collision { gameObject = other });
            return true;
        }
        var collider = other.GetComponent<Collider>();
        if (collider == null)
        {
            Console.WriteLine(other.name + " has no collider");
            return false;
        }
        // Only "enter" and "exit" reach this line, because Run passes no other kind besides "hit".
        target.SendMessage(kind == "enter" ? "OnTriggerEnter" : "OnTriggerExit", collider);
        return true;
    }

    // Calls the public method on the first active script that has it, as a UI button would.
    static void Click(string method, string arg)
    {
        foreach (var script in Engine.Scripts())
        {
            // GetMethods returns public methods only, and the first one with the right name and
            // parameter count wins, searching scripts in Engine.Scripts order.
            var m = script.GetType().GetMethods().FirstOrDefault(m => m.Name == method && m.GetParameters().Length == (arg == null ? 0 : 1));
            if (m == null) continue;
            object[] args;
            try
            {
                // The text is converted to the parameter's type, so "click SetLevel 3" passes the
                // int 3 to a one-int method; a conversion failure stops the search rather than
                // trying another script.
                args = arg == null ? new object[0] : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException)
            {
                Console.WriteLine("bad argument for " + method + ": " + arg);
                return;
            }
            Engine.Call(script, m, args);
            return;
        }
        Console.WriteLine("no active script has " + method);
    }

    static void Show()
    {
        Console.WriteLine("scene " + Application.loadedLevelName);
        var canvas = GameObject.Find("Canvas");
        if (canvas != null) Print(canvas.transform, "  ");
        foreach (var pref in Engine.Prefs.OrderBy(p => p.Key)) Console.WriteLine(pref.Key + " = " + pref.Value);
    }

    static void Print(Transform parent, string indent)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            var child = parent.GetChild(i).gameObject;
            // Skipping an inactive child also skips its whole subtree, so activeSelf is enough
            // here: each printed object's ancestors are already active.
            if (!child.activeSelf) continue;
            var button = child.GetComponent<Button>();
            Console.WriteLine(indent + child.name + (button != null && !button.interactable ? " (can't press)" : ""));
            Print(child.transform, indent + "  ");
        }
    }
}
