/*
 * Builds the scene and runs one engine step. It then reads commands from standard input, one line
 * at a time, until input ends or quit is requested. The commands advance frames, press, release or
 * click, and print the labels of the open screens.
 */
using System;
using System.Globalization;
using UnityEngine;

// Plays the engine's host: the scene, the frame loop and the device's input.
HostScene.Build();
EngineLoop.Step();

string line;
// QuitRequested is tested before ReadLine, so no further line is read after quit. A null line,
// meaning end of input, also ends the loop.
while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
{
    // RemoveEmptyEntries merges runs of spaces, so "press  10 20" still gives three parts, and a
    // blank line gives none.
    string[] cmd = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (cmd.Length == 0)
    {
        continue;
    }
    // A missing argument (IndexOutOfRangeException) or an unparsable number (FormatException) ends
    // up in the catch below, which prints it and keeps the loop going.
    try
    {
        switch (cmd[0])
        {
            case "frames":
                EngineLoop.Run(int.Parse(cmd[1]));
                break;
            case "press":
            case "release":
                // The invariant culture parses a decimal point the same way on every locale, e.g.
                // "12.5".
                Vector2 pos = new Vector2(float.Parse(cmd[1], CultureInfo.InvariantCulture), float.Parse(cmd[2], CultureInfo.InvariantCulture));
                if (cmd[0] == "press")
                {
                    UICamera.Press(pos);
                }
                else
                {
                    UICamera.Release(pos);
                }
                break;
            case "click":
                // The name is cut from the raw line, not from cmd, so a name with spaces stays
                // whole: "click UI Root/Camera" gives "UI Root/Camera".
                string name = line.Trim().Substring(5).Trim();
                GameObject target = GameObject.Find(name);
                if (target == null)
                {
                    Console.WriteLine("no active object " + name);
                }
                UICamera.Click(target);
                break;
            case "screen":
                foreach (UIBase screen in Main.UIManager.Screens)
                {
                    if (screen == null || !screen.Opened || !screen.gameObject.activeInHierarchy)
                    {
                        continue;
                    }
                    Console.WriteLine("[" + screen.name + "]");
                    // With false, inactive children are already excluded, and empty labels are
                    // then skipped.
                    foreach (UILabel label in screen.GetComponentsInChildren<UILabel>(false))
                    {
                        if (label.gameObject.activeInHierarchy && label.text.Length > 0)
                        {
                            Console.WriteLine("  " + label.text);
                        }
                    }
                }
                break;
            case "quit":
                EngineLoop.QuitRequested = true;
                break;
            default:
                Console.WriteLine("commands: frames N | press X Y | release X Y | click NAME | screen | quit");
                break;
        }
    }
    catch (Exception e)
    {
        Console.WriteLine("bad command: " + e.Message);
    }
}
