using System;
using UnityEngine;

// Opens the scene given by build index (0, the menu, by default), then plays each command read from
// standard input and prints what the screen shows.
int scene = 0;
if (args.Length > 0 && !(int.TryParse(args[0], out scene) && scene >= 0 && scene <= 6))
{
    Console.WriteLine("Usage: dotnet run --project Host [-- SCENE], where SCENE is a build index from 0 to 6.");
    return 1;
}
Game.Start(scene);
Console.WriteLine(Game.Screen());
for (string line; !Engine.Quit && (line = Console.ReadLine()) != null;)
{
    Console.WriteLine("> " + line);
    Console.WriteLine(Game.Do(line));
}
return 0;
