/*
 * Drives the vehicle selection screen: the camera eases toward the shown vehicle, and Next and
 * Pervious cycle an index with wraparound. Ownership is stored in PlayerPrefs under each vehicle's
 * index as a string key (1 owned, 0 not), and the balance under "Coin". Together these decide
 * whether Buy and Lock or Select is shown. BuyMethod spends coins to set that key, and
 * SelectMethod saves the index under "Car" before loading LevelSelection behind a progress bar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class VehicalSelection : MonoBehaviour
{
    public static VehicalSelection instance;
    public GameObject[] vehicles;
    public GameObject Lock;
    public GameObject Buy;
    public GameObject Select;
    public GameObject insuffcent;
    public GameObject Congrats;
    public GameObject loadingPanel;
    public GameObject leftbtn;
    public GameObject rightbtn;
    public Image loadingbar;
    public GameObject[] PriceImage;
    public int[] TruckPrice;
    public Text CashTxt;
    //  audio  
    public AudioSource BGMusic;
    public AudioSource buttontap;
    GameObject[] objects;
    GameObject activeObject;
    public int activeObjectIdx; // defines active object
    public Vector3 cameraOffset = new Vector3(10, -70, 0);
    int counter;


    public Camera mainCamera;          // reference to main camera
    bool selectScreen = true;         // rotate view to see active object

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        AdManager.instence.InitialAds();

        // Opens on the last saved choice, or 0 if none was saved.
        activeObjectIdx = PlayerPrefs.GetInt("Car");
        objects = new GameObject[vehicles.Length];
        for (int i = 0; i < vehicles.Length; i++)
        {
            objects[i] = vehicles[i].gameObject;
        }

        BGMusic.volume = PlayerPrefs.GetFloat("Music");
        buttontap.volume = PlayerPrefs.GetFloat("Sound");
        // Marks vehicle 0 as owned each time this screen loads, so it is always selectable.
        PlayerPrefs.SetInt("0", 1);
    }
    // Use this for initialization
    void Start()
    {
        Time.timeScale = 1;
        // A stored balance of 0, whether unset or spent down, is replaced by 5000.
        if (PlayerPrefs.GetInt("Coin") == 0)
        { PlayerPrefs.SetInt("Coin", 5000); }


    }


    // Update is called once per frame
    void Update()
    {

        if (selectScreen)
        {
            // Moves the camera part of the way toward a point 200 units behind the active vehicle
            // along the view direction. At 60 fps the factor is 5/60 ≈ 0.083, so about 8% of the
            // gap closes each frame and the camera eases in.
            mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, objects[activeObjectIdx].transform.position + (-mainCamera.transform.forward) * 200f, Time.deltaTime * 5.0f);

            // Rotation is set from cameraOffset, which defaults to (10, -70, 0), rather than aimed
            // at the vehicle.
            mainCamera.transform.rotation = Quaternion.Euler(cameraOffset);
            GetComponent<Camera>().fieldOfView = 40;

        }
        CashTxt.text = PlayerPrefs.GetInt("Coin").ToString();
    }
    public void Next()
    {
        buttontap.Play();
        activeObjectIdx++;
        counter++;
        // Wraps past the end: with four vehicles, index 3 steps to 4 and resets to 0. PriceImage
        // must be as long as objects, because the same index picks the price image.
        if (activeObjectIdx >= objects.Length)
        { activeObjectIdx = 0; }
        foreach (GameObject image in PriceImage)
        {
            image.SetActive(false);
        }


        // Every price image was just hidden, so at most one shows, and only for a locked vehicle.
        if (PlayerPrefs.GetInt(activeObjectIdx.ToString()) == 0)
        {
            PriceImage[activeObjectIdx].SetActive(true);
            Select.SetActive(false);
            Buy.SetActive(true);
            Lock.SetActive(true);
        }
        else
        {

            Select.SetActive(true);
            Buy.SetActive(false);
            Lock.SetActive(false);
        }
    }
    public void Pervious()
    {
        buttontap.Play();
        activeObjectIdx--;
        counter--;
        if (activeObjectIdx < 0)
        { activeObjectIdx = objects.Length - 1; }

        foreach (GameObject image in PriceImage)
        {
            image.SetActive(false);
        }
        if (PlayerPrefs.GetInt(activeObjectIdx.ToString()) == 0)
        {
            PriceImage[activeObjectIdx].SetActive(true);
            Select.SetActive(false);
            Buy.SetActive(true);
            Lock.SetActive(true);
        }
        else
        {

            Select.SetActive(true);
            Buy.SetActive(false);
            Lock.SetActive(false);
        }

    }
    public void BuyMethod()
    {
        buttontap.Play();

        // A balance equal to the price is enough: 3000 coins against a price of 3000 buys the
        // vehicle and leaves 0.
        if (PlayerPrefs.GetInt("Coin") < TruckPrice[activeObjectIdx])
        {
            insuffcent.SetActive(true);
            AdManager.instence.ShowUnityAd();
        }
        else
        {
            PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") - TruckPrice[activeObjectIdx]);
            PlayerPrefs.SetInt(activeObjectIdx.ToString(), 1);
            Select.SetActive(true);
            Buy.SetActive(false);
            Lock.SetActive(false);
            Congrats.SetActive(true);
        }


    }
    /// <summary>
    /// Shared close handler; the UI button passes in the panel to hide.
    /// </summary>
    public void Ok(GameObject Penal)
    {
        buttontap.Play();
        Penal.SetActive(false);
    }
    public void SelectMethod()
    {

        buttontap.Play();
        AdManager.instence.ShowUnityAd();
        // NewGameManager reads this key to pick which body to enable.
        PlayerPrefs.SetInt("Car", activeObjectIdx);

        loadingPanel.SetActive(true);
        // Started by name, so the string must match the coroutine's name exactly.
        StartCoroutine("LoadScene1");
    }
    public void BackMethod()
    {
        buttontap.Play();
        AdManager.instence.ShowUnityAd();
        loadingPanel.SetActive(true);
        StartCoroutine("LoadScene2");
        
    }
    public void NextSceneMethod()
    {
        buttontap.Play();
        AdManager.instence.ShowUnityAd();
        Application.LoadLevel(Application.loadedLevel + 1);

    }
    public void AddCoin()
    {
        PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") + 50);
    }
    public void FreeCoin()
    {
        buttontap.Play();
        AdManager.instence.ShowUnityAd();
        AddCoin();
    }
    public void BackCongratx()
    {
        buttontap.Play();
        AdManager.instence.ShowInterstitial();
        Congrats.SetActive(false);
    }
    public void BackSufficient()
    {
        buttontap.Play();
        insuffcent.SetActive(false);


    }
    AsyncOperation async = null;
    IEnumerator LoadScene1()
    {
        async = SceneManager.LoadSceneAsync("LevelSelection");
        Time.timeScale = 1;
        while (!async.isDone)
        {
            if (loadingbar)
            {
                // progress and fillAmount both run from 0 to 1, so the value is copied without
                // scaling.
                loadingbar.fillAmount = async.progress;
            }
            yield return null;

        }

    }
    IEnumerator LoadScene2()
    {
        async = SceneManager.LoadSceneAsync("MainMenu");
        Time.timeScale = 1;
        while (!async.isDone)
        {
            if (loadingbar)
            {
                loadingbar.fillAmount = async.progress;
            }
            yield return null;

        }
    }
}
