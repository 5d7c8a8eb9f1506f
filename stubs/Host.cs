// Stand-in for the Unity player: a terminal host that runs the frames of the scene the game's
// start has built, passes on the player's commands as input, and prints what is on screen.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace UnityEngine
{
    public static class Host
    {
        public const string Commands =
            "click NAME | type NAME TEXT | key KEY [SECONDS] | mouse X Y | scroll N | wait SECONDS | look | help";

        // Whether the object and all that hold it are active, so that it is on screen.
        public static bool IsShown(GameObject o)
        {
            for (Transform t = o.transform; t != null; t = t.parent)
            {
                if (!t.gameObject.active)
                    return false;
            }
            return true;
        }

        static bool IsClickable(GameObject o)
        {
            if (o.GetComponent<BoxCollider>() != null)
                return true;
            foreach (Component c in o.Components)
            {
                if (c is MonoBehaviour && Messages.Find(c.GetType(), "OnClick").Length > 0)
                    return true;
            }
            return false;
        }

        static GameObject FindShown(string name, Func<GameObject, bool> test)
        {
            foreach (GameObject o in Engine.Objects)
            {
                if (o.name == name && IsShown(o) && test(o))
                    return o;
            }
            return null;
        }

        // A mouse press for one frame, then OnClick to the object, as NGUI's event camera does. A
        // world object with a collider is pressed at its point on screen, where the pointer stays;
        // a widget is pressed off the board, in the screen's corner, and the pointer goes back.
        public static bool Click(string name)
        {
            GameObject target = FindShown(name, IsClickable);
            if (target == null)
                return false;
            Vector3 pointer = Input.mousePosition;
            bool world = target.GetComponent<BoxCollider>() != null && Camera.main != null;
            Vector3 point = world ? Camera.main.WorldToScreenPoint(target.transform.position) : new Vector3(1f, Screen.height - 1f, 0f);
            Input.mousePosition = new Vector3(point.x, point.y, 0f);
            Input.PressMouse(0);
            Engine.Frame();
            Input.ReleaseMouse(0);
            if (!world)
                Input.mousePosition = pointer;
            // NGUI's event camera also sends OnPress on the press and release before OnClick; this
            // host sends only OnClick, by SendMessage, after the pressed frame has run.
            target.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
            return true;
        }

        public static bool Type(string name, string text)
        {
            GameObject target = FindShown(name, o => o.GetComponent<UIInput>() != null);
            if (target == null)
                return false;
            // Unlike typing in a real player, the whole text is set at once, with no key presses
            // or frames in between.
            target.GetComponent<UIInput>().text = text;
            return true;
        }

        // A key pressed and held for that long, one frame at least.
        public static void Key(KeyCode key, float seconds = 0f)
        {
            Input.PressKey(key);
            Engine.Run(seconds);
            Input.ReleaseKey(key);
        }

        static readonly Regex ColourCodes = new Regex(@"\[[0-9A-Fa-f]{6}\]|\[-\]");

        static string Plain(string text)
        {
            return ColourCodes.Replace(text, string.Empty).Replace("\n", " / ").Trim();
        }

        // What is on screen: labels, sprites, inputs, checkboxes and what can be clicked.
        public static string Look()
        {
            StringBuilder screen = new StringBuilder();
            foreach (GameObject o in Engine.Objects)
            {
                if (o.transform.parent == null)
                    Describe(o, screen);
            }
            return screen.ToString();
        }

        static void Describe(GameObject o, StringBuilder screen)
        {
            if (!o.active)
                return;
            foreach (Component c in o.Components)
            {
                if (c is UILabel label && label.text.Length > 0)
                    screen.AppendLine("label " + o.name + ": " + Plain(label.text));
                else if (c is UIInput input)
                    screen.AppendLine("input " + o.name + ": " + input.text);
                else if (c is UISprite sprite && sprite.spriteName.Length > 0 && sprite.color.a > 0f)
                    screen.AppendLine("sprite " + o.name + ": " + sprite.spriteName);
                else if (c is UICheckbox box)
                    screen.AppendLine("checkbox " + o.name + (box.isChecked ? " [x]" : " [ ]"));
            }
            if (o.GetComponent<UICheckbox>() == null && IsClickable(o))
            {
                UIButton button = o.GetComponent<UIButton>();
                screen.AppendLine("button " + o.name + (button != null && button.isDimmed ? " (dimmed)" : string.Empty));
            }
            for (int i = 0; i < o.transform.childCount; i++)
                Describe(o.transform.GetChild(i).gameObject, screen);
        }

        // Carries out one command line; false when it can't be understood.
        public static bool Execute(string line, TextWriter output)
        {
            string[] words = line.Trim().Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
                return true;
            float number;
            switch (words[0].ToLowerInvariant())
            {
                case "click":
                    if (words.Length < 2)
                        break;
                    if (!Click(words[1]))
                        output.WriteLine("nothing to click named " + words[1]);
                    return true;
                case "type":
                    if (words.Length < 2)
                        break;
                    if (!Type(words[1], words.Length > 2 ? words[2] : string.Empty))
                        output.WriteLine("no text field named " + words[1]);
                    return true;
                case "key":
                    KeyCode key;
                    if (words.Length < 2 || !TryKey(words[1], out key))
                        break;
                    Key(key, words.Length > 2 && float.TryParse(words[2], out number) ? number : 0f);
                    return true;
                case "mouse":
                    string[] xy = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                    float x, y;
                    if (xy.Length < 3 || !float.TryParse(xy[1], out x) || !float.TryParse(xy[2], out y))
                        break;
                    Input.mousePosition = new Vector3(x, y, 0f);
                    Engine.Frame();
                    return true;
                case "scroll":
                    if (words.Length < 2 || !float.TryParse(words[1], out number))
                        break;
                    Input.Scroll(number);
                    Engine.Frame();
                    return true;
                case "wait":
                    if (words.Length < 2 || !float.TryParse(words[1], out number))
                        break;
                    Engine.Run(number);
                    return true;
                case "look":
                    output.Write(Look());
                    return true;
                case "help":
                    output.WriteLine(Commands);
                    return true;
            }
            output.WriteLine("unknown command: " + line.Trim() + " (" + Commands + ")");
            return false;
        }

        static bool TryKey(string name, out KeyCode key)
        {
            switch (name.ToLowerInvariant())
            {
                case "left": key = KeyCode.LeftArrow; return true;
                case "right": key = KeyCode.RightArrow; return true;
                case "up": key = KeyCode.UpArrow; return true;
                case "down": key = KeyCode.DownArrow; return true;
            }
            return Enum.TryParse(name, true, out key) && key != KeyCode.None;
        }

        // Runs the scene with commands from input, one a line. From a terminal the game runs on in
        // real time between commands; from a pipe time moves only with the commands.
        public static void Run(TextReader input, TextWriter output, bool realTime)
        {
            Engine.ErrorWriter = message => output.WriteLine("ERROR: " + message);
            Engine.Frame();
            output.Write(Look());
            BlockingCollection<string> lines = new BlockingCollection<string>();
            Thread reader = new Thread(() =>
            {
                string read;
                while ((read = input.ReadLine()) != null)
                    lines.Add(read);
                lines.CompleteAdding();
            });
            reader.IsBackground = true;
            reader.Start();
            while (!Engine.QuitRequested)
            {
                string line;
                if (realTime)
                {
                    if (!lines.TryTake(out line, (int)(Engine.Step * 1000f)))
                    {
                        if (lines.IsCompleted)
                            break;
                        Engine.Frame();
                        continue;
                    }
                }
                else if (!lines.TryTake(out line, Timeout.Infinite))
                {
                    break;
                }
                if (!realTime)
                    output.WriteLine("> " + line);
                Execute(line, output);
                output.Flush();
            }
            if (Engine.QuitRequested)
                output.WriteLine("The game has quit.");
        }
    }
}
