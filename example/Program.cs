/*
 * Runs a text console over the game. Main builds the scene, steps one frame, then reads commands
 * line by line until input ends or a line is quit. It steps one more frame after every command,
 * whether the command failed or not. Run dispatches on the first word. Find, Call and Set reach
 * objects and their members by reflection, Parse turns words into typed values, and Format prints
 * results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

// The host's part: builds the scene, runs its frames (60 to a second of game time) and takes typed commands.
public static class Program
{
    const float Frame = 1f / 60f;

    public static void Main(string[] args)
    {
        if (args.Length > 0) Engine.SetPersistentDataPath(args[0]);
        Scene.Build();
        Engine.Step(Frame);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            try
            {
                // Whitespace splits the words, but a double-quoted run stays one word without its
                // quotes, so x "a b" y gives three words: x, a b and y.
                Run(Regex.Matches(line, "\"([^\"]*)\"|\\S+").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray());
            }
            catch (Exception e)
            {
                // A method called by reflection throws wrapped in TargetInvocationException, so
                // the inner exception is printed to show the method's own message.
                Exception inner = e is TargetInvocationException ? e.InnerException : e;
                Console.WriteLine(inner.GetType().Name + ": " + inner.Message);
            }
            Engine.Step(Frame);
        }
    }

    static void Run(string[] words)
    {
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "call" when words.Length >= 3: Call(Find(words[1]), words[2], words.Skip(3).ToArray()); break;
            case "set" when words.Length >= 3: Set(Find(words[1]), words[2], words.Skip(3).ToArray()); break;
            case "show" when words.Length == 2: Show(Find(words[1])); break;
            case "key" when words.Length == 3 && (words[2] == "down" || words[2] == "up"):
                Engine.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true), words[2] == "down");
                break;
            case "wait" when words.Length == 2:
                // Steps one frame fewer than seconds times 60, rounded, because Main steps once
                // more after each command: wait 1 gives 59 frames here plus that one, 60 in all.
                for (int i = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Frame); i > 1; i--) Engine.Step(Frame);
                break;
            case "pause" when words.Length == 2 && (words[1] == "on" || words[1] == "off"): Engine.Pause(words[1] == "on"); break;
            default:
                throw new ArgumentException("commands: call OBJECT METHOD [ARGS...], set OBJECT FIELD [VALUES...], show OBJECT, key KEY down|up, wait SECONDS, pause on|off, quit");
        }
    }

    static GameObject Find(string name)
    {
        // Inactive objects are searched too; the stable OrderBy puts objects active in the
        // hierarchy first, so of two objects sharing a name the active one wins.
        GameObject found = Resources.FindObjectsOfTypeAll<GameObject>().OrderBy(g => !g.activeInHierarchy).FirstOrDefault(g => g.name == name);
        if (found == null) throw new ArgumentException("no object named " + name);
        return found;
    }

    static object[] Targets(GameObject g)
    {
        return new object[] { g }.Concat(g.GetComponents<Component>()).ToArray();
    }

    static void Call(GameObject g, string method, string[] args)
    {
        foreach (object target in Targets(g))
        {
            foreach (MethodInfo m in target.GetType().GetMethods().Where(m => m.Name == method))
            {
                ParameterInfo[] parameters = m.GetParameters();
                // Skips an overload that has fewer parameters than given words or would leave a
                // required parameter unfilled; trailing optional parameters take their defaults.
                if (parameters.Length < args.Length || parameters.Skip(args.Length).Any(p => !p.IsOptional)) continue;
                object[] values;
                // A word that won't parse to its parameter's type rejects only this overload; the
                // search goes on with the next overload or target.
                try { values = parameters.Select((p, i) => i < args.Length ? Parse(args[i], p.ParameterType) : p.DefaultValue).ToArray(); }
                catch (Exception) { continue; }
                object result = m.Invoke(target, values);
                if (m.ReturnType != typeof(void)) Console.WriteLine(Format(result));
                return;
            }
        }
        throw new ArgumentException("no method " + method + " with " + args.Length + " argument(s) on " + g.name);
    }

    static void Set(GameObject g, string member, string[] values)
    {
        foreach (object target in Targets(g))
        {
            // A public field wins over a property of the same name, and a read-only property sends
            // the search on to the next target.
            FieldInfo f = target.GetType().GetField(member);
            PropertyInfo p = target.GetType().GetProperty(member);
            if (f != null) f.SetValue(target, Value(values, f.FieldType));
            else if (p != null && p.CanWrite) p.SetValue(target, Value(values, p.PropertyType));
            else continue;
            return;
        }
        throw new ArgumentException("no field " + member + " on " + g.name);
    }

    static object Value(string[] values, Type type)
    {
        // A List<T> gets one element per word, as in set BallColorUpgrade ballColors 1,0,0 0,0,1;
        // any other type parses all words joined by single spaces.
        if (!type.IsGenericType || type.GetGenericTypeDefinition() != typeof(List<>)) return Parse(string.Join(" ", values), type);
        IList list = (IList)Activator.CreateInstance(type);
        foreach (string value in values) list.Add(Parse(value, type.GetGenericArguments()[0]));
        return list;
    }

    static void Show(GameObject g)
    {
        Console.WriteLine(g.name + (g.activeSelf ? " (active)" : " (inactive)") + " position " + g.transform.position);
        foreach (Component c in g.GetComponents<Component>())
        {
            // Keeps members declared on strict subclasses of Component except MonoBehaviour, which
            // drops those of Component and MonoBehaviour themselves; Transform's properties and
            // indexed properties are skipped.
            var members = c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => f.DeclaringType.IsSubclassOf(typeof(Component)) && f.DeclaringType != typeof(MonoBehaviour))
                .Select(f => f.Name + " = " + Format(f.GetValue(c)))
                .Concat(c.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(p => !(c is Transform) && p.DeclaringType.IsSubclassOf(typeof(Component)) && p.DeclaringType != typeof(MonoBehaviour) && p.GetIndexParameters().Length == 0)
                .Select(p => p.Name + " = " + Read(p, c)));
            Console.WriteLine("  " + c.GetType().Name + ": " + string.Join(", ", members));
        }
    }

    static string Read(PropertyInfo p, Component c)
    {
        try { return Format(p.GetValue(c)); }
        catch (TargetInvocationException e) { return e.InnerException.GetType().Name; }
    }

    static string Format(object value)
    {
        // The checks run in order: a Material shows its color and texture, and other Unity objects
        // show their name, or null once destroyed. Strings are checked before IEnumerable because
        // a string is itself enumerable.
        if (value is Material m) return m.name + " (color " + m.color + ", texture " + Format(m.mainTexture) + ")";
        if (value is UnityEngine.Object o) return o == null ? "null" : o.name;
        if (value is string s) return "\"" + s.Replace("\n", "\\n") + "\"";
        if (value is IEnumerable list) return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
        return value == null ? "null" : Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    static object Parse(string text, Type type)
    {
        // The word null gives null for any reference type but string, so a string can still be set
        // to the text null.
        if (text == "null" && !type.IsValueType && type != typeof(string)) return null;
        // Vector3 and Color read comma-separated numbers within one word, such as 0,5,-10; a Color
        // given three numbers gets alpha 1.
        float[] n = type == typeof(Vector3) || type == typeof(Color) ? text.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray() : null;
        if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n[2]);
        if (type == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1);
        if (type == typeof(GameObject)) return Find(text);
        // Takes the first component on the named object whose type fits the parameter; First
        // throws when none does.
        if (typeof(Component).IsAssignableFrom(type)) return Find(text).GetComponents<Component>().First(type.IsInstanceOfType);
        if (type.IsEnum) return Enum.Parse(type, text, true);
        return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }
}
