// The start: loads scene 0, then reads one command a line (wait S, tap NAME, tap X Y, swipe up|down,
// look [NAME]) until the end of input or Application.Quit.
using System;
using System.Globalization;
using UnityEngine;

Scenes.Register();
Engine.Load(0);
string line;
while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
{
    string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (w.Length == 0) continue;
    Console.WriteLine("> " + line);
    if (w[0] == "wait" && w.Length == 2)
        Host.Wait(float.Parse(w[1], CultureInfo.InvariantCulture));
    else if (w[0] == "tap" && w.Length == 3)
        Host.Tap(new Vector2(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture)));
    else if (w[0] == "tap" && w.Length == 2)
        Host.Tap(w[1]);
    else if (w[0] == "swipe" && w.Length == 2)
        Host.Swipe(w[1] == "up");
    else if (w[0] == "look")
        foreach (string shown in Host.Look(w.Length > 1 ? w[1] : ""))
            Console.WriteLine(shown);
    else
        Console.WriteLine("commands: wait S, tap NAME, tap X Y, swipe up, swipe down, look [NAME]");
}
