/*
 * Runs the gift screen, where the player gets SCORE coins from three in-app purchases and from
 * StartApp rewarded-video ads. Start loads a video and fills the price labels from the ONE, TWO
 * and THREE PlayerPrefs flags. Update then polls the purchase manager each frame, credits each
 * product once, and refreshes the coin label. The ad listener classes add to SCORE from outside
 * Update, and Update's label check picks up those changes. The tip panel, purchases, video ads and
 * the return to the Start scene are driven by UI calls.
 */
using UnityEngine;
using UnityEngine.UI;
using StartApp;

public class GiftController : MonoBehaviour {

	public GameObject tip;
	public Text status1;
	public Text status2;
	public Text status3;
	public Text money;
	public AudioSource sound;

	bool add10;

	/// <summary>
	/// Completing a rewarded video adds 15 coins to the saved SCORE.
	/// </summary>
	public class VideoListenerImplementation: StartAppWrapper.VideoListener{
		public void onVideoCompleted(){
			PlayerPrefs.SetInt ("SCORE", PlayerPrefs.GetInt ("SCORE") + 15);
		}
	}
	public class AdDisplayListenerImplementation: StartAppWrapper.AdDisplayListener{
		public void adHidden(){
		}
		public void adDisplayed(){
		}
		/// <summary>
		/// Clicking a displayed ad adds 10 coins to SCORE.
		/// </summary>
		public void adClicked(){
			PlayerPrefs.SetInt ("SCORE", PlayerPrefs.GetInt ("SCORE") + 10);
		}
	}
	// Use this for initialization
	void Start () 
	{

		StartAppWrapper.VideoListener video =  new VideoListenerImplementation();
		StartAppWrapper.setVideoListener(video);
		// Preloads a rewarded video so that DoVideoAds has one ready to show.
		StartAppWrapper.loadAd (StartAppWrapper.AdMode.REWARDED_VIDEO);

		// A flag of 0, which is also what GetInt returns for a missing key, means the product has
		// not been credited yet.
		if (PlayerPrefs.GetInt ("ONE") == 0) {
			status1.text = "$0.99";
		} else {
			status1.text = "Purchased";
		}

		if (PlayerPrefs.GetInt ("TWO") == 0) {
			status2.text = "$1.99";
		} else {
			status2.text = "Purchased";
		}

		if (PlayerPrefs.GetInt ("THREE") == 0) {
			status3.text = "$2.99";
		} else {
			status3.text = "Purchased";
		}

		money.text = PlayerPrefs.GetInt ("SCORE").ToString ();
		tip.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () 
	{

		// Checking the flag makes each product pay out only once. For example, a SCORE of 100
		// becomes 800 on the first frame "one" reports as purchased, and later frames skip it.
		if (SA_Singleton<UM_InAppPurchaseManager>.instance.IsProductPurchased ("one") && PlayerPrefs.GetInt("ONE") == 0) {
			PlayerPrefs.SetInt("ONE",1);
			PlayerPrefs.SetInt ("SCORE", PlayerPrefs.GetInt ("SCORE") + 700);
			status1.text = "Purchased";
		}
		if (SA_Singleton<UM_InAppPurchaseManager>.instance.IsProductPurchased ("two") && PlayerPrefs.GetInt("TWO") == 0) {
			PlayerPrefs.SetInt ("TWO", 1);
			PlayerPrefs.SetInt ("SCORE", PlayerPrefs.GetInt ("SCORE") + 1500);
			status2.text = "Purchased";
		}

		if (SA_Singleton<UM_InAppPurchaseManager>.instance.IsProductPurchased ("three") && PlayerPrefs.GetInt("THREE") == 0) {
			PlayerPrefs.SetInt("THREE",1);
			PlayerPrefs.SetInt ("SCORE", PlayerPrefs.GetInt ("SCORE") + 2500);
			status3.text = "Purchased";
		}
		// Comparing the label with SCORE catches changes from any source, including the ad
		// listeners, and the sound plays once for each change.
		if (!string.Equals (money.text, PlayerPrefs.GetInt ("SCORE").ToString ())) {
			money.text = PlayerPrefs.GetInt ("SCORE").ToString ();
			sound.Play ();
		}
		// The tip appears only on the first visit, because the key is created here and then
		// persists.
		if (!PlayerPrefs.HasKey ("FIRSTGIFT")) {
			PlayerPrefs.SetInt("FIRSTGIFT",1);
			tip.SetActive(true);
		}
		if (Input.GetKey (KeyCode.Escape))
			DoHome ();
	}

	public void DoHideTip()
	{
		tip.SetActive (false);
	}
	public void Purchase(int i)
	{
		// Values of i other than 1 to 3 do nothing, and already-credited products are not bought
		// again.
		switch (i)
		{
		case 1:
                if (PlayerPrefs.GetInt("ONE") == 0)
                    SA_Singleton<UM_InAppPurchaseManager>.instance.Purchase("one");	
			break;
		case 2:
			if (PlayerPrefs.GetInt("TWO") == 0)
                SA_Singleton<UM_InAppPurchaseManager>.instance.Purchase("two");	
			break;
		case 3:
			if (PlayerPrefs.GetInt("THREE") == 0)
                SA_Singleton<UM_InAppPurchaseManager>.instance.Purchase("three");
			break;
		}
	}
	public void DoHome()
	{
		Application.LoadLevel ("Start");
	}
	public void DoVideoAds()
	{
		StartAppWrapper.AdDisplayListener displayListener = new AdDisplayListenerImplementation ();

		StartAppWrapper.showAd (displayListener);
		// Loads the next rewarded video as soon as the current one is shown.
		StartAppWrapper.loadAd (StartAppWrapper.AdMode.REWARDED_VIDEO);
	}
}
