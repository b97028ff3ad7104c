// One test a job the scripts offer, on the scenes that the start in example/ builds: frames run with the
// stand-in's frame call, buttons are the scripts' public methods, triggers go by SendMessage.
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The tests share the engine's static state (components, prefs, scene, time scale). That is why
/// parallel runs are turned off and the constructor resets that state.
/// </summary>
public class JobTests
{
    readonly StringWriter log = new StringWriter();

    public JobTests()
    {
        // A test that leaves timeScale at 0, as the bus-stop test does, would otherwise freeze
        // deltaTime for every later test.
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        // Console output is captured so that Debug.Log, OpenURL and ad lines can be asserted on.
        Console.SetOut(log);
    }

    /// <summary>
    /// With the default of 0 seconds this runs exactly one frame, because Run always runs at least
    /// one.
    /// </summary>
    static void Frames(float seconds = 0) => EngineLoop.Run(seconds);
    static string OpenScene => SceneManager.GetActiveScene().name;

    /// <summary>Opens the scene and runs its first frame.</summary>
    static T Open<T>(string scene) where T : Object
    {
        // The scene is built synchronously. The one frame after it runs Start and the first
        // Update.
        Scenes.Open(scene);
        Frames();
        // This gives the first live T in the new scene, or null if there is none.
        return Object.FindObjectOfType<T>();
    }

    /// <summary>
    /// The other object's Collider is passed, or null if it has none.
    /// </summary>
    static void Trigger(string message, Component zone, GameObject other) => zone.gameObject.SendMessage(message, other.GetComponent<Collider>());
    static GameObject[] Trucks(NewGameManager race) => new[] { race.Player, race.enemy, race.enemy2, race.enemy3, race.enemy4 };
    /// <summary>
    /// True means the truck is held, meaning kinematic.
    /// </summary>
    static IEnumerable<bool> Held(NewGameManager race) => Trucks(race).Select(t => t.GetComponent<Rigidbody>().isKinematic);

    [Fact]
    public void SplashFadesInHoldsFadesOutThenOpensMainMenu()
    {
        var image = Open<SplashSceneScript>("Splash").splashImage;
        Assert.Equal(1, image.canvasRenderer.GetAlpha());
        // 2.5 s is 150 frames: enough to fade in, hold and fade out, but not yet to leave the
        // scene.
        Frames(2.5f);
        Assert.Equal(0, image.canvasRenderer.GetAlpha());
        Assert.Equal("Splash", OpenScene);
        // A further 0.6 s, 36 frames, lets the scene change to the menu.
        Frames(0.6f);
        Assert.Equal("MainMenu", OpenScene);
    }

    [Fact]
    public void MenuSlidersSetAndSaveTheVolumesAndReopeningRestoresThem()
    {
        var menu = Open<MenuScript>("MainMenu");
        // With prefs cleared, GetFloat gives 0, so the slider starts at 0.
        Assert.Equal(0, menu.MusicSlider.value);
        menu.MusicSlider.value = 0.4f;
        menu.SoundSlider.value = 0.7f;
        // The volumes and saved values follow the sliders on the next Update.
        Frames();
        Assert.Equal((0.4f, 0.7f), (menu.BGMusic.volume, menu.buttontap.volume));
        Assert.Equal((0.4f, 0.7f), (PlayerPrefs.GetFloat("Music"), PlayerPrefs.GetFloat("Sound")));

        // Reopening builds a new script, which reads the saved volumes back into its sliders.
        menu = Open<MenuScript>("MainMenu");
        Assert.Equal((0.4f, 0.7f), (menu.MusicSlider.value, menu.SoundSlider.value));
    }

    [Fact]
    public void MenuPlayShowsTheLoadProgressThenOpensTheShowroom()
    {
        var menu = Open<MenuScript>("MainMenu");
        menu.PlayButton();
        // After one frame the async load sits at 0.9 and the loading bar shows it. The scene opens
        // on the following frame.
        Frames();
        Assert.True(menu.loadingPanel.activeSelf);
        Assert.Equal(0.9f, menu.loadingbar.fillAmount);
        Frames();
        Assert.Equal("VehicalSelection", OpenScene);
    }

    [Fact]
    public void MenuSettingsStoreLinksAndEscapeToQuit()
    {
        var menu = Open<MenuScript>("MainMenu");
        menu.SettingPannelMethod();
        Assert.True(menu.SettingPannel.activeSelf);
        menu.BackMethod();
        Assert.False(menu.SettingPannel.activeSelf);

        menu.RateUs();
        menu.LikeUs();
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.busdriver.simulator", log.ToString());
        Assert.Contains("OpenURL https://play.google.com/store/apps/developer?id=Example%20Games", log.ToString());

        bool quit = false;
        Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        // With no key held, the frame raises no quit.
        Frames();
        Assert.False(quit);
        // The held Escape lasts only the next frame.
        Input.Hold(KeyCode.Escape);
        Frames();
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void ShowroomBrowsingWrapsAndShowsEachVehiclesState()
    {
        var shop = Open<VehicalSelection>("VehicalSelection");
        // Going back from index 0 wraps to 2, the last of the three vehicles.
        shop.Pervious();
        Assert.Equal(2, shop.activeObjectIdx);
        Assert.True(shop.PriceImage[2].activeSelf && shop.Lock.activeSelf && shop.Buy.activeSelf);
        Assert.False(shop.Select.activeSelf);
        // 3 s, or 180 frames, gives the camera time to settle on vehicle 2.
        Frames(3);
        // The expected camera spot is 200 units behind vehicle 2, which sits at x = 100, along the
        // camera's forward. Only x is compared, to one decimal.
        var view = shop.vehicles[2].transform.position - shop.mainCamera.transform.forward * 200;
        Assert.Equal(view.x, shop.mainCamera.transform.position.x, 1);
        Assert.Equal(40, shop.mainCamera.fieldOfView);

        // Going forward from 2 wraps to 0, the free vehicle, which shows Select and no price.
        shop.Next();
        Assert.Equal(0, shop.activeObjectIdx);
        Assert.False(shop.PriceImage[2].activeSelf || shop.Lock.activeSelf || shop.Buy.activeSelf);
        Assert.True(shop.Select.activeSelf);
    }

    [Fact]
    public void ShowroomBuyingTakesThePriceOnlyWhenTheCoinsReach()
    {
        // 2999 coins is one short of vehicle 1's price of 3000.
        PlayerPrefs.SetInt("Coin", 2999);
        var shop = Open<VehicalSelection>("VehicalSelection");
        shop.Next();
        shop.BuyMethod();
        Assert.True(shop.insuffcent.activeSelf);
        // Key "1" holds vehicle 1's unlocked flag.
        Assert.Equal((2999, 0), (PlayerPrefs.GetInt("Coin"), PlayerPrefs.GetInt("1")));

        PlayerPrefs.SetInt("Coin", 5000);
        shop.BuyMethod();
        // 5000 − 3000 leaves 2000 coins.
        Assert.Equal((2000, 1), (PlayerPrefs.GetInt("Coin"), PlayerPrefs.GetInt("1")));
        Assert.True(shop.Congrats.activeSelf && shop.Select.activeSelf);
        Assert.False(shop.Lock.activeSelf || shop.Buy.activeSelf);

        shop.FreeCoin();
        Frames();
        // FreeCoin adds 50 coins, so 2000 + 50 shows as 2050 after one frame.
        Assert.Equal("2050", shop.CashTxt.text);
        Assert.Contains("Ads: ShowUnityAd", log.ToString());
    }

    [Fact]
    public void ShowroomSelectSavesTheVehicleAndEachExitOpensItsScene()
    {
        var shop = Open<VehicalSelection>("VehicalSelection");
        shop.Next();
        shop.SelectMethod();
        Assert.True(shop.loadingPanel.activeSelf);
        // 0.05 s rounds to 3 frames, which is enough for the delayed scene load.
        Frames(0.05f);
        Assert.Equal(1, PlayerPrefs.GetInt("Car"));
        Assert.Equal("LevelSelection", OpenScene);

        Open<VehicalSelection>("VehicalSelection").BackMethod();
        Frames(0.05f);
        Assert.Equal("MainMenu", OpenScene);

        Open<VehicalSelection>("VehicalSelection").NextSceneMethod();
        // This exit loads at once, with no frame run.
        Assert.Equal("LevelSelection", OpenScene);
    }

    [Fact]
    public void BusSelectionBrowsesUnlocksAndSelects()
    {
        // 60 coins covers bus 1 (price 50) but not bus 2 (price 500).
        PlayerPrefs.SetInt("Coins", 60);
        var buses = Open<bus_selection>("CarSelection");
        buses.RightClickMethod();
        Assert.True(buses.Cars[1].activeSelf);
        Assert.False(buses.Cars[0].activeSelf);
        Assert.Equal("50", buses.LockInfo.text);
        Assert.True(buses.LockImg.activeSelf && buses.BuyBtn.activeSelf && buses.LeftButton.activeSelf && buses.Price.activeSelf);
        buses.RightClickMethod();
        // Bus 2 is the last, so the right button hides.
        Assert.False(buses.RightButton.activeSelf);

        buses.UnlockBus();
        Assert.True(buses.InsufficientCashDialogue.activeSelf);
        Assert.Equal(60, PlayerPrefs.GetInt("Coins"));
        buses.ok();
        buses.LeftClickMethod();
        buses.UnlockBus();
        Assert.True(buses.PurchasedDailogue.activeSelf);
        // 60 − 50 leaves 10 coins, and the coin text shows it.
        Assert.Equal((10, "10"), (PlayerPrefs.GetInt("Coins"), buses.CoinText.text));

        buses.LeftClickMethod();
        // Back at bus 0, which is free, the left button and price hide.
        Assert.False(buses.LeftButton.activeSelf || buses.Price.activeSelf);
        buses.RightClickMethod();
        Assert.True(buses.SelectBtn.activeSelf);
        Assert.False(buses.LockImg.activeSelf || buses.BuyBtn.activeSelf);
        buses.SelectButton();
        Frames(0.05f);
        Assert.Equal(1, PlayerPrefs.GetInt("Car"));
        Assert.Equal("Level_Selection", OpenScene);
    }

    [Fact]
    public void RaceStartsHeldOnTheSavedLevelAndPauseHoldsAgain()
    {
        // Car 2 is saved, so only the third body object is expected to show.
        PlayerPrefs.SetInt("Car", 2);
        var race = Open<NewGameManager>("Gameplay");
        Assert.True(race.Levels[0].activeSelf);
        Assert.False(race.Levels[1].activeSelf);
        var spawns = new[] { race.LevelsPositions, race.enemy1pos, race.enemy2pos, race.enemy3pos, race.enemy4pos };
        // Each truck starts at its level-0 spawn.
        Assert.Equal(spawns.Select(s => s[0].transform.position), Trucks(race).Select(t => t.transform.position));
        Assert.All(Trucks(race), t => Assert.True(t.activeSelf));
        Assert.Equal(new[] { false, false, true }, race.body.Select(b => b.activeSelf));
        // Every truck stays held until gamestart releases them.
        Assert.All(Held(race), Assert.True);
        Assert.False(race.PausePanel.activeSelf);

        race.gamestart();
        Assert.All(Held(race), Assert.False);
        race.PauseMethod();
        Assert.All(Held(race), Assert.True);
        Assert.True(race.PausePanel.activeSelf);
        race.resumeMethod();
        Assert.All(Held(race), Assert.False);
        Assert.False(race.PausePanel.activeSelf || race.ObjectivePenal.activeSelf);
    }

    [Fact]
    public void SecondLevelFinishPaysTheWinnerAndFailsThePlayerBehindARival()
    {
        // Both keys are set to 1, which opens the second level.
        PlayerPrefs.SetInt("CLevel", 1);
        PlayerPrefs.SetInt("Level", 1);
        var race = Open<NewGameManager>("Gameplay");
        Trigger("OnTriggerEnter", Object.FindObjectOfType<Script_On_Second_Level>(), race.Player);
        Assert.True(race.LevelCompletePanel.activeSelf);
        Assert.False(race.levelfailpanel.activeSelf);
        // The player finishing first earns 200 coins and advances Level from 1 to 2.
        Assert.Equal((200, "200", 2), (PlayerPrefs.GetInt("Coins"), race.EarnedCoinsText.text, PlayerPrefs.GetInt("Level")));
        Assert.All(Held(race), Assert.True);

        race = Open<NewGameManager>("Gameplay");
        Trigger("OnTriggerEnter", Object.FindObjectOfType<Script_On_Second_Level>(), race.Player);
        // The second win adds another 200 coins, while Level stays at 2.
        Assert.Equal((400, 2), (PlayerPrefs.GetInt("Coins"), PlayerPrefs.GetInt("Level")));

        race = Open<NewGameManager>("Gameplay");
        var finish = Object.FindObjectOfType<Script_On_Second_Level>();
        // A rival that arrives first makes the player's later arrival a fail, and the coins stay
        // at 400.
        Trigger("OnTriggerEnter", finish, race.enemy);
        Assert.False(race.levelfailpanel.activeSelf);
        Trigger("OnTriggerEnter", finish, race.Player);
        Assert.True(race.levelfailpanel.activeSelf);
        Assert.False(race.LevelCompletePanel.activeSelf);
        Assert.Equal(400, PlayerPrefs.GetInt("Coins"));
    }

    [Fact]
    public void LevelOneFinishGoesToTheFirstTruckAndTheFailZoneToAny()
    {
        var race = Open<NewGameManager>("Gameplay");
        var finish = Object.FindObjectOfType<Script_On_Level_One>();
        Trigger("OnTriggerEnter", finish, race.Player);
        Assert.True(finish.LevelCompelete.activeSelf);
        // Once the player has won, a later truck doesn't show the fail panel.
        Trigger("OnTriggerEnter", finish, race.enemy);
        Assert.False(finish.FailedPanelOne.activeSelf);

        race = Open<NewGameManager>("Gameplay");
        finish = Object.FindObjectOfType<Script_On_Level_One>();
        Trigger("OnTriggerEnter", finish, race.enemy);
        Assert.True(finish.FailedPanelOne.activeSelf);
        Trigger("OnTriggerEnter", finish, race.Player);
        Assert.False(finish.LevelCompelete.activeSelf);

        var zone = Object.FindObjectOfType<DestinationScript>();
        foreach (var truck in new[] { race.Player, race.enemy })
        {
            // The panel is reset each time, so the check proves that each truck on its own
            // triggers the fail zone.
            zone.FailedPanelOne.SetActive(false);
            Trigger("OnTriggerEnter", zone, truck);
            Assert.True(zone.FailedPanelOne.activeSelf);
        }
    }

    [Fact]
    public void RaceButtonsSetTheSteeringAndOpenTheirScenes()
    {
        var race = Open<NewGameManager>("Gameplay");
        var car = race.Player.GetComponent<RCCCarControllerV2>();
        race.steeringwheel();
        Assert.Equal((true, false), (car.steeringWheelControl, car.useAccelerometerForSteer));
        race.Tilt();
        Assert.Equal((false, true), (car.steeringWheelControl, car.useAccelerometerForSteer));
        race.Btn();
        // Btn clears both steering flags.
        Assert.Equal((false, false), (car.steeringWheelControl, car.useAccelerometerForSteer));

        var buttons = new (Action<NewGameManager> press, string scene)[]
        {
            (r => r.restartMethod(), "Gameplay"), (r => r.ok(), "Gameplay"), (r => r.MainMenuMethod(), "MainMenu"),
            (r => r.back(), "CarSelection"), (r => r.LevelSelectionMethod(), "LevelSelection"),
        };
        foreach (var (press, scene) in buttons)
        {
            race = Open<NewGameManager>("Gameplay");
            press(race);
            Frames(0.05f);
            Assert.Equal(scene, OpenScene);
            // After the load, the old script is destroyed, and the == operator treats a destroyed
            // object as null.
            Assert.True(race == null);
        }
    }

    [Fact]
    public void BusStopHoldsTheBusWhilePassengersBoardThenPaysAndShowsTheNextMission()
    {
        var route = Open<GameManager>("BusRoute");
        var stop = GameObject.Find("Stop1").GetComponent<Parking>();
        var bus = route.Bus[0];
        var door = bus.transform.GetChild(0).GetComponent<Animator>();
        // No Car is saved, so Bus0 is the player's bus.
        Trigger("OnTriggerEnter", stop, bus);
        Assert.True(bus.GetComponent<Rigidbody>().isKinematic);
        Assert.True(stop.TargetPersons.activeSelf && door.enabled);
        Frames();
        var passenger = stop.TargetPersons.transform.GetChild(0);
        Assert.Equal(bus.transform.position, passenger.GetComponent<NavMeshAgent>().destination);
        Assert.True(passenger.GetComponent<Animation>().IsPlaying("walk"));

        // The first stay while the door is open turns on the door camera and closes the door, with
        // the bus still held.
        Trigger("OnTriggerStay", stop, bus);
        Assert.True(route.doorCam.activeSelf && bus.GetComponent<Rigidbody>().isKinematic);
        Assert.False(door.enabled);
        // The second stay releases the bus and hides the door camera.
        Trigger("OnTriggerStay", stop, bus);
        Assert.False(route.doorCam.activeSelf || bus.GetComponent<Rigidbody>().isKinematic);
        bus.GetComponent<Rigidbody>().isKinematic = true;
        // A third stay, after re-holding the bus, leaves it held. The release happens only once
        // per stop.
        Trigger("OnTriggerStay", stop, bus);
        Assert.True(bus.GetComponent<Rigidbody>().isKinematic);
        Frames();
        Assert.True(stop.next.activeSelf);
        var facing = ArrowHead.arrow.transform.forward;
        // The arrow sits at the origin and Stop2 at (60, 0, 80), so its forward is (60, 80) / 100
        // = (0.6, 0.8).
        Assert.Equal((0.6, 0.8), (Math.Round(facing.x, 4), Math.Round(facing.z, 4)));

        // The exit is sent with the bus's Player child (child 1), not the bus itself.
        Trigger("OnTriggerExit", stop, bus.transform.GetChild(1).gameObject);
        Assert.Equal((100, "100"), (PlayerPrefs.GetInt("Coin"), route.cashText.text));
        Assert.False(stop.gameObject.activeSelf || route.NMObjPannel.activeSelf);
        // 0.1 s is 6 frames. After them the next-mission panel shows and the game is paused with
        // timeScale 0.
        Frames(0.1f);
        Assert.True(route.NMObjPannel.activeSelf);
        Assert.Equal((stop.NextMissionObj, 0f), (route.NMObjText.text, Time.timeScale));
    }

    [Fact]
    public void FuelStopShowsAndFillsTheSliderWhileTheBusStands()
    {
        var route = Open<GameManager>("BusRoute");
        var fuel = GameObject.Find("Stop1").GetComponent<Parking>().next;
        // The fuel stop is built hidden, so the test shows it by hand.
        fuel.SetActive(true);
        Trigger("OnTriggerEnter", fuel.GetComponent<Parking>(), route.Bus[0]);
        Trigger("OnTriggerStay", fuel.GetComponent<Parking>(), route.Bus[0]);
        Assert.True(route.FillingSlider.activeSelf);
        Frames(0.5f);
        // Thirty frames each add 1/60, giving 30/60 = 0.5, checked to one decimal.
        Assert.Equal(0.5, route.FillingSlider.GetComponent<Slider>().value, 1);
        Frames(1);
        // Sixty more frames would reach 1.5, but the slider clamps the value to 1.
        Assert.Equal(1, route.FillingSlider.GetComponent<Slider>().value);
    }

    [Fact]
    public void PropsTurnAboutTheFirstFlaggedAxisAndTheCubeGoesOnContact()
    {
        Open<VehicalSelection>("VehicalSelection");
        var table = Object.FindObjectOfType<RotationScript>();
        (table.y, table.z, table.speed) = (true, true, 90);
        table.transform.rotation = Quaternion.identity;
        Frames(1);
        Assert.Equal(1, table.transform.forward.x, 3);

        var route = Open<GameManager>("BusRoute");
        var cube = Object.FindObjectOfType<nexcubetest>();
        Trigger("OnTriggerEnter", cube, route.Bus[0]);
        // On contact the cube is destroyed, so it reads as null and Find no longer sees it.
        Assert.True(cube == null);
        Assert.Null(GameObject.Find("Cube"));
    }
}
