/*
 * Runs the car shop. The player steps through five car images by index, spends SCORE coins to
 * unlock cars, and starts a race with an unlocked one. carId is the index shared by carImage,
 * price and the UNLOCK key names. Unlock state lives in PlayerPrefs keys "UNLOCK0" to "UNLOCK4",
 * and the chosen car is saved as CAR for the race scene. Car 4 is not bought with coins; it
 * unlocks through the "removeads" in-app purchase, which also sets REMOVEADS so Update hides the
 * banner.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using StartApp;

public class ShopController : MonoBehaviour {

	public Text unlockStat;
	public Text moneyText;
	public GameObject leftBtn;
	public GameObject rightBtn;
	public GameObject dialogUnlock;
	public GameObject dialogNotUnlock;

	#region variable
	private int score;

	private int carId; // index of the selected car
	public GameObject[] carImage = new GameObject[5];
	/// <summary>
	/// Prices are indexed by carId. Car 4's price is 0, so the coin check always passes for it and
	/// the purchase flow takes over.
	/// </summary>
	private int[] price = {0,600,1200,1800,0};
	#endregion
	// Use this for initialization
	void Start () 
	{
        if (!SA_Singleton<UM_AdManager>.instance.IsBannerOnScreen(Advertisement.adid))
            SA_Singleton<UM_AdManager>.instance.ShowBanner(Advertisement.adid);
		score = PlayerPrefs.GetInt ("SCORE");
		// CAR defaults to 0 and must stay within 0 to 4 to index carImage.
		carId = PlayerPrefs.GetInt ("CAR");
		for (int i = 0; i < 5; i++)
			carImage [i].SetActive (false);
		carImage [carId].SetActive (true);

		unlockStat.text = "GO!";
		leftBtn.SetActive (carId > 0);
		rightBtn.SetActive (carId < 4);
		moneyText.text = score.ToString ();
		dialogUnlock.SetActive (false);
		dialogNotUnlock.SetActive (false);

	}

	// Update is called once per frame
	void Update () 
	{

        if (PlayerPrefs.GetInt("REMOVEADS") == 1)
            SA_Singleton<UM_AdManager>.instance.HideBanner(Advertisement.adid);
		if (Input.GetKey (KeyCode.Escape))
			DoHome ();
	}
	IEnumerator ShowNotUnlock()
	{
		dialogNotUnlock.SetActive (true);
		// Shrinks the dialog by one unit, then grows it back over five frames at 0.2 per frame.
		// For example, a scale of 1 goes to 0, then 0.2 up to 1.0.
		dialogNotUnlock.transform.localScale -= Vector3.one;
		for (int i = 0; i < 5; i++) {
			dialogNotUnlock.transform.localScale += 0.2f*Vector3.one;
			yield return null;
		}
	}
	IEnumerator ShowUnlock()
	{
		dialogUnlock.SetActive (true);
		dialogUnlock.transform.localScale -= Vector3.one;
		for (int i = 0; i < 5; i++) {
			dialogUnlock.transform.localScale += 0.2f*Vector3.one;
			yield return null;
		}
	}
	public void DoUnlock()
	{
		string s = "UNLOCK" + carId.ToString ();
		// No coin check happens here; DoChooseCar opens the unlock dialog only when score covers
		// the price. For example, 1500 minus 1200 leaves 300.
		score -= price[carId];
		moneyText.text = score.ToString ();
		PlayerPrefs.SetInt ("SCORE",score);
		PlayerPrefs.SetInt ("CAR", carId);
		unlockStat.text = "GO!";
		PlayerPrefs.SetInt (s,1);
		CloseDialog ();
	}

	public void CloseDialog()
	{
		dialogUnlock.SetActive (false);
		dialogNotUnlock.SetActive (false);
	}

	public void DoChooseCar()
	{
		string s = "UNLOCK" + carId.ToString ();
		// An unlocked car loads the race scene named "Race" plus the saved MAP number.
		if (PlayerPrefs.GetInt (s) == 1)
		{
			PlayerPrefs.SetInt ("CAR", carId);
			Application.LoadLevel ("Race" + PlayerPrefs.GetInt ("MAP").ToString ());
		}
		else
		{
			// A locked car opens the unlock dialog if it is affordable, or the not-enough-coins
			// dialog if not; car 4 instead goes to the purchase flow.
			if (score >= price[carId])
				if (carId == 4)
					DoShowRemoveAds ();
				else
					StartCoroutine ("ShowUnlock");
			else 
				StartCoroutine ("ShowNotUnlock");
		}
	}

	public void DoDecreaseCar()
	{
		carImage [carId].SetActive (false);
		// The arrow buttons are hidden at the ends, which keeps carId within 0 to 4.
		carId--;
		carImage [carId].SetActive (true);
		// Browsing to an unlocked car saves it as CAR right away.
		if (PlayerPrefs.GetInt ("UNLOCK" + carId.ToString ()) == 1) {
			PlayerPrefs.SetInt ("CAR", carId);
			unlockStat.text = "GO!";
		}
		else
			unlockStat.text = price[carId].ToString();
		leftBtn.SetActive (carId > 0);
		rightBtn.SetActive (carId < 4);
	}

	public void DoIncreaseCar()
	{
		carImage [carId].SetActive (false);
		carId++;
		carImage [carId].SetActive (true);
		if (PlayerPrefs.GetInt ("UNLOCK" + carId.ToString ()) == 1) {
			PlayerPrefs.SetInt ("CAR", carId);
			unlockStat.text = "GO!";
		}
		else
		{
			unlockStat.text = price[carId].ToString();
			if (carId == 4)
				unlockStat.text = "REMOVE ADS";
		}
		leftBtn.SetActive (carId > 0);
		rightBtn.SetActive (carId < 4);
	}
		
		
	public void DoShowRemoveAds()
	{
        // The handler removes itself when the flow finishes, so it runs once for each purchase
        // attempt.
        UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction += OnPurchaseFlowFinishedAction;
        SA_Singleton<UM_InAppPurchaseManager>.instance.Purchase("removeads");
	}

	public void DoHome()
	{
		Application.LoadLevel ("Start");
	}

	private void OnPurchaseFlowFinishedAction(UM_PurchaseResult result)
	{
		UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction -= OnPurchaseFlowFinishedAction;
		// REMOVEADS makes Update hide the banner on every later frame.
		if (result.isSuccess)
		{
			PlayerPrefs.SetInt ("REMOVEADS", 1);
			PlayerPrefs.SetInt ("UNLOCK4", 1);
			if (carId == 4)
				unlockStat.text = "GO!";
		}
	}
}
