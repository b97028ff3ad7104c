// The engine's scenes, as plain objects with no art: each script with every field it uses linked.
// Every object is built inactive, linked, then activated, so Awake sees its links.
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>The build's scene list, in build order; the last is the host's own bus route.</summary>
    public static readonly string[] Names = { "Splash", "MainMenu", "VehicalSelection", "LevelSelection", "Gameplay", "CarSelection", "Level_Selection", "BusRoute" };
    /// <summary>
    /// This list collects the objects to activate once a scene's links are set. Obj adds to it and
    /// Build empties it after activating them.
    /// </summary>
    static readonly List<GameObject> shown = new List<GameObject>();

    /// <summary>
    /// The static constructor runs on the first use of Scenes, so the build list and Build handler
    /// are in place before the first LoadScene.
    /// </summary>
    static Scenes()
    {
        // A name outside Names makes LoadScene log an error and build nothing.
        SceneManager.buildScenes = Names;
        // Build runs after LoadScene has destroyed the previous scene's objects, so each load
        // starts from an empty scene.
        SceneManager.sceneLoaded += Build;
    }

    public static void Open(string name) => SceneManager.LoadScene(name);

    static void Build(Scene scene)
    {
        // Scene names with no case here, LevelSelection and Level_Selection, load as empty scenes.
        switch (scene.name)
        {
            case "Splash": Link(Add<SplashSceneScript>("Splash")); break;
            case "MainMenu": Link(Add<MenuScript>("Menu")); break;
            case "VehicalSelection": Showroom(); break;
            case "CarSelection": BusSelection(); break;
            case "Gameplay": Race(); break;
            case "BusRoute": BusRoute(); break;
        }
        // Activation wakes each object's scripts. A child listed before its parent isn't woken
        // yet, because its parent is still inactive, and it wakes with the parent later. Objects
        // left out of the list stay inactive, so their scripts never get Awake.
        foreach (var g in shown) g.SetActive(true);
        shown.Clear();
    }

    static void Showroom()
    {
        var shop = Add<VehicalSelection>("MainCamera");
        shop.mainCamera = shop.gameObject.AddComponent<Camera>();
        var table = Add<RotationScript>("Turntable");
        // With only y flagged, the turntable turns about the vertical axis.
        table.y = true;
        shop.vehicles = new GameObject[3];
        shop.PriceImage = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // The trucks sit at x = 0, 50 and 100 as children of the turntable.
            shop.vehicles[i] = Obj("Truck" + i, table.gameObject).At(50 * i, 0);
            shop.PriceImage[i] = Obj("PriceTag" + i, shop.gameObject, false);
        }
        shop.TruckPrice = new[] { 0, 3000, 8000 };
        // Link fills the remaining GameObject fields with hidden children. Only Select, leftbtn
        // and rightbtn start visible.
        Link(shop, "Select", "leftbtn", "rightbtn");
    }

    static void BusSelection()
    {
        var buses = Add<bus_selection>("BusSelection");
        buses.Cars = new[] { "CityBus", "SchoolBus", "Coach" }.Select(name => Obj(name, buses.gameObject, false)).ToArray();
        buses.UnlockPrice = new[] { 0, 50, 500 };
        Link(buses, "SelectBtn", "RightButton");
    }

    static void Race()
    {
        var race = Add<NewGameManager>("GameManager");
        // Both levels start hidden.
        race.Levels = new[] { Obj("Level1", null, false), Obj("Level2", null, false) };
        var trucks = new GameObject[5];
        var spawns = new GameObject[5][];
        for (int t = 0; t < 5; t++)
        {
            // Truck 0 is tagged PlayerTruck and the other four MonsterTruck. All five start
            // hidden.
            trucks[t] = t == 0 ? Obj("PlayerTruck", null, false, "PlayerTruck") : Obj("Monster" + t, null, false, "MonsterTruck");
            trucks[t].AddComponent<Rigidbody>();
            trucks[t].AddComponent<Collider>();
            // Each truck gets one spawn per level: truck t on level l sits at (10t, 0, 100l). For
            // example, truck 2's Level2 spawn is at (20, 0, 100).
            spawns[t] = race.Levels.Select((level, l) => Obj(level.name + "Spawn" + t, level).At(10 * t, 100 * l)).ToArray();
        }
        trucks[0].AddComponent<RCCCarControllerV2>();
        (race.Player, race.enemy, race.enemy2, race.enemy3, race.enemy4) = (trucks[0], trucks[1], trucks[2], trucks[3], trucks[4]);
        (race.LevelsPositions, race.enemy1pos, race.enemy2pos, race.enemy3pos, race.enemy4pos) = (spawns[0], spawns[1], spawns[2], spawns[3], spawns[4]);
        // Three hidden body objects sit under the player truck.
        race.body = Enumerable.Range(0, 3).Select(i => Obj("Body" + i, trucks[0], false)).ToArray();
        Link(Add<Script_On_Level_One>("Finish1", race.Levels[0]));
        Link(Add<DestinationScript>("FailZone", race.Levels[0]));
        var finish = Add<Script_On_Second_Level>("Finish2", race.Levels[1]);
        finish.Player_Monster_Truck = trucks;
        // The second-level finish gets each truck's spawn on level index 1.
        finish.Positioning_Object = spawns.Select(s => s[1]).ToArray();
        // Link fills only fields that are still null, so the trucks, spawns and bodies set above
        // are kept.
        Link(race, "ObjectivePenal");
    }

    static void BusRoute()
    {
        var route = Add<GameManager>("GameManager");
        route.Bus = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Three active buses tagged MyBus, at x = 0, 10 and 20 with z = -30.
            var bus = route.Bus[i] = Obj("Bus" + i, null, true, "MyBus").At(10 * i, -30);
            bus.AddComponent<Rigidbody>();
            bus.AddComponent<Collider>();
            // Each bus's disabled door Animator is child 0, and its Player object is child 1.
            // GameManager.ChangPivot reads child 0.
            Add<Animator>("Bus" + i + "Door", bus).enabled = false;
            Obj("Bus" + i + "Player", bus, true, "Player").AddComponent<Collider>();
        }
        route.FillingSlider = Obj("FillingSlider", route.gameObject, false);
        route.FillingSlider.AddComponent<Slider>();
        Link(route);
        Add<ArrowHead>("Arrow");

        var stop = Add<Parking>("Stop1");
        stop.RunFirst = true;
        stop.NextMissionObj = "Fill up at the fuel station";
        stop.TargetPersons = Obj("Passengers", stop.gameObject, false);
        for (int i = 0; i < 2; i++)
        {
            var person = Obj("Passenger" + i, stop.TargetPersons);
            person.AddComponent<NavMeshAgent>();
            // The target bus is read from the saved "Car" when the scene is built. With nothing
            // saved, GetInt gives 0, which is Bus0.
            person.AddComponent<navMove>().target = route.Bus[PlayerPrefs.GetInt("Car")].transform;
            person.AddComponent<Animation>();
            person.AddComponent<Walking>();
        }
        // The fuel stop is built hidden.
        var fuel = Add<Parking>("Stop2", null, false);
        // It is placed at (60, 0, 80), so the arrow at the origin faces the direction (0.6, 0,
        // 0.8).
        fuel.gameObject.At(60, 80);
        fuel.isfuel = true;
        fuel.next = Obj("End", null, false);
        stop.next = fuel.gameObject;
        Link(fuel);
        Add<nexcubetest>("Cube").gameObject.AddComponent<Collider>();
    }

    /// <summary>A new object, inactive until its scene is built, and shown then unless hidden.</summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        // The object is made inactive before any AddComponent, so no Awake runs until the caller
        // has set its links.
        g.SetActive(false);
        g.transform.parent = parent?.transform;
        // Objects built inactive stay hidden until a script shows them.
        if (active) shown.Add(g);
        return g;
    }

    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component => Obj(name, parent, active).AddComponent<T>();

    /// <summary>
    /// This sets a world position with y = 0 and returns the object so calls can chain.
    /// </summary>
    static GameObject At(this GameObject g, float x, float z)
    {
        g.transform.position = new Vector3(x, 0, z);
        return g;
    }

    /// <summary>Gives each unset public object or component field a new child object of the field's
    /// name; an object field's child is hidden unless its name is in shownFields.</summary>
    static T Link<T>(T script, params string[] shownFields) where T : Component
    {
        foreach (var field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // Fields already set by the scene builder are left alone.
            if (field.GetValue(script) != null) continue;
            if (field.FieldType == typeof(GameObject))
                field.SetValue(script, Obj(field.Name, script.gameObject, shownFields.Contains(field.Name)));
            else if (field.FieldType.IsSubclassOf(typeof(Component)))
                field.SetValue(script, Obj(field.Name, script.gameObject).AddComponent(field.FieldType));
        }
        return script;
    }
}
