/*
 * Turns each typed line into what a player does to the running scene: pressing a named control,
 * touching, pressing a key, sending a message, waiting, or saving and loading through hooks the
 * scene sets. Execute tees the console into a buffer for one command, so Output holds only that
 * command's text. Run finds its targets by object name and calls Engine.Step afterwards. It skips
 * that step after wait, screen, quit, comment lines, unknown commands and a send to a missing
 * object.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The start's command loop: what a player does to a scene, one typed command a line.
/// </summary>
public static class Runner
{
    /// <summary>
    /// Hooks a scene assigns. While one is null, screen prints an empty line, and save or load does
    /// nothing but still steps the engine.
    /// </summary>
    public static Func<string> ScreenText;
    public static Action<string> SaveFile;
    public static Action<string> LoadFile;
    /// <summary>
    /// Text printed by the latest Execute call; it is replaced on each call, even when the command
    /// throws.
    /// </summary>
    public static string Output = "";

    /// <summary>
    /// Runs one command, prints what it prints (kept in Output too); false once the game quits.
    /// </summary>
    public static bool Execute(string line)
    {
        // The Tee lets the command's text reach the console while it is captured. The finally
        // restores the old writer even on an exception, so later output is not copied into this
        // buffer.
        var buffer = new StringWriter();
        var console = Console.Out;
        Console.SetOut(new Tee(console, buffer));

        try
        {
            // Runs of spaces count as one separator, so a blank line gives no words and a name is
            // rejoined with single spaces.
            Run(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries));
        }
        finally
        {
            Console.SetOut(console);
            Output = buffer.ToString();
        }

        return !Engine.Quitting;
    }

    private static void Run(string[] words)
    {
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return;
        }

        string Arg(int i) => words.Length > i ? words[i] : "";
        // Parses with a dot as the decimal separator whatever the machine's culture; a missing or
        // non-numeric word makes float.Parse throw.
        float Number(int i) => float.Parse(Arg(i), CultureInfo.InvariantCulture);
        // Takes the words between the command and the last `last` words: for "slide Music Volume
        // 0.5", Name(1) skips "slide", takes two words and gives "Music Volume".
        string Name(int last) => string.Join(" ", words.Skip(1).Take(words.Length - 1 - last)); // names may hold spaces

        switch (words[0])
        {
            case "click":
                // Checked first, so a name held by both a Dropdown and a Button opens the
                // dropdown.
                if (Object.FindObjectsOfType<Dropdown>().Any(x => x.name == Name(0)))
                {
                    Use<Dropdown>(Name(0), Open);
                }
                else
                {
                    Use<Button>(Name(0), x => x.onClick.Invoke());
                }

                break;
            case "toggle":
                Use<Toggle>(Name(0), x => x.isOn = !x.isOn);
                break;
            case "slide":
                Use<Slider>(Name(1), x => x.value = Number(words.Length - 1));
                break;
            case "select":
                Use<Dropdown>(Name(1), x =>
                {
                    // With no ScrollRect below it, the dropdown is taken as closed. It is opened,
                    // and Engine.Step runs once before the item is looked up by index.
                    if (x.GetComponentInChildren<ScrollRect>() == null)
                    {
                        Open(x);
                        Engine.Step();
                    }

                    Item(x, (int)Number(words.Length - 1), item =>
                    {
                        Pointer(item, EventTriggerType.PointerClick);
                        item.isOn = !item.isOn;
                    });
                });
                break;
            case "hover":
                Use<Dropdown>(Name(1), x => Item(x, (int)Number(words.Length - 1), item => Pointer(item, EventTriggerType.PointerEnter)));
                break;
            case "leave":
                Use<Dropdown>(Name(0), x => Pointer(x, EventTriggerType.PointerExit));
                break;
            case "touch":
                Engine.Touch(Number(1), Number(2));
                break;
            case "drag":
                Engine.Drag(Number(1), Number(2));
                break;
            case "release":
                Engine.Release();
                break;
            case "key":
                // Key names ignore case, so "key escape" gives KeyCode.Escape; a word that names
                // no KeyCode makes Enum.Parse throw.
                Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), Arg(1), true));
                break;
            case "send":
                // OrderBy is stable and false sorts before true. Among objects sharing a name, an
                // active one wins; otherwise the first in Engine.SceneObjects is taken.
                var target = Engine.SceneObjects.OrderBy(x => !x.activeInHierarchy).FirstOrDefault(x => x.name == Arg(1));

                if (target == null)
                {
                    Console.WriteLine($"No object named {Arg(1)}");
                    return;
                }

                // Every word after the method name is joined into one string argument; with no
                // such words, null is passed.
                target.SendMessage(Arg(2), words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
                break;
            case "wait":
                Engine.Run(Number(1));
                return;
            case "screen":
                Console.WriteLine(ScreenText?.Invoke() ?? "");
                return;
            case "save":
                SaveFile?.Invoke(Arg(1));
                break;
            case "load":
                LoadFile?.Invoke(Arg(1));
                break;
            case "quit":
                Engine.Quitting = true;
                return;
            default:
                Console.WriteLine($"Unknown command: {words[0]}");
                return;
        }

        Engine.Step();
    }

    private static void Use<T>(string name, Action<T> action) where T : Selectable
    {
        var control = Object.FindObjectsOfType<T>().FirstOrDefault(x => x.name == name);

        if (control == null)
        {
            Console.WriteLine($"No active {typeof(T).Name} named {name}");
        }
        else if (!control.IsActive() || !control.IsInteractable())
        {
            Console.WriteLine($"{typeof(T).Name} {name} is not interactable");
        }
        else
        {
            Engine.Guard(() => action(control));
        }
    }

    // A click on a dropdown: the pointer goes up on it, then it opens its list.
    private static void Open(Dropdown dropdown)
    {
        Pointer(dropdown, EventTriggerType.PointerUp);
        dropdown.Show();
    }

    // An item of the dropdown's open list; a header or other item that can't be picked is refused.
    private static void Item(Dropdown dropdown, int index, Action<Toggle> action)
    {
        // The index counts, from 0, every Toggle beneath the dropdown in the order
        // GetComponentsInChildren returns them.
        var items = dropdown.GetComponentsInChildren<Toggle>();

        if (index < 0 || index >= items.Length)
        {
            Console.WriteLine($"{dropdown.name} has no open list with an item {index}");
        }
        else if (!items[index].IsInteractable())
        {
            Console.WriteLine($"{items[index].name} is not interactable");
        }
        else
        {
            action(items[index]);
        }
    }

    // What the event system sends to the object's EventTrigger when the pointer does something over it.
    private static void Pointer(Component target, EventTriggerType id)
    {
        target.GetComponent<EventTrigger>()?.Execute(id, new PointerEventData(EventSystem.current));
    }

    /// <summary>
    /// Sets a field by name, private and serialized ones too, as Unity's deserializer does.
    /// </summary>
    public static void Set(object target, string field, object value)
    {
        // GetField on a derived type does not return private fields declared in its base classes.
        // So each type in the chain is searched with DeclaredOnly, most derived first, and a base
        // field hidden by a same-named one below it is never set.
        for (var type = target.GetType(); type != null; type = type.BaseType)
        {
            var info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);

            if (info != null)
            {
                info.SetValue(target, value);
                return;
            }
        }

        throw new MissingFieldException(target.GetType().Name, field);
    }

    /// <summary>
    /// Writes each character or string to both writers, console first, then buffer. The base
    /// TextWriter routes its other Write and WriteLine overloads down to these two.
    /// </summary>
    private class Tee : TextWriter
    {
        private readonly TextWriter _first;
        private readonly TextWriter _second;

        public Tee(TextWriter first, TextWriter second)
        {
            _first = first;
            _second = second;
        }

        public override Encoding Encoding => Encoding.UTF8;

        public override void Write(char value)
        {
            _first.Write(value);
            _second.Write(value);
        }

        public override void Write(string value)
        {
            _first.Write(value);
            _second.Write(value);
        }
    }
}
