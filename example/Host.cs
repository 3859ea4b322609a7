using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does Unity's part for the home scene. It builds the scene, runs frames and takes
/// typed commands, one a line, from standard input.
/// </summary>
public class Host
{
    public const float FrameLength = 0.05f;

    static void Main( string[] _args )
    {
        if (_args.Length == 0)
        {
            Console.WriteLine("usage: dotnet run --project example -- SAVE_FOLDER [--tutorial]");
            return;
        }
        Host host = new Host(_args[0], _args.Contains("--tutorial"));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                host.Execute(line);
            }
            catch (Exception exception)
            {
                Console.WriteLine("error: " + (exception.InnerException ?? exception).Message);
            }
        }
    }

    /// <summary>
    /// Builds the home scene with its save file in _saveFolder and runs the first frame.
    /// </summary>
    public Host( string _saveFolder, bool _tutorial )
    {
        Directory.CreateDirectory(_saveFolder);
        Application.persistentDataPath = _saveFolder;
        HomeScene.Build(_tutorial);
        Engine.RunFrame(FrameLength);
    }

    /// <summary>
    /// Runs one command, then a frame.
    /// </summary>
    public void Execute( string _line )
    {
        string[] words = _line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "tap":
                Input.BeginTouch(new Vector2(Number(words[1]), Number(words[2])));
                break;
            case "click":
                Click(words[1]);
                break;
            case "call":
                Call(words[1], words.Skip(2).ToArray());
                break;
            case "wait":
                for (float time = Number(words[1]); time > 0f; time -= FrameLength)
                {
                    Engine.RunFrame(FrameLength);
                }
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
        Engine.RunFrame(FrameLength);
    }

    private static float Number( string _word )
    {
        return float.Parse(_word, CultureInfo.InvariantCulture);
    }

    // A player's click: nothing happens when the button is hidden or not interactable.
    private static void Click( string _name )
    {
        GameObject gameObject = GameObject.Find(_name);
        Button button = gameObject == null ? null : gameObject.GetComponent<Button>();
        if (button == null) Console.WriteLine("no button shown named " + _name);
        else button.Click();
    }

    // Calls a public RewardManager method, as the shop, a purchase or another screen would.
    private static void Call( string _method, string[] _arguments )
    {
        MethodInfo method = typeof(RewardManager).GetMethod(_method);
        if (method == null)
        {
            Console.WriteLine("unknown method: " + _method);
            return;
        }
        object[] arguments = method.GetParameters().Select((_parameter, _index) => _index < _arguments.Length
            ? Convert.ChangeType(_arguments[_index], _parameter.ParameterType, CultureInfo.InvariantCulture)
            : _parameter.DefaultValue).ToArray();
        method.Invoke(RewardManager.singleton, arguments);
    }

    // Each active GameObject: its name and what it shows.
    private static void Show()
    {
        foreach (Transform transform in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            GameObject gameObject = transform.gameObject;
            string line = gameObject.name;
            Text text = gameObject.GetComponent<Text>();
            if (text != null) line += " text=\"" + text.text + "\"";
            Image image = gameObject.GetComponent<Image>();
            if (image != null) line += " sprite=" + (image.sprite == null ? "none" : image.sprite.name);
            Renderer renderer = gameObject.GetComponent<Renderer>();
            if (renderer != null) line += " material=" + renderer.material.name;
            Button button = gameObject.GetComponent<Button>();
            if (button != null) line += " interactable=" + button.interactable;
            Console.WriteLine(line);
        }
    }
}
