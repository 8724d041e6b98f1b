/*
 * Turns one text line into an action on the running game: the first word picks the command and the
 * rest are its arguments. Simulated input and handler calls advance the host by one 0.02 step, so
 * their effect is visible when the command returns. Objects are found among active ones first and
 * then in Scenes.Named. Missing arguments, bad numbers and unknown names come back as an "error: "
 * string.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// The typed commands: what the engine's host and a player's hands would do.
/// </summary>
public static class Commands
{
    static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

    // Runs one command; returns what it shows, if anything.
    public static string Run(string line)
    {
        // A null separator splits on any whitespace, and RemoveEmptyEntries drops runs of it, so
        // "step   1" gives two words; blank lines and lines starting with # yield null.
        var a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0 || a[0].StartsWith("#")) return null;
        try
        {
            switch (a[0])
            {
                case "step": Host.Run(Number(a[1])); return null;
                case "load": Application.LoadLevel(a[1]); Host.Run(0.02f); return null;
                case "press": return Press(a);
                case "axis": CrossPlatformInputManager.SetAxis(a[1], Number(a[2])); return null;
                case "key": Host.Key(a[1]); return null;
                case "mouse": Host.Mouse(Number(a[1]), Number(a[2]), a[3] == "down"); Host.Run(0.02f); return null;
                case "touch":
                    // Coordinates are taken in pairs and an odd one left over is dropped, so
                    // "touch 1 2 3" makes the single point (1, 2).
                    Host.Touch(Enumerable.Range(0, (a.Length - 1) / 2).Select(i => new Vector2(Number(a[1 + 2 * i]), Number(a[2 + 2 * i]))).ToArray());
                    Host.Run(0.02f);
                    return null;
                case "put": Find(a[1]).transform.position = new Vector3(Number(a[2]), Number(a[3]), Number(a[4])); return null;
                case "show":
                    var (target, member) = Member(a[1], a[2]);
                    var m = target.GetType().GetMember(member, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).FirstOrDefault();
                    // Only fields and properties can be shown; if the first public member of that
                    // name is neither, this reports "no member".
                    var value = m is FieldInfo f ? f.GetValue(target) : m is PropertyInfo p ? p.GetValue(target) : throw new ArgumentException("no member " + a[2]);
                    return a[1] + " " + a[2] + " = " + Format(value);
                default: return "unknown command " + a[0];
            }
        }
        catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
        {
            return "error: " + e.Message;
        }
    }

    // Calls a public handler the way a UI button's OnClick does (at most one argument), then runs a frame.
    static string Press(string[] a)
    {
        var (target, method) = Member(a[1], a[2]);
        // A fourth word selects a one-parameter method; without it only a parameterless one
        // matches, and the first match by name wins.
        var m = target.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (a.Length > 3 ? 1 : 0))
            ?? throw new ArgumentException("no handler " + a[2]);
        var args = a.Length > 3 ? new[] { Convert.ChangeType(a[3], m.GetParameters()[0].ParameterType, Invariant) } : null;
        // An exception thrown inside the handler is logged rather than returned, and the frame
        // still runs afterwards.
        try { m.Invoke(target, args); }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        Host.Run(0.02f);
        return null;
    }

    static float Number(string s) => float.Parse(s, Invariant);

    // An active object of that name, or else one the scene built.
    static GameObject Find(string name) =>
        GameObject.Find(name) ?? (Scenes.Named.TryGetValue(name, out var g) && g ? g : throw new ArgumentException("no object " + name));

    /// <summary>
    /// Resolves "Component.member", where "GameObject" means the object itself and any other name
    /// means the first component whose type name matches exactly.
    /// </summary>
    static (object, string) Member(string objectName, string path)
    {
        var go = Find(objectName);
        var parts = path.Split('.');
        if (parts.Length != 2) throw new ArgumentException("write Component.member");
        object target = parts[0] == "GameObject" ? go : go.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == parts[0]);
        return (target ?? throw new ArgumentException("no component " + parts[0]), parts[1]);
    }

    /// <summary>
    /// Floats keep at most two decimals, so 1.234 shows as 1.23 and 2 shows as 2; arrays are
    /// formatted element by element and joined with commas.
    /// </summary>
    static string Format(object v) =>
        v is float f ? f.ToString("0.##", Invariant) : v is Array arr ? string.Join(", ", arr.Cast<object>().Select(Format)) : v?.ToString() ?? "null";
}
