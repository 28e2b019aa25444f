/*
 * Runs each round of the maze. ShowGamePanel resets the state to Idel and builds a level: one
 * random index picks the background, maze material, skybox and text color. The maze is regenerated
 * at a width taken from the current level, and a fresh player and finish marker are spawned.
 * DoGameStart switches to Game, moves the camera closer and lets the player fall, while Update
 * shows the elapsed time during Game. A win runs WinAni, which advances and saves the level and
 * opens the gameover panel after two seconds; the button handlers combine these steps and toggle
 * the settings.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace weldatix.qmaze
{
    public class GamePanel : MonoBehaviour
    {
        /// <summary>
        /// Width from the last ShowGamePanel, which DoGameStart reuses to place the camera.
        /// </summary>
        [HideInInspector]
        public int rubikMazeWidth;
        public RubikMazeEnginePrefab rubikMazeEnginePrefab;
        /// <summary>
        /// The scene's maze, rebuilt in place each round rather than re-instantiated.
        /// </summary>
        public RubikMazeEnginePrefab rubikMazeEngine;

        public PlayerController playerPrefab;
        /// <summary>
        /// Destroyed and re-instantiated on every ShowGamePanel; finishPoint follows the same life
        /// cycle.
        /// </summary>
        [HideInInspector]
        public PlayerController player;

        public FinishiPointPrefab finishPointPrefab;
        [HideInInspector]
        public FinishiPointPrefab finishPoint;

        /// <summary>
        /// In each sprite and image pair, index 0 is the on state and index 1 the off state, as the
        /// Refresh methods apply them.
        /// </summary>
        public List<Sprite> audioBianKuangSpriteList = new List<Sprite>();
        public List<Image> audioImageList = new List<Image>();
        public List<Sprite> musicBianKuangSpriteList = new List<Sprite>();
        public List<Image> musicImageList = new List<Image>();
        public List<Sprite> vibrateBianKuangSpriteList = new List<Sprite>();
        public List<Image> vibrateImageList = new List<Image>();

        public GameObject startButtonGroupGo;
        public GameObject gameButtonGroupGo;


        public Image audioImg;
        public Image musicImg;
        public Image vibrateImg;

        public GameObject guidPanelGo;

        public GameObject pingLunButtonGo;


        public Text costTimeText;
        public Text levelText;

        /// <summary>
        /// Recolored, or given the round's maze material, in ShowGamePanel to match the random
        /// background.
        /// </summary>
        public List<Image> listImages = new List<Image>();
        public List<ParticleSystem> listWinParticle = new List<ParticleSystem>();
        public List<MeshRenderer> listMazeMeshRender = new List<MeshRenderer>();

        public GameObject winParticleHolderGo;
        Coroutine winCor;

        public Transform BgHolderTra;

        /// <summary>
        /// Counts the guides auto-shown this session, so the guide opens by itself at most once per
        /// launch.
        /// </summary>
        int guidShowTime;

        void Start()
        {

        }
        void Update()
        {
            // The timer runs only during Game; the GameEnd state set by WinAni freezes the last
            // value shown.
            if (GameManager.gameManagerInstace.gameState == enGameStatus.Game)
            {
                GameManager.gameManagerInstace.gameCostTime = Time.time - GameManager.gameManagerInstace.gameStartTime;
                if (!CommonDefine.isChinese)
                {
                    costTimeText.text = "Time: " + (int)GameManager.gameManagerInstace.gameCostTime + "s";
                }
                else
                {
                    costTimeText.text = "用时: " + (int)GameManager.gameManagerInstace.gameCostTime + "s";
                }
            }
        }

        public void ShowGamePanel()
        {
            GameManager.gameManagerInstace.gameState = enGameStatus.Idel;
            // A win still waiting its two seconds is dropped, and the music it would restart
            // plays now.
            StopWinAni();
            GameManager.gameManagerInstace.audioManager.PlayBgMusic();
            foreach (ParticleSystem ps in listWinParticle)
            {
                ps.Stop();
            }
            winParticleHolderGo.SetActive(false);
            if (player != null)
            {
                DestroyImmediate(player.gameObject);
            }
            if (finishPoint != null)
            {
                DestroyImmediate(finishPoint.gameObject);
            }

            if (BgHolderTra.childCount > 0)
            {
                // Deletes child 0 once for each original child. DestroyImmediate detaches the
                // child at once, so the next child moves to index 0.
                for (int i = BgHolderTra.childCount; i > 0; i--)
                {
                    DestroyImmediate(BgHolderTra.GetChild(0).gameObject);
                }
            }
            // RandomInt is inclusive, so this picks 0 to 5. The single index keeps the background,
            // material, skybox and text color matched.
            int bgIndex = CommonDefine.RandomInt(0, 5);
            //第一局背景颜色不变
            if (CommonDefine.GetGameCount() < 2)
            {
                bgIndex = 0;
            }
            Instantiate(CommonDefine.LoadBackgroundGoIndex(bgIndex), BgHolderTra);
            Material mazeMaterial = CommonDefine.LoadMazeMaterialIndex(bgIndex);
            foreach (MeshRenderer mr in listMazeMeshRender)
            {
                mr.material = mazeMaterial;
            }
            RenderSettings.skybox = CommonDefine.LoadSkyboxIndex(bgIndex);

            // For example, level 18 gives width 10.
            rubikMazeWidth = CommonDefine.GetRubikMazeWidth(CommonDefine.currentLevelCount);
            Debug.Log("rubikMazeWidth = " + rubikMazeWidth);
            rubikMazeEngine.RefreshRubikMaze(rubikMazeWidth);
            // The state is Idel at this point, so the camera uses the wider 3.5 factor.
            ReSetCameraPos(rubikMazeWidth);
            startButtonGroupGo.SetActive(true);
            gameButtonGroupGo.SetActive(false);


            player = Instantiate(playerPrefab, rubikMazeEngine.transform);
            player.transform.position = rubikMazeEngine.playerStartPos;
            // Gravity stays off until DoGameStart, so the player rests at the start position.
            player.playerRig.useGravity = false;
            finishPoint = Instantiate(finishPointPrefab, rubikMazeEngine.transform);
            // The marker takes the rotation of the maze face chosen for the finish.
            finishPoint.transform.rotation = rubikMazeEngine.listQMazeEngine[rubikMazeEngine.finishiMazeIndex].transform.rotation;
            finishPoint.transform.position = rubikMazeEngine.playerFinishPos;

            Color textColor = CommonDefine.GetColorIndex(bgIndex);
            levelText.color = textColor;
            costTimeText.color = textColor;
            foreach (Image img in listImages)
            {
                img.color = textColor;
            }
            if (CommonDefine.isChinese)
            {
                levelText.text = "第 " + CommonDefine.currentLevelCount + " 关";
            }
            else
            {
                levelText.text = "Level " + CommonDefine.currentLevelCount;
            }

            // Auto-opens the guide only on early launches, and only once per session.
            if (CommonDefine.GetGameCount() < 2 && guidShowTime == 0)
            {
                guidPanelGo.SetActive(true);
                guidShowTime++;
            }
            else
            {
                guidPanelGo.SetActive(false);
            }
			
            GameManager.gameManagerInstace.gameoverPanel.gameObject.SetActive(false);
            gameObject.SetActive(true);
        }

        /// <summary>
        /// gameState must become Game before ReSetCameraPos, which reads it to pick the closer 2.5
        /// factor. Enabling gravity last releases the player.
        /// </summary>
        public void DoGameStart()
        {
            GameManager.gameManagerInstace.gameState = enGameStatus.Game;
            startButtonGroupGo.SetActive(false);
            gameButtonGroupGo.SetActive(true);
            costTimeText.gameObject.SetActive(true);
            GameManager.gameManagerInstace.gameStartTime = Time.time;
            ReSetCameraPos(rubikMazeWidth);
            player.playerRig.useGravity = true;
        }

        public void DoGameover()
        {
            Debug.Log("过关了" + CommonDefine.currentLevelCount);
            ShowWinAni();
        }


        /// <summary>
        /// Stops any running win sequence first, so only one is active.
        /// </summary>
        void ShowWinAni()
        {
            StopWinAni();
            winCor = StartCoroutine(WinAni());
        }
        void StopWinAni()
        {
            if (winCor != null)
            {
                StopCoroutine(winCor);
            }
        }

        /// <summary>
        /// GameEnd stops Update's timer. The level is advanced and saved before the two-second
        /// wait, so if a ShowGamePanel cancels this coroutine during the wait, it still builds the
        /// next level.
        /// </summary>
        IEnumerator WinAni()
        {
            GameManager.gameManagerInstace.gameState = enGameStatus.GameEnd;
            GameManager.gameManagerInstace.audioManager.PlayPassAudio();
            player.playerRig.useGravity = false;
            player.playerRig.Sleep();//stop
            CommonDefine.currentLevelCount += 1;
            CommonDefine.SaveCurrentLevelCount();
            if (GameManager.gameManagerInstace.isVibrateOn)
            {
                Handheld.Vibrate();
            }
            winParticleHolderGo.SetActive(true);
            foreach (ParticleSystem ps in listWinParticle)
            {
                ps.Play();
            }
            // The particles play for two seconds before the music resumes and the gameover panel
            // opens.
            yield return new WaitForSeconds(2);
            GameManager.gameManagerInstace.audioManager.PlayBgMusic();
            GameManager.gameManagerInstace.gameoverPanel.ShowGameoverPanel();
        }

        #region 按钮事件
        public void OnStartButtonClick()
        {
            GameManager.gameManagerInstace.audioManager.PlaybuttonAudio();
            DoGameStart();
        }
        /// <summary>
        /// Rebuilds from currentLevelCount and starts at once. After a win that count has already
        /// been advanced, so this plays the next level.
        /// </summary>
        public void OnRestartButtonClick()
        {
            GameManager.gameManagerInstace.audioManager.PlaybuttonAudio();
            GameManager.gameManagerInstace.ShowChayeAds();
            ShowGamePanel();
            DoGameStart();
        }

        /// <summary>
        /// Rebuilds the level but leaves it in Idel with the start buttons showing.
        /// </summary>
        public void OnHomeButtonClick()
        {
            GameManager.gameManagerInstace.audioManager.PlaybuttonAudio();
            GameManager.gameManagerInstace.ShowChayeAds();
            ShowGamePanel();
        }
        public void OnTestEndButtonClick()
        {
            DoGameover();
        }
        #endregion

        /// <summary>
        /// Distance = width × factor × sizeY, where sizeY is how much taller than 9:16 the screen
        /// is, floored at 1. On 1080×2400, sizeY is 1.25, so width 10 gives z −43.75 in Idel and
        /// −31.25 in Game. The tween duration is 0, so the move is instant.
        /// </summary>
        public void ReSetCameraPos(int width)
        {
            float sizeY = 1080.0f * Screen.height / (1920.0f * Screen.width); //UI大小适应
            if (sizeY < 1f)
            {
                sizeY = 1f;
            }
            float lengthPara = 3.5f;
            if (GameManager.gameManagerInstace.gameState == enGameStatus.Game)
            {
                lengthPara = 2.5f;
            }
            else
            {
                lengthPara = 3.5f;
            }
            var zPos = width * lengthPara * sizeY;
            Camera.main.transform.DOLocalMoveZ(-zPos, 0, false);
        }

        public void OnPinglunButtonClick()
        {
            GameManager.gameManagerInstace.audioManager.PlaybuttonAudio();
            DialogController.ShowPingLun(CommonDefine.AppId, GameManager.gameManagerInstace.OnPingLunComplete);
        }
        public void OnGuidButtonClick()
        {
            GameManager.gameManagerInstace.audioManager.PlaybuttonAudio();
            guidPanelGo.SetActive(true);
        }

        public void OnHideGuidPanelButtonClick()
        {
            GameManager.gameManagerInstace.audioManager.PlaybuttonAudio();
            guidPanelGo.SetActive(false);
        }

        /// <summary>
        /// No click is played here; RefreshAudioButtonShow plays it after the flag flips.
        /// </summary>
        public void OnAudioButtonClick()
        {
            GameManager.gameManagerInstace.audioManager.isAudioOn = !GameManager.gameManagerInstace.audioManager.isAudioOn;
            RefreshAudioButtonShow();
        }

        public void OnMusicButtonClick()
        {
            GameManager.gameManagerInstace.audioManager.PlaybuttonAudio();
            GameManager.gameManagerInstace.audioManager.isMusicOn = !GameManager.gameManagerInstace.audioManager.isMusicOn;
            RefreshMusicButtonShow();
        }
        public void OnVibrateButtonClick()
        {
            // Turning vibration on vibrates once from RefreshVibrateButtonShow and again here.
            GameManager.gameManagerInstace.isVibrateOn = !GameManager.gameManagerInstace.isVibrateOn;
            RefreshVibrateButtonShow();
            if (GameManager.gameManagerInstace.isVibrateOn)
            {
                Handheld.Vibrate();
            }
        }

        /// <summary>
        /// Used both at startup and on each toggle; every call persists the flag, even when only
        /// loading it.
        /// </summary>
        public void RefreshAudioButtonShow()
        {
            if (GameManager.gameManagerInstace.audioManager.isAudioOn)
            {
                audioImg.sprite = audioBianKuangSpriteList[0];
                audioImageList[0].gameObject.SetActive(true);
                audioImageList[1].gameObject.SetActive(false);
            }
            else
            {
                audioImg.sprite = audioBianKuangSpriteList[1];
                audioImageList[0].gameObject.SetActive(false);
                audioImageList[1].gameObject.SetActive(true);
            }
            CommonDefine.SaveAudio(GameManager.gameManagerInstace.audioManager.isAudioOn);
            if (GameManager.gameManagerInstace.isGameInit)
            {
                GameManager.gameManagerInstace.audioManager.PlaybuttonAudio();
            }
        }

        public void RefreshMusicButtonShow()
        {
            if (GameManager.gameManagerInstace.audioManager.isMusicOn)
            {
                musicImg.sprite = musicBianKuangSpriteList[0];
                musicImageList[0].gameObject.SetActive(true);
                musicImageList[1].gameObject.SetActive(false);
            }
            else
            {
                musicImg.sprite = musicBianKuangSpriteList[1];
                musicImageList[0].gameObject.SetActive(false);
                musicImageList[1].gameObject.SetActive(true);
            }
            CommonDefine.SaveMusic(GameManager.gameManagerInstace.audioManager.isMusicOn);
            // PlayBgMusic runs on every music refresh, whether music was switched on or off.
            GameManager.gameManagerInstace.audioManager.PlayBgMusic();
        }

        public void RefreshVibrateButtonShow()
        {
            if (GameManager.gameManagerInstace.isVibrateOn)
            {
                vibrateImg.sprite = vibrateBianKuangSpriteList[0];
                vibrateImageList[0].gameObject.SetActive(true);
                vibrateImageList[1].gameObject.SetActive(false);
                if (GameManager.gameManagerInstace.isVibrateOn)
                {
                    Handheld.Vibrate();
                }
            }
            else
            {
                vibrateImg.sprite = vibrateBianKuangSpriteList[1];
                vibrateImageList[0].gameObject.SetActive(false);
                vibrateImageList[1].gameObject.SetActive(true);
            }
            CommonDefine.SaveVibrate(GameManager.gameManagerInstace.isVibrateOn);
        }

        /// <summary>
        /// The three callbacks cover a completed view, an unfinished view and no ad being
        /// available.
        /// </summary>
        public void PlayRewardAds()
        {
            GameManager.gameManagerInstace.audioManager.PlaybuttonAudio();
            AdController.adControllerInsta.ShowRewardBasedVideoAd(DoReward,
                 DoNotFinishAd, DoNoAds);
        }
        /// <summary>
        /// Skips one level without recording it as finished. For example, current level 7 becomes 8
        /// and is saved, then the level is rebuilt and started, and the prompt names level 8.
        /// </summary>
        void DoReward()
        {
            CommonDefine.currentLevelCount += 1;
            CommonDefine.SaveCurrentLevelCount();
            ShowGamePanel();
            DoGameStart();
            if (CommonDefine.isChinese)
            {
                GameManager.gameManagerInstace.ShowPromptMessage("成功解锁关卡 " + CommonDefine.currentLevelCount, false);
            }
            else
            {
                GameManager.gameManagerInstace.ShowPromptMessage("unlock the level " + CommonDefine.currentLevelCount, false);
            }
        }
        /// <summary>
        /// Both failure callbacks show a red error prompt and leave the level unchanged.
        /// </summary>
        void DoNotFinishAd()
        {
            if (CommonDefine.isChinese)
            {
                GameManager.gameManagerInstace.ShowPromptMessage("播放未完成，获取奖励失败！", true);
            }
            else
            {
                GameManager.gameManagerInstace.ShowPromptMessage("Play is not completed, failed to get reward！", true);
            }
        }
        void DoNoAds()
        {

            if (CommonDefine.isChinese)
            {
                GameManager.gameManagerInstace.ShowPromptMessage("广告没有了！", true);
            }
            else
            {
                GameManager.gameManagerInstace.ShowPromptMessage("Failed to get advertisement！", true);

            }
        }
    }
}
