// The start: does the engine's part on the stand-in. It loads scene 0, then turns each typed line
// into the player's or the physics' event, runs it and prints the state.
using System;
using System.Linq;
using UnityEngine;

const string Help = "commands: mission N | next | retry | menu | objective | done | balloon NAME | drop"
    + " | crash SPEED body|wheel | engine off|on | wait SECONDS";

// The hook must be set before any frame runs, since Engine.Frame calls BuildScene for each load it
// dequeues.
Engine.BuildScene = Scenes.Build;
// This only queues scene 0; Run's 0.1 s is five 20 ms frames, and the first of them builds the
// scene.
Application.LoadLevelAsync(0);
Engine.Run(0.1f);
Print();
for (string line; (line = Console.ReadLine()) != null; )
{
    // Two empty words are appended so words[1] and words[2] always exist; a bare "engine" or an
    // empty line then reaches the default case instead of indexing past the array.
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Append("").Append("").ToArray();
    var gsl = Game_System_Logic.GSL;
    try
    {
        switch (words[0])
        {
            case "mission": gsl.MissionButtonPressed(int.Parse(words[1])); break;
            case "next": gsl.LoadNextMission(); break;
            case "retry": gsl.MissionReset(); break;
            case "menu": gsl.LoadMainMenu(); break;
            case "objective": gsl.AddObjectCount(); break;
            case "done": gsl.SubObjectCount(); break;
            case "balloon": Scenes.FlyInto(Scenes.Find(words[1])); break;
            case "drop": if (Scenes.Find("CargoButton").activeSelf) Cargo.CargoHold.DropCargo(); break;
            case "crash" when words[2] is "body" or "wheel": Scenes.Crash(float.Parse(words[1]), words[2]); break;
            case "engine" when words[1] == "off": Fuel.FuelTank.CutEngine(); break;
            case "engine" when words[1] == "on": Fuel.FuelTank.StartEngine(); break;
            case "wait": Engine.Run(float.Parse(words[1])); break;
            default: throw new FormatException();
        }
    }
    catch (Exception)
    {
        Console.WriteLine(Help);
        continue;
    }
    Print();
}

static void Print()
{
    var gsl = Game_System_Logic.GSL;
    // The tank compares equal to null once its plane is destroyed or before any scene has made
    // one, and then prints as "-".
    Console.WriteLine($"scene {Application.loadedLevel}, mission {gsl.MissionId()}, unlocked {gsl.UnlockedMission}, fuel "
        + (Fuel.FuelTank == null ? "-" : Fuel.FuelTank.FuelRemaining.ToString())
        + $", objectives {gsl.ObjectiveCount}" + (gsl.MissionRunning ? " (mission running)" : ""));
    // Prefabs are kept out of Engine.Objects, so only scene objects and clones are listed.
    Console.WriteLine("active: " + string.Join(", ", Engine.Objects.Where(g => g.activeSelf).Select(g => g.name)));
}
