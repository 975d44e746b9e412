/*
 * Parses one typed line into a command word and its arguments, then either sets simulated input,
 * steps the game by fixed frames, or acts on scene objects by reflection or pointer events.
 * Objects are found by component type or by GameObject name. `Show` prints the visible interface,
 * the audio, the cursor and what lies ahead of the player as text. The one shared state is
 * `pointed`, which lets a later `point` or `unpoint` send the exit that matches an earlier enter.
 * Bad or missing arguments throw, and the exception goes back to the caller.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEditor;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The typed commands: keys and buttons, axes, the mouse, time, UI clicks and sliders, pointing at
/// timeline notches, and the screen as text.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Fixed step length in seconds for `Wait`, and for the first frame that `Program.Start` runs.
    /// At 0.02 s, one second of waiting is 50 steps.
    /// </summary>
    public const float frame = 0.02f;
    static readonly CultureInfo inv = CultureInfo.InvariantCulture;
    /// <summary>
    /// The object that last received pointer-enter, or null when the pointer is over nothing.
    /// </summary>
    static GameObject pointed;

    public static void Run(string line, TextWriter output)
    {
        // A comment starts with a '#' that begins a word, so NAME#N stays whole.
        line = Regex.Replace(line, @"(^|\s)#.*", "");
        // The regex above drops a '#' at the start or after whitespace, up to the end of the line,
        // so "point Notch#2 # note" becomes "point Notch#2". Splitting on the null separator
        // splits on any whitespace, and runs of spaces leave no empty words.
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        // The words after the command, joined by single spaces, so "press left  shift" gives the
        // key name "left shift".
        string rest = string.Join(" ", words.Skip(1));
        switch (words[0])
        {
            case "press":
                Input.SetKey(rest, true);
                break;
            case "release":
                Input.SetKey(rest, false);
                break;
            case "axis":
                // Every word between the command and the last one forms the axis name, and the
                // last word is the value: "axis Mouse X 1.5" sets "Mouse X" to 1.5.
                Input.SetAxis(string.Join(" ", words.Skip(1).Take(words.Length - 2)), Number(words[words.Length - 1]));
                break;
            case "mouse":
                Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
                break;
            case "wait":
                Wait(Number(words[1]));
                break;
            case "click":
                Click(words[1], words.Length > 2 ? words[2] : null);
                break;
            case "set":
                Set(words[1], words[2]);
                break;
            case "point":
                Point(words[1]);
                break;
            case "unpoint":
                Unpoint();
                break;
            case "show":
                Show(output);
                break;
            default:
                output.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    public static void Wait(float seconds)
    {
        // Rounds to whole frames: 1 s gives 50 steps and 0.1 s gives 5. Math.Round sends exact
        // halves to the even integer.
        int frames = (int)Math.Round(seconds / frame);
        // The loop stops as soon as play mode ends, for example when the game quits, and the
        // remaining frames are dropped.
        for (int i = 0; i < frames && EditorApplication.isPlaying; i++)
            Host.Step(frame);
    }

    static float Number(string text)
    {
        // The invariant culture makes "0.5" parse the same on every machine locale. Text that is
        // not a number throws FormatException.
        return float.Parse(text, inv);
    }

    // TARGET.METHOD: a component type of the scene, or a GameObject by name.
    static void Click(string target, string arg)
    {
        // The split is at the last dot, so the receiver part may itself hold dots, such as a
        // namespace-qualified type name.
        int dot = target.LastIndexOf('.');
        object receiver = Find(target.Substring(0, dot));
        // Only public methods are searched. The first one with a matching name and with zero
        // parameters (no argument) or one parameter (an argument) wins, so among overloads of
        // equal count the order of GetMethods decides.
        MethodInfo method = receiver.GetType().GetMethods()
            .First(m => m.Name == target.Substring(dot + 1) && m.GetParameters().Length == (arg == null ? 0 : 1));
        // The text argument is converted to the parameter's type with the invariant culture: "3"
        // becomes an int and "0.5" a float.
        object[] args = arg == null ? new object[0] : new[] { Convert.ChangeType(arg, method.GetParameters()[0].ParameterType, inv) };
        // Invoke wraps an exception from the method in TargetInvocationException, which is why
        // `Program` prints the InnerException message.
        method.Invoke(receiver, args);
    }

    // TARGET.FIELD VALUE: moves a slider, or sets a plain field.
    static void Set(string target, string value)
    {
        int dot = target.LastIndexOf('.');
        object receiver = Find(target.Substring(0, dot));
        // Non-public instance fields are included, so private serialized fields can be reached. An
        // unknown name gives null, and the next line then throws.
        FieldInfo field = receiver.GetType().GetField(target.Substring(dot + 1), BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        // A field that holds a Slider gets its `value` set, so the slider's onValueChanged
        // listeners run. Any other field is overwritten with the text converted to the field's
        // type.
        if (field.GetValue(receiver) is Slider slider)
            slider.value = Number(value);
        else
            field.SetValue(receiver, Convert.ChangeType(value, field.FieldType, inv));
    }

    static object Find(string name)
    {
        // The full name is looked up first in the assembly that holds `PlayerState`. Failing that,
        // a simple name is matched in the engine assembly, where the first type found wins.
        Type type = typeof(PlayerState).Assembly.GetType(name) ?? typeof(GameObject).Assembly.GetTypes().FirstOrDefault(t => t.Name == name);
        // For a component type, the first instance found is used, inactive ones included. Any
        // other name is matched against GameObject names, also including inactive objects, and
        // throws when nothing matches.
        if (type != null && typeof(Component).IsAssignableFrom(type))
            return UnityEngine.Object.FindObjectsOfType(type, true).First();
        return UnityEngine.Object.FindObjectsOfType<Transform>(true).First(t => t.gameObject.name == name).gameObject;
    }

    // NAME[#N]: the pointer enters the N-th active object of that name.
    static void Point(string target)
    {
        // Exit goes to the previous object before the new one gets enter. If the lookup below
        // throws, nothing is left pointed.
        Unpoint();
        string[] parts = target.Split('#');
        // "Notch#3" gives name "Notch" and N = 3. Without '#', N is 1.
        int n = parts.Length > 1 ? int.Parse(parts[1]) : 1;
        // "(Clone)" is stripped so instantiated prefabs match their prefab's name. Only active
        // objects are found, in the order FindObjectsOfType gives them, and fewer than N matches
        // throws.
        pointed = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.gameObject.name.Replace("(Clone)", "") == parts[0]).ElementAt(n - 1).gameObject;
        // Each enter handler on the object itself gets a new, empty event. Handlers on its parents
        // are not called.
        foreach (IPointerEnterHandler handler in pointed.GetComponents<IPointerEnterHandler>())
            handler.OnPointerEnter(new PointerEventData());
    }

    static void Unpoint()
    {
        if (pointed == null)
            return;
        foreach (IPointerExitHandler handler in pointed.GetComponents<IPointerExitHandler>())
            handler.OnPointerExit(new PointerEventData());
        pointed = null;
    }

    static void Show(TextWriter output)
    {
        // Only active texts are printed, one "name: text" line each.
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
            if (text.IsActive())
                output.WriteLine(text.gameObject.name + ": " + text.text);
        // Only partly filled images are listed, as a rounded percentage: 0.456 prints "46%".
        foreach (Image image in UnityEngine.Object.FindObjectsOfType<Image>())
            if (image.fillAmount < 1)
                output.WriteLine(image.gameObject.name + ": " + Math.Round(image.fillAmount * 100) + "%");
        // Every slider is listed with its value, whether or not it is active.
        foreach (Slider slider in UnityEngine.Object.FindObjectsOfType<Slider>())
            output.WriteLine(slider.gameObject.name + ": " + slider.value.ToString(inv));
        foreach (AudioSource source in UnityEngine.Object.FindObjectsOfType<AudioSource>())
            if (source.isPlaying)
                output.WriteLine("playing: " + source.clip.name);
        output.WriteLine("cursor: " + Cursor.lockState + (Cursor.visible ? ", visible" : ", hidden"));
        PlayerLook look = UnityEngine.Object.FindObjectOfType<PlayerLook>();
        if (look == null)
            return;
        // The player root is the parent of the object that holds PlayerLook.
        Transform player = look.transform.parent;
        output.WriteLine("player: " + Vec(player.position));
        // Named objects within 10 m and 45 degrees of the view, nearest first.
        Transform eye = look.transform;
        HashSet<GameObject> seen = new HashSet<GameObject>();
        // Sorting colliders by their distance from the eye puts the nearest first in the output.
        foreach (Collider collider in UnityEngine.Object.FindObjectsOfType<Collider>()
            .OrderBy(c => Vector3.Distance(eye.position, c.transform.position)))
        {
            GameObject go = collider.gameObject;
            Vector3 to = go.transform.position - eye.position;
            // Skips the player's own colliders, any object already printed through another of its
            // colliders, and objects beyond 10 m or more than 45° off the view direction. The
            // player check comes first, so the player's objects are never added to `seen`.
            if (Within(go.transform, player) || !seen.Add(go) || to.magnitude > 10 || Vector3.Angle(eye.forward, to) > 45)
                continue;
            output.WriteLine("ahead: " + go.name + " " + to.magnitude.ToString("F1", inv) + " m");
        }
    }

    /// <summary>
    /// Walks up from `t` itself through its parents. This is true when `root` is `t` or one of its
    /// ancestors.
    /// </summary>
    static bool Within(Transform t, Transform root)
    {
        for (; t != null; t = t.parent)
            if (t == root)
                return true;
        return false;
    }

    static string Vec(Vector3 v)
    {
        // Each coordinate gets two decimals in invariant form: (1.234, 0, -3) prints "(1.23, 0.00,
        // -3.00)".
        return "(" + v.x.ToString("F2", inv) + ", " + v.y.ToString("F2", inv) + ", " + v.z.ToString("F2", inv) + ")";
    }
}
