using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part that the engine plays: it loads the first scene, sends frames, touches, keys
/// and button clicks, and shows what is on screen. The tests drive the game through it too.
/// </summary>
public static class Host
{
    public const float FrameTime = 1f / 60f;

    public static void Start(string saveFolder)
    {
        Engine.Reset();
        Application.persistentDataPath = saveFolder;
        Scenes.Register();
        Engine.LoadScene("SplashScene");
        Engine.Frame(0f);
    }

    public static void Wait(float seconds)
    {
        for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Engine.Frame(FrameTime);
    }

    /// <summary>A button click: the public method on the active object of that name (on one of its
    /// scripts, or the object's own, such as SetActive), in the next frame.</summary>
    public static void Press(string objectName, string method, string arg = null)
    {
        GameObject go = GameObject.Find(objectName);
        MethodInfo m = null;
        object target = go?.GetComponents<Component>().Concat(new UnityEngine.Object[] { go }).FirstOrDefault(c => (m = c.GetType().GetMethod(method)) != null);
        if (target == null) { Console.Error.WriteLine("No active " + objectName + " with " + method); return; }
        ParameterInfo[] ps = m.GetParameters();
        object[] args = ps.Length == 0 ? null : new[] { Convert(arg, ps[0].ParameterType) };
        Engine.Send(() => m.Invoke(target, args));
        Engine.Frame(FrameTime);
    }

    static object Convert(string arg, Type type) =>
        type.IsEnum ? Enum.Parse(type, arg) : type == typeof(GameObject) ? GameObject.Find(arg) : System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);

    /// <summary>Each active object's text, the GUI labels, the last address opened and the last
    /// share, one a line.</summary>
    public static string Show()
    {
        var output = new StringWriter();
        foreach (GameObject go in Engine.Objects)
            if (go.activeInHierarchy && go.GetComponent<Text>() is Text t && t.enabled && t.text != "")
                output.WriteLine(go.name + ": " + t.text);
        foreach (string label in Engine.Labels) output.WriteLine("label: " + label);
        if (Application.lastOpenedURL != null) output.WriteLine("opened: " + Application.lastOpenedURL);
        if (FB.LastShare != null) output.WriteLine("shared: " + FB.LastShare);
        return output.ToString();
    }

    /// <summary>One command: wait S, tap, key NAME, press OBJECT METHOD [ARG], offline, online,
    /// show.</summary>
    public static void Run(string line, TextWriter output)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "wait": Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
            case "tap": Engine.Tap(); Engine.Frame(FrameTime); break;
            case "key": Engine.PressKey(Enum.Parse<KeyCode>(words[1])); Engine.Frame(FrameTime); break;
            case "press": Press(words[1], words[2], words.Length > 3 ? words[3] : null); break;
            case "offline": Application.internetReachability = NetworkReachability.NotReachable; break;
            case "online": Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; break;
            case "show": output.Write(Show()); break;
            default: output.WriteLine("Commands: wait S, tap, key NAME, press OBJECT METHOD [ARG], offline, online, show"); break;
        }
    }
}
