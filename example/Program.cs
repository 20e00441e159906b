// The host's part: launches the game, loads its first scene, runs frames and reads typed commands:
//   <object> <method> [arg]   deliver a UI event or SDK message (SendMessage)
//   wait <seconds>            run the game for that long
//   key <KeyCode>             press a key (e.g. key Escape)
//   quit
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    static void Main()
    {
        EngineHost.Launch(typeof(Intro).Assembly);
        SceneManager.LoadScene("LevelLoader");
        EngineHost.Wait(1f);
        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            if (words[0] == "quit") break;
            if (words[0] == "wait" && words.Length > 1) { EngineHost.Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); continue; }
            if (words[0] == "key" && words.Length > 1 && Enum.TryParse(words[1], out KeyCode key)) EngineHost.PressKey(key);
            else if (words.Length < 2) { Console.WriteLine("Usage: <object> <method> [arg] | wait <seconds> | key <KeyCode> | quit"); continue; }
            else if (words[1] == "UnlockGems" || words[1] == "UnlockRemoveAds") { Console.WriteLine("Refused: only the billing SDK answers a purchase, and its stand-in answers unpaid"); continue; }
            else
            {
                var target = GameObject.Find(words[0]);
                if (target == null) Console.WriteLine("No active object named " + words[0] + " in scene " + SceneManager.GetActiveScene().name);
                else if (words.Length > 2) target.SendMessage(words[1], words[2]);
                else target.SendMessage(words[1]);
            }
            EngineHost.Wait(0.5f);
        }
    }
}
