/*
 * Drives a vehicle selection screen where only one entry of Cars is active at a time and counter
 * holds its index. The arrow handlers swap the active car and show Buy or Select from a
 * PlayerPrefs flag keyed by the car's GameObject name, where nonzero means unlocked. UnlockBus
 * charges the matching UnlockPrice entry from Coins and sets that flag. SelectButton saves counter
 * under "Car" and loads Level_Selection asynchronously while loadingBar follows progress.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class bus_selection : MonoBehaviour
{
	public GameObject loading;
	private AsyncOperation async;
	public AudioSource tap;
	public AudioSource tapSound;
	public Slider loadingBar;

	public static bus_selection ins;
	public GameObject[] Cars;

	public int[] UnlockPrice;
	public GameObject LockImg;
	public Text LockInfo;
	public GameObject SelectBtn;
	public GameObject BuyBtn;
	public GameObject LeftButton;
	public GameObject RightButton;
	public GameObject Price;
	public GameObject PurchasedDailogue;
	public GameObject InsufficientCashDialogue;
	public AudioSource mm;
	public Text CoinText;

	int counter = 0;

	void Start ()
	{
		Cars [0].SetActive (true);
		AdManager.instence.InitialAds ();
		// A missing or zero balance reads as 0 and is reset to 50 whenever this screen starts.
		if (PlayerPrefs.GetInt ("Coins") == 0) {
			PlayerPrefs.SetInt ("Coins", 50);
		}

		// A missing sound key reads as 0, so it mutes; values other than 0 or 1 leave the volume
		// unchanged.
		if (PlayerPrefs.GetInt ("sound") == 0) {
			mm.volume = 0f;
		}

		if (PlayerPrefs.GetInt ("sound") == 1) {
			mm.volume = 1f;
		}

		// The first car is marked unlocked, so it never shows the Buy button.
		PlayerPrefs.SetInt (Cars [0].name, 1);

	}

	void Update(){

		// Re-read every frame, so any change to Coins appears without an explicit refresh.
		CoinText.text = PlayerPrefs.GetInt ("Coins").ToString ();
		Debug.Log (PlayerPrefs.GetInt ("Coins"));
	}

	IEnumerator LoadScene(string scene)
	{
		async = SceneManager.LoadSceneAsync(scene);
		Time.timeScale = 1f;
		while (!async.isDone)
		{
			// The bar is optional; without one the scene still loads.
			if(loadingBar)
			{
				loadingBar.value = async.progress;
			}
			yield return null;
		}
	}

	public void RightClickMethod(){

		tapSound.Play();
		// Hiding RightButton at the last index keeps counter inside Cars.
		Cars [counter].SetActive (false);
		counter++;
		Cars [counter].SetActive (true);

		LockInfo.text = UnlockPrice [counter].ToString ();



		Debug.Log (PlayerPrefs.GetInt (Cars [counter].name));

			if (PlayerPrefs.GetInt (Cars [counter].name) == 0) {
			LockImg.SetActive (true);
			BuyBtn.SetActive (true);
			SelectBtn.SetActive (false);

			} else {
			
			LockImg.SetActive (false);
			SelectBtn.SetActive (true);
			BuyBtn.SetActive (false);
			}

		LeftButton.SetActive (true);
		Price.SetActive (true);

		// With three cars, reaching counter 2 hides the right arrow.
		if (counter == Cars.Length - 1) {
			RightButton.SetActive (false);
		}
	
	}

	public void LeftClickMethod(){

		tapSound.Play();
		Cars [counter].SetActive (false);
		counter--;
		Cars [counter].SetActive (true);
		LockInfo.text = UnlockPrice [counter].ToString ();
		if (PlayerPrefs.GetInt (Cars [counter].name) == 0) {
			LockImg.SetActive (true);
			BuyBtn.SetActive (true);
			SelectBtn.SetActive (false);

		} else {

			LockImg.SetActive (false);
			SelectBtn.SetActive (true);
			BuyBtn.SetActive (false);
		}

		RightButton.SetActive (true);

		// Index 0 is the free car, so its price display is hidden too.
		if (counter == 0) {
			LeftButton.SetActive (false);
			Price.SetActive (false);
		}

	}

	public void SelectButton(){
		tapSound.Play();
        AdManager.instence.ShowInterstitial();
		PlayerPrefs.SetInt ("Car",counter);
		Debug.Log (PlayerPrefs.GetInt ("Car"));
		loading.SetActive (true);
		StartCoroutine (LoadScene ("Level_Selection"));
	}

	public void BackBtn(){
		tapSound.Play();
        AdManager.instence.ShowUnityAd();
		StartCoroutine (LoadScene ("MainMenu"));
	}

	public void UnlockBus()
	{
        AdManager.instence.ShowInterstitial();
		tapSound.Play();
		// Example: with 300 coins and a price of 250, 50 remain and the car unlocks; with 200
		// coins, the insufficient-cash dialog opens.
		if (PlayerPrefs.GetInt ("Coins") < UnlockPrice [counter]) {
			InsufficientCashDialogue.SetActive (true);
		} else{
			
			PurchasedDailogue.SetActive (true);
			PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins") - UnlockPrice [counter]);
			PlayerPrefs.SetInt (Cars [counter].name, 1);
			CoinText.text = PlayerPrefs.GetInt ("Coins").ToString ();
			LockImg.SetActive (false);
			SelectBtn.SetActive (true);
			BuyBtn.SetActive (false);
		}
	}
	/// <summary>
	/// Closes both dialogs, since either one may be open.
	/// </summary>
	public void ok(){
		tapSound.Play();
		PurchasedDailogue.SetActive (false);
		InsufficientCashDialogue.SetActive (false);
	}
}
