// The start: opens a scene (Splash when none is named) and plays the engine's part, turning each typed
// line into a tap, a slider move, a key press or a trigger event, then running one frame.
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The invariant culture makes float.Parse in the wait and set commands read "0.5" with a dot as
// the decimal mark, whatever the machine's locale.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
bool quit = false;
// The loop checks quit before it reads each line. A quit raised during a command also skips that
// command's frame.
Application.quitting += () => quit = true;
SceneManager.sceneLoaded += scene => Console.WriteLine("scene: " + scene.name);
Scenes.Open(args.Length > 0 ? args[0] : "Splash");
// One frame right after loading lets the first scene's scripts run Start before the first command
// is read.
EngineLoop.Run(0);
string line;
while (!quit && (line = Console.ReadLine()) != null)
{
    try
    {
        // Empty entries are dropped, so a blank line gives no words. It hits case null, does
        // nothing, and still runs one frame.
        Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        if (!quit) EngineLoop.Run(0);
    }
    catch (Exception e)
    {
        // Any failure is reported and the loop goes on, with whatever the command already changed
        // left in place. This covers a missing word (index out of range), a bad number, an unknown
        // name or an exception from a script.
        Console.WriteLine("Can't follow '" + line + "': " + e.Message);
    }
}

void Command(string[] words)
{
    switch (words.FirstOrDefault())
    {
        case null: break;
        // Example: "wait 0.5" runs round(0.5 × 60) = 30 frames, and the main loop then adds one
        // more.
        case "wait": EngineLoop.Run(float.Parse(words[1])); break;
        case "tap":
            var (script, member) = Member(words[1]);
            // A name with no dot gives a null member, and GetMethod then throws. An overloaded
            // public name throws AmbiguousMatchException.
            var method = script.GetType().GetMethod(member) ?? throw new ArgumentException("no method " + words[1]);
            // A method that takes a parameter is handed the active object named by the third word.
            // A method with none ignores it.
            object[] argument = method.GetParameters().Length == 0 ? null : new object[] { Find(words[2]) };
            // DoNotWrapExceptions lets the catch print the script's own exception message instead
            // of a TargetInvocationException wrapper.
            method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, argument, null);
            break;
        case "set":
            (script, member) = Member(words[1]);
            // Only a public field is read. A null value and a non-slider value both end in the
            // same "is no slider" error.
            var slider = script.GetType().GetField(member)?.GetValue(script) as Slider ?? throw new ArgumentException(words[1] + " is no slider");
            slider.value = float.Parse(words[2]);
            break;
        // The key stays held only until the end of the frame that the main loop runs right after
        // this command.
        case "key": Input.Hold(Enum.Parse<KeyCode>(words[1])); break;
        case "enter": case "stay": case "exit":
            // Example: "enter Stop1 Bus0" sends OnTriggerEnter to Stop1's scripts with Bus0's
            // Collider. The collider is null if Bus0 has none.
            Find(words[1]).SendMessage("OnTrigger" + char.ToUpper(words[0][0]) + words[0][1..], Find(words[2]).GetComponent<Collider>());
            break;
        case "look": Look(words.Length > 1 ? Find(words[1]) : null); break;
        default: throw new ArgumentException("unknown command " + words[0]);
    }
}

(Component, string) Member(string typeAndMember)
{
    var names = typeAndMember.Split('.');
    // The type is looked up by its full name in the assembly that holds MenuScript.
    var type = typeof(MenuScript).Assembly.GetType(names[0]) ?? throw new ArgumentException("no type " + names[0]);
    // Only a component on an object that is active in the hierarchy counts, and the first one
    // created wins.
    var script = UnityEngine.Object.FindObjectOfType(type) as Component ?? throw new ArgumentException("no live " + names[0]);
    // With no dot in the name, the member comes back null.
    return (script, names.ElementAtOrDefault(1));
}

GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);

void Look(GameObject target)
{
    if (target == null)
    {
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        Console.WriteLine("prefs: " + string.Join(", ", PlayerPrefs.saved.Select(p => p.Key + "=" + p.Value)));
        // Every object has a Transform, so this lists every active object in creation order.
        Console.WriteLine("active: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Select(t => ((Component)t).gameObject.name)));
        return;
    }
    var flags = BindingFlags.Public | BindingFlags.Instance;
    foreach (var c in target.GetComponents<Component>())
    {
        var values = c.GetType().GetFields(flags).Select(f => (f.Name, f.DeclaringType, Value: f.GetValue(c)))
            .Concat(c.GetType().GetProperties(flags).Select(p => (p.Name, p.DeclaringType, Value: p.GetValue(c))))
            .Where(m => m.DeclaringType != typeof(UnityEngine.Object) && m.DeclaringType != typeof(Component) && (m.Value is string || m.Value is ValueType));
        Console.WriteLine(c.GetType().Name + ": " + string.Join(", ", values.Select(m => m.Name + "=" + m.Value)));
    }
}
