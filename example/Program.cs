// The host's part of the game's main path: builds scene 0 (menu) and scene 1 (bike levels) as their
// scene files would, runs real frames, presses the buttons and delivers the finish-line trigger.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Set by BuildMenu and BuildBikeLevel on each scene load, so after a reload they point at the new
// scene's objects, because the load drops the old ones from Engine.
GameObject root = null;
HoldToStart hold = null;
UI_Manager ui = null;
GamePlay gamePlay = null;
Finel finel = null;

// Runs at the end of the frame that performs a load. The root stays inactive while it is filled,
// so no behaviour gets Awake or OnEnable before its fields are wired. SetActive(true) then wakes
// the root and its active children in one pass.
SceneManager.sceneLoaded += scene =>
{
    Step($"scene {scene.buildIndex} loaded");
    root = new GameObject("Canvas");
    root.SetActive(false);
    if (scene.buildIndex == 0) BuildMenu(); else BuildBikeLevel();
    root.SetActive(true);
};

// The load is only queued. The first frame ends by building scene 0, and the second is the one in
// which the new behaviours get Start and their first Update.
SceneManager.LoadScene(0);
Engine.Frame();
Engine.Frame();
hold.Down();
// Stops as soon as HoldToStart hides its own object, or at the frame cap in RunUntil.
RunUntil(() => !hold.gameObject.activeSelf);
Step($"hold: fill {hold.img.fillAmount}, alpha {hold.start.alpha}, hold hidden, loading screen shown {hold.LoadingScreen.activeSelf}");

var loading = hold.LoadingScreen.GetComponent<LoadingWait1>();
// Waits for LoadingWait1 to switch on the menu, whose object BuildMenu handed to it as menu.
RunUntil(() => ui.gameObject.activeSelf);
Engine.Frame();
Step($"loading: bar {loading.full.fillAmount}, text \"{loading.percentage.text}\", menu shown, loading shown {loading.gameObject.activeSelf}");

ui.BikeSelect();
Step($"BikeSelect: bike 0 shown {ui.Bikes[0].activeSelf}, car 0 shown {ui.Cars[0].activeSelf}, button \"{ui.SelectButton.transform.Find("Text").GetComponent<Text>().text}\"");
ui.SaveSelectedVehicleAndAds();
Step($"Select: SelectedVehicle {PlayerPrefs.GetInt("SelectedVehicle")}, cars page shown {ui.CarsSelection.activeSelf}, levels page shown {ui.LevelSelection.activeSelf}");

// The level comes from the selected button. As the tests show, that button's name becomes the
// Level pref, so the button named 1 picks level 1.
EventSystem.current.currentSelectedGameObject = ui.LevelSelection.transform.Find("1").gameObject;
ui.SaveSelectedLevel();
Step($"level button 1: Level \"{PlayerPrefs.GetString("Level")}\", levels page shown {ui.LevelSelection.activeSelf}, loading screen shown {ui.LoadingScreen.activeSelf}");
// Frames run until scene 1 is active. That load rebuilds the level through the sceneLoaded
// handler, so gamePlay and finel now refer to the new objects.
RunUntil(() => SceneManager.GetActiveScene().buildIndex == 1);

// The load finished at the end of the previous frame, so this frame gives the new behaviours their
// Start before the placement is printed.
Engine.Frame();
var car = gamePlay.Cars[0];
var bike = gamePlay.bikes[0];
Step($"level 1 shown {gamePlay.Levelsplay[0].activeSelf}: car at {car.transform.position} held {car.GetComponent<Rigidbody>().isKinematic}, bike at {bike.transform.position} held {bike.GetComponent<Rigidbody>().isKinematic}");
// Prints at 0, 1, 2 and 3 seconds after the countdown starts. Each Engine.Run(1f) is 60 frames of
// 1/60 s.
gamePlay.countdown();
for (int second = 0; second < 4; second++)
{
    Step($"countdown \"{gamePlay.goText.text}\", car held {car.GetComponent<Rigidbody>().isKinematic}, bike held {bike.GetComponent<Rigidbody>().isKinematic}");
    Engine.Run(1f);
}
// One more second lets the countdown text hide before it is checked.
Engine.Run(1f);
Step($"countdown text shown {gamePlay.goText.gameObject.activeSelf}");

// Nothing moves the bodies, so the finish trigger is delivered by hand with the vehicle's
// collider. The bike comes first, which makes it the winner.
finel.gameObject.SendMessage("OnTriggerEnter", bike.GetComponent<Collider>());
Step($"bike crosses the finish: success panel {finel.SeccessPannel.activeSelf}, failed panel {finel.FailedPannel.activeSelf}, controls {gamePlay.controls.activeSelf}, Score {PlayerPrefs.GetInt("Score")}, Level2 \"{PlayerPrefs.GetString("Level2")}\"");
// The later crossing leaves the panels and Score as they were. Only after the following frame are
// both vehicles held again.
finel.gameObject.SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
Engine.Frame();
Step($"car crosses later: failed panel {finel.FailedPannel.activeSelf}, Score {PlayerPrefs.GetInt("Score")}; after a frame car held {car.GetComponent<Rigidbody>().isKinematic}, bike held {bike.GetComponent<Rigidbody>().isKinematic}, level 2 button shown {gamePlay.Levels[0].activeSelf}");

// MainMenu sets Hold to no, clears the bike and car flags and queues scene 0. The first frame
// below loads it and the second starts the new menu.
gamePlay.MainMenu();
Step($"MainMenu: Hold \"{PlayerPrefs.GetString("Hold")}\", bike flag {UI_Manager.bike}");
Engine.Frame();
Engine.Frame();
Step($"menu again: hold shown {hold.gameObject.activeSelf}, loading screen shown {hold.LoadingScreen.activeSelf}, Hold \"{PlayerPrefs.GetString("Hold")}\"");

void Step(string line) => Console.WriteLine("> " + line);

// Gives up after 6000 frames, 100 seconds at 1/60 s, and returns without error. A state that never
// comes then shows up in the next Step line instead of hanging.
void RunUntil(Func<bool> done)
{
    for (int frame = 0; !done() && frame < 6000; frame++) Engine.Frame();
}

// Parenting comes before SetActive so activeness is judged with the parent. Under the inactive
// root nothing is woken yet.
GameObject Obj(string name, GameObject parent, bool active = true)
{
    var o = new GameObject(name);
    o.transform.SetParent(parent.transform);
    o.SetActive(active);
    return o;
}

T Add<T>(string name, GameObject parent, bool active = true) where T : Component, new() => Obj(name, parent, active).AddComponent<T>();

// An Image starts full, so bars are emptied to show progress from zero.
Image Bar(string name, GameObject parent)
{
    var bar = Add<Image>(name, parent);
    bar.fillAmount = 0;
    return bar;
}

// Vehicles start hidden under the root. Each gets the tag the level scripts check, car or Bike,
// plus a body and a collider for the finish trigger.
GameObject Vehicle(string name, string tag)
{
    var v = Obj(name, root, false);
    v.tag = tag;
    v.AddComponent<Rigidbody>();
    v.AddComponent<Collider>();
    return v;
}

// A spawn point carries only a position, which GamePlay copies onto the chosen vehicle.
GameObject Spot(string name, float x)
{
    var spot = Obj(name, root);
    spot.transform.position = new Vector3(x, 0, 10);
    return spot;
}

// Builds the menu: the hold control with its loading screen, the inactive UI_Manager page with two
// cars and two bikes whose carPrice entries line up by index, and the level page with button 1 and
// button 2 with its locked twin.
void BuildMenu()
{
    hold = Add<HoldToStart>("HoldToStart", root);
    hold.img = Add<Image>("Fill", hold.gameObject);
    hold.start = hold.gameObject.AddComponent<CanvasGroup>();
    var loading = Add<LoadingWait1>("Loading", root, false);
    hold.LoadingScreen = loading.gameObject;
    loading.full = Bar("Bar", loading.gameObject);
    loading.percentage = Add<Text>("Percentage", loading.gameObject);

    ui = Add<UI_Manager>("Menu", root, false);
    loading.menu = ui.gameObject;
    ui.gameObject.AddComponent<AudioSource>();
    ui.score = Add<Text>("Score", ui.gameObject);
    ui.carcost = Add<Text>("Cost", ui.gameObject);
    ui.CarsSelection = Obj("CarsSelection", ui.gameObject);
    Obj("Next", ui.CarsSelection);
    Obj("Previous", ui.CarsSelection);
    ui.LockIcon = Obj("Lock", ui.CarsSelection);
    ui.SelectButton = Add<Image>("SelectButton", ui.CarsSelection).gameObject;
    Add<Text>("Text", ui.SelectButton);
    ui.Selectb = new Sprite();
    ui.wachadd = new Sprite();
    ui.Cars = new[] { Obj("Car 0", ui.CarsSelection, false), Obj("Car 1", ui.CarsSelection, false) };
    ui.Bikes = new[] { Obj("Bike 0", ui.CarsSelection, false), Obj("Bike 1", ui.CarsSelection, false) };
    ui.carPrice = new[] { 0, 1000 };
    ui.scorePannel = Obj("ScorePanel", ui.gameObject, false);
    ui.LevelSelection = Obj("LevelSelection", ui.gameObject, false);
    // Found by name when a level is picked.
    Obj("1", ui.LevelSelection);
    ui.Levels = new[] { Obj("2", ui.LevelSelection) };
    ui.LockedLevels = new[] { Obj("2 locked", ui.LevelSelection) };
    var loadingLevel = Add<LoadingWait2>("LoadingLevel", ui.gameObject, false);
    ui.LoadingScreen = loadingLevel.gameObject;
    loadingLevel.full = Bar("Bar", loadingLevel.gameObject);
    loadingLevel.percentage = Add<Text>("Percentage", loadingLevel.gameObject);
}

// Builds scene 1 with one level, one car and one bike. The finish sits under Level 1, so it is
// active only once GamePlay shows that level.
void BuildBikeLevel()
{
    gamePlay = Add<GamePlay>("GamePlay", root);
    gamePlay.gameObject.AddComponent<AudioSource>();
    gamePlay.rain = Obj("Rain", root);
    gamePlay.controls = Obj("Controls", root);
    gamePlay.goText = Add<Text>("GoText", root);
    gamePlay.Levels = new[] { Obj("2", root) };
    gamePlay.LockedLevels = new[] { Obj("2 locked", root) };
    gamePlay.Levelsplay = new[] { Obj("Level 1", root, false) };
    gamePlay.LevelCarPositions = new[] { Spot("Car spawn", -2) };
    gamePlay.LevelBikePositions = new[] { Spot("Bike spawn", 2) };
    gamePlay.Cars = new[] { Vehicle("Car", "car") };
    gamePlay.bikes = new[] { Vehicle("Bike", "Bike") };
    finel = Add<Finel>("Finish", gamePlay.Levelsplay[0]);
    finel.controls = gamePlay.controls;
    finel.SeccessPannel = Obj("SuccessPanel", root, false);
    finel.FailedPannel = Obj("FailedPanel", root, false);
}
