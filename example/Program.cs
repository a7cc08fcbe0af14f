/*
 * Drives the game from the console: once the main menu is built and shown, each input line is
 * played by Scenes.Act, that many frames run and the status prints, until quit or end of input.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

SceneManager.sceneLoaded = Scenes.Build;
SceneManager.LoadScene("MainMenu");
Engine.Frame();
Console.WriteLine(Scenes.Status());
string line;
while (!Application.hasQuit && (line = Console.ReadLine()) != null)
{
    int frames;
    try
    {
        frames = Scenes.Act(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
    }
    catch (Exception)
    {
        Console.WriteLine($"cannot read: {line}");
        continue;
    }
    for (int i = 0; i < frames; i++)
    {
        Engine.Frame();
    }
    Console.WriteLine(Scenes.Status());
}
