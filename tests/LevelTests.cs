// Scenes 1 and 2: one test a job, then the rules they rest on.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives GamePlay, the finish lines Finel and Finel1, the parking triggers and TireShop by
/// building their scene objects by hand. Each test then calls Play, runs frames through Engine and
/// checks the objects, PlayerPrefs, statics and logged ad calls afterwards. Level rebuilds scene 1
/// with three levels, two cars and two bikes. It has to run again after any scene load, since a
/// load drops every object. Triggers and collisions are delivered with SendMessage because no
/// physics moves the bodies. Timed behaviour is checked just before and just after each expected
/// moment.
/// </summary>
public class LevelTests : SceneTest
{
    GamePlay gp;

    /// <summary>
    /// Picks the body of the vehicle whose index is stored under SelectedVehicle, so with
    /// Level("2", 1) it is the body at index 1.
    /// </summary>
    Rigidbody Body(GameObject[] vehicles) => vehicles[PlayerPrefs.GetInt("SelectedVehicle")].GetComponent<Rigidbody>();

    /// <summary>
    /// Vehicles start inactive and unparented; GamePlay switches on the selected one, as the first
    /// test checks.
    /// </summary>
    GameObject Vehicle(string name, string tag)
    {
        var v = Obj(name, null, false);
        v.tag = tag;
        v.AddComponent<Rigidbody>();
        v.AddComponent<Collider>();
        return v;
    }

    /// <summary>
    /// Spot x gets position x and a yaw of x degrees, so each spot differs in both and a copied
    /// position and rotation can be told apart.
    /// </summary>
    GameObject Spot(string name, float x)
    {
        var spot = Obj(name);
        spot.transform.position = new Vector3(x, 0, 0);
        spot.transform.rotation = Quaternion.Euler(0, x, 0);
        return spot;
    }

    void Level(string level = "1", int vehicle = 0)
    {
        Open(1);
        PlayerPrefs.SetString("Level", level);
        PlayerPrefs.SetInt("SelectedVehicle", vehicle);
        gp = Add<GamePlay>("GamePlay");
        gp.gameObject.AddComponent<AudioSource>();
        gp.rain = Obj("Rain");
        gp.controls = Obj("Controls");
        gp.envselection = Obj("EnvSelection");
        gp.message = Obj("Message");
        gp.start = Add<Image>("StartEngine").gameObject;
        gp.Dlight = Add<Light>("Light");
        (gp.stop, gp.run, gp.night, gp.Day) = (new Sprite(), new Sprite(), new Material(), new Material());
        gp.goText = Add<Text>("GoText");
        gp.Levels = new[] { Obj("2"), Obj("3") };
        gp.LockedLevels = new[] { Obj("2 locked"), Obj("3 locked") };
        gp.HelpGameObjects = new[] { Obj("Help 1", null, false), Obj("Help 2", null, false), Obj("Help 3", null, false) };
        gp.Levelsplay = new[] { Obj("Level 1", null, false), Obj("Level 2", null, false), Obj("Level 3", null, false) };
        gp.LevelCarPositions = new[] { Spot("Car 1", 1), Spot("Car 2", 2), Spot("Car 3", 3) };
        gp.LevelBikePositions = new[] { Spot("Bike 1", -1), Spot("Bike 2", -2), Spot("Bike 3", -3) };
        gp.Cars = new[] { Vehicle("Car 0", "car"), Vehicle("Car 1", "car") };
        gp.bikes = new[] { Vehicle("Bike 0", "Bike"), Vehicle("Bike 1", "Bike") };
        // Four inactive panels under the UI-tagged object; child 3 is the pause panel that Pause
        // shows.
        var ui = Obj("UI");
        ui.tag = "UI";
        for (int i = 0; i < 4; i++) Obj("Panel " + i, ui, false);
        // Pause disables this RCC_Camera and Resume enables it again only after a short delay.
        var cam = Obj("Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<RCC_Camera>();
    }

    [Fact]
    public void LevelSetupPlacesHeldVehiclesAndCountsDown()
    {
        // env and timeScale are set wrong beforehand to show that level setup clears env and
        // brings timeScale back to 1.
        GamePlay.env = true;
        Time.timeScale = 0;
        Level("2", 1);
        Play();
        Assert.Equal(new[] { false, true, false }, gp.Levelsplay.Select(l => l.activeSelf));
        Assert.True(gp.Cars[1].activeSelf && gp.bikes[1].activeSelf);
        Assert.Equal(gp.LevelCarPositions[1].transform.position, gp.Cars[1].transform.position);
        Assert.Equal(gp.LevelBikePositions[1].transform.rotation, gp.bikes[1].transform.rotation);
        Assert.True(Body(gp.Cars).isKinematic && Body(gp.bikes).isKinematic);
        Assert.False(gp.rain.activeSelf || GamePlay.env);
        Assert.True(gp.GetComponent<AudioSource>().mute);
        Assert.Equal(1f, Time.timeScale);
        gp.countdown();
        var shown = new List<string>();
        // Samples at 0.5, 1.5, 2.5 and 3.5 seconds, the middle of each second, so the exact frame
        // on which the text changes does not matter.
        for (int i = 0; i < 4; i++)
        {
            Engine.Run(0.5f);
            shown.Add(gp.goText.text);
            Engine.Run(0.5f);
        }
        Assert.Equal(new[] { "3", "2", "1", "Go" }, shown);
        Assert.False(Body(gp.Cars).isKinematic || Body(gp.bikes).isKinematic);
        Assert.True(gp.goText.gameObject.activeSelf);
        // The text is still shown 4 seconds after the countdown starts and is gone by 5.
        Engine.Run(1f);
        Assert.False(gp.goText.gameObject.activeSelf);
    }

    [Fact]
    public void PauseResumeRestartAndMainMenu()
    {
        Level();
        Play();
        int loaded = -1;
        // Records the build index of each later load; -1 means none has happened yet.
        SceneManager.sceneLoaded += scene => loaded = scene.buildIndex;
        var camera = GameObject.FindWithTag("MainCamera").GetComponent<RCC_Camera>();
        var pausePanel = GameObject.FindWithTag("UI").transform.GetChild(3).gameObject;
        // Pause stops time at timeScale 0, so the Resume below must bring time back for the
        // camera's delayed re-enable to come due.
        gp.Pause();
        gp.next();
        Assert.False(gp.controls.activeSelf || camera.enabled);
        Assert.True(pausePanel.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(1, Logged("ADManager.GameplayAd"));
        Assert.Equal(1, Logged("ADManager.ShowInterstitial"));
        gp.Resume();
        Assert.False(pausePanel.activeSelf || camera.enabled);
        Assert.True(gp.controls.activeSelf);
        // The camera comes back within 0.15 s of Resume, not at once.
        Engine.Run(0.15f);
        Assert.True(camera.enabled);
        // The restart's reload is delayed: one frame is too soon, while about 0.1 s more is
        // enough.
        gp.Restart();
        Engine.Frame();
        Assert.Equal(-1, loaded);
        Engine.Run(0.1f);
        Assert.Equal(1, loaded);

        // The reload dropped every object, so the level is built again.
        Level();
        Play();
        UI_Manager.bike = UI_Manager.car = true;
        gp.MainMenu();
        Assert.False(UI_Manager.bike || UI_Manager.car);
        Assert.Equal(1, Logged("ADManager.HideBannerTop_Left"));
        Assert.Equal("no", PlayerPrefs.GetString("Hold"));
        // MainMenu's load of scene 0 happens within a single frame, with no delay.
        Engine.Frame();
        Assert.Equal(0, loaded);
    }

    [Fact]
    public void LevelButtonsSkipAndHelp()
    {
        Level("1");
        Play();
        gp.Help();
        // The help for level 1 stays shown until about 3 seconds: still visible at 2.9 s and gone
        // by 3.1 s.
        Engine.Run(2.9f);
        Assert.True(gp.HelpGameObjects[0].activeSelf);
        Engine.Run(0.2f);
        Assert.False(gp.HelpGameObjects[0].activeSelf);
        Assert.False(gp.Levels[0].activeSelf);
        // Skip unlocks the next level: Level is 1, so Level2 becomes unlocked and button 2 is
        // shown.
        gp.Skip();
        Assert.Equal("unlocked", PlayerPrefs.GetString("Level2"));
        Assert.True(gp.Levels[0].activeSelf);
        // The level is read from the selected button's name, so button 3 sets Level to 3.
        // SaveSelectedLevelcar loads scene 2 and SaveSelectedLevel loads scene 1.
        EventSystem.current.currentSelectedGameObject = gp.Levels[1];
        gp.SaveSelectedLevelcar();
        Engine.Frame();
        Assert.Equal("3", PlayerPrefs.GetString("Level"));
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        // The scene 2 load cleared the objects, so the level is rebuilt before the second button
        // test.
        Level("1");
        Play();
        EventSystem.current.currentSelectedGameObject = gp.Levels[0];
        gp.SaveSelectedLevel();
        Engine.Frame();
        Assert.Equal("2", PlayerPrefs.GetString("Level"));
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void WeatherAndLight()
    {
        Level();
        Play();
        // Night swaps in the night skybox and turns the light off. Rain and day both use the Day
        // skybox, and the picker is shown again before each call because every choice hides it.
        gp.Night();
        Assert.Same(gp.night, RenderSettings.skybox);
        Assert.Equal(0f, gp.Dlight.intensity);
        Assert.False(gp.envselection.activeSelf);
        gp.envselection.SetActive(true);
        gp.Rain();
        Assert.Same(gp.Day, RenderSettings.skybox);
        Assert.True(gp.rain.activeSelf && GamePlay.env);
        Assert.False(gp.envselection.activeSelf);
        gp.envselection.SetActive(true);
        gp.day();
        Assert.Equal(1.2f, gp.Dlight.intensity);
        Assert.False(gp.rain.activeSelf || gp.envselection.activeSelf);
    }

    [Fact]
    public void EngineButtonAndSteeringModes()
    {
        Level();
        Play();
        var image = gp.start.GetComponent<Image>();
        // The button toggles: the first press shows the run sprite and hides the message, and the
        // second goes back to stop.
        gp.StopStartEngine();
        Assert.Same(gp.run, image.sprite);
        Assert.False(gp.message.activeSelf);
        gp.StopStartEngine();
        Assert.Same(gp.stop, image.sprite);
        gp.tilt();
        Assert.Equal(RCC_Settings.MobileController.Gyro, RCC_Settings.mobileController);
        gp.buttons();
        Assert.Equal(RCC_Settings.MobileController.TouchScreen, RCC_Settings.mobileController);
        gp.steering();
        Assert.Equal(RCC_Settings.MobileController.SteeringWheel, RCC_Settings.mobileController);
    }

    Finel finel;
    Finel1 finel1;

    /// <summary>
    /// Uses level 3, so a win unlocks Level4. Both finish scripts share one pair of panels and the
    /// level's controls, so either can show the result.
    /// </summary>
    void FinishLines()
    {
        Level("3");
        finel = Add<Finel>("Finish");
        finel1 = Add<Finel1>("Finish 1");
        finel1.controls = finel.controls = gp.controls;
        finel1.SeccessPannel = finel.SeccessPannel = Obj("Success", null, false);
        finel1.FailedPannel = finel.FailedPannel = Obj("Failed", null, false);
        Play();
    }

    [Fact]
    public void BikeFirstAcrossWinsOnceAndBothVehiclesStayHeld()
    {
        FinishLines();
        gp.countdown();
        // 3.1 s is past the countdown's Go, so the bike is already released when it crosses.
        Engine.Run(3.1f);
        Assert.False(Body(gp.bikes).isKinematic);
        finel.gameObject.SendMessage("OnTriggerEnter", gp.bikes[0].GetComponent<Collider>());
        // The car crosses after the bike has won, and the result, the 200 Score and the single ad
        // stay as the first crossing left them.
        finel.gameObject.SendMessage("OnTriggerEnter", gp.Cars[0].GetComponent<Collider>());
        Assert.True(finel.SeccessPannel.activeSelf);
        Assert.False(finel.FailedPannel.activeSelf || gp.controls.activeSelf);
        Assert.Equal("unlocked", PlayerPrefs.GetString("Level4"));
        Assert.Equal(200, PlayerPrefs.GetInt("Score"));
        Assert.Equal(1, Logged("ADManager.GameplayAd"));
        Engine.Frame();
        // Holding both vehicles takes one frame after the crossing.
        Assert.True(Body(gp.Cars).isKinematic && Body(gp.bikes).isKinematic);
    }

    [Fact]
    public void CarFirstAcrossLosesAndFinel1IsTheMirror()
    {
        FinishLines();
        // For Finel the car arriving first is a loss and adds nothing to Score.
        finel.gameObject.SendMessage("OnTriggerEnter", gp.Cars[0].GetComponent<Collider>());
        Assert.True(finel.FailedPannel.activeSelf);
        Assert.False(finel.SeccessPannel.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("Score"));
        Assert.Equal(1, Logged("ADManager.GameplayAd"));
        finel.FailedPannel.SetActive(false);
        // Finel1 is the mirror: the car is the winner there.
        finel1.gameObject.SendMessage("OnTriggerEnter", gp.Cars[0].GetComponent<Collider>());
        Assert.True(finel.SeccessPannel.activeSelf);
        Assert.Equal(200, PlayerPrefs.GetInt("Score"));
        finel1.SeccessPannel.SetActive(false);
        // hit is static and shared by every Finel1, so it is cleared before the bike's crossing is
        // judged.
        Finel1.hit = false;
        finel1.gameObject.SendMessage("OnTriggerEnter", gp.bikes[0].GetComponent<Collider>());
        Assert.True(finel1.FailedPannel.activeSelf);
        Assert.False(finel1.SeccessPannel.activeSelf);
    }

    [Fact]
    public void CountdownHoldsWhileTimeIsPaused()
    {
        Level();
        Play();
        gp.countdown();
        gp.Pause();
        // Engine time grows by deltaTime, which is zero at timeScale 0, so five paused seconds
        // leave the countdown at 3.
        Engine.Run(5f);
        Assert.Equal("3", gp.goText.text);
        gp.Resume();
        Engine.Run(1.5f);
        Assert.Equal("2", gp.goText.text);
    }

    /// <summary>
    /// Makes a fresh collider object for each name and sends it to the lot.
    /// </summary>
    void Wheels(Component lot, string message, params string[] names)
    {
        foreach (var name in names) lot.gameObject.SendMessage(message, Add<Collider>(name));
    }

    [Fact]
    public void FourWheelsInsideParkTheCar()
    {
        // Level 2 is set, so a finished park unlocks Level3.
        PlayerPrefs.SetString("Level", "2");
        var lot = Add<ParkingLot>("Lot");
        lot.progress = Add<Image>("Progress");
        lot.FullImage = Obj("Full", null, false);
        lot.controls = Obj("Controls");
        var player = Obj("Player");
        player.tag = "Player";
        player.AddComponent<Rigidbody>();
        var ui = Obj("UI");
        ui.tag = "UI";
        Obj("Parked", ui, false);
        Play();
        Wheels(lot, "OnTriggerEnter", "FL", "FR", "RR");
        Engine.Frame();
        // Three of the four wheels inside give 3/4 = 0.75, and FullImage shows while the car is
        // not fully in.
        Assert.Equal(0.75f, lot.progress.fillAmount);
        Assert.True(lot.FullImage.activeSelf);
        Wheels(lot, "OnTriggerEnter", "RL");
        Engine.Frame();
        // The fourth wheel parks the car: the player body is held and the first UI child is shown.
        Assert.True(player.GetComponent<Rigidbody>().isKinematic && ui.transform.GetChild(0).gameObject.activeSelf);
        Assert.False(lot.controls.activeSelf || lot.FullImage.activeSelf);
        Assert.Equal("unlocked", PlayerPrefs.GetString("Level3"));
        Assert.Equal(200, PlayerPrefs.GetInt("Score"));
        Assert.True(TimeController.parktest);
        Assert.Equal(1, Logged("ADManager.GameplayAd"));
    }

    [Fact]
    public void ParkingLot1ProgressGoesBackWhenAWheelLeaves()
    {
        var lot = Add<ParkingLot1>("Lot");
        lot.progress = Add<Image>("Progress");
        lot.FullImage = Obj("Full", null, false);
        Play();
        Wheels(lot, "OnTriggerEnter", "FL", "FR", "RR", "RL");
        Engine.Frame();
        // With all four wheels in, the bar is full at 1 and FullImage is hidden.
        Assert.Equal(1f, lot.progress.fillAmount);
        Assert.False(lot.FullImage.activeSelf);
        Wheels(lot, "OnTriggerExit", "FL", "FR", "RR");
        Engine.Frame();
        // Three wheels leave, so one of four remains and the bar falls to 0.25, which shows
        // FullImage again.
        Assert.Equal(0.25f, lot.progress.fillAmount);
        Assert.True(lot.FullImage.activeSelf);
    }

    Parking ParkingSpot(bool first, bool second, bool third)
    {
        // refuler and Ground1 exist before Play because Parking ties itself to them: parking1 ends
        // up as Ground1 and refuler starts hidden, as the asserts check.
        Obj("refuler");
        var ground = Obj("Ground1");
        var spot = Add<Parking>("Spot A");
        spot.parkm = Obj("ParkMessage");
        (spot.successcounter1, spot.successcounter2, spot.successcounter3) = (first, second, third);
        Play();
        Assert.False(spot.parkm.activeSelf || spot.refuler.activeSelf);
        Assert.Same(ground, spot.parking1);
        return spot;
    }

    void Tyres(Parking spot, string message, params string[] tags)
    {
        foreach (var tag in tags)
        {
            // Each wheel is tagged with its corner name, which is how the spot tells the four
            // wheels apart.
            var wheel = Add<Collider>(tag);
            wheel.gameObject.tag = tag;
            spot.gameObject.SendMessage(message, wheel);
        }
    }

    [Fact]
    public void ParkingSpotRunsItsMessagesOnceAllWheelsAreIn()
    {
        var spot = ParkingSpot(true, false, false);
        // Three wheels are not enough; the spot only records its own name as currentparking.
        Tyres(spot, "OnTriggerStay", "WheelFL", "WheelFR", "WheelRL");
        Engine.Frame();
        Assert.False(Parking.Success);
        Assert.Equal("Spot A", spot.currentparking);
        Tyres(spot, "OnTriggerStay", "WheelRR");
        Engine.Frame();
        Assert.True(Parking.Success);
        Assert.True(spot.parkm.activeSelf && spot.refuler.activeSelf);
        // After 4.1 s the message and parking1 are hidden while refuler stays shown.
        Engine.Run(4.1f);
        Assert.False(spot.parkm.activeSelf || spot.parking1.activeSelf);
        Assert.True(spot.refuler.activeSelf);
        // Leaving clears all four wheel flags at once, with no frame needed.
        Tyres(spot, "OnTriggerExit", "WheelFL", "WheelFR", "WheelRL", "WheelRR");
        Assert.False(spot.FrontLeft || spot.FrontRight || spot.RearLeft || spot.RearRight);
    }

    [Fact]
    public void ParkingMessagesFollowTheSpotsCounters()
    {
        var spot = ParkingSpot(false, false, true);
        Tyres(spot, "OnTriggerStay", "WheelFL", "WheelFR", "WheelRL", "WheelRR");
        Engine.Frame();
        Assert.True(spot.parkm.activeSelf);
        Assert.False(spot.refuler.activeSelf);
        // With counter 3 the message lasts longer: still shown at 4.5 s and gone by 5.1 s. refuler
        // never shows and parking1 stays.
        Engine.Run(4.5f);
        Assert.True(spot.parkm.activeSelf);
        Engine.Run(0.6f);
        Assert.False(spot.parkm.activeSelf);
        Assert.True(spot.parking1.activeSelf);
    }

    [Fact]
    public void TireShopSwapsTheTiresThenSendsTheCarOn()
    {
        var car = Add<TireShop>("Car");
        car.gameObject.AddComponent<Rigidbody>().velocity = new Vector3(0, 0, 5);
        car.tirepoint = Obj("TirePoint");
        car.CarPos = Spot("CarPos", 7);
        (car.stand, car.changer, car.changer1) = (Add<Animator>("Stand").gameObject, Add<Animator>("Changer").gameObject, Add<Animator>("Changer1").gameObject);
        // The animators start disabled so the collision's enabling of them can be seen.
        foreach (var a in new[] { car.stand, car.changer, car.changer1 }) a.GetComponent<Animator>().enabled = false;
        (car.Tire1, car.Tire2, car.TireCar, car.TireShop1) = (Obj("Tire1"), Obj("Tire2"), Obj("TireCar"), Obj("TireShop"));
        (car.ArrowTireShop, car.rain, car.Controls, car.gopark) = (Obj("Arrow"), Obj("Rain", null, false), Obj("Controls"), Obj("GoPark", null, false));
        Animator changer = car.changer.GetComponent<Animator>(), stand = car.stand.GetComponent<Animator>();
        Play();
        GamePlay.env = true;
        // The collision with tirepoint stops the car at once and hands over to the shop. Placing
        // the car at CarPos and enabling the animators wait for the next frame.
        car.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = car.tirepoint });
        Assert.Equal(new Vector3(0, 0, 0), car.GetComponent<Rigidbody>().velocity);
        Assert.False(car.Controls.activeSelf || car.tirepoint.activeSelf || car.ArrowTireShop.activeSelf);
        Assert.True(car.TireShop1.activeSelf);
        Engine.Frame();
        Assert.Equal(car.CarPos.transform.position, car.transform.position);
        Assert.True(stand.enabled && changer.enabled);
        float now = 0;
        // now holds the seconds already run, so each At argument is an absolute time since the
        // collision. Engine.Run only covers the difference.
        void At(float seconds)
        {
            Engine.Run(seconds - now);
            now = seconds;
        }
        // Each pair of checks brackets one timed step by a second: tire 1 and Changebool1 between
        // 4.5 and 5.5 s, Changebool2 between 11.5 and 12.5 s, and the car tire back with
        // Changebool3 between 20.5 and 21.5 s.
        At(4.5f);
        Assert.False(car.Tire1.activeSelf || changer.GetBool("Changebool1"));
        At(5.5f);
        Assert.True(car.Tire1.activeSelf && changer.GetBool("Changebool1"));
        Assert.False(car.TireCar.activeSelf);
        At(11.5f);
        Assert.False(changer.GetBool("Changebool2"));
        At(12.5f);
        Assert.True(changer.GetBool("Changebool2"));
        At(20.5f);
        Assert.False(car.TireCar.activeSelf || changer.GetBool("Changebool3"));
        At(21.5f);
        Assert.True(car.TireCar.activeSelf && changer.GetBool("Changebool3"));
        Assert.False(car.Tire1.activeSelf);
        // Controls, the park hint and TireChange come back between 25.5 and 26.5 s. The hint then
        // hides between 28.5 and 29.5 s, and rain appears between 30.5 and 31.5 s.
        At(25.5f);
        Assert.False(car.Controls.activeSelf || car.gopark.activeSelf);
        At(26.5f);
        Assert.True(car.Controls.activeSelf && car.gopark.activeSelf && stand.GetBool("TireChange"));
        Assert.False(car.TireShop1.activeSelf);
        At(28.5f);
        Assert.True(car.gopark.activeSelf);
        At(29.5f);
        Assert.False(car.gopark.activeSelf);
        At(30.5f);
        Assert.False(car.rain.activeSelf);
        At(31.5f);
        Assert.True(car.rain.activeSelf);
        // Entering the TireRain trigger hides the rain again at once.
        car.gameObject.SendMessage("OnTriggerEnter", Add<Collider>("TireRain"));
        Assert.False(car.rain.activeSelf);
    }
}
