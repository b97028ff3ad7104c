/*
 * Splash screen: the image starts transparent, fades in over half a second, stays until two
 * seconds have passed, fades out, and one second later the main menu loads.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplashSceneScript : MonoBehaviour
{
    public Image splashImage;

    IEnumerator Start()
    {
        splashImage.canvasRenderer.SetAlpha(0.0f);

        FadeIn();
        yield return new WaitForSeconds(2f);

        FadeOut();
        yield return new WaitForSeconds(1f);

        SceneManager.LoadScene("MainMenu");
       
    }

    void FadeIn()
    {
        splashImage.CrossFadeAlpha(1.0f, 0.5f, false);
    }
    void FadeOut()
    {
        splashImage.CrossFadeAlpha(0.0f, 0.5f, false);
    }
}
