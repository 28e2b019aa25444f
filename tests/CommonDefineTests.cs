/*
 * Checks CommonDefine's static helpers one by one: the maze width for a level count, the best
 * score in saved settings, the random draws, encryption, hashing, number and enum text, and canvas
 * positions and resource loaders. The best-score check calls Launch first, after which the best
 * score reads 0, and the canvas check launches a 2160 by 3840 scene because positions follow that
 * scene's canvas.
 */
using System.ComponentModel;
using UnityEngine;
using weldatix.qmaze.example;
using Xunit;

namespace weldatix.qmaze.tests
{
    public class CommonDefineTests : SceneTest
    {
        enum Described
        {
            [Description("with a description")]
            Named,
            Plain
        }

        [Fact]
        public void TheMazeWidthGrowsInEvenStepsUpToThirty()
        {
            // The checked levels 2, 8, 18 and 338 equal 2k² for k = 1, 2, 3 and 13 and give width
            // 4 + 2k; 337, one below 338, still gives 28, and 30 is the top.
            Assert.Equal(4, CommonDefine.GetRubikMazeWidth(1));
            Assert.Equal(6, CommonDefine.GetRubikMazeWidth(2));
            Assert.Equal(8, CommonDefine.GetRubikMazeWidth(8));
            Assert.Equal(10, CommonDefine.GetRubikMazeWidth(18));
            Assert.Equal(28, CommonDefine.GetRubikMazeWidth(337));
            Assert.Equal(30, CommonDefine.GetRubikMazeWidth(338));
            Assert.Equal(30, CommonDefine.GetRubikMazeWidth(100000));
        }

        [Fact]
        public void TheBestScoreOnlyRises()
        {
            Launch();
            Assert.Equal(0, CommonDefine.GetBestSocre());
            CommonDefine.SaveBestScore(7);
            CommonDefine.SaveBestScore(3);
            Assert.Equal(7, CommonDefine.GetBestSocre());
        }

        [Fact]
        public void RandomDrawsKeepTheirBounds()
        {
            bool sawMin = false, sawMax = false;
            for (int i = 0; i < 200; i++)
            {
                // Both ends of 3 to 4 must come up in 200 draws, so the upper bound counts as
                // inclusive.
                int draw = CommonDefine.RandomInt(3, 4);
                Assert.InRange(draw, 3, 4);
                sawMin |= draw == 3;
                sawMax |= draw == 4;
            }
            Assert.True(sawMin && sawMax);
            Assert.True(CommonDefine.RandomHit(1f));
            Assert.False(CommonDefine.RandomHit(0f));
            // With weights {0, 1} only index 1 can be drawn; all-zero weights give index 0.
            Assert.Equal(1, CommonDefine.RandomHit(new double[] { 0, 1 }));
            Assert.Equal(0, CommonDefine.RandomHit(new double[] { 0, 0 }));
            Assert.Equal(2, CommonDefine.RandomWeightHit(2, 2, 3f));
        }

        [Fact]
        public void TextHelpersGiveTheirDocumentedForms()
        {
            // Eight characters encrypt to 24; a wrong key must not recover the text, and "1234",
            // which EnCrypt did not produce, decrypts to an empty string.
            string secret = CommonDefine.EnCrypt("Level 12", "key");
            Assert.Equal(24, secret.Length);
            Assert.NotEqual("Level 12", CommonDefine.DeCrypt(secret, "other"));
            Assert.Equal("Level 12", CommonDefine.DeCrypt(secret, "key"));
            Assert.Equal("", CommonDefine.DeCrypt("1234", "key"));

            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", CommonDefine.MD5Code("abc"));
            // From 10000 up the number is a count of 万 (ten thousand) plus the remainder without
            // zero padding: 10005 gives 1万5, and 20000 drops its zero remainder.
            Assert.Equal("9999", CommonDefine.NumberToString(9999));
            Assert.Equal("12万3456", CommonDefine.NumberToString(123456));
            Assert.Equal("1万5", CommonDefine.NumberToString(10005));
            Assert.Equal("2万", CommonDefine.NumberToString(20000));
            Assert.Equal("with a description", CommonDefine.GetEnumDescription(Described.Named));
            Assert.Equal("Plain", CommonDefine.GetEnumDescription(Described.Plain));
        }

        [Fact]
        public void CanvasPositionsAndLoadersFollowTheScene()
        {
            Scene scene = Scene.Launch(prefsFile, SystemLanguage.English, 2160, 3840);
            // The screen centre maps to the canvas origin and the corner 1080 by 1920 pixels away
            // to 540 by 960, so one canvas unit spans two pixels on this screen.
            Assert.Equal(Vector3.zero, CommonDefine.GetCanvasPosition(scene.canvas, new Vector3(1080, 1920, 0)));
            Assert.Equal(new Vector3(540, 960, 0), CommonDefine.GetCanvasPosition(scene.canvas, new Vector3(2160, 3840, 0)));

            Assert.NotNull(CommonDefine.LoadBackgroundGoIndex(5));
            Assert.NotNull(CommonDefine.LoadMazeMaterialIndex(5));
            Assert.NotNull(CommonDefine.LoadSkyboxIndex(5));
            Assert.Null(CommonDefine.LoadSkyboxIndex(6));
            Assert.Null(CommonDefine.LoadSpriteIndex(0));
        }
    }
}
