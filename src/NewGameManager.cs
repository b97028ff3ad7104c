/*
 * Runs a gameplay level. It enables the level and start points chosen by the saved "CLevel" index,
 * places the player truck and four enemies, and shows the body saved under "Car". Play begins
 * frozen because Start calls PauseMethod, which makes all five rigidbodies kinematic; gamestart or
 * resumeMethod clears that flag so physics moves them again. Level triggers reach the static
 * instance and call levelcompletemethod or levelfailmethod, which freeze the same five bodies and
 * show a result panel. Scene changes go through the LoadScene coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;


public class NewGameManager : MonoBehaviour
{
    public GameObject Player;
    public GameObject enemy;
    public GameObject enemy2;
    public GameObject enemy3;
    public GameObject enemy4;
    public GameObject[] body;
    public GameObject[] Levels;
    public GameObject[] LevelsPositions;
    public GameObject[] enemy1pos;
    public GameObject[] enemy2pos;
    public GameObject[] enemy3pos;
    public GameObject[] enemy4pos;
    /// <summary>
    /// The first manager to wake claims this slot, and a later one does not replace it.
    /// </summary>
    public static NewGameManager instance;
    public AudioSource levelfailsound;
    public AudioSource levelcompeletesound;
    public AudioSource TapButtonSound;
    public GameObject PausePanel;
    public GameObject LevelCompletePanel;
    public GameObject levelfailpanel;
    public GameObject controllPanel;
    public GameObject ObjectivePenal;
    internal bool isfail;
    internal bool ispass;
    public Text EarnedCoinsText;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        // PlayerPrefs gives 0 for an unset key, so a first run opens Levels[0]. The same index is
        // reused for LevelsPositions and the four enemy position arrays, so each needs at least
        // CLevel + 1 entries.
        Levels[PlayerPrefs.GetInt("CLevel")].SetActive(true);
    }

    // Start is called before the first frame update
    void Start()
    {
        AdManager.instence.InitialAds();
        Player.SetActive(true);
        // Only the chosen body is switched on. Its index is the one VehicalSelection saved under
        // "Car".
        body[PlayerPrefs.GetInt("Car")].SetActive(true);
        enemy.SetActive(true);
        enemy2.SetActive(true);
        enemy3.SetActive(true);
        enemy4.SetActive(true);

        Player.transform.position = LevelsPositions[PlayerPrefs.GetInt("CLevel")].transform.position;
        Player.transform.rotation = LevelsPositions[PlayerPrefs.GetInt("CLevel")].transform.rotation;

        enemy.transform.position = enemy1pos[PlayerPrefs.GetInt("CLevel")].transform.position;
        enemy.transform.rotation = enemy1pos[PlayerPrefs.GetInt("CLevel")].transform.rotation;

        enemy2.transform.position = enemy2pos[PlayerPrefs.GetInt("CLevel")].transform.position;
        enemy2.transform.rotation = enemy2pos[PlayerPrefs.GetInt("CLevel")].transform.rotation;

        enemy3.transform.position = enemy3pos[PlayerPrefs.GetInt("CLevel")].transform.position;
        enemy3.transform.rotation = enemy3pos[PlayerPrefs.GetInt("CLevel")].transform.rotation;

        enemy4.transform.position = enemy4pos[PlayerPrefs.GetInt("CLevel")].transform.position;
        enemy4.transform.rotation = enemy4pos[PlayerPrefs.GetInt("CLevel")].transform.rotation;
        // Starting through PauseMethod freezes every body. Hiding PausePanel right after keeps the
        // freeze without showing the pause menu.
        PauseMethod();
        PausePanel.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {



    }
    /// <summary>
    /// Yields once per frame until the async load is done. timeScale is reset to 1 so the next
    /// scene starts at normal speed.
    /// </summary>
    IEnumerator LoadScene(string scene)
    {
        async = SceneManager.LoadSceneAsync(scene);
        Time.timeScale = 1;
        while (!async.isDone)
        {
            yield return null;
        }
    }
    //Pause Method
    public void PauseMethod()
    {
        TapButtonSound.Play();
        AdManager.instence.ShowChartBoost();
        PausePanel.SetActive(true);
        // Pausing uses isKinematic rather than timeScale. Kinematic bodies are not moved by
        // physics, so the trucks hold still while the rest of the scene keeps running.
        Player.GetComponent<Rigidbody>().isKinematic = true;
        enemy.GetComponent<Rigidbody>().isKinematic = true;
        enemy2.GetComponent<Rigidbody>().isKinematic = true;
        enemy3.GetComponent<Rigidbody>().isKinematic = true;
        enemy4.GetComponent<Rigidbody>().isKinematic = true;


    }
    public void resumeMethod()
    {
        TapButtonSound.Play();
        PausePanel.SetActive(false);
        // Resuming is also what dismisses ObjectivePenal.
        ObjectivePenal.SetActive(false);
        Player.GetComponent<Rigidbody>().isKinematic = false;
        enemy.GetComponent<Rigidbody>().isKinematic = false;
        enemy2.GetComponent<Rigidbody>().isKinematic = false;
        enemy3.GetComponent<Rigidbody>().isKinematic = false;
        enemy4.GetComponent<Rigidbody>().isKinematic = false;
    }

    //restart method
    public void restartMethod()
    {
        TapButtonSound.Play();
        AdManager.instence.ShowInterstitial();
        StartCoroutine(LoadScene("Gameplay"));
    }
    public void MainMenuMethod()
    {
        AdManager.instence.ShowUnityAd();
        StartCoroutine(LoadScene("MainMenu"));
    }
    public void back()
    {
        TapButtonSound.Play();
        AdManager.instence.ShowUnityAd();
        StartCoroutine(LoadScene("CarSelection"));
    }

    public void gamestart()
    {
        Player.GetComponent<Rigidbody>().isKinematic = false;
        enemy.GetComponent<Rigidbody>().isKinematic = false;
        enemy2.GetComponent<Rigidbody>().isKinematic = false;
        enemy3.GetComponent<Rigidbody>().isKinematic = false;
        enemy4.GetComponent<Rigidbody>().isKinematic = false;
    }

    public void levelcompletemethod()
    {
        // "Level" rises only when the level just won is the highest reached and below 8. With
        // CLevel 3 and Level 3 it becomes 4; replaying level 2 leaves it at 3; at 8 it stays 8.
        if (PlayerPrefs.GetInt("CLevel") == PlayerPrefs.GetInt("Level") && PlayerPrefs.GetInt("Level") < 8)
        {
            PlayerPrefs.SetInt("Level", PlayerPrefs.GetInt("Level") + 1);
        }
        AdManager.instence.ShowInterstitial();
        ispass = true;
        // Each win adds a fixed 200 under "Coins", and the panel shows that same amount.
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 200);
        EarnedCoinsText.text = 200.ToString();
        Debug.Log("this is level compelete method");
        LevelCompletePanel.SetActive(true);
        Player.GetComponent<Rigidbody>().isKinematic = true;
        enemy.GetComponent<Rigidbody>().isKinematic = true;
        enemy2.GetComponent<Rigidbody>().isKinematic = true;
        enemy3.GetComponent<Rigidbody>().isKinematic = true;
        enemy4.GetComponent<Rigidbody>().isKinematic = true;
    }
    public void levelfailmethod()
    {
        AdManager.instence.ShowInterstitial();
        isfail = true;
        levelfailpanel.SetActive(true);
        Player.GetComponent<Rigidbody>().isKinematic = true;
        enemy.GetComponent<Rigidbody>().isKinematic = true;
        enemy2.GetComponent<Rigidbody>().isKinematic = true;
        enemy3.GetComponent<Rigidbody>().isKinematic = true;
        enemy4.GetComponent<Rigidbody>().isKinematic = true;

    }
    /// <summary>
    /// Closes the win panel and reloads Gameplay, which then opens whatever "CLevel" holds.
    /// </summary>
    public void ok()
    {
        LevelCompletePanel.SetActive(false);
        restartMethod();
    }

    /// <summary>
    /// Each of these three steering setters writes both flags on RCCCarControllerV2, so at most one
    /// mode is on; Btn turns both off.
    /// </summary>
    public void steeringwheel()
    {
        TapButtonSound.Play();
        Player.GetComponent<RCCCarControllerV2>().steeringWheelControl = true;
        Player.GetComponent<RCCCarControllerV2>().useAccelerometerForSteer = false;

    }
    public void Tilt()
    {
        TapButtonSound.Play();
        Player.GetComponent<RCCCarControllerV2>().useAccelerometerForSteer = true;
        Player.GetComponent<RCCCarControllerV2>().steeringWheelControl = false;

    }
    public void Btn()
    {
        TapButtonSound.Play();
        Player.GetComponent<RCCCarControllerV2>().useAccelerometerForSteer = false;
        Player.GetComponent<RCCCarControllerV2>().steeringWheelControl = false;

    }
    AsyncOperation async = null;


    public void LevelSelectionMethod()
    {
        AdManager.instence.ShowUnityAd();
        StartCoroutine(LoadScene("LevelSelection"));

    }
    public void ControllPanelMethod()
    {

        controllPanel.SetActive(true);

    }
    /// <summary>
    /// Returns from the controls panel to the pause menu. The bodies stay frozen because
    /// isKinematic is not touched here.
    /// </summary>
    public void GoIntoPausePanelMethod()
    {
        AdManager.instence.ShowChartBoost();
        PausePanel.SetActive(true);
        controllPanel.SetActive(false);
    }
}
