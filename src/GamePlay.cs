//
// code for the Main Menu and Pause panel / Level selection
//

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Runs the in-level side: places the chosen vehicle for the saved level, handles pause, resume,
/// restart, level locks, weather and lighting, steering mode, and the start countdown.
/// </summary>
public class GamePlay : MonoBehaviour
{
    public static bool env;

    public GameObject message;
    public GameObject start;
    public Sprite stop, run;
    public bool checkEngine;
    public GameObject rain;
    public Material night;
    public Material Day;
    public Light Dlight;
    public GameObject envselection;
    public GameObject Ground;
    public Texture[] groundTextures;





    [Header("Level Selection GameObjects")]
    [Space(10)]


    public GameObject[] Levels;
    public GameObject[] LockedLevels;
    public GameObject[] HelpGameObjects;

    public GameObject controls;

    //game objects that will be need to be activated before or after the level begins
    public GameObject[] Cars;
    public GameObject[] bikes;

    public GameObject[] Levelsplay;
    public GameObject[] LevelCarPositions;
    public GameObject[] LevelBikePositions;

    public Text goText;

    /// <summary>
    /// The "Level" pref holds the level number as text, so level N turns on Levelsplay[N-1] and
    /// moves the car and the bike at index SelectedVehicle to that level's spawn points. int.Parse
    /// throws if the pref is not a whole number.
    /// </summary>
    private void Awake()
    {
        //dis les shit is for when the player is could activate and change the position of the car and bike for each level
        for (int i = 0; i <= Levels.Length; i++)
        {

            // One vehicle index drives both Cars and bikes, so both arrays need an entry for every
            // selectable index.
            if (int.Parse(PlayerPrefs.GetString("Level")) == i + 1)
            {
                Levelsplay[i].SetActive(true);
                Cars[PlayerPrefs.GetInt("SelectedVehicle")].SetActive(true);
                bikes[PlayerPrefs.GetInt("SelectedVehicle")].SetActive(true);
                Cars[PlayerPrefs.GetInt("SelectedVehicle")].transform.position = LevelCarPositions[i].transform.position;
                Cars[PlayerPrefs.GetInt("SelectedVehicle")].transform.rotation = LevelCarPositions[i].transform.rotation;
                bikes[PlayerPrefs.GetInt("SelectedVehicle")].transform.position = LevelBikePositions[i].transform.position;
                bikes[PlayerPrefs.GetInt("SelectedVehicle")].transform.rotation = LevelBikePositions[i].transform.rotation;

                // Kinematic bodies ignore forces, so both vehicles stay on their spawn points
                // until wait() clears the flag at "Go".
                Cars[PlayerPrefs.GetInt("SelectedVehicle")].GetComponent<Rigidbody>().isKinematic = true;
                bikes[PlayerPrefs.GetInt("SelectedVehicle")].GetComponent<Rigidbody>().isKinematic = true;

            }
        }

    }


    private void Start()
    {
        rain.SetActive(false);
        // Static fields keep their value across scene loads, so the rain flag is reset when each
        // level starts.
        env = false;

        /// The if code for the music
        if (PlayerPrefs.GetString("Audio") != "On")
        {
            GetComponent<AudioSource>().mute = true;
        }
        else
        {
            GetComponent<AudioSource>().mute = false;
        }



        if (int.Parse(PlayerPrefs.GetString("Level")) < 5)
        {


        }
        else if (int.Parse(PlayerPrefs.GetString("Level")) > 5 && int.Parse(PlayerPrefs.GetString("Level")) < 10)
        {
        }
        else if (int.Parse(PlayerPrefs.GetString("Level")) > 10 && int.Parse(PlayerPrefs.GetString("Level")) < 15)
        {
        }

        // timeScale is global and survives scene loads, so a level reached from the paused state
        // would otherwise stay frozen.
        Time.timeScale = 1f;
    }



    void Update()
    {
        // Runs every frame, so an unlock written by Skip shows on the level buttons straight away.
        Locker();


        // Once Finel.hit or Finel1.hit is set, both vehicles are frozen again on every frame.
        if (Finel.hit || Finel1.hit)
        {
            Cars[PlayerPrefs.GetInt("SelectedVehicle")].GetComponent<Rigidbody>().isKinematic = true;
            bikes[PlayerPrefs.GetInt("SelectedVehicle")].GetComponent<Rigidbody>().isKinematic = true;
        }

    }


    //Pause when click the pause button
    public void Pause()
    {
        controls.SetActive(false);
        GameObject.FindGameObjectWithTag("MainCamera").GetComponent<RCC_Camera>().enabled = false;
        // Child 3 of the object tagged "UI" is shown as the pause panel, so reordering that
        // object's children changes what appears.
        GameObject.FindGameObjectWithTag("UI").transform.GetChild(3).gameObject.SetActive(true);
        // With timeScale at 0, WaitForSeconds coroutines such as the countdown also stop until
        // Resume.
        Time.timeScale = 0f;

        ADManager.GameplayAd();
    }

    //lock and unlock the next level
    //if the next levelis ulocked and it is not the unlocked one then loc it
    public void Locker()
    {

        // Button i stands for level i+2, as level 1 has no lock, and reads "Level"+(i+2). i=0 checks
        // "Level2". Any non-empty value counts as unlocked. LockedLevels must be at least as long
        // as Levels.
        for (int i = 0; i < Levels.Length; i++)
        {
            ///This code is for levels that are locked
            if (PlayerPrefs.GetString("Level" + (i + 2)) == string.Empty)
            {
                LockedLevels[i].SetActive(true);
                Levels[i].SetActive(false);
            }
            ///This code is for levels that are opened or unlocked
            if (PlayerPrefs.GetString("Level" + (i + 2)) != string.Empty)
            {
                LockedLevels[i].SetActive(false);
                Levels[i].SetActive(true);
            }
        }

    }

    private void focus()
    {
        GameObject.FindGameObjectWithTag("MainCamera").GetComponent<RCC_Camera>().enabled = true;
    }

    public void Resume()
    {
        Time.timeScale = 1f;
        GameObject.FindGameObjectWithTag("UI").transform.GetChild(3).gameObject.SetActive(false);
        controls.SetActive(true);
        // Invoke runs on scaled time, so timeScale has to be 1 before this line. The camera comes
        // back 0.1 s after the panel closes.
        Invoke("focus", .1f);
    }

    public void MainMenu()
    {
        UI_Manager.bike = false;
        UI_Manager.car = false;

        ADManager.HideBannerTop_Left();
        // "no" makes HoldToStart skip the hold button and open the loading screen directly in the
        // menu scene.
        PlayerPrefs.SetString("Hold", "no");
        Application.LoadLevel(0);
    }

    void res()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void Restart()
    {
        Time.timeScale = 1f;
        // timeScale is set to 1 first because Invoke is scaled and would never fire at 0.
        Invoke("res", .1f);
    }

    // save the selected leve to player preferece so that it can be loaded
    public void SaveSelectedLevel()
    {
        Locker();
        // The clicked button's name is stored as the level, so level buttons must be named "1",
        // "2" and so on, since other code parses this value with int.Parse.
        PlayerPrefs.SetString("Level", EventSystem.current.currentSelectedGameObject.name);
        SceneManager.LoadScene(1);
    }



    // save the selected leve to player preferece so that it can be loaded
    public void SaveSelectedLevelcar()
    {
        Locker();
        PlayerPrefs.SetString("Level", EventSystem.current.currentSelectedGameObject.name);
        SceneManager.LoadScene(2);
    }



    public void Skip()
    {
        // Unlocks the level after the current one. For example, level "3" writes "Level4", which
        // Locker reads for button index 2.
        PlayerPrefs.SetString("Level" + (int.Parse(PlayerPrefs.GetString("Level")) + 1), "unlocked");

        Locker();
    }

    //shows a message/gameObject to make the player aware of the level
    public void Help()
    {
        StartCoroutine(show());

    }

    IEnumerator show()
    {
        // HelpGameObjects is indexed by level number minus one.
        HelpGameObjects[int.Parse(PlayerPrefs.GetString("Level")) - 1].SetActive(true);
        yield return new WaitForSeconds(3f);
        HelpGameObjects[int.Parse(PlayerPrefs.GetString("Level")) - 1].SetActive(false);
    }

    public void hidead()
    {
    }


    public void next()
    {
        ADManager.ShowInterstitial();
    }

    public void Night()
    {
        RenderSettings.skybox = night;
        Dlight.intensity = 0f;
        rain.SetActive(false);
        envselection.SetActive(false);

    }
    public void day()
    {
        RenderSettings.skybox = Day;
        Dlight.intensity = 1.2f;
        rain.SetActive(false);
        envselection.SetActive(false);

    }
    public void Rain()
    {
        RenderSettings.skybox = Day;
        rain.SetActive(true);
        envselection.SetActive(false);
        // env stays true until the next level's Start. Night and day do not clear it.
        env = true;

    }


    //start engine button ui on the controls panel,,,,,,,, jsut reset the meesage as well
    public void StopStartEngine()
    {
        // Each press flips checkEngine. When it was true, the stop sprite is shown and the flag
        // becomes false. The message is hidden on every press.
        if (checkEngine)
        {
            start.GetComponent<Image>().sprite = stop;
            checkEngine = false;

        }
        else if (!checkEngine)
        {
            start.GetComponent<Image>().sprite = run;
            checkEngine = true;

        }

        message.SetActive(false);
    }



    public void tilt()
    {
        RCC.SetMobileController(RCC_Settings.MobileController.Gyro);
    }

    public void buttons()
    {
        RCC.SetMobileController(RCC_Settings.MobileController.TouchScreen);
    }

    public void steering()
    {
        RCC.SetMobileController(RCC_Settings.MobileController.SteeringWheel);
    }


    //5 seconds count down before starting the level
    public void countdown()
    {


        StartCoroutine(wait());

    }


    /// <summary>
    /// The countdown runs on scaled seconds: 3 s of numbers, then the vehicles are released at
    /// "Go", and the text is hidden 2 s later, 5 s in all.
    /// </summary>
    IEnumerator wait()
    {
        goText.text = "3";
        yield return new WaitForSeconds(1f);
        goText.text = "2";
        yield return new WaitForSeconds(1f);
        goText.text = "1";
        yield return new WaitForSeconds(1f);

        goText.text = "Go";
        Cars[PlayerPrefs.GetInt("SelectedVehicle")].GetComponent<Rigidbody>().isKinematic = false;
        bikes[PlayerPrefs.GetInt("SelectedVehicle")].GetComponent<Rigidbody>().isKinematic = false;
        yield return new WaitForSeconds(2f);

        goText.gameObject.SetActive(false);

    }

}
