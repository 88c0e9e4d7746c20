/*
 * Runs the app without a screen. Start resets the engine and points its persistent and data
 * folders at the given folder. It then registers the code-built scenes, loads Main and runs the
 * engine for 0.2 seconds. Run parses one typed command and hands it to the reflection helpers or
 * to an engine call. It prints any error and then advances one frame. Pick turns a text target
 * into an object, and both clicking and typing use it. Show walks the live hierarchy and prints
 * what text is on screen, plus the clipboard.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Mopsicus.Plugins;
using RTLTMPro;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part of a phone: the data folders, the scenes, and typed lines as taps.
/// </summary>
public static class Host
{
    public static void Start(string folder)
    {
        Engine.Reset();
        string data = Path.GetFullPath(folder);
        Engine.Setup(Path.Combine(data, "persistent"), data);
        Directory.CreateDirectory(Path.Combine(data, "snapShots"));
        // The builders must be registered before LoadScene asks for "Main" by name.
        Scenes.Register();
        SceneManager.LoadScene("Main");
        Engine.Run(0.2f);
    }

    /// <summary>
    /// click Target.Method [arg], type Target.field text, key KeyCode, scroll y, wait seconds, show.
    /// A Target is a GameObject's name or, when none has it, a script's type; Name#2 is the second one.
    /// </summary>
    public static void Run(string line)
    {
        // Split(' ', 2) cuts only at the first space, so "type A.b hello world" gives "type" and
        // the rest "A.b hello world", spaces kept.
        string[] words = line.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : "";
        try
        {
            switch (words[0])
            {
                case "click":
                    Click(rest);
                    break;
                case "type":
                    // The typed text may hold spaces; with no text after the target, an empty
                    // string is typed.
                    string[] target = rest.Split(' ', 2);
                    Input(target[0], target.Length > 1 ? target[1] : "");
                    break;
                case "key":
                    // Enum.Parse is case-sensitive and throws on an unknown key name; the catch
                    // below reports it.
                    Engine.Press(Enum.Parse<KeyCode>(rest));
                    break;
                case "scroll":
                    // Only the vertical position is set and x is forced to 0; invariant culture
                    // makes "0.5" parse the same on any locale.
                    UnityEngine.Object.FindObjectOfType<ScrollRect>().normalizedPosition = new Vector2(0, float.Parse(rest, CultureInfo.InvariantCulture));
                    break;
                case "wait":
                    Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture));
                    // Returns so that the trailing single Engine.Frame is skipped after a timed
                    // run.
                    return;
                case "show":
                    Console.Write(Show());
                    break;
                default:
                    Console.WriteLine("Unknown command: " + line);
                    return;
            }
        }
        catch (Exception e)
        {
            // MethodInfo.Invoke wraps whatever the called script throws in
            // TargetInvocationException; unwrapping prints the script's own error.
            e = e is TargetInvocationException ? e.InnerException : e;
            Console.Error.WriteLine(e.GetType().Name + ": " + e.Message);
        }
        // Every command that gets here, failed or not, advances exactly one frame.
        Engine.Frame();
    }

    static void Click(string text)
    {
        string[] words = text.Split(' ', 2);
        // With no dot, IndexOf gives -1, Substring(0, -1) throws, and Run prints the error.
        int dot = words[0].IndexOf('.');
        string method = words[0].Substring(dot + 1);
        // Only methods with no parameter, or with exactly one when an argument is given, can
        // match.
        int args = words.Length > 1 ? 1 : 0;
        (object owner, MethodInfo m) = Pick(words[0].Substring(0, dot), o => (o, o.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args)), p => p.Item2 != null);
        // The one argument is converted by Arg to the chosen method's parameter type.
        m.Invoke(owner, args == 0 ? null : new[] { Arg(words[1], m.GetParameters()[0].ParameterType) });
    }

    static void Input(string target, string text)
    {
        int dot = target.IndexOf('.');
        // GetField with no flags finds only public fields; a null value does not fit, so Pick
        // moves on to the next candidate.
        object input = Pick(target.Substring(0, dot), o => o.GetType().GetField(target.Substring(dot + 1))?.GetValue(o), v => v != null);
        // A field of any other type is left alone without a message.
        switch (input)
        {
            case MobileInputField mobile:
                mobile.Text = text;
                break;
            case TMP_InputField tmp:
                tmp.text = text;
                break;
            case InputField field:
                field.text = text;
                break;
        }
    }

    // Among the active GameObjects of that name with their components, else the components of that
    // type, the first (or the Nth, for Name#N) whose selected member fits.
    static T Pick<T>(string target, Func<object, T> select, Func<T, bool> fits)
    {
        // "Row#3" splits into "Row" and "3", and the final Skip then passes over the first two
        // fitting candidates.
        string[] parts = target.Split('#');
        // Objects inactive in the hierarchy, including everything under a hidden canvas or
        // template holder, are never candidates.
        GameObject[] live = Engine.Live.Where(o => o.activeInHierarchy).ToArray();
        // The GameObject itself comes first, then its components, so a member on the GameObject
        // wins over one on a component.
        IEnumerable<object> owners = live.Where(go => go.name == parts[0]).SelectMany(go => go.GetComponents<Component>().Prepend<object>(go));
        if (!owners.Any())
        {
            // Matching by script type name is tried only when no active object has that name at
            // all.
            owners = live.SelectMany(go => go.GetComponents<Component>().Where(c => c.GetType().Name == parts[0]));
        }
        // First throws when nothing fits or N is too large, and Run prints that error.
        return owners.Select(select).Where(fits).Skip(parts.Length > 1 ? int.Parse(parts[1]) - 1 : 0).First();
    }

    static object Arg(string text, Type type)
    {
        if (typeof(Component).IsAssignableFrom(type))
        {
            // A component argument is found by GameObject name among all live objects, active or
            // not, taking the first component of the parameter's type.
            return Engine.Live.Where(go => go.name == text).SelectMany(go => go.GetComponents<Component>()).First(type.IsInstanceOfType);
        }
        // Any other type goes through Convert.ChangeType, so "1.5" becomes a float and bad text
        // throws a FormatException.
        return type == typeof(string) ? text : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Each active object that shows text, indented under its parents; then the clipboard.
    /// </summary>
    public static string Show()
    {
        var text = new StringBuilder();
        // Starts from root objects that are themselves active; each child is checked with
        // activeSelf in Print.
        foreach (GameObject go in Engine.Live.Where(o => o.transform.parent is null && o.activeSelf))
        {
            Print(go, 0, text);
        }
        return text.Append("clipboard: " + Engine.Clipboard).AppendLine().ToString();
    }

    static void Print(GameObject go, int depth, StringBuilder text)
    {
        var inner = new StringBuilder();
        // Children go into a separate buffer first, so the parent's line is written before them
        // and only when it or something below shows text.
        for (int i = 0; i < go.transform.childCount; i++)
        {
            GameObject child = go.transform.GetChild(i).gameObject;
            if (child.activeSelf)
            {
                Print(child, depth + 1, inner);
            }
        }
        // TMP_InputField is tried before InputField.
        string input = go.GetComponent<TMP_InputField>()?.text ?? go.GetComponent<InputField>()?.text;
        // RTLTextMeshPro text wins; otherwise input text is shown in brackets, so a field holding
        // abc prints "input_Name: [abc]".
        string shown = go.GetComponent<RTLTextMeshPro>()?.text ?? (input == null ? null : "[" + input + "]");
        if (shown != null || inner.Length > 0)
        {
            // Indents two spaces per level: depth 2 gives four spaces before the name.
            text.Append(new string(' ', depth * 2)).Append(go.name).AppendLine(shown == null ? "" : ": " + shown).Append(inner);
        }
    }
}
