/*
 * Runs one race scene: resets the static run state, then each frame updates the HUD, bobs and
 * recycles the gift group, and raises the level every 200 units travelled. The collision scripts
 * set the static dead or finish flags; Update sees them, starts the Ending coroutine once, and
 * afterwards only listens for Escape. Score is loaded from and saved to player prefs. Button
 * handlers pause, share, or load other scenes, and reset the time scale before each scene load.
 */
using UnityEngine;
using System.Collections;


public class GameController : MonoBehaviour
{
	public GameObject endPanel;
	public GameObject overBoard;
	public GameObject winBoard;
	public GameObject gifts;

	public UnityEngine.UI.Text scoreText;
	public UnityEngine.UI.Text levelText;
	public UnityEngine.UI.Text nextLevelText;

	public UnityEngine.UI.Text result1;
	public UnityEngine.UI.Text result2;
	public UnityEngine.UI.Text result3;

	public GameObject moveButtons;
	public GameObject homeBtn;
	public GameObject replayBtn;
	public GameObject pauseBtn;

	public GameObject pivot;

	public GameObject scoreCorner;

	public GameObject b1;
	public GameObject b2;
	public GameObject b3;
	public GameObject b4;
	public GameObject b5;

	public GameObject indicator;

	public GameObject[] car = new GameObject[5];
    
	/// <summary>
	/// Static so the collision scripts can read and write them; Start resets them because statics
	/// outlive scene loads.
	/// </summary>
	public static bool playing;
	public static bool dead;
	public static bool finish;
	public static bool shownEnd;
	public static int score;
	public static int level;
	public static float rotation;

	private GameObject myCar;
	private int id;
	private float startPos;
	private float xRoll;
	private float beginTime;
    
	private string url = "https://play.google.com/store/apps/details?id=com.Sylatro.HillClimbXmas";

	private int map;
	private int count;
	private Vector3 v3;

	/// <summary>
	/// Gift group heights: the row is the saved map, so that value must be 0 to 3, and the column
	/// is the recycle count.
	/// </summary>
	private float[,] yGift = new float[,]
	{
		{33f, 11f, 2f, 4f, 5f, 10f, 6f, 11f, -18f, 0f},
		{33f, 50f, 4f, 4f, 6f, 10f, 9f, 27f, -18f, 0f},
		{35f, 50f, 3f, 3f, 6f, 10f, 3f, 25f, -18f, 0f},
		{34f, 39f, 1f, 2f, 4f, 9f, 8f, 25f, -20f, 0f}
	};
    
    
	void Start()
	{
		endPanel.SetActive(false);
		playing = true;
		dead = false;
		finish = false;
		shownEnd = false;
		score = PlayerPrefs.GetInt("SCORE", 0); // LOAD SCORE
		level = 1;
		id = 0;
		map = PlayerPrefs.GetInt("MAP");
		startPos = -500f;
		// Horizontal spacing used as the step size for every button slide animation.
		xRoll = pivot.transform.position.x - replayBtn.transform.position.x;
		// The saved car index selects one of the five car objects; a missing key gives 0.
		myCar = car[PlayerPrefs.GetInt("CAR")];
		myCar.SetActive(true);
		beginTime = Time.time;
		rotation = 0;
	}

	void Update()
	{
		// Runs every frame, so the banner stays hidden for the whole scene.
		SA_Singleton<UM_AdManager>.instance.HideBanner(Advertisement.adid);

		if(dead || finish)
		{
			// shownEnd makes the end sequence start only once, although the dead or finish flag
			// stays set.
			if(!shownEnd)
			{
				shownEnd = true;
				StartCoroutine("Ending");
			}

			if(Input.GetKey(KeyCode.Escape))
			{
				DoHome();
			}
			// After the run ends, HUD, gifts and levels stop updating; only Escape still works.
			return;
		}

		// Past 269 the needle gets a random integer jitter of minus 5 to minus 1 degrees.
		if (rotation > 269)
			indicator.transform.eulerAngles = new Vector3 (0, 0, -Mathf.Abs (rotation) + Random.Range(-5, 0));
		else
			indicator.transform.eulerAngles = new Vector3 (0, 0, -Mathf.Abs (rotation));
		
		if(level < 5)
		{
			// Remaining distance to the next 200-unit mark: at level 3 with 400 travelled, shows
			// "200m to Level 4".
			nextLevelText.text = (200 * level - (int)travel()) + "m to Level " + (level+1);
		}
		else
		{
			nextLevelText.text = (200 * level - (int)travel()) + "m to finish!";
		}

		scoreText.text = score.ToString();
		// Saved every frame so the score survives leaving the scene by any path.
		PlayerPrefs.SetInt("SCORE", score); // SAVE SCORE

		// count cycles 0 to 39: 20 frames up, then 20 down, so the bobbing has no net drift.
		count = (count + 1) % 40;

		if(count < 20)
		{
			gifts.transform.Translate(0, 0.02f, 0);
		}
		else
		{
			gifts.transform.Translate(0, -0.02f, 0);
		}
		// Once the car is more than 20 units past the gifts, and before it reaches x 400,
		// collected boxes are re-enabled and the group jumps 100 ahead.
		if(myCar.transform.GetChild(0).position.x - gifts.transform.position.x > 20f)
		{
			if(myCar.transform.GetChild(0).position.x < 400f)
			{
				for(int i = 0; i < 5; i++)
				{
					gifts.transform.GetChild(i).gameObject.SetActive(true);
				}

				id++;
				v3 = gifts.transform.position;
				v3.x += 100;
				v3.y = yGift[map, id];
				gifts.transform.position = v3;
			}
		}

		// Level is one plus completed 200-unit stretches: travel 450 gives 1 + 2 = 3.
		int buff = 1 + Mathf.FloorToInt(travel() / 200f);

		if(buff > level)
		{
			level = buff;
			StartCoroutine("UpLevel");
		}
	}

	/// <summary>
	/// Distance measured from the first child's x, with -500 as the start line.
	/// </summary>
	private float travel()
	{
		return myCar.transform.GetChild(0).position.x - startPos;
	}

	/// <summary>
	/// Five frames of growing and lowering the label, then five of exact undoing, so scale and
	/// position return unchanged. The bonus points use scaled-time waits and stall while paused.
	/// </summary>
	IEnumerator UpLevel()
	{
		for(int i = 0; i < 5; i++)
		{
			levelText.transform.localScale *= 1.2f;
			levelText.transform.Translate(0, -1f, 0);
			yield return null;
		}

		yield return new WaitForSeconds(0.1f);
		levelText.text = "LEVEL " + level;

		for(int i = 0; i < 5; i++)
		{
			levelText.transform.localScale /= 1.2f;
			levelText.transform.Translate(0, 1f, 0);
			yield return null;
		}

		for(int i = 0; i < 5; i++)
		{
			score++;
			yield return new WaitForSeconds(0.1f);
		}
	}

	IEnumerator CaptureAndShare()
	{
		// Waiting for the end of the frame lets ReadPixels capture the fully rendered screen.
		yield return new WaitForEndOfFrame();
		Texture2D snap = new Texture2D (Screen.width, Screen.height, TextureFormat.RGB24, false);
		snap.ReadPixels (new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		snap.Apply();
		UM_ShareUtility.FacebookShare(url, snap);
	}

	/// <summary>
	/// The game freezes first; the slide animations step once per frame with no timed waits, so
	/// they still play at a time scale of 0.
	/// </summary>
	IEnumerator Ending()
	{
		Time.timeScale = 0f;

		for(int i = 0; i < 20; i++)
		{
			moveButtons.transform.Translate(Vector3.down * 0.4f);
			scoreCorner.transform.Translate(Vector3.up * 0.2f);
			levelText.transform.Translate(Vector3.up * 0.2f);
			nextLevelText.transform.Translate(Vector3.up * 0.2f);

			homeBtn.transform.Translate(Vector3.up * 0.2f);
			replayBtn.transform.Translate(Vector3.up * 0.2f);
			pauseBtn.transform.Translate(Vector3.up * 0.2f);
			yield return null;
		}
		endPanel.SetActive(true);

		if(finish)
		{
			winBoard.SetActive(true);
			overBoard.SetActive(false);
			result3.text = ((int)(Time.time - beginTime)) + "s";
			result1.text = string.Empty;
			result2.text = string.Empty;
			// Finishing adds 100 to the score before it is saved below.
			score += 100;
		}
		else
		{
			int distance = (int)travel();
			winBoard.SetActive(false);
			overBoard.SetActive(true);
			result1.text = level.ToString();
			result2.text = distance + "m";
			result3.text = string.Empty;
		}

		PlayerPrefs.SetInt("SCORE", score);
		// The five buttons are stacked on b3, then fanned out over 10 frames: outer ones 16
		// spacing units, inner ones 9, while b3 turns 180 degrees.
		b1.transform.position = b3.transform.position;
		b2.transform.position = b3.transform.position;
		b4.transform.position = b3.transform.position;
		b5.transform.position = b3.transform.position;

		for(int i = 0; i < 10; i++)
		{
			b1.transform.Translate(Vector3.left * xRoll * 1.6f);
			b2.transform.Translate(Vector3.left * xRoll * 0.9f);
			b3.transform.Rotate(0, 0, -18);
			b4.transform.Translate(Vector3.right * xRoll * 0.9f);
			b5.transform.Translate(Vector3.right * xRoll * 1.6f);

			yield return null;
		}
	}

	/// <summary>
	/// Slides replay 10 spacing units and home 5 to the right; RollIn moves them back by the same
	/// amounts.
	/// </summary>
	IEnumerator RollOut()
	{
		for(int i = 0; i < 5; i++)
		{
			replayBtn.transform.Translate(Vector3.right * xRoll * 2);
			homeBtn.transform.Translate(Vector3.right * xRoll);
			yield return null;
		}
	}
	
	IEnumerator RollIn()
	{
		for(int i = 0; i < 5; i++)
		{
			replayBtn.transform.Translate(Vector3.left * xRoll * 2);
			homeBtn.transform.Translate(Vector3.left * xRoll);
			yield return null;
		}
	}
	
	/// <summary>
	/// Pausing zeroes the time scale and slides the buttons out; resuming reverses both.
	/// </summary>
	public void DoPlayPause()
	{
		if(playing == true)
		{
			playing = false;
			Time.timeScale = 0;
			StartCoroutine("RollOut");
		}
		else
		{
			playing = true;
			Time.timeScale = 1;
			StartCoroutine("RollIn");
		}
	}
	
	public void DoHome()
	{
		// The time scale carries over across scene loads, so it must be reset after a pause or the
		// end sequence.
		Time.timeScale = 1;
		Application.LoadLevel("Start");
	}
	
	public void DoShare()
	{
		StartCoroutine("CaptureAndShare");
	}
	
	public void DoReplay()
	{
		Time.timeScale = 1;
		Application.LoadLevel(Application.loadedLevel);
	}
	
	public void DoShop()
	{
		Time.timeScale = 1;
		Application.LoadLevel("Shop");
	}
	
	public void DoRate()
	{
		Application.OpenURL(url);
	}
}
