// Does Unity's part for the scripts: loads the scene, then runs one typed command a line and prints
// what shows. The first argument names the PlayerPrefs file.
using System;
using UnityEngine;

PlayerPrefs.UseFile(args.Length > 0 ? args[0] : "playerprefs.txt");
Scene.Load();
string line;
while (!Application.hasQuit && (line = Console.ReadLine()) != null)
{
	Scene.Command(line);
	Console.WriteLine(Scene.State());
}
