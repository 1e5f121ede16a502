// What the game's scene files would hold, built through the engine stand-in's hook, and the
// physics events that the engine would send the plane and the balloons.
using System.Linq;
using Dragon.Code;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Scene 0 is the menu with the game system, scene 1 the loading screen, and every higher
    /// number a mission scene.
    /// </summary>
    public static void Build(int scene)
    {
        if (scene == 0)
        {
            // The audio object is a prefab, outside the live list; its AudioController is copied
            // onto any clone made from it.
            var audio = Engine.Prefab("AudioManager");
            audio.AddComponent<AudioController>();
            new GameObject("GameSystem").AddComponent<Game_System_Logic>().AudioManagerGO = audio;
        }
        else if (scene == 1)
        {
            new GameObject("LoadingScreen").AddComponent<LoadingScreen>();
        }
        else
        {
            // Each mission scene holds five missions; if MissionIndex is 2, scene 3 gives (3 - 2)
            // * 5 + 1 = 6, so missions 6 to 10.
            Mission((scene - Game_System_Logic.GSL.MissionIndex) * 5 + 1);
        }
    }

    static void Mission(int first)
    {
        var plane = new GameObject("Plane");
        plane.AddComponent<Fuel>();
        var checker = plane.AddComponent<CollisionChecker>();
        checker.Explosion = Engine.Prefab("Explosion");
        checker.FinalExplosion = Engine.Prefab("FinalExplosion");
        // Both parts are children of the plane, so destroying the plane destroys them too; their
        // positions are where Crash places its contacts.
        Part(plane, "body", "Plane", 0);
        Part(plane, "wheel", "Wheel", -1);

        var menus = new GameObject("InputManager").AddComponent<Input_Manager>();
        menus.SuccessMenu = Menu("SuccessMenu", false);
        menus.FailedMenu = Menu("FailedMenu", false);
        menus.FlightControls = Menu("FlightControls", true);

        // Every mission gets two balloons, one with the Balloon component's own capacity and one
        // with 30.
        for (int mission = first; mission < first + 5; mission++)
        {
            Balloon(mission, null);
            Balloon(mission, 30);
        }
        new GameObject("CargoHold").AddComponent<Cargo>().CargoItem = Engine.Prefab("CargoItem");
        new GameObject("CargoButton").AddComponent<CargoButt>().MissionsUsed = new[] { first, first + 1 };
        new GameObject("Ads").AddComponent<ShowAds>();
    }

    static void Part(GameObject plane, string name, string tag, float y)
    {
        var part = new GameObject(name) { tag = tag };
        part.transform.parent = plane.transform;
        part.transform.position = new Vector3(0, y, 0);
        part.AddComponent<Collider>();
    }

    static GameObject Menu(string name, bool shown)
    {
        var menu = new GameObject(name);
        menu.SetActive(shown);
        return menu;
    }

    static void Balloon(int mission, int? capacity)
    {
        var balloon = new GameObject("");
        var logic = balloon.AddComponent<Balloon>();
        logic.MissionNumber = mission;
        // A null capacity keeps the component's default, and the name is set only afterwards
        // because it records the capacity that was kept.
        logic.Capacity = capacity ?? logic.Capacity;
        balloon.name = "Balloon" + mission + "_" + logic.Capacity;
        balloon.AddComponent<Animation>();
        balloon.AddComponent<AudioSource>();
    }

    /// <summary>
    /// Returns null when no live object has that name; destroyed objects and prefabs are never
    /// found.
    /// </summary>
    public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(g => g.name == name);

    /// <summary>The plane's body, then its wheel, fly into the balloon; then its pop clip ends.</summary>
    public static void FlyInto(GameObject balloon)
    {
        // SendMessage does nothing while the balloon is inactive, so a hidden balloon ignores the
        // plane.
        foreach (var part in new[] { "body", "wheel" }) balloon.SendMessage("OnTriggerEnter", Find(part).GetComponent<Collider>());
        balloon.SendMessage("RemoveMe");
    }

    /// <summary>The plane hits the ground at this speed, with one contact at each named part.</summary>
    public static void Crash(float speed, params string[] parts)
    {
        // Each contact sits at its part's position with that part's collider; naming a part twice
        // gives two contacts.
        var contacts = parts.Select(p => new ContactPoint { point = Find(p).transform.position, thisCollider = Find(p).GetComponent<Collider>() });
        // The velocity is vertical with the given speed as its length, and the message reaches
        // only the plane object's own components, not its parts.
        Find("Plane").SendMessage("OnCollisionEnter", new Collision { contacts = contacts.ToArray(), relativeVelocity = new Vector3(0, speed, 0) });
    }
}
