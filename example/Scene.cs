// The host's part of the game scene: makes the objects and inspector values that the Unity scene
// would hold, runs frames, turns typed commands into what Unity would deliver, and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace weldatix.qmaze.example
{
    /// <summary>
    /// Builds objects whose fields carry the wiring that GameManager, the panels and the cube read,
    /// then drives them through Engine frames. Launch resets Engine and PlayerPrefs before Build,
    /// so the first RunFrame(0) gives each active behaviour Awake, Start and one Update. Each later
    /// Command turns one word into a button handler, trigger call or touch, runs a frame and clears
    /// the touches. ScreenText reads back texts, sprites and positions from the fields kept here.
    /// </summary>
    public class Scene
    {
        /// <summary>
        /// Seconds of game time per frame.
        /// </summary>
        public const float FrameTime = 0.02f;

        public GameManager gameManager;
        public AudioManager audioManager;
        public GamePanel gamePanel;
        public GameoverPanel gameoverPanel;
        public RubikMazeEnginePrefab cube;
        public Camera mainCamera;
        public Canvas canvas;

        /// <summary>
        /// Loads the scene with the settings saved in prefsFile; the first frame (Awake, Start) is
        /// the launch.
        /// </summary>
        public static Scene Launch(string prefsFile, SystemLanguage language = SystemLanguage.English,
            int screenWidth = 1080, int screenHeight = 1920)
        {
            // LoadScene empties Engine's object and coroutine lists and resets the clock, so it
            // must come before Build. Prefs, language and screen size are set before the first
            // frame so the behaviours find them in place.
            Engine.LoadScene();
            PlayerPrefs.Open(prefsFile);
            Application.systemLanguage = language;
            Screen.width = screenWidth;
            Screen.height = screenHeight;
            Scene scene = new Scene();
            scene.Build();
            // A zero-length frame: the clock stays at 0 while Awake, Start and the first Update
            // run.
            Engine.RunFrame(0);
            return scene;
        }

        void Build()
        {
            // Camera.main finds only an active object tagged MainCamera, so this tag is what lets
            // the scripts reach the camera.
            mainCamera = Make<Camera>("Main Camera", null);
            mainCamera.gameObject.tag = "MainCamera";

            // Built by hand rather than with Make because it needs three components; the scaler's
            // 1080x1920 reference matches the default screen and goes to GameManager.
            GameObject canvasGo = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas), typeof(CanvasScaler));
            canvas = canvasGo.GetComponent<Canvas>();
            CanvasScaler canvasScaler = canvasGo.GetComponent<CanvasScaler>();
            canvasScaler.referenceResolution = new Vector2(1080, 1920);
            Transform ui = canvasGo.transform;

            audioManager = Make<AudioManager>("AudioManager", null);
            // Two sources on one object: the first plays the click and pass one-shots, the second
            // the looping music, so stopping the music leaves clicks playing.
            audioManager.audioSource = audioManager.gameObject.AddComponent<AudioSource>();
            audioManager.musicSource = audioManager.gameObject.AddComponent<AudioSource>();
            audioManager.musicSource.clip = Asset<AudioClip>("music");
            audioManager.musicSource.loop = true;
            audioManager.buttonClip = Asset<AudioClip>("click");
            audioManager.passClip = Asset<AudioClip>("level passed");

            cube = Make<RubikMazeEnginePrefab>("RubikMaze", null);
            // Six faces; index i of listQMazeEngine and listWallTra belong to the same face, and
            // both are children of the cube.
            for (int i = 0; i < 6; i++)
            {
                cube.listQMazeEngine.Add(Make<QMazeEngine>("Face " + i, cube.transform));
                cube.listWallTra.Add(Make<MeshRenderer>("Wall " + i, cube.transform).transform);
            }
            cube.centerCubeTra = Make<MeshRenderer>("Center Cube", cube.transform).transform;
            cube.outsideCubePrefab = Make<MeshRenderer>("Edge Block", null).transform;

            PlayerController ball = Make<PlayerController>("Ball", null);
            ball.gameObject.tag = "Player";
            ball.playerRig = ball.gameObject.AddComponent<Rigidbody>();
            ball.gameObject.AddComponent<Collider>();
            FinishiPointPrefab finish = Make<FinishiPointPrefab>("Finish", null);
            finish.gameObject.AddComponent<Collider>();

            StartPanel startPanel = Make<StartPanel>("StartPanel", ui);
            gamePanel = Make<GamePanel>("GamePanel", ui);
            // Both fields point at the one cube object, so the prefab and the live engine are the
            // same instance.
            gamePanel.rubikMazeEnginePrefab = cube;
            gamePanel.rubikMazeEngine = cube;
            gamePanel.playerPrefab = ball;
            gamePanel.finishPointPrefab = finish;
            Transform panel = gamePanel.transform;
            gamePanel.startButtonGroupGo = new GameObject("Start Buttons");
            gamePanel.startButtonGroupGo.transform.SetParent(panel);
            gamePanel.gameButtonGroupGo = new GameObject("Game Buttons");
            gamePanel.gameButtonGroupGo.transform.SetParent(panel);
            // Toggle fills the panel's lists in place with "on" first and "off" second, so for
            // sound the frames list becomes [sound on, sound off].
            gamePanel.audioImg = Toggle("sound", panel, gamePanel.audioBianKuangSpriteList, gamePanel.audioImageList);
            gamePanel.musicImg = Toggle("music", panel, gamePanel.musicBianKuangSpriteList, gamePanel.musicImageList);
            gamePanel.vibrateImg = Toggle("vibration", panel, gamePanel.vibrateBianKuangSpriteList, gamePanel.vibrateImageList);
            // The order is audio, music, vibrate.
            gamePanel.listImages.AddRange(new[] { gamePanel.audioImg, gamePanel.musicImg, gamePanel.vibrateImg });
            gamePanel.guidPanelGo = new GameObject("Guide");
            gamePanel.guidPanelGo.transform.SetParent(panel);
            gamePanel.pingLunButtonGo = new GameObject("Rate Button");
            gamePanel.pingLunButtonGo.transform.SetParent(panel);
            gamePanel.costTimeText = Make<Text>("Time", panel);
            // Hidden at launch; ScreenText adds the time to the level line only while this is
            // active.
            gamePanel.costTimeText.gameObject.SetActive(false);
            gamePanel.levelText = Make<Text>("Level", panel);
            gamePanel.winParticleHolderGo = new GameObject("Win Particles");
            for (int i = 0; i < 2; i++)
            {
                gamePanel.listWinParticle.Add(Make<ParticleSystem>("Win Particle " + i, gamePanel.winParticleHolderGo.transform));
            }
            // Six wall renderers followed by the centre cube give listMazeMeshRender seven
            // entries.
            foreach (Transform part in cube.listWallTra)
            {
                gamePanel.listMazeMeshRender.Add(part.GetComponent<MeshRenderer>());
            }
            gamePanel.listMazeMeshRender.Add(cube.centerCubeTra.GetComponent<MeshRenderer>());
            gamePanel.BgHolderTra = new GameObject("Background").transform;

            gameoverPanel = Make<GameoverPanel>("GameoverPanel", ui);
            gameoverPanel.useTimeText = Make<Text>("Time Used", gameoverPanel.transform);
            // Inactive at launch, so its behaviours get no Awake or Start until the first frame
            // after something activates it.
            gameoverPanel.gameObject.SetActive(false);

            gameManager = Make<GameManager>("GameManager", null);
            gameManager.promptText = Make<Text>("Prompt", ui);
            // Hidden until shown. ScreenText colours it by its red channel.
            gameManager.promptText.gameObject.SetActive(false);
            gameManager.canvasScaler = canvasScaler;
            gameManager.startPanel = startPanel;
            gameManager.gamePanel = gamePanel;
            gameManager.gameoverPanel = gameoverPanel;
            gameManager.audioManager = audioManager;
        }

        /// <summary>
        /// A settings button: its frame image with the on and off frame sprites, and the on and off
        /// icons inside it.
        /// </summary>
        static Image Toggle(string name, Transform parent, List<Sprite> frames, List<Image> icons)
        {
            Image frame = Make<Image>(name + " button", parent);
            frames.Add(Asset<Sprite>(name + " on"));
            frames.Add(Asset<Sprite>(name + " off"));
            icons.Add(Make<Image>(name + " on icon", frame.transform));
            icons.Add(Make<Image>(name + " off icon", frame.transform));
            return frame;
        }

        /// <summary>
        /// Each call makes a new object holding T; a null parent leaves it at the root.
        /// </summary>
        static T Make<T>(string name, Transform parent) where T : Component
        {
            GameObject go = new GameObject(name, typeof(T));
            go.transform.SetParent(parent);
            return go.GetComponent<T>();
        }

        /// <summary>
        /// Only a name is set, and that name is what the speaker lines and the icon line print.
        /// </summary>
        static T Asset<T>(string name) where T : UnityEngine.Object, new()
        {
            T asset = new T();
            asset.name = name;
            return asset;
        }

        public void Frame()
        {
            Engine.RunFrame(FrameTime);
        }

        public void Wait(float seconds)
        {
            // Rounds to whole frames: 0.3 gives 15 frames, 0.009 gives none, and a negative value
            // also runs none because the loop starts at zero or below.
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--)
            {
                Frame();
            }
        }

        /// <summary>
        /// Runs one typed command and the frame after it; false for quit.
        /// </summary>
        public bool Command(string line)
        {
            // Empty entries are dropped, so extra spaces are harmless. A blank line runs no frame.
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return true;
            }
            switch (words[0])
            {
                case "start": gamePanel.OnStartButtonClick(); break;
                case "restart": gamePanel.OnRestartButtonClick(); break;
                case "home": gamePanel.OnHomeButtonClick(); break;
                case "testend": gamePanel.OnTestEndButtonClick(); break;
                case "rate": gamePanel.OnPinglunButtonClick(); break;
                case "guide": gamePanel.OnGuidButtonClick(); break;
                case "hideguide": gamePanel.OnHideGuidPanelButtonClick(); break;
                case "audio": gamePanel.OnAudioButtonClick(); break;
                case "music": gamePanel.OnMusicButtonClick(); break;
                case "vibrate": gamePanel.OnVibrateButtonClick(); break;
                case "reward": gamePanel.PlayRewardAds(); break;
                case "continue": gameoverPanel.OnContinueButtonClick(); break;
                case "return": gameoverPanel.OnReturnButtonClick(); break;
                case "finish":
                    // Calls OnTriggerEnter on each behaviour of the finish point's object with the
                    // player's collider, as physics would on contact. gamePanel.finishPoint and
                    // gamePanel.player must already exist.
                    Engine.SendTriggerEnter(gamePanel.finishPoint.gameObject, gamePanel.player.GetComponent<Collider>());
                    break;
                case "drag":
                    // One moving finger whose delta is the two numbers ("drag 10 -5"); it lasts
                    // only the frame run below, because the touches are cleared after it.
                    Input.SetTouches(new Touch { phase = TouchPhase.Moved,
                        deltaPosition = new Vector2(Number(words, 1), Number(words, 2)) });
                    break;
                case "twist":
                    // Spans two frames: the Began frame inside Twist and the Moved frame run
                    // below.
                    Twist(Number(words, 1));
                    break;
                case "wait":
                    // Returns early, skipping the extra frame and the touch reset, so "wait 1"
                    // runs exactly 50 frames.
                    Wait(Number(words, 1));
                    return true;
                case "quit":
                    return false;
                default:
                    // Unknown words are reported and run no frame.
                    Console.WriteLine("unknown command: " + words[0]);
                    return true;
            }
            Frame();
            // Cleared after the frame, so any touch set by a command is seen by exactly one frame.
            Input.SetTouches();
            return true;
        }

        static float Number(string[] words, int index)
        {
            float value;
            // Words count from 1 in the message, so a bare "twist" gives "twist needs a number as
            // word 2".
            if (words.Length <= index || !float.TryParse(words[index], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                throw new FormatException(words[0] + " needs a number as word " + (index + 1));
            }
            return value;
        }

        /// <summary>
        /// Two fingers 400 pixels apart go down for a frame, then turn by degrees about their middle.
        /// </summary>
        void Twist(float degrees)
        {
            // On 1080x1920 the middle is (540, 960), so the fingers start at (340, 960) and (740,
            // 960).
            Vector2 middle = new Vector2(Screen.width / 2f, Screen.height / 2f);
            Vector2 offset = new Vector2(200, 0);
            Input.SetTouches(new Touch { position = middle - offset, phase = TouchPhase.Began },
                new Touch { position = middle + offset, phase = TouchPhase.Began });
            Frame();
            // A turn about z: at 90 degrees the offset (200, 0) becomes (0, 200), moving the
            // fingers to (540, 760) and (540, 1160). Only positions change; deltaPosition stays
            // zero.
            Quaternion turn = Quaternion.Euler(0, 0, degrees);
            // Left in place on return; Command's next frame delivers these Moved touches and then
            // clears them.
            Input.SetTouches(new Touch { position = middle - (Vector2)(turn * offset), phase = TouchPhase.Moved },
                new Touch { position = middle + (Vector2)(turn * offset), phase = TouchPhase.Moved });
        }

        /// <summary>
        /// What a player sees, one item a line.
        /// </summary>
        public string ScreenText()
        {
            StringBuilder screen = new StringBuilder();
            // Only the panel's own active flag is checked, not its parents'.
            if (gamePanel.gameObject.activeSelf)
            {
                screen.AppendLine(gamePanel.levelText.text
                    + (gamePanel.costTimeText.gameObject.activeSelf ? "   " + gamePanel.costTimeText.text : ""));
                // The two group names are joined with no separator, and the line ends empty when
                // neither group is active.
                screen.AppendLine("game panel: " + (gamePanel.startButtonGroupGo.activeSelf ? "start button" : "")
                    + (gamePanel.gameButtonGroupGo.activeSelf ? "game buttons" : ""));
                if (gamePanel.guidPanelGo.activeSelf)
                {
                    screen.AppendLine("guide panel shown");
                }
            }
            if (gameoverPanel.gameObject.activeSelf)
            {
                screen.AppendLine("gameover panel: " + gameoverPanel.useTimeText.text);
            }
            Text prompt = gameManager.promptText;
            if (prompt.gameObject.activeSelf)
            {
                // Any red above zero reads as red; everything else reads as green.
                screen.AppendLine("prompt (" + (prompt.color.r > 0 ? "red" : "green") + "): " + prompt.text);
            }
            // Printed on every screen, so the three frame images need sprites set by the launch
            // frame, before the first ScreenText.
            screen.AppendLine("icons: " + gamePanel.audioImg.sprite.name + ", " + gamePanel.musicImg.sprite.name
                + ", " + gamePanel.vibrateImg.sprite.name);
            // The camera sits on negative local z, so a z of -10 prints "camera distance: 10.0".
            screen.AppendLine("camera distance: " + (-mainCamera.transform.localPosition.z).ToString("F1", CultureInfo.InvariantCulture)
                + "   cube rotation: " + cube.transform.localRotation);
            // Positions are world positions; the face numbers are the cube's start and finish maze
            // indexes.
            screen.AppendLine("ball: " + gamePanel.player.transform.position + " (face " + cube.startMazeIndex + ")"
                + "   finish: " + gamePanel.finishPoint.transform.position + " (face " + cube.finishiMazeIndex + ")");
            return screen.ToString();
        }
    }
}
