// The start: loads the menu into the engine stand-in and plays frames from the commands typed or piped in.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

Scenes.Register();
SceneManager.LoadScene(0);
string line;
while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
    Commands.Run(line);
