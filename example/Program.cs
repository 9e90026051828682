using System;
using System.IO;
using UnityEngine;

// The start: builds the level and plays it from typed commands, one a line.
Application.persistentDataPath = Path.GetFullPath(args.Length > 0 ? args[0] : "save");
Commands.Start();

string line;
while ((line = Console.ReadLine()) != null && Commands.Run(line))
    Console.WriteLine(Commands.Status());

Host.Quit();
