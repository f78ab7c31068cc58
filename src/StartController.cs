/*
 * Runs the game's start menu. Awake seeds PlayerPrefs flags for ads, purchases, unlocks and stage
 * ownership from the purchase manager and sets up a banner unless ads are removed, and Start hides
 * the dialogs and shrinks every stage preview except the current one. Update turns swipes and
 * arrow keys into the DecreaseMap/IncreaseMap carousel coroutines, and the buttons call the public
 * Do* methods, which start short animation coroutines and then load scenes. One wait flag is
 * shared by every coroutine and most handlers, so only one animation runs at a time, and an active
 * blackPanel marks that a modal is open.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class StartController : MonoBehaviour
{
    public GameObject pivot;
    public GameObject volOn;
    public GameObject volOff;
    public GameObject removeAds;
    public GameObject quit;
    public GameObject settings;
    public GameObject fakeAds;
    public GameObject playButton;
    public GameObject shopButton;
    public GameObject moreButton;
    /// <summary>
    /// Four stage previews. Index 0 is the first stage, which Awake seeds as owned. The selected
    /// preview is at full scale and the others are 0.4 smaller.
    /// </summary>
    public GameObject[] map = new GameObject[4];
    public GameObject dialogUnlock;
    public GameObject dialogNotUnlock;
    public GameObject dialogQuit;
    public GameObject blackPanel;
    public GameObject instruction;
    public GameObject mapLock;
    /// <summary>
    /// Per-stage price labels. Start hides the labels of stages already owned, and DoPayForMap
    /// hides the label of a stage when it is bought.
    /// </summary>
    public GameObject[] priceInfo = new GameObject[4];
    public Text dialogText;
    public AudioSource sound;
    /// <summary>
    /// One tenth of the gap between map[0] and map[1], so ten Translate steps move the row by
    /// exactly one slot.
    /// </summary>
    private float distance;
    /// <summary>
    /// Gap from quit to pivot, measured in RollOut and reused by RollIn. RollIn only runs after
    /// RollOut has set it, because DoRoll picks RollIn only when folded is false.
    /// </summary>
    private float dBtn;
    /// <summary>
    /// True while the settings buttons are collapsed. It also holds back the first-run instruction
    /// in Update.
    /// </summary>
    private bool folded;
    /// <summary>
    /// Set for the whole length of every animation coroutine. Handlers that check it drop input
    /// until it clears.
    /// </summary>
    private bool wait;
    /// <summary>
    /// Index of the centred stage. The bounds checks in the carousel keep it within 0..3.
    /// </summary>
    private int mapId;
    /// <summary>
    /// Score cost of each stage, indexed by mapId. Stage 0 costs nothing.
    /// </summary>
    private int[] mapPrice = {0, 600, 900, 1200};
    /// <summary>
    /// fp is where the current touch began and lp is where it is now, both in screen pixels.
    /// </summary>
    private Vector3 fp;
    private Vector3 lp;
    /// <summary>
    /// Lets one touch fire at most one swipe. It is cleared once a swipe is taken and set again on
    /// the next Began phase.
    /// </summary>
    private bool newTouch;

    void Awake()
    {
        // The purchase manager must be initialised before the IsProductPurchased queries below.
        if (!UM_InAppPurchaseManager.instance.IsInited)
        {
            UM_InAppPurchaseManager.instance.Init();
        }
        
        // Each flag is queried from the store only while its key is missing. After that, the value
        // comes from PlayerPrefs and is changed by OnPurchaseFlowFinishedAction.
        if (!PlayerPrefs.HasKey("REMOVEADS"))
        {
            if (UM_InAppPurchaseManager.instance.IsProductPurchased("removeads"))
            {
                PlayerPrefs.SetInt("REMOVEADS", 1);
            }
            else
            {
                PlayerPrefs.SetInt("REMOVEADS", 0);
            }
        }

        // The presence of ONE stands for all three flags, since ONE, TWO and THREE are always
        // written together here.
        if (!PlayerPrefs.HasKey("ONE")) 
        {
            if (UM_InAppPurchaseManager.instance.IsProductPurchased("one"))
            {
                PlayerPrefs.SetInt("ONE", 1);
            }
            else
            {
                PlayerPrefs.SetInt("ONE", 0);
            }

            if (UM_InAppPurchaseManager.instance.IsProductPurchased("two"))
            {
                PlayerPrefs.SetInt("TWO", 1);
            }
            else
            {
                PlayerPrefs.SetInt("TWO", 0);
            }

            if (UM_InAppPurchaseManager.instance.IsProductPurchased("three"))
            {
                PlayerPrefs.SetInt("THREE", 1);
            }
            else
            {
                PlayerPrefs.SetInt("THREE", 0);
            }
        }

        // UNLOCK0..4 and CAR are seeded together on first run. Only slot 0 starts unlocked, and
        // slot 4 follows the removeads purchase, which OnPurchaseFlowFinishedAction also sets
        // later.
        if (!PlayerPrefs.HasKey("UNLOCK0"))
        {
            PlayerPrefs.SetInt("UNLOCK0", 1);
            PlayerPrefs.SetInt("UNLOCK1", 0);
            PlayerPrefs.SetInt("UNLOCK2", 0);
            PlayerPrefs.SetInt("UNLOCK3", 0);

            if (UM_InAppPurchaseManager.instance.IsProductPurchased("removeads"))
            {
                PlayerPrefs.SetInt("UNLOCK4", 1);
            }
            else
            {
                PlayerPrefs.SetInt("UNLOCK4", 0);
            }

            PlayerPrefs.SetInt("CAR", 0);
        }
        
        // These ownership flags are read by Start, the carousel, DoShowDialogMap and DoPlay. Stage
        // 0 is owned from the start.
        if (!PlayerPrefs.HasKey("MAP0"))
        {
            PlayerPrefs.SetInt("MAP0", 1);
            PlayerPrefs.SetInt("MAP1", 0);
            PlayerPrefs.SetInt("MAP2", 0);
            PlayerPrefs.SetInt("MAP3", 0);
        }

        if (PlayerPrefs.GetInt("REMOVEADS") == 0)
        {
            if (!UM_AdManager.instance.IsInited)
            {
                UM_AdManager.instance.Init();
            }
            // An adid of zero or less means no banner exists yet. Returning to this scene
            // therefore reuses the stored banner instead of creating another one.
            if (Advertisement.adid <= 0)
            {
                Advertisement.adid = UM_AdManager.instance.CreateAdBanner(TextAnchor.LowerCenter);
                UM_AdManager.instance.ShowBanner(Advertisement.adid);
            }
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            StartApp.StartAppWrapper.loadAd(StartApp.StartAppWrapper.AdMode.REWARDED_VIDEO);
        }
    }

    void Start()
    {
        // This runs whatever REMOVEADS holds. When ads are removed, Update hides the banner again
        // every frame.
        if (!UM_AdManager.instance.IsBannerOnScreen(Advertisement.adid))
        {
            UM_AdManager.instance.ShowBanner(Advertisement.adid);
        }
        
        instruction.SetActive(false);
        dialogUnlock.SetActive(false);
        dialogNotUnlock.SetActive(false);
        dialogQuit.SetActive(false);
        blackPanel.SetActive(false);
        // The selection resets to stage 0 on entering the menu, and MAP is reset to match, so Play
        // loads Race0 until another owned stage is selected.
        mapId = 0;
        PlayerPrefs.SetInt("MAP", 0);
        mapLock.SetActive(false);
        wait = false;
        folded = true;

        // The loop starts at 1 because map[0] keeps full scale. The 0.4 shrink here is exactly
        // what the ten 0.04 steps of the carousel undo.
        for (int i = 1; i < 4; i++)
        {
            map[i].transform.localScale -= Vector3.one * 0.4f;
            if (PlayerPrefs.GetInt("MAP" + i.ToString()) == 1)
            {
                priceInfo[i].SetActive(false);
            }
        }

        // The test means height/width is below 2/3. For example, at 1920x1080, 1080*15=16200 is
        // less than 1920*10=19200. It applies only when ads are removed; the buttons then move
        // down 0.7 and the map row and lock move down 0.3.
        if (PlayerPrefs.GetInt("REMOVEADS") == 1 && Screen.height * 15 < Screen.width * 10)
        {
            playButton.transform.Translate(Vector3.down * 0.7f);
            moreButton.transform.Translate(Vector3.down * 0.7f);
            shopButton.transform.Translate(Vector3.down * 0.7f);

            for (int i = 0; i < 4; i++)
            {
                map[i].transform.Translate(Vector3.down * 0.3f);
            }

            mapLock.transform.Translate(Vector3.down * 0.3f);
        }

        // The icons follow the global AudioListener.pause state, so a mute carries over between
        // scenes.
        if (AudioListener.pause)
        {
            DoSoundOff();
        }
        else
        {
            DoSoundOn();
        }
    }

    void Update()
    {
        // This runs every frame, so the banner disappears as soon as REMOVEADS becomes 1,
        // including right after a purchase.
        if (PlayerPrefs.GetInt("REMOVEADS") == 1)
        {
            UM_AdManager.instance.HideBanner(Advertisement.adid);
        }
        
        // GetKey stays true while Escape is held. The wait and blackPanel checks in
        // DoShowDialogQuit stop repeated calls from restarting the dialog.
        if (Input.GetKey(KeyCode.Escape))
        {
            DoShowDialogQuit();
        }

        // The instruction shows once, after the settings row has finished rolling out and nothing
        // else is open. The INSTRUCTION key is written at once so the instruction never shows
        // again, and it is placed 2 units below removeAds with fakeAds moved onto removeAds.
        if (!wait && !folded && !blackPanel.activeSelf && !PlayerPrefs.HasKey("INSTRUCTION"))
        {
            PlayerPrefs.SetInt("INSTRUCTION", 0);
            blackPanel.SetActive(true);
            instruction.SetActive(true);
            instruction.transform.position = removeAds.transform.position + Vector3.down * 2f;
            fakeAds.transform.position = removeAds.transform.position;
        }

        // A swipe needs more than Screen.width/20 pixels of horizontal travel, using integer
        // division; for example, 1080 wide gives 54. Right moves to the previous stage and left to
        // the next.
        foreach(Touch touch in Input.touches) 
        {
            if (touch.phase == TouchPhase.Began) 
            {
                fp = touch.position;
                lp = touch.position;
                newTouch = true;
            }

            lp = touch.position;

            if (newTouch && Mathf.Abs(lp.x - fp.x) > Screen.width / 20)
            {
                if (lp.x > fp.x)
                {
                    // The swipe is consumed even while wait is set, so it is not replayed once the
                    // animation ends.
                    if (!wait) StartCoroutine("DecreaseMap");
                }
                else
                {
                    if (!wait) StartCoroutine("IncreaseMap");
                }

                newTouch = false;
                // Only the first touch that crosses the threshold acts in a given frame.
                break;
            }
        }

        if (Input.GetKeyDown(KeyCode.LeftArrow) && !wait)
        {
            StartCoroutine("DecreaseMap");
        }

        if (Input.GetKeyDown(KeyCode.RightArrow) && !wait)
        {
            StartCoroutine("IncreaseMap");
        }
    }

    // GUI calls work only inside OnGUI, so the signed-in player's details are drawn here.
    void OnGUI()
    {
        // Fixed pixel positions: two text rows at y 10 and 20, and a 75x75 avatar at the top-left
        // corner.
        if (UM_GameServiceManager.instance.player != null)
        {
            GUI.Label(new Rect(100, 10, Screen.width, 40), "ID: " + UM_GameServiceManager.instance.player.PlayerId);
            GUI.Label(new Rect(100, 20, Screen.width, 40), "Name: " + UM_GameServiceManager.instance.player.Name);
            
            if (UM_GameServiceManager.instance.player.Avatar != null)
            {
                GUI.DrawTexture(new Rect(10, 10, 75, 75), UM_GameServiceManager.instance.player.Avatar);
            }

        }
    }

    /// <summary>
    /// Unlike most handlers, this does not check wait.
    /// </summary>
    public void CloseInstruction()
    {
        instruction.SetActive(false);
        blackPanel.SetActive(false);
    }

    /// <summary>
    /// Scrolls one stage back over ten frames. Each frame the current preview shrinks by 0.04, the
    /// previous one grows by 0.04, and all four move right by distance. wait is set even when
    /// nothing moves, at stage 0 or with a modal open. MAP changes only if the new stage is owned;
    /// otherwise the lock shows and MAP keeps the last owned stage, which is what Play loads.
    /// </summary>
    IEnumerator DecreaseMap()
    {
        wait = true;
        // Measured again on each call, but all previews move together, so the gap stays the same.
        // For example, a 3-unit gap gives 0.3 per frame.
        distance = (map[1].transform.position.x - map[0].transform.position.x) / 10;

        if (mapId > 0 && !blackPanel.activeSelf)
        {
            mapLock.SetActive(false);
            
            for (int i = 0; i < 10; i++)
            {
                map[mapId].transform.localScale -= Vector3.one * 0.04f;
                map[mapId-1].transform.localScale += Vector3.one * 0.04f;

                for (int j = 0; j < 4; j++)
                {
                    map[j].transform.Translate(Vector3.right * distance);
                }

                yield return null;
            }

            mapId--;

            if (PlayerPrefs.GetInt("MAP" + mapId.ToString()) == 1)
            {
                PlayerPrefs.SetInt("MAP", mapId);
            }
            else
            {
                mapLock.SetActive(true);
            }
        }

        wait = false;
    }

    /// <summary>
    /// Mirror image of DecreaseMap: it steps toward stage 3 and moves the row left.
    /// </summary>
    IEnumerator IncreaseMap()
    {
        wait = true;
        distance = (map[1].transform.position.x - map[0].transform.position.x) / 10;

        if (mapId < 3 && !blackPanel.activeSelf)
        {
            mapLock.SetActive(false);

            for (int i = 0; i < 10; i++)
            {
                map[mapId].transform.localScale -= Vector3.one * 0.04f;
                map[mapId+1].transform.localScale += Vector3.one * 0.04f;

                for (int j = 0; j < 4; j++)
                {
                    map[j].transform.Translate(Vector3.left * distance);
                }

                yield return null;
            }

            mapId++;

            if (PlayerPrefs.GetInt("MAP" + mapId.ToString()) == 1)
            {
                PlayerPrefs.SetInt("MAP", mapId);
            }
            else
            {
                mapLock.SetActive(true);
            }
        }

        wait = false;
    }

    /// <summary>
    /// Fans the settings buttons out over five frames along their local x axis. volOn and volOff
    /// move 5 dBtn in total, removeAds 10 and quit 15, while settings turns -36 degrees per frame,
    /// 180 in all.
    /// </summary>
    IEnumerator RollOut()
    {
        wait = true;
        dBtn = pivot.transform.position.x - quit.transform.position.x;

        for(int i=0;i<5;i++)
        {
            volOn.transform.Translate(Vector3.right * dBtn);
            volOff.transform.Translate(Vector3.right * dBtn);
            removeAds.transform.Translate(Vector3.right * dBtn * 2);
            quit.transform.Translate(Vector3.right * dBtn * 3);
            settings.transform.Rotate(0, 0, -36);
            yield return null;
        }

        folded = false;
        wait = false;
    }
    
    /// <summary>
    /// Exact reverse of RollOut using the same dBtn, so every button returns to where it started.
    /// </summary>
    IEnumerator RollIn()
    {
        wait = true;

        for(int i=0;i<5;i++)
        {
            volOn.transform.Translate(Vector3.left * dBtn);
            volOff.transform.Translate(Vector3.left * dBtn);
            removeAds.transform.Translate(Vector3.left * dBtn * 2);
            quit.transform.Translate(Vector3.left * dBtn * 3);
            settings.transform.Rotate(0, 0, 36);
            yield return null;
        }

        folded = true;
        wait = false;
    }

    public void DoRoll()
    {
        if (wait) return;
        if (folded)
        {
            StartCoroutine("RollOut");
        }
        else
        {
            StartCoroutine("RollIn");
        }
    }
    
    public void DoSoundOff()
    {
        if (wait) return;
        // Pausing AudioListener mutes all audio in the game. The two icons swap so that only one
        // shows.
        AudioListener.pause = true;
        volOff.SetActive(true);
        volOn.SetActive(false);
    }

    public void DoSoundOn()
    {
        if (wait) return;
        AudioListener.pause = false;
        volOff.SetActive(false);
        volOn.SetActive(true);
    }

    /// <summary>
    /// Shrinks the dialog by 1 and regrows it by 0.2 over five frames, for a net change of zero.
    /// Starting from scale 1, it pops up from nothing.
    /// </summary>
    IEnumerator ShowDialogQuit()
    {
        wait = true;
        dialogQuit.SetActive(true);
        dialogQuit.transform.localScale -= Vector3.one;

        for(int i=0;i<5;i++)
        {
            dialogQuit.transform.localScale += Vector3.one * 0.2f;
            yield return null;
        }

        wait = false;
    }
    
    public void DoShowDialogQuit()
    {
        if (wait) return;
        if (blackPanel.activeSelf) return;
        // The panel is set before the coroutine starts, so a second call in the same frame is
        // blocked by the blackPanel check.
        blackPanel.SetActive(true);
        StartCoroutine("ShowDialogQuit");
    }

    public void DoCancelQuit()
    {
        dialogQuit.SetActive(false);
        blackPanel.SetActive(false);
    }

    public void DoQuit()
    {
        if (wait) return;
        Application.Quit();
    }
    
    public void DoShowRemoveAds()
    {
        if (wait) return;
        // The callback unsubscribes itself when the purchase flow ends.
        UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction += OnPurchaseFlowFinishedAction; 
        UM_InAppPurchaseManager.instance.Purchase("removeads");
    }

    /// <summary>
    /// Picks a dialog by comparing SCORE with the stage price. For example, stage 2 with 750 gifts
    /// gives 750 &lt; 900, so dialogNotUnlock opens. blackPanel stays on until a hide handler runs.
    /// </summary>
    IEnumerator ShowDialogMap()
    {
        wait = true;
        blackPanel.SetActive(true);
        int score = PlayerPrefs.GetInt("SCORE");

        if (score >= mapPrice[mapId])
        {
            dialogUnlock.SetActive(true);
            dialogUnlock.transform.localScale -= Vector3.one;
            dialogText.text = "You have " + score.ToString() + " gifts.\nUnlock this stage?";

            for(int i=0;i<5;i++)
            {
                dialogUnlock.transform.localScale += Vector3.one * 0.2f;
                yield return null;
            }
        }
        else
        {
            dialogNotUnlock.SetActive(true);
            dialogNotUnlock.transform.localScale -= Vector3.one;
            
            for(int i=0;i<5;i++)
            {
                dialogNotUnlock.transform.localScale += Vector3.one * 0.2f;
                yield return null;
            }
        }

        wait = false;
    }

    public void DoShowDialogMap()
    {
        if (wait) return;
        if (blackPanel.activeSelf) return;
        // Opens only for a stage that is not owned yet.
        if (PlayerPrefs.GetInt("MAP" + mapId.ToString()) == 0) StartCoroutine("ShowDialogMap");
    }

    public void DoPayForMap()
    {
        // No balance check is made here, so this must only be reachable from dialogUnlock, which
        // opens only when score >= price.
        // A tap while the dialog still grows is ignored, so the price is paid once and it closes.
        if (wait) return;
        // For example, a score of 1000 buying stage 1 for 600 leaves 400.
        PlayerPrefs.SetInt("SCORE", PlayerPrefs.GetInt("SCORE") - mapPrice[mapId]);
        PlayerPrefs.SetInt("MAP" + mapId.ToString(), 1);
        // The stage just bought becomes the one Play will load.
        PlayerPrefs.SetInt("MAP", mapId);
        DoHideDialogUnlock();
        mapLock.SetActive(false);
        priceInfo[mapId].SetActive(false);
        sound.Play();
    }

    public void DoHideDialogUnlock()
    {
        if (wait) return;
        dialogUnlock.SetActive(false);
        blackPanel.SetActive(false);
    }

    public void DoHideDialogNotUnlock()
    {
        if (wait) return;
        dialogNotUnlock.SetActive(false);
        blackPanel.SetActive(false);
    }

    /// <summary>
    /// Pulses the button: two frames growing by 1.05, a 0.03 s pause, then two frames dividing by
    /// 1.05, which restores the exact size before the scene loads.
    /// </summary>
    IEnumerator Shop()
    {
        wait = true;

        for (int i = 0; i < 2; i++)
        {
            shopButton.transform.localScale *= 1.05f;
            yield return null;
        }
        
        yield return new WaitForSeconds(0.03f);
        
        for (int i = 0; i < 2; i++)
        {
            yield return null;
            shopButton.transform.localScale /= 1.05f;
        }

        wait = false;
        Application.LoadLevel("Shop");
    }

    public void DoShop()
    {
        if (wait) return;
        StartCoroutine("Shop");
    }

    IEnumerator Play()
    {
        wait = true;

        for (int i = 0; i < 2; i++)
        {
            playButton.transform.localScale *= 1.05f;
            yield return null;
        }
        
        yield return new WaitForSeconds(0.03f);
        
        for (int i = 0; i < 2; i++)
        {
            yield return null;
            playButton.transform.localScale /= 1.05f;
        }

        wait = false;
        // MAP holds the last owned stage selected. For example, MAP 2 loads Race2.
        Application.LoadLevel("Race" + PlayerPrefs.GetInt("MAP").ToString());
    }

    public void DoPlay()
    {
        if (wait) return;

        // An owned stage starts Play; otherwise the unlock or not-enough dialog opens instead.
        if (PlayerPrefs.GetInt("MAP" + mapId.ToString()) == 1)
        {
            StartCoroutine("Play");
        }
        else
        {
            StartCoroutine("ShowDialogMap");
        }
    }

    /// <summary>
    /// Same pulse as Shop, then loads the Gift scene.
    /// </summary>
    IEnumerator More()
    {
        wait = true;

        for (int i = 0; i < 2; i++)
        {
            moreButton.transform.localScale *= 1.05f;
            yield return null;
        }

        yield return new WaitForSeconds(0.03f);

        for (int i = 0; i < 2; i++)
        {
            yield return null;
            moreButton.transform.localScale /= 1.05f;
        }
        
        wait = false;
        Application.LoadLevel("Gift");
    }

    public void DoMore()
    {
        if (wait) return;
        StartCoroutine("More");
    }

    public void DoSylatroGames()
    {
        Application.OpenURL("https://play.google.com/store/apps/dev?id=1234567890123456789");
    }

    void OnPurchaseFlowFinishedAction(UM_PurchaseResult result) 
    {
        // Unsubscribes first, so this subscription handles only one flow. A failed purchase leaves
        // the flags unchanged, and on success Update hides the banner on the next frame.
        UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction -= OnPurchaseFlowFinishedAction;

        if (result.isSuccess) 
        {
            PlayerPrefs.SetInt("REMOVEADS", 1);
            PlayerPrefs.SetInt("UNLOCK4", 1);
        }
    }    
}
