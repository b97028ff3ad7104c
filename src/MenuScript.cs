/*
 * Runs the main menu: it initialises ads on wake, restores the saved music and sound volumes into
 * two sliders, and applies and saves the slider values every frame. Buttons play the tap sound,
 * toggle the settings panel or open store pages, and several also request an ad. Play shows the
 * loading panel and loads the vehicle selection scene asynchronously.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuScript : MonoBehaviour
{

    public GameObject loadingPanel;

    public Slider MusicSlider;
    public Slider SoundSlider;

    public GameObject SettingPannel;


    public AudioSource BGMusic;
    public AudioSource buttontap;

    public Image loadingbar;
    AsyncOperation async;




    private void Awake()
    {

        AdManager.instence.InitialAds();


    }




    void Start()
    {


        // Restores normal time in case the menu is reached while paused, for example after Parking
        // sets timeScale to 0.
        Time.timeScale = 1;

        // PlayerPrefs.GetFloat returns 0 for a missing key, so on first launch both sliders and
        // volumes start at zero.
        MusicSlider.value = PlayerPrefs.GetFloat("Music");
        SoundSlider.value = PlayerPrefs.GetFloat("Sound");

    }

    void Update()
    {
        BGMusic.volume = MusicSlider.value;
        buttontap.volume = SoundSlider.value;
        // Saving every frame keeps the stored volumes in step with the sliders without a separate
        // save step.
        PlayerPrefs.SetFloat("Music", MusicSlider.value);
        PlayerPrefs.SetFloat("Sound", SoundSlider.value);


        BGMusic.volume = MusicSlider.value;
        buttontap.volume = SoundSlider.value;

        if (Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
            AdManager.instence.ShowUnityAd();
        }


    }


    public void PlayButton()
    {
        buttontap.Play();
        loadingPanel.SetActive(true);
        StartCoroutine("LoadScene");
        AdManager.instence.ShowUnityAd();
    }

    public void RateUs()
    {
        buttontap.Play();
        AdManager.instence.ShowInterstitial();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.busdriver.simulator");
    }

    public void LikeUs()
    {
        buttontap.Play();
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example%20Games&hl=en");
    }

    public void SettingPannelMethod()
    {
        buttontap.Play();
        SettingPannel.SetActive(true);
        AdManager.instence.ShowUnityAd();

        
    }



    public void BackMethod()
    {
        buttontap.Play();
        SettingPannel.SetActive(false);
        AdManager.instence.ShowUnityAd();

        


    }


    IEnumerator LoadScene()
    {


       

        async = SceneManager.LoadSceneAsync("VehicalSelection");
        Time.timeScale = 1;
        

        while (!async.isDone)
        {
            

            if (loadingbar)
            {

                // Both values use a 0 to 1 range, so the progress is copied straight into the bar
                // each frame until loading is done.
                loadingbar.fillAmount = (async.progress);

            }

            yield return null;
        }
    }

}
