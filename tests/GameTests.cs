using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using weldatix.qmaze.example;
using Xunit;

namespace weldatix.qmaze.tests
{
    public class GameTests : SceneTest
    {
        [Fact]
        public void LaunchBuildsTheSavedLevelAndCountsIt()
        {
            Scene scene = Launch();

            // A fresh save opens level 1 with width 4, the ball on the start point and the finish
            // on a different face, the guide showing and the round idle; the launch itself counts
            // as game 1.
            Assert.Equal("Level 1", scene.gamePanel.levelText.text);
            Assert.Equal(4, scene.gamePanel.rubikMazeWidth);
            Assert.Equal(scene.cube.playerStartPos, scene.gamePanel.player.transform.position);
            Assert.Equal(scene.cube.playerFinishPos, scene.gamePanel.finishPoint.transform.position);
            Assert.NotEqual(scene.cube.startMazeIndex, scene.cube.finishiMazeIndex);
            Assert.True(scene.gamePanel.guidPanelGo.activeSelf);
            Assert.Equal(enGameStatus.Idel, scene.gameManager.gameState);
            Assert.Equal(1, CommonDefine.GetGameCount());

            // Each build draws its start face, and only the start and finish faces hold a point.
            HashSet<int> startFaces = new HashSet<int>();
            for (int build = 0; build < 30; build++)
            {
                // 'home' rebuilds the level each pass; 30 builds landing on the same face every
                // time would fail the final check.
                scene.Command("home");
                startFaces.Add(scene.cube.startMazeIndex);
                for (int face = 0; face < 6; face++)
                {
                    QMazeEngine engine = scene.cube.listQMazeEngine[face];
                    Assert.Equal(face == scene.cube.startMazeIndex ? 1 : 0, engine.getStartPositionList().Count);
                    Assert.Equal(face == scene.cube.finishiMazeIndex ? 1 : 0, engine.getFinishPositionList().Count);
                }
            }
            Assert.True(startFaces.Count > 1);
        }

        [Fact]
        public void ALaterLaunchRestoresLevelAndSettingsAndHidesTheGuideFromTheThird()
        {
            Scene scene = Launch();
            // 'testend' wins level 1 at once, so later launches open level 2, and the three
            // toggles turn sound, music and vibration off; the two further launches make three in
            // all, and from the third the guide stays closed.
            scene.Command("testend");
            scene.Command("audio");
            scene.Command("music");
            scene.Command("vibrate");
            Launch();
            scene = Launch();

            Assert.Equal("Level 2", scene.gamePanel.levelText.text);
            // Level 2 gives width 6, each toggle shows its off icon, and the music stays silent.
            Assert.Equal(6, scene.gamePanel.rubikMazeWidth);
            Assert.Equal("sound off", scene.gamePanel.audioImg.sprite.name);
            Assert.Equal("music off", scene.gamePanel.musicImg.sprite.name);
            Assert.Equal("vibration off", scene.gamePanel.vibrateImg.sprite.name);
            Assert.False(scene.audioManager.musicSource.isPlaying);
            Assert.False(scene.gamePanel.guidPanelGo.activeSelf);
        }

        [Fact]
        public void StartingARoundRunsTheTimerWithGravityAndTheCloserCamera()
        {
            Scene scene = Launch();
            Assert.False(scene.gamePanel.player.playerRig.useGravity);
            // While idle the ball has no gravity and the camera waits at z −14.
            Assert.Equal(-14f, scene.mainCamera.transform.localPosition.z);

            scene.Command("start");
            scene.Wait(1.5f);

            Assert.Equal(enGameStatus.Game, scene.gameManager.gameState);
            Assert.False(scene.gamePanel.startButtonGroupGo.activeSelf);
            Assert.True(scene.gamePanel.gameButtonGroupGo.activeSelf);
            Assert.True(scene.gamePanel.costTimeText.gameObject.activeSelf);
            // After 1.5 s the timer reads 1s, so it shows whole seconds rounded down; start also
            // moves the camera in to −10 and turns gravity on.
            Assert.Equal("Time: 1s", scene.gamePanel.costTimeText.text);
            Assert.Equal(-10f, scene.mainCamera.transform.localPosition.z);
            Assert.True(scene.gamePanel.player.playerRig.useGravity);
        }

        [Fact]
        public void TheCubeTurnsOnlyWhilePlaying()
        {
            Scene scene = Launch();
            Transform cube = scene.cube.transform;
            scene.Command("drag 40 0");
            scene.Command("twist 30");
            // While idle, drags and twists leave the cube unturned.
            Assert.Equal(Quaternion.identity, cube.localRotation);

            scene.Command("start");
            scene.Command("drag 0 50");
            // A 50-pixel vertical drag turns the cube 5° about x; comparing only where up points
            // accepts any extra turn about the cube's up axis.
            Assert.Equal(Quaternion.Euler(5, 0, 0) * Vector3.up, cube.localRotation * Vector3.up);

            Quaternion dragged = cube.localRotation;
            scene.Command("twist 90");
            // A 90° twist leaves the cube's right axis where its up axis pointed before the twist.
            Assert.Equal(dragged * Vector3.up, cube.localRotation * Vector3.right);
        }

        [Fact]
        public void ReachingTheFinishWinsAndShowsTheGameoverPanelTwoSecondsLater()
        {
            Scene scene = Launch();
            scene.Command("start");
            scene.Wait(3);
            Collider stranger = new GameObject("Stranger", typeof(Collider)).GetComponent<Collider>();
            Engine.SendTriggerEnter(scene.gamePanel.finishPoint.gameObject, stranger);
            // A collider that is not the ball entering the finish trigger does not end the round.
            Assert.Equal(enGameStatus.Game, scene.gameManager.gameState);

            string sounds = Output(() => scene.Command("finish"));

            // On the win the music stops before the level-passed sound and the vibration; the
            // saved level becomes 2, gravity goes off again and every win particle plays.
            Assert.Equal("speaker: music stops\nspeaker: level passed\nphone: vibrates\n", sounds.Replace("\r", ""));
            Assert.Equal(enGameStatus.GameEnd, scene.gameManager.gameState);
            Assert.Equal(2, CommonDefine.GetCurrentLevelCount());
            Assert.False(scene.gamePanel.player.playerRig.useGravity);
            Assert.True(scene.gamePanel.listWinParticle.TrueForAll(particle => particle.isPlaying));
            scene.Wait(1.9f);
            // The panel opens exactly 2 s after the win, still hidden at 1.9 s; it shows the 3 s
            // waited before the finish, written with a full-width colon unlike the in-game timer,
            // and the music plays again.
            Assert.False(scene.gameoverPanel.gameObject.activeSelf);
            scene.Wait(0.1f);
            Assert.True(scene.gameoverPanel.gameObject.activeSelf);
            Assert.False(scene.gamePanel.gameObject.activeSelf);
            Assert.Equal("Time：3s", scene.gameoverPanel.useTimeText.text);
            Assert.True(scene.audioManager.musicSource.isPlaying);

            scene = Launch();
            // A new launch resumes at level 2, and winning it saves level 3.
            scene.Command("testend");
            scene.Wait(2);
            Assert.Equal(3, CommonDefine.GetCurrentLevelCount());
            Assert.True(scene.gameoverPanel.gameObject.activeSelf);
        }

        [Fact]
        public void TheGameoverPanelContinuesOrReturnsToTheNextLevel()
        {
            Scene scene = Launch();
            scene.Command("testend");
            scene.Wait(2);
            // 'continue' plays the next level at once, while 'return' builds it idle behind the
            // start buttons.
            scene.Command("continue");
            Assert.Equal("Level 2", scene.gamePanel.levelText.text);
            Assert.Equal(enGameStatus.Game, scene.gameManager.gameState);
            Assert.True(scene.gamePanel.gameObject.activeSelf);
            Assert.False(scene.gameoverPanel.gameObject.activeSelf);

            scene.Command("testend");
            scene.Wait(2);
            scene.Command("return");
            Assert.Equal("Level 3", scene.gamePanel.levelText.text);
            Assert.Equal(enGameStatus.Idel, scene.gameManager.gameState);
            Assert.True(scene.gamePanel.startButtonGroupGo.activeSelf);
            Assert.False(scene.gameoverPanel.gameObject.activeSelf);
        }

        [Fact]
        public void RestartAndHomeRebuildTheLevelWithAnInterstitialAtMostEveryTwentySeconds()
        {
            Scene scene = Launch();
            Transform face = scene.cube.listQMazeEngine[0].transform;
            int pieces = face.childCount;
            PlayerController ball = scene.gamePanel.player;
            scene.Command("start");
            scene.Command("drag 40 0");

            // Restart right after launch shows no interstitial yet still rebuilds: a new ball
            // object, a face with the same piece count, the cube turned back and play still going.
            Assert.DoesNotContain("interstitial", Output(() => scene.Command("restart")));
            Assert.NotSame(ball, scene.gamePanel.player);
            Assert.Equal(pieces, face.childCount);
            Assert.Equal(Quaternion.identity, scene.cube.transform.localRotation);
            Assert.Equal(enGameStatus.Game, scene.gameManager.gameState);

            scene.Wait(20);
            // After 20 s 'home' shows an interstitial and goes idle; a second 'home' at once shows
            // none, so interstitials come at most every 20 s.
            Assert.Contains("interstitial", Output(() => scene.Command("home")));
            Assert.Equal(enGameStatus.Idel, scene.gameManager.gameState);
            Assert.True(scene.gamePanel.startButtonGroupGo.activeSelf);
            Assert.DoesNotContain("interstitial", Output(() => scene.Command("home")));
        }

        [Fact]
        public void SoundMusicAndVibrationToggleTheirIconsSettingsAndEffects()
        {
            Scene scene = Launch();
            // Turning sound off prints nothing, and with it off the guide button is silent too;
            // turning it back on plays the click.
            Assert.Equal("", Output(() => scene.Command("audio")));
            Assert.Equal("sound off", scene.gamePanel.audioImg.sprite.name);
            Assert.True(scene.gamePanel.audioImageList[1].gameObject.activeSelf);
            Assert.False(CommonDefine.IsOpenAudio());
            Assert.Equal("", Output(() => scene.Command("guide")));
            Assert.Contains("click", Output(() => scene.Command("audio")));
            Assert.True(CommonDefine.IsOpenAudio());

            scene.Command("music");
            Assert.Equal("music off", scene.gamePanel.musicImg.sprite.name);
            Assert.False(CommonDefine.IsOpenMusic());
            // Music off stops the music source, and turning it on starts it again.
            Assert.False(scene.audioManager.musicSource.isPlaying);
            scene.Command("music");
            Assert.True(scene.audioManager.musicSource.isPlaying);

            // Turning vibration off does not vibrate, and turning it back on does.
            Assert.DoesNotContain("vibrates", Output(() => scene.Command("vibrate")));
            Assert.Equal("vibration off", scene.gamePanel.vibrateImg.sprite.name);
            Assert.False(CommonDefine.IsOpenVibrate());
            Assert.Contains("vibrates", Output(() => scene.Command("vibrate")));
            Assert.True(CommonDefine.IsOpenVibrate());
        }

        [Fact]
        public void TheGuidePanelOpensAndCloses()
        {
            Scene scene = Launch();
            scene.Command("hideguide");
            Assert.False(scene.gamePanel.guidPanelGo.activeSelf);
            scene.Command("guide");
            Assert.True(scene.gamePanel.guidPanelGo.activeSelf);
        }

        [Fact]
        public void TheRateButtonAsksTheDialogAndSavesAnswerZeroAsRated()
        {
            Scene scene = Launch();
            Assert.Contains("rating dialog", Output(() => scene.Command("rate")));
            // The dialog is asked on each press, but the game counts as rated only once the answer
            // is 0.
            Assert.False(CommonDefine.IsHaoPing());

            DialogController.answer = 0;
            scene.Command("rate");
            Assert.True(CommonDefine.IsHaoPing());
        }

        [Fact]
        public void TheRewardedAdUnlocksTheNextLevelOrPromptsWhyNot()
        {
            Scene scene = Launch();
            Text prompt = scene.gameManager.promptText;
            AdController.adControllerInsta.rewardResult = enRewardResult.Reward;
            scene.Command("reward");
            Assert.Equal("Level 2", scene.gamePanel.levelText.text);
            Assert.Equal(2, CommonDefine.GetCurrentLevelCount());
            Assert.Equal(enGameStatus.Game, scene.gameManager.gameState);
            // A finished ad unlocks and starts level 2 with a green prompt; an unfinished ad and a
            // missing ad give red prompts and keep level 2.
            Assert.Equal("unlock the level 2", prompt.text);
            Assert.Equal(new Color(0, 1, 0), prompt.color);

            AdController.adControllerInsta.rewardResult = enRewardResult.NotFinished;
            scene.Command("reward");
            Assert.Equal("Play is not completed, failed to get reward！", prompt.text);
            Assert.Equal(new Color(1, 0, 0), prompt.color);

            AdController.adControllerInsta.rewardResult = enRewardResult.NoAd;
            scene.Wait(1);
            scene.Command("reward");
            Assert.Equal("Failed to get advertisement！", prompt.text);
            Assert.Equal(new Color(1, 0, 0), prompt.color);
            Assert.Equal(2, CommonDefine.GetCurrentLevelCount());
            scene.Wait(1);
            // Counted from the last press, the prompt is still shown near y 100 after 1 s and
            // hidden after 2 s.
            Assert.True(prompt.gameObject.activeSelf);
            Assert.InRange(prompt.transform.localPosition.y, 90f, 110f);
            scene.Wait(1);
            Assert.False(prompt.gameObject.activeSelf);
        }

        [Fact]
        public void AWinSavesTheFinishedLevelAsksForARatingAndShowsAnInterstitialWhenDue()
        {
            Scene scene = Launch();
            CommonDefine.currentLevelCount = 5;
            // A loss prints and saves nothing; a win at level 5 saves 5 as finished and moves on
            // to 6.
            Assert.Equal("", Output(() => scene.gameManager.DoGameover(false)));
            Assert.Equal(0, CommonDefine.GetFinishedLevelCount());

            Assert.Equal("", Output(() => scene.gameManager.DoGameover(true)));
            Assert.Equal(5, CommonDefine.GetFinishedLevelCount());
            Assert.Equal(6, CommonDefine.currentLevelCount);

            for (int i = 1; i < 10; i++)
            {
                CommonDefine.SaveGameCount();
            }
            // After nine more saved game counts a win asks for a rating, and answer 0 records it,
            // so the next win does not ask again.
            DialogController.answer = 0;
            Assert.Contains("rating dialog", Output(() => scene.gameManager.DoGameover(true)));
            Assert.Equal(7, CommonDefine.currentLevelCount);
            Assert.DoesNotContain("rating dialog", Output(() => scene.gameManager.DoGameover(true)));

            scene.Wait(20);
            // Wins less than 20 s after launch showed no interstitial; after 20 s one does, and a
            // win straight after does not.
            Assert.Contains("interstitial", Output(() => scene.gameManager.DoGameover(true)));
            Assert.DoesNotContain("interstitial", Output(() => scene.gameManager.DoGameover(true)));
        }
    }
}
