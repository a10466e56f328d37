//
// Code for the main menu and the car start selection page.
//

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Main menu: car and bike browsing with unlocks by price, level lock display, ad rewards and store
/// links.
/// </summary>
public class UI_Manager : MonoBehaviour
{


    [Header("Hello There !! ")]
    [Space(10)]
    public Text score;
    public Text carcost;
    public GameObject Ad;
    public static bool Trialbool;
    [Header("Menu GameObjects")]
    [Space(10)]
    public GameObject bikeSelection;
    public GameObject CarsSelection;
    public GameObject LevelSelection;
    public GameObject ModeSelection;


    [Space(10)]
    [Header("Car Selection GameObjects")]
    [SerializeField]
    private int CurrentActiveCarIndex;
    public GameObject LockIcon;
    public GameObject SelectButton;
    public GameObject[] AdsResult;

    public GameObject[] Cars;
    public GameObject[] Bikes;

    [Header("Level Selection GameObjects")]
    [Space(10)]
    public GameObject[] Levels;
    public GameObject[] LockedLevels;
    [Header("LoadingScreen")]
    [Space(10)]
    public GameObject LoadingScreen;

    public Sprite Selectb, wachadd;

    public static bool car, bike;

    public int[] carPrice;

    public GameObject scorePannel;

    private void Start()
    {
        // These statics outlive scene loads, so each menu visit starts with no vehicle type and no
        // trial.
        car = false;
        bike = false;
        Trialbool = false;
        //if it is the first time playing the game, run the codes
        if (PlayerPrefs.GetString("Start") == string.Empty)
        {
            PlayerPrefs.SetString("Audio", "On");
            PlayerPrefs.SetString("Start", "On");            
        }


        //if the player has muted the music then mute it also
        if (PlayerPrefs.GetString("Audio") != "On")
        {
            GetComponent<AudioSource>().mute = true;
        }
        else
        {
            GetComponent<AudioSource>().mute = false;
        }


        Time.timeScale = 1f;

        // Browsing resumes at the last saved vehicle. This one index is used for both Cars and
        // Bikes.
        CurrentActiveCarIndex = PlayerPrefs.GetInt("SelectedVehicle");

        Locker();

        CarsLocker();          

    }


    private void Update()
    {
        // Read every frame so that ad rewards and purchases show at once.
        score.text = PlayerPrefs.GetInt("Score").ToString();
        //next button on car selection
        if (CarsSelection.activeInHierarchy)
        {
            if (CurrentActiveCarIndex >= Cars.Length - 1)
            {
                // The arrows are found by the child names "Next" and "Previous" under
                // CarsSelection.
                CarsSelection.transform.Find("Next").gameObject.SetActive(false);
            }
            else
            {
                CarsSelection.transform.Find("Next").gameObject.SetActive(true);
            }


            //previous button on car selection
            if (CurrentActiveCarIndex <= 0)
            {
                CarsSelection.transform.Find("Previous").gameObject.SetActive(false);
            }
            else
            {
                CarsSelection.transform.Find("Previous").gameObject.SetActive(true);
            }
        }
    }


    /// <summary>
    /// Hides every other car and bike pair, then shows only the type picked with CarsSelect or
    /// BikeSelect. Bikes must be at least as long as Cars.
    /// </summary>
    void HideInactiveCarsAndShowActiveOnly()
    {
        for (int i = 0; i < Cars.Length; i++)
        {
            if (i != CurrentActiveCarIndex)
            {
                Cars[i].SetActive(false);
                Bikes[i].SetActive(false);
            }
        }

        if (car)
        {
            Cars[CurrentActiveCarIndex].SetActive(true);
        }
        if (bike)
        {
            Bikes[CurrentActiveCarIndex].SetActive(true);
        }
    }

    /// This fucntion is used to lock and unlock the car from the start, the first coe is for the first
    /// car cuz they can't watch an AD to unlock l, but the rest depends on the amount/ no of shit the player has
    /// cuz you know
    void CarsLocker()
    {

        // Index 0 is always selectable. For other indexes, a non-empty "Vehicle"+index pref means
        // owned.
        if (CurrentActiveCarIndex == 0)
        {
            SelectButton.transform.Find("Text").GetComponent<Text>().text = "Select";
            SelectButton.GetComponent<Image>().sprite = Selectb;
            LockIcon.SetActive(false);
        }
        //watch ad to unlock for cars 2,3
        for (int i = 1; i < Cars.Length; i++)
        {
            if (CurrentActiveCarIndex == i && PlayerPrefs.GetString("Vehicle" + i) == string.Empty)
            {
                // SaveSelectedVehicleAndAds branches on this exact label text, so changing
                // "Select" or this wording changes what the button does.
                SelectButton.transform.Find("Text").GetComponent<Text>().text = "Watch Ad To Unlock";
                SelectButton.GetComponent<Image>().sprite = wachadd;
                // carPrice is indexed by vehicle index, so it must cover every index in Cars.
                carcost.text = carPrice[CurrentActiveCarIndex].ToString();
                LockIcon.SetActive(true);
            }
        }
        ////use the selected setting
        for (int i = 1; i < Cars.Length; i++)
        {
            if (CurrentActiveCarIndex == i && PlayerPrefs.GetString("Vehicle" + i) != string.Empty)
            {
                SelectButton.transform.Find("Text").GetComponent<Text>().text = "Select";
                SelectButton.GetComponent<Image>().sprite = Selectb;
                LockIcon.SetActive(false);
            }
        }

    }

    public void Next()
    {
        // Next stops at the last index and Previous stops at 0, so presses at either end only
        // refresh the display.
        if (CurrentActiveCarIndex < Cars.Length - 1)
        {
            CurrentActiveCarIndex += 1;
        }

        CarsLocker();
        HideInactiveCarsAndShowActiveOnly();
    }
    public void Previous()
    {
        if (CurrentActiveCarIndex > 0)
        {
            CurrentActiveCarIndex -= 1;
        }

        CarsLocker();
        HideInactiveCarsAndShowActiveOnly();
    }
    void Locker()
    {
        // Uses the same key scheme as GamePlay.Locker: button i reads "Level"+(i+2).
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

    /// if player cars is set to Select, it means it is unlocked so saves it as a player prefs which we gonna us to spawn it from
    /// the GamePlay Script;

    ///if it does not it means that it has been locked on a start car and so the player hadd to unlock it
    /// so ths function checks if the player has enough num of gems to unlock it by checking for the PlayerPrefs("Score")result which is the 
    /// score pref;
    /// 

    /// after the checking it takes off the amount of gems required and unlocks it permanetly
    public void SaveSelectedVehicleAndAds()
    {
        if (SelectButton.transform.Find("Text").GetComponent<Text>().text == "Select")
        {
            // GamePlay reads this index to pick which car or bike to spawn.
            PlayerPrefs.SetInt("SelectedVehicle", CurrentActiveCarIndex);
                CarsSelection.SetActive(false);
                LevelSelection.SetActive(true);

        }
        else if (PlayerPrefs.GetInt("Score") >= carPrice[CurrentActiveCarIndex])
        {
            PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("Score") - carPrice[CurrentActiveCarIndex]);
            PlayerPrefs.SetString("Vehicle" + CurrentActiveCarIndex, "Unlocked");
            CarsLocker();
        }
        else
        {
            scorePannel.SetActive(true);
        }
    }

    public void watchaddd()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            // Switching off and then on fires the result object's OnEnable again, even if it is
            // already showing.
            AdsResult[0].SetActive(false);
            AdsResult[0].SetActive(true);
        }
        else
        {
            ADManager.GameplayAd();
            // The 500 points are added in this same call whenever the network is reachable.
            PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("Score") + 500);
            AdsResult[2].SetActive(false);
            AdsResult[2].SetActive(true);
        }
    }


    public void SaveSelectedLevel()
    {

        // Must be the level number, because GamePlay parses it with int.Parse.
        PlayerPrefs.SetString("Level", EventSystem.current.currentSelectedGameObject.name);
        LevelSelection.SetActive(false);
        LoadingScreen.SetActive(true);
        ADManager.ShowInterstitial();
    }

    public void Backad()
    {
        ADManager.ShowInterstitial();
    }

    public void RateUs()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.cyrodor.car.vs.bike.extreme.racing.zone");
    }


    //moreGame
    public void More()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=GalveVex+Games");
    }

    public void More1()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.galvevex.race.the.car");
    }

    public void More2()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.cyrodor.Reckless.Gunner_the_criminal_chop");
    }
    public void More3()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.cyrodor.GrandTheftTruck.Missionmansi");
    }


    public void Quitad()
    {

        ADManager.GameplayAd();
    }

    public void Exit()
    {
        Application.Quit();
    }

    public void no()
    {
    }

    public void ad1()
    {
    }

    public void ad3()
    {
    }

    public void ad4()
    {
    }

    public void Trial()
    {
        /// This bool variable is for the variable controller script, it 
        /// is a hack so the player cannot do wrongs activity to stop hes from winning
        
        Trialbool = true;

    }

    //use with cars selection screen to open the selection page
    public void CarsSelect()
    {
        // Both this flag and the index are needed: LoadingWait2 picks the scene from car or bike,
        // and HideInactiveCarsAndShowActiveOnly shows the matching model.
        car = true;
        Cars[CurrentActiveCarIndex].SetActive(true);

    }

    public void BikeSelect()
    {
        bike = true;
        Bikes[CurrentActiveCarIndex].SetActive(true);

    }

    /// <summary>
    /// Clears both flags so the next car or bike pick starts clean.
    /// </summary>
    public void levelBack()
    {
        if (car)
        {
            Cars[CurrentActiveCarIndex].SetActive(false);

        }

        if (bike)
        {
            Bikes[CurrentActiveCarIndex].SetActive(false);
        }

        car = false;
        bike = false;

        print("a");
    }

}
