// The example plays Unity's part over the engine stand-in: it builds the two scenes, loads the main
// menu, runs one frame, then reads one command a line until the input ends.
using System;
using UnityEngine;

Scenes.Register();
Engine.Load("MainMenu");
Engine.Frame();
for (string line; (line = Console.ReadLine()) != null;) Commands.Run(line);
