// Scene 0: one test a job, then the rules they rest on.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test gets a fresh instance, so the SceneTest constructor resets the engine, the prefs, the
/// game statics and the captured log before every test. Each test then builds only the objects it
/// needs under the inactive root.
/// </summary>
public class MenuTests : SceneTest
{
    /// <summary>
    /// Only Menu() sets this field, so Button and any test that reads ui must call Menu() first.
    /// </summary>
    UI_Manager ui;

    /// <summary>
    /// Reads the label of the select button's child named "Text", which Menu() creates. The lookup
    /// is by name, so renaming that child breaks every assertion on Button.
    /// </summary>
    string Button => ui.SelectButton.transform.Find("Text").GetComponent<Text>().text;

    /// <summary>
    /// Wires every UI_Manager field the tests touch while the root is inactive. Play() then
    /// activates the root and runs one frame, so the manager starts with all references in place
    /// and with any prefs the test set beforehand.
    /// </summary>
    void Menu()
    {
        ui = Add<UI_Manager>("Menu");
        ui.gameObject.AddComponent<AudioSource>();
        ui.score = Add<Text>("Score");
        ui.carcost = Add<Text>("Cost");
        // Next and Previous are found by name under CarsSelection in the browsing test, so these
        // names must match.
        ui.CarsSelection = Obj("CarsSelection");
        Obj("Next", ui.CarsSelection);
        Obj("Previous", ui.CarsSelection);
        ui.LockIcon = Obj("Lock");
        // The select button needs an Image because the buy test checks which sprite it shows.
        ui.SelectButton = Add<Image>("SelectButton").gameObject;
        Add<Text>("Text", ui.SelectButton);
        ui.Selectb = new Sprite();
        ui.wachadd = new Sprite();
        // Cars, Bikes and carPrice line up by index. Vehicle 1 costs 1000, which the tests read
        // back as "1000" and use as the threshold for buying.
        ui.Cars = new[] { Obj("Car 0", null, false), Obj("Car 1", null, false), Obj("Car 2", null, false) };
        ui.Bikes = new[] { Obj("Bike 0", null, false), Obj("Bike 1", null, false), Obj("Bike 2", null, false) };
        ui.carPrice = new[] { 0, 1000, 2000 };
        ui.scorePannel = Obj("ScorePanel", null, false);
        ui.LevelSelection = Obj("LevelSelection", null, false);
        // The level buttons are named "2" and "3". Index 0 is level 2, so setting "Level3" should
        // show only Levels[1].
        ui.Levels = new[] { Obj("2", ui.LevelSelection), Obj("3", ui.LevelSelection) };
        ui.LockedLevels = new[] { Obj("2 locked", ui.LevelSelection), Obj("3 locked", ui.LevelSelection) };
        // The tests rely on this order: index 0 is the offline result and index 2 is the rewarded
        // result.
        ui.AdsResult = new[] { Obj("Offline", null, false), Obj("Failed", null, false), Obj("Rewarded", null, false) };
        // The loading screen starts inactive and empty (fillAmount 0). Tests start it either by
        // choosing a level or by activating it directly.
        var loading = Add<LoadingWait2>("Loading", null, false);
        ui.LoadingScreen = loading.gameObject;
        loading.full = Add<Image>("Bar", ui.LoadingScreen);
        loading.full.fillAmount = 0;
        loading.percentage = Add<Text>("Percentage", ui.LoadingScreen);
        Play();
    }

    /// <summary>
    /// Puts HoldToStart, its Image and its CanvasGroup on one object, so hiding that object hides
    /// all three. The loading screen starts hidden.
    /// </summary>
    HoldToStart Hold()
    {
        var hold = Add<HoldToStart>("Hold");
        hold.img = hold.gameObject.AddComponent<Image>();
        hold.start = hold.gameObject.AddComponent<CanvasGroup>();
        hold.LoadingScreen = Obj("Loading", null, false);
        Play();
        return hold;
    }

    [Fact]
    public void HoldDrainsFillAndAlphaThenShowsLoadingScreen()
    {
        var hold = Hold();
        hold.Down();
        // The assertions imply the fill and the alpha each drop 0.62 in 0.5 s, about 1.24 per
        // second from full. Both reach zero before the second half-second ends, and only then does
        // the loading screen appear.
        Engine.Run(0.5f);
        Assert.Equal(0.38f, hold.img.fillAmount, 3);
        Assert.Equal(0.38f, hold.start.alpha, 3);
        Assert.False(hold.LoadingScreen.activeSelf);
        Engine.Run(0.5f);
        Assert.Equal(0f, hold.img.fillAmount);
        Assert.True(hold.start.alpha <= 0);
        Assert.True(hold.LoadingScreen.activeSelf);
        Assert.False(hold.gameObject.activeSelf);
    }

    [Fact]
    public void AfterMainMenuHoldIsSkippedOnce()
    {
        // The flag is set before Play, so the skip happens at start. The test expects the flag to
        // be reset to "Yes", so the next start holds again.
        PlayerPrefs.SetString("Hold", "no");
        var hold = Hold();
        Assert.True(hold.LoadingScreen.activeSelf);
        Assert.False(hold.gameObject.activeSelf);
        Assert.Equal("Yes", PlayerPrefs.GetString("Hold"));
    }

    [Fact]
    public void LoadingBarFillsThenOpensMenuWithOneInterstitial()
    {
        var loading = Add<LoadingWait1>("Loading");
        loading.full = Add<Image>("Bar");
        loading.full.fillAmount = 0;
        loading.percentage = Add<Text>("Percentage");
        loading.menu = Obj("Menu", null, false);
        Play();
        // At 100/60 ≈ 1.67 s the label reads "30" with no percent sign. After 5.5 s in total the
        // menu is still hidden. By 5.6 s the label reads "98 %" and the menu is shown.
        Engine.Run(100 / 60f);
        Assert.Equal("30", loading.percentage.text);
        Engine.Run(230 / 60f);
        Assert.False(loading.menu.activeSelf);
        Engine.Run(0.1f);
        Assert.Equal("98 %", loading.percentage.text);
        Assert.True(loading.menu.activeSelf);
        Assert.False(loading.gameObject.activeSelf);
        // Logged counts captured console lines equal to the text after trimming, so each
        // interstitial request must print exactly this line once.
        Assert.Equal(1, Logged("ADManager.ShowInterstitial"));
    }

    [Fact]
    public void IntroWaitsSixSecondsThenShowsCarSelection()
    {
        var wait = Add<LoadingWait>("Intro");
        var animator = wait.gameObject.AddComponent<Animator>();
        animator.enabled = false;
        wait.CarSelection = Obj("CarSelection", null, false);
        Play();
        // At 5.9 s neither the animator nor the car selection may be on. At 6.1 s both must be on
        // and the intro object must be off.
        Engine.Run(5.9f);
        Assert.False(animator.enabled || wait.CarSelection.activeSelf);
        Engine.Run(0.2f);
        Assert.True(animator.enabled && wait.CarSelection.activeSelf);
        Assert.False(wait.gameObject.activeSelf);
    }

    [Fact]
    public void MenuStartSetsFirstRunPrefsAndShowsSavedState()
    {
        // The prefs and the time scale are set before Menu(), so start-up reads them. Time scale 0
        // proves the menu restores it to 1. The saved vehicle 1 shows its cost of 1000 and the
        // ad-unlock label.
        PlayerPrefs.SetInt("SelectedVehicle", 1);
        PlayerPrefs.SetInt("Score", 300);
        Time.timeScale = 0;
        Menu();
        Assert.Equal("On", PlayerPrefs.GetString("Audio"));
        Assert.Equal("On", PlayerPrefs.GetString("Start"));
        Assert.False(ui.GetComponent<AudioSource>().mute);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("Watch Ad To Unlock", Button);
        Assert.Equal("1000", ui.carcost.text);
        Assert.Equal("300", ui.score.text);
        Assert.True(ui.LockedLevels[0].activeSelf);
    }

    [Fact]
    public void BrowsingStepsStopsAtTheEndsAndShowsOnlyThePickedType()
    {
        Menu();
        ui.CarsSelect();
        Assert.True(ui.Cars[0].activeSelf);
        // Three steps forward from index 0 stop at index 2, the last car, and hide the Next arrow.
        ui.Next();
        ui.Next();
        ui.Next();
        // A frame runs so per-frame code has its turn before the arrows and visibility are
        // checked.
        Engine.Frame();
        Assert.Equal(new[] { false, false, true }, ui.Cars.Select(c => c.activeSelf));
        Assert.DoesNotContain(ui.Bikes, b => b.activeSelf);
        Assert.False(ui.CarsSelection.transform.Find("Next").gameObject.activeSelf);
        Assert.True(ui.CarsSelection.transform.Find("Previous").gameObject.activeSelf);
        ui.levelBack();
        ui.BikeSelect();
        // From an index of at most 2, three steps back stop at 0 with only the first bike shown
        // and the Previous arrow hidden.
        ui.Previous();
        ui.Previous();
        ui.Previous();
        Engine.Frame();
        Assert.Equal(new[] { true, false, false }, ui.Bikes.Select(b => b.activeSelf));
        Assert.DoesNotContain(ui.Cars, c => c.activeSelf);
        Assert.False(ui.CarsSelection.transform.Find("Previous").gameObject.activeSelf);
        ui.levelBack();
        // levelBack is expected to hide the shown bike and clear both static type flags.
        Assert.False(ui.Bikes[0].activeSelf || UI_Manager.bike || UI_Manager.car);
    }

    [Fact]
    public void BuyingAVehicleThenSelectingIt()
    {
        // Vehicle 0 costs 0 and shows "Select". Vehicle 1 costs 1000, so the first call pays it:
        // 1500 - 1000 = 500. The second call saves the selection and moves on to level selection.
        PlayerPrefs.SetInt("Score", 1500);
        Menu();
        Assert.Equal("Select", Button);
        ui.Next();
        Assert.Equal("Watch Ad To Unlock", Button);
        Assert.Same(ui.wachadd, ui.SelectButton.GetComponent<Image>().sprite);
        Assert.True(ui.LockIcon.activeSelf);
        ui.SaveSelectedVehicleAndAds();
        Assert.Equal(500, PlayerPrefs.GetInt("Score"));
        Assert.Equal("Select", Button);
        Assert.False(ui.LockIcon.activeSelf);
        ui.SaveSelectedVehicleAndAds();
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedVehicle"));
        Assert.False(ui.CarsSelection.activeSelf);
        Assert.True(ui.LevelSelection.activeSelf);
    }

    [Fact]
    public void AdRewardOnlineAndAdButtons()
    {
        // Online, the reward adds 500 to a score of 0 and shows AdsResult[2]. Across Menu and the
        // three calls, two gameplay-ad lines and one interstitial line are expected.
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Menu();
        ui.watchaddd();
        Assert.Equal(500, PlayerPrefs.GetInt("Score"));
        Assert.True(ui.AdsResult[2].activeSelf);
        ui.Quitad();
        ui.Backad();
        Assert.Equal(2, Logged("ADManager.GameplayAd"));
        Assert.Equal(1, Logged("ADManager.ShowInterstitial"));
    }

    [Fact]
    public void LevelButtonShowsOnlyOnceItsKeyIsSet()
    {
        // Any value under the key counts. Only level 3 is set, so level 2 keeps its locked button.
        PlayerPrefs.SetString("Level3", "unlocked");
        Menu();
        Assert.Equal(new[] { false, true }, ui.Levels.Select(l => l.activeSelf));
        Assert.Equal(new[] { true, false }, ui.LockedLevels.Select(l => l.activeSelf));
    }

    [Fact]
    public void ChoosingALevelLoadsTheBikeScene()
    {
        // -1 marks that no scene has loaded yet. The handler records the build index of the loaded
        // scene.
        int loaded = -1;
        SceneManager.sceneLoaded += scene => loaded = scene.buildIndex;
        Menu();
        ui.BikeSelect();
        // This is a new object named "3", not Levels[1]. The test expects the saved level to be
        // that object's name.
        EventSystem.current.currentSelectedGameObject = Obj("3", ui.LevelSelection);
        ui.SaveSelectedLevel();
        Assert.Equal("3", PlayerPrefs.GetString("Level"));
        Assert.False(ui.LevelSelection.activeSelf);
        Assert.True(ui.LoadingScreen.activeSelf);
        Assert.Equal(1, Logged("ADManager.ShowInterstitial"));
        // At 245/60 ≈ 4.08 s nothing has loaded yet. By about 4.18 s the bike choice has loaded
        // scene 1.
        Engine.Run(245 / 60f);
        Assert.Equal(-1, loaded);
        Engine.Run(0.1f);
        Assert.Equal(1, loaded);
    }

    [Fact]
    public void StoreLinksOpenAndExitQuits()
    {
        Menu();
        ui.RateUs();
        ui.More();
        ui.More1();
        ui.More2();
        ui.More3();
        // Each store call is seen as one captured console line with this prefix, so five calls
        // must give five lines.
        var urls = log.ToString().Split('\n').Where(l => l.StartsWith("Application.OpenURL ")).ToList();
        Assert.Equal(5, urls.Count);
        Assert.All(urls, u => Assert.StartsWith("Application.OpenURL https://play.google.com/store/apps/", u));
        ui.Exit();
        Assert.True(Engine.quit);
    }

    [Fact]
    public void TrialIsSetByTheButtonAndClearedByTheMenu()
    {
        // The static flag is set before Menu() to prove that start-up clears it.
        UI_Manager.Trialbool = true;
        Menu();
        Assert.False(UI_Manager.Trialbool);
        ui.Trial();
        Assert.True(UI_Manager.Trialbool);
    }

    [Fact]
    public void ShowroomCameraGlidesToTheNextCarAndBack()
    {
        var cam = Add<smothlyfollowcam>("Camera");
        cam.gameObject.AddComponent<Camera>();
        // The cars stand 10 apart on x and turn 10° more each. The camera starts at the origin,
        // where car 0 stands.
        cam.Cars = Enumerable.Range(0, 5).Select(i => Add<Camera>("Car " + i).gameObject).ToArray();
        for (int i = 0; i < 5; i++)
        {
            cam.Cars[i].transform.position = new Vector3(10 * i, 0, 0);
            cam.Cars[i].transform.rotation = Quaternion.Euler(0, 10 * i, 0);
        }
        Play();
        cam.next();
        Engine.Run(0.75f);
        // After 0.75 s the camera is about halfway (5 ± 0.5). By 1.55 s it is at car 1 within 0.2,
        // with car 1's rotation exactly.
        Assert.Equal(5f, cam.transform.position.x, 0.5f);
        Engine.Run(0.8f);
        Assert.Equal(10f, cam.transform.position.x, 0.2f);
        Assert.Equal(cam.Cars[1].transform.rotation, cam.transform.rotation);
        cam.previous();
        Engine.Run(1.6f);
        Assert.Equal(0f, cam.transform.position.x, 0.2f);
        Assert.Equal(cam.Cars[0].transform.rotation, cam.transform.rotation);
    }

    [Fact]
    public void ModelsSpinAboutTheirAxesEachFrame()
    {
        // A 30° tilt about x separates the two spaces. A world-space spin multiplies on the left
        // (spin * tilt), and a local spin multiplies on the right (tilt * spin).
        var tilt = Quaternion.Euler(30, 0, 0);
        Transform Spinner<T>() where T : MonoBehaviour, new()
        {
            var t = Add<T>(typeof(T).Name).transform;
            t.rotation = tilt;
            return t;
        }
        var world = new[] { Spinner<rotater>(), Spinner<rotater1>(), Spinner<rotater2>() };
        var own = new[] { Spinner<rotaterx>(), Spinner<RotateTireChange>() };
        // Play runs exactly one frame, so each expected angle is one frame's step.
        Play();
        Assert.Equal(Quaternion.Euler(0, 20, 0) * tilt, world[0].rotation);
        Assert.Equal(Quaternion.Euler(20, 0, 0) * tilt, world[1].rotation);
        Assert.Equal(Quaternion.Euler(0, 1, 0) * tilt, world[2].rotation);
        Assert.Equal(tilt * Quaternion.Euler(0, 20, 0), own[0].rotation);
        Assert.Equal(tilt * Quaternion.Euler(0, 10, 0), own[1].rotation);
    }

    [Fact]
    public void LockedVehicleWithTooLittleScoreShowsScorePanelAndPaysNothing()
    {
        // A score of 999 is one short of vehicle 1's price of 1000. Nothing is paid, the missing
        // "Vehicle1" key reads as "", and car selection stays open.
        PlayerPrefs.SetInt("Score", 999);
        Menu();
        ui.Next();
        ui.SaveSelectedVehicleAndAds();
        Assert.True(ui.scorePannel.activeSelf);
        Assert.Equal(999, PlayerPrefs.GetInt("Score"));
        Assert.Equal("", PlayerPrefs.GetString("Vehicle1"));
        Assert.True(ui.CarsSelection.activeSelf);
    }

    [Fact]
    public void AdRewardOfflineShowsTheOfflineResultAndAddsNothing()
    {
        // Offline, only AdsResult[0] appears. The score stays at the missing-key value 0, and no
        // gameplay ad is requested.
        Application.internetReachability = NetworkReachability.NotReachable;
        Menu();
        ui.watchaddd();
        Assert.True(ui.AdsResult[0].activeSelf);
        Assert.False(ui.AdsResult[2].activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("Score"));
        Assert.Equal(0, Logged("ADManager.GameplayAd"));
    }

    [Fact]
    public void LevelLoadingWithoutAVehicleFlagStaysUntilOneIsSet()
    {
        Menu();
        // Activating the screen directly leaves both type flags false, as the base constructor
        // reset them. The bar still reaches "98 %" but no scene loads until car is set. One frame
        // after that, scene 2 loads.
        ui.LoadingScreen.SetActive(true);
        Engine.Run(6f);
        Assert.Equal("98 %", ui.LoadingScreen.GetComponent<LoadingWait2>().percentage.text);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        UI_Manager.car = true;
        Engine.Frame();
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }
}
