/*
 * Singleton that runs one-time startup and the cross-panel game flow; other classes reach it
 * through gameManagerInstace. Start is guarded by isGameInit and sets up analytics and three ad
 * slots. It then loads the sound and vibration settings, refreshes their buttons, runs
 * CommonDefine.InitGameData, sizes the UI and builds the first level through
 * GamePanel.ShowGamePanel. GamePanel drives gameState and the timing fields, while this class
 * handles win bookkeeping, the rating dialog, throttled interstitials and the floating prompt.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace weldatix.qmaze
{
    public class GameManager : MonoBehaviour
    {
        [HideInInspector]
        public float lastShowAdTime;
        public enGameStatus gameState;
        [HideInInspector]
        public bool isGameInit;
        public Text promptText;
        Coroutine promptCoroutine;
        public static GameManager gameManagerInstace;//单利
        public CanvasScaler canvasScaler;
        [HideInInspector]
        public float screenWidth;
        [HideInInspector]
        public float screenHeight;

        public StartPanel startPanel;
        public GamePanel gamePanel;
        public GameoverPanel gameoverPanel;
        public AudioManager audioManager;

        public bool isVibrateOn;
        //背景颜色
        [HideInInspector]
        public int bgColorCount;
        [HideInInspector]
        public float gameStartTime;
        [HideInInspector]
        public float gameCostTime;

        /// <summary>
        /// The newest instance wins: any earlier one has its whole GameObject destroyed at once,
        /// and this instance takes its place.
        /// </summary>
        void Awake()
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            if (gameManagerInstace == null)
            {
                gameManagerInstace = this;
            }
            else
            {
                DestroyImmediate(gameManagerInstace.gameObject);
                gameManagerInstace = this;
            }
        }
        void Start()
        {
            if (!isGameInit)
            {
                gamePanel.pingLunButtonGo.SetActive(false);

                Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", CommonDefine.channelId.ToString());

                AdController.adControllerInsta.InitAd(enSDKType.CSJ, enAdType.Banner, "YOUR_CSJ_APP_ID", "YOUR_CSJ_BANNER_ID", "");
                AdController.adControllerInsta.InitAd(enSDKType.CSJ, enAdType.Interstitial, "YOUR_CSJ_APP_ID", "YOUR_CSJ_INTERSTITIAL_ID", "");
                AdController.adControllerInsta.InitAd(enSDKType.CSJ, enAdType.Rewarded, "YOUR_CSJ_APP_ID", "YOUR_CSJ_REWARDED_ID", "");
                gameState = enGameStatus.Idel;
                // Each setting is loaded and then shown; the Refresh methods also write the value
                // back to PlayerPrefs.
                isVibrateOn = CommonDefine.IsOpenVibrate();
                gamePanel.RefreshVibrateButtonShow();
                gameManagerInstace.audioManager.isMusicOn = CommonDefine.IsOpenMusic();
                gamePanel.RefreshMusicButtonShow();
                gameManagerInstace.audioManager.isAudioOn = CommonDefine.IsOpenAudio();
                gamePanel.RefreshAudioButtonShow();
                // Must come before ShowGamePanel, which builds the level from the
                // currentLevelCount loaded here.
                CommonDefine.InitGameData();
                UIAdaptation();
                bgColorCount = 6;
                lastShowAdTime = Time.time;
                gamePanel.ShowGamePanel();
                CommonDefine.SaveGameCount();
                // Set last because RefreshAudioButtonShow plays the click only once this is true,
                // so the startup refresh plays no click.
                isGameInit = true;
            }
        }
        void Update()
        {
        }
        /// <summary>
        /// UI自己配
        /// </summary>
        public void UIAdaptation()
        {
            // Compares the screen's aspect with the 1080×1920 portrait reference by
            // cross-multiplying. A wider screen matches height: 1536×2048 gives 2,949,120 >
            // 2,211,840, so height is 1920 and width is 1920×1536/2048 = 1440. A taller or equal
            // screen matches width: 1080×2400 gives a height of 2400. The integer division runs
            // before the float assignment.
            if (Screen.width * 1920 > 1080 * Screen.height)
            {
                canvasScaler.matchWidthOrHeight = 1;
                screenWidth = 1920 * Screen.width / Screen.height;
                screenHeight = 1920;
            }
            else
            {
                canvasScaler.matchWidthOrHeight = 0;
                screenWidth = 1080;
                screenHeight = 1080 * Screen.height / Screen.width;
            }
        }

        /// <summary>
        /// Only a win does anything: the current level is recorded as finished, which also moves
        /// currentLevelCount to the level after it.
        /// </summary>
        public void DoGameover(bool isWin)
        {
            if (isWin)
            {
                CommonDefine.SaveFinishedLevelCount(CommonDefine.currentLevelCount);
                ShowPingLun();
                ShowChayeAds();
            }
        }

        public void ShowPingLun()
        {
            // The dialog is offered while the game has never been rated and the stored game count
            // is a multiple of 10, such as 10, 20 or 30.
            if (!CommonDefine.IsHaoPing() && CommonDefine.GetGameCount() % 10 == 0)
            {
                DialogController.ShowPingLun(CommonDefine.AppId, OnPingLunComplete);
            }
        }

        public void OnPingLunComplete(int p)
        {
            // Only result 0 marks the game as rated; any other result keeps the dialog eligible.
            if (p == 0)
            {
                CommonDefine.SaveHaoPing();
            }
        }

        public void ShowChayeAds()
        {
            // Requires 20 seconds since the last interstitial, or since Start. The clock resets
            // only when an ad is shown.
            if (CommonDefine.isShowAd && Time.time - lastShowAdTime >= 20f)
            {
                AdController.adControllerInsta.ShowInterstitialAd();
                lastShowAdTime = Time.time;
            }
        }
        public void ShowPromptMessage(string text, bool isError)
        {
            promptText.text = text;
            if (isError)
            {
                promptText.color = new Color(1, 0, 0);
            }
            else
            {
                promptText.color = new Color(0, 1, 0);
            }
            // Stopping the old run lets a new message restart the rise, instead of two coroutines
            // moving the same text.
            if (promptCoroutine != null)
            {
                StopCoroutine(promptCoroutine);
            }
            promptCoroutine = StartCoroutine(ShowPrompt());
        }
        /// <summary>
        /// Rises from the origin to y = 200 at 100 units per second, taking about two seconds, and
        /// then hides. The exact equality test ends the loop because MoveTowards returns the target
        /// itself once it is within one step.
        /// </summary>
        IEnumerator ShowPrompt()
        {
            promptText.gameObject.SetActive(true);
            promptText.transform.localPosition = Vector3.zero;
            float moveSpeed = 100f;
            Vector3 targetPosition = new Vector3(0, 200, 0);
            while (promptText.transform.localPosition != targetPosition)
            {
                promptText.transform.localPosition = Vector3.MoveTowards(promptText.transform.localPosition,
                   targetPosition, moveSpeed * Time.deltaTime);
                yield return new WaitForEndOfFrame();
            }
            promptText.transform.gameObject.SetActive(false);
            promptCoroutine = null;
        }
    }
}
