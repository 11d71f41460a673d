using System;
using UnityEngine;

// Opens the scene given by build index (0, the menu, by default), then plays each command read from
// standard input and prints what the screen shows.
Game.Start(args.Length > 0 ? int.Parse(args[0]) : 0);
Console.WriteLine(Game.Screen());
for (string line; !Engine.Quit && (line = Console.ReadLine()) != null;)
{
    Console.WriteLine("> " + line);
    Console.WriteLine(Game.Do(line));
}
