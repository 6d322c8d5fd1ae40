using System;
using Example;
using UnityEngine;

// The start: what Unity's scene loading and player loop would do. Builds the scenes, loads the
// main menu, then plays the typed commands until their end or until the game quits.
Game.Start();
string line;
while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
{
    try
    {
        Console.Write(Game.Execute(line));
    }
    catch (FormatException e)
    {
        Console.WriteLine("cannot read '" + line + "': " + e.Message);
    }
}
