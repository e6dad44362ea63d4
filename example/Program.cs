// The start: loads the menu and plays the commands read from standard input.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

UnityEngine.Random.InitState(args.Length > 0 ? int.Parse(args[0]) : Environment.TickCount);
Scenes.Register();
SceneManager.LoadScene(0);
string line;
while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
    Commands.Run(line);
