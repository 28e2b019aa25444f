/*
 * Holds the game's static state and its PlayerPrefs persistence, plus helpers for randomness, text
 * encoding, number formatting and resource loading. InitGameData is the startup entry point. It
 * reads the ad flag, sets the channel and fills the ids through InitGameID, which also detects the
 * language. It then loads currentLevelCount and writes it back. Each Save method persists at once,
 * and every random helper draws through RandomInt.
 */
using weldatix.qmaze;
using System;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace weldatix.qmaze
{
    public class CommonDefine
    {
        public static enChannelId channelId;
        public static string AppId;
        public static string admobBannerID;
        public static string admobinterID;
        public static string admobRewardID;
        public static bool isChinese;
        public const string splitChar = ",";

        public const string AudioKey = "AudioKey";
        public const string MusicKey = "MusicKey";
        public const string VibrateKey = "VibrateKey";
        public const string BestScoreKey = "BestScoreKey";
        const string HaoPingKey = "HaoPingKey";
        const string GameCountKey = "GameCountKey2";
        const string CurrentLevelCountKey = "CurrentLevelCountKey1";
        const string FinishedLevelCountKey = "FinishedLevelCountKey";

        public const string isShowAdKey = "isShowAdKey";
        /// <summary>
        /// InitGameData overwrites this from the key's presence alone: with no key, ads are on, and
        /// with a key holding any value, they are off.
        /// </summary>
        public static bool isShowAd = true;
        /// <summary>
        /// 1-based level being played. GamePanel reads it for the maze width and the level label,
        /// and raises it on a win or a rewarded skip.
        /// </summary>
        public static int currentLevelCount;
        public static int finishedLevelCount;
        public static int totalLevelCount;


        public static void InitGameID()
        {
            CommonDefine.AppId = "YOUR_STORE_APP_ID";
            admobBannerID = "YOUR_ADMOB_BANNER_ID";
            admobinterID = "YOUR_ADMOB_INTERSTITIAL_ID";
            admobRewardID = "YOUR_ADMOB_REWARDED_ID";
            InitCurrentLauguage();
        }

        public static void InitCurrentLauguage()
        {
            if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseTraditional
                || Application.systemLanguage == SystemLanguage.ChineseSimplified)
            {
                isChinese = true;
            }
            else
            {
                isChinese = false;
            }
        }
    
        /// <summary>
        /// Must run before GamePanel.ShowGamePanel, which reads the currentLevelCount and isChinese
        /// values set here.
        /// </summary>
        public static void InitGameData()
        {
            isShowAd = !PlayerPrefs.HasKey(isShowAdKey);
            channelId = enChannelId.TapTap;
            InitGameID();
            Debug.Log("appleID= " + CommonDefine.AppId + "; admobbannerID = " + admobBannerID
                + "; admobinterID = " + admobinterID+ "; admobrewwardID = " + admobRewardID);
            currentLevelCount = CommonDefine.GetCurrentLevelCount();
            // Levels are generated without end, so SaveFinishedLevelCount's clamp never bites.
            totalLevelCount = int.MaxValue;
            // Writing the value back creates the key on first launch, so later reads skip the
            // default of 1.
            SaveCurrentLevelCount();
        }

        /// <summary>
        /// Width = 4 + 2 × truncated sqrt(level / 2), where the halving is integer division. Level
        /// 1 gives 4, level 8 gives sqrt(4) → 8, level 18 gives sqrt(9) → 10, and level 337 gives
        /// 28. From level 338 (169 → 13 → 30) the cap holds it at 30, so widths are always even.
        /// </summary>
        public static int GetRubikMazeWidth(int levelCount)
        {
            int width = 4;
            width += (int)Mathf.Sqrt(levelCount / 2) * 2;
            if (width >= 30)
            {
                width = 30;
            }
            return width;
        }
        #region 保存设置
        /// <summary>
        /// Each setting defaults to on: a missing key reads as true, and otherwise only a stored 1
        /// means on.
        /// </summary>
        public static bool IsOpenAudio()
        {
            return !PlayerPrefs.HasKey(AudioKey) || PlayerPrefs.GetInt(AudioKey) == 1;
        }

        public static void SaveAudio(bool isOpen)
        {
            PlayerPrefs.SetInt(AudioKey, isOpen ? 1 : 0);
            PlayerPrefs.Save();
        }

        public static bool IsOpenMusic()
        {
            return !PlayerPrefs.HasKey(MusicKey) || PlayerPrefs.GetInt(MusicKey) == 1;
        }

        public static void SaveMusic(bool isOpen)
        {
            PlayerPrefs.SetInt(MusicKey, isOpen ? 1 : 0);
            PlayerPrefs.Save();
        }

        public static bool IsOpenVibrate()
        {
            return !PlayerPrefs.HasKey(VibrateKey) || PlayerPrefs.GetInt(VibrateKey) == 1;
        }

        public static void SaveVibrate(bool isOpen)
        {
            PlayerPrefs.SetInt(VibrateKey, isOpen ? 1 : 0);
            PlayerPrefs.Save();
        }
        public static int GetBestSocre()
        {
            if (PlayerPrefs.HasKey(BestScoreKey))
            {
                return PlayerPrefs.GetInt(BestScoreKey);
            }
            return 0;
        }

        /// <summary>
        /// Keeps only a new high. With a stored best of 50, scores of 40 and 50 are ignored and 51
        /// is stored.
        /// </summary>
        public static void SaveBestScore(int score)
        {
            if (score <= GetBestSocre())
            {
                return;
            }
            PlayerPrefs.SetInt(BestScoreKey, score);
            PlayerPrefs.Save();
        }

        public static int GetCurrentLevelCount()
        {
            if (PlayerPrefs.HasKey(CurrentLevelCountKey))
            {
                return PlayerPrefs.GetInt(CurrentLevelCountKey);
            }
            return 1;
        }

        public static void SaveCurrentLevelCount()
        {
            PlayerPrefs.SetInt(CurrentLevelCountKey, currentLevelCount);
            PlayerPrefs.Save();
        }


        public static int GetFinishedLevelCount()
        {
            if (PlayerPrefs.HasKey(FinishedLevelCountKey))
            {
                return PlayerPrefs.GetInt(FinishedLevelCountKey);
            }
            return 0;
        }

        /// <summary>
        /// Compares against the stored count, not the static field, and ignores any count that is
        /// not strictly higher. With 3 stored and count 5, finishedLevelCount becomes 5 and
        /// currentLevelCount becomes 6. Only the finished count is persisted here;
        /// currentLevelCount stays unsaved until SaveCurrentLevelCount runs.
        /// </summary>
        public static void SaveFinishedLevelCount(int count)
        {
            if (count <= GetFinishedLevelCount())
            {
                return;
            }
            finishedLevelCount = count;
            if (finishedLevelCount >= totalLevelCount)
            {
                CommonDefine.currentLevelCount = totalLevelCount;
            }
            else
            {
                CommonDefine.currentLevelCount = finishedLevelCount + 1;
            }
            PlayerPrefs.SetInt(FinishedLevelCountKey, finishedLevelCount);
            PlayerPrefs.Save();
        }

        public static int GetGameCount()
        {
            if (PlayerPrefs.HasKey(GameCountKey))
            {
                return PlayerPrefs.GetInt(GameCountKey);
            }
            return 0;
        }

        /// <summary>
        /// GameManager.Start calls this once per launch, after building the first level, so the
        /// stored value counts launches.
        /// </summary>
        public static void SaveGameCount()
        {
            PlayerPrefs.SetInt(GameCountKey, GetGameCount() + 1);
            PlayerPrefs.Save();
        }

        public static void SaveHaoPing()
        {
            PlayerPrefs.SetInt(HaoPingKey, 0);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Only the key's presence matters; the 0 written by SaveHaoPing carries no meaning.
        /// </summary>
        public static bool IsHaoPing()
        {
            return PlayerPrefs.HasKey(HaoPingKey);
        }
        #endregion
        /// <summary>
        /// Maps a background index to a text color: 0, 1 and 3 give black, while 2, 4, 5 and any
        /// other index give white.
        /// </summary>
        public static Color GetColorIndex(int colorIndex)
        {
            Color color = Color.white;
            if (colorIndex == 0)
            {
                color = Color.black;
            }
            else if (colorIndex == 1)
            {
                color = Color.black;
            }
            else if (colorIndex == 2)
            {
                color = Color.white;
            }
            else if (colorIndex == 3)
            {
                color = Color.black;
            }
            else if (colorIndex == 4)
            {
                color = Color.white;
            }
            else if (colorIndex == 5)
            {
                color = Color.white;
            }
            return color;
        }
        /// <summary>
        /// Finds the member by its ToString name and returns its DescriptionAttribute text, or the
        /// name when it has none. The value must be a single named member.
        /// </summary>
        public static string GetEnumDescription(Enum enumValue)
        {
            string str = enumValue.ToString();
            FieldInfo field = enumValue.GetType().GetField(str);
            object[] objs = field.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
            if (objs == null || objs.Length == 0)
            {
                return str;
            }
            else
            {
                System.ComponentModel.DescriptionAttribute da = (System.ComponentModel.DescriptionAttribute)objs[0];
                return da.Description;
            }

        }

        public static Vector3 GetCanvasPosition(Canvas canvas, Vector3 screenPosition)
        {
            Vector2 localPos = new Vector2();
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform,
                screenPosition, null, out localPos);
            return new Vector3(localPos.x, localPos.y, 0);
        }
        /// <summary>
        /// Both bounds are inclusive, hence max + 1 for Next's exclusive upper bound, so
        /// RandomInt(0, 5) yields 0 to 5. Each call seeds a new Random from a fresh GUID's hash.
        /// </summary>
        public static int RandomInt(int min, int max)
        {
            System.Random ran = new System.Random(Guid.NewGuid().GetHashCode());
            return ran.Next(min, max + 1);
        }
        /// <summary>
        /// Hits when a draw from 1 to 1,000,000 is at most rate × 1,000,000. Rate 0.25 hits on
        /// draws up to 250,000; rate 0 never hits, and rate 1 always does.
        /// </summary>
        public static bool RandomHit(float rate)
        {
            const int precision = 1000000;
            if (RandomInt(1, precision) <= rate * precision)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Treats the rates as consecutive slices of the draw range. For {0.2, 0.5, 0.3}, a draw of
        /// 650,000 misses slice 0 (≤200,000) and hits slice 1 (≤700,000), so it returns 1. A draw
        /// past every slice returns 0.
        /// </summary>
        public static int RandomHit(double[] rates)
        {
            const int precision = 1000000;
            int rand = RandomInt(1, precision);
            int pos = 0;
            for (int i = 0; i < rates.Length; i++)
            {
                if (rand <= rates[i] * precision + pos)
                {
                    return i;
                }
                pos += (int)(rates[i] * precision);
            }
            return 0;
        }

        /// <summary>
        /// Value i's weight, i^weight, is stored at index max − i, and the hit index is added to
        /// min, so that weight lands on min + max − i. For 1..3 with weight 1 (total 6), 1 comes
        /// out 3/6 of the time, 2 comes out 2/6 and 3 comes out 1/6.
        /// </summary>
        public static int RandomWeightHit(int min, int max, float weight = 1f)
        {
            long valueCount = 0L;
            for (int i = min; i <= max; i++)
            {
                valueCount += (long)Math.Pow(i, weight);
            }
            double[] rates = new double[max - min + 1];
            for (int i = min; i <= max; i++)
            {
                rates[max - i] = Math.Pow(i, weight) / valueCount;
            }

            return RandomHit(rates) + min;
        }
        /// <summary>
        /// Each byte of the XOR-ed text becomes three zero-padded digits, so byte 7 gives 007.
        /// DeCrypt reverses this with the same key.
        /// </summary>
        public static string EnCrypt(string strSource, string key)
        {
            var strKey = XOR(strSource, key);
            var resultBytes = Encoding.Default.GetBytes(strKey);
            var resultStr = string.Empty;
            foreach (var item in resultBytes)
            {
                resultStr += string.Format("{0:D3}", item);
            }

            return resultStr;
        }
        /// <summary>
        /// A length not divisible by 3 returns empty. A group above 255, or one containing
        /// non-digits, makes Convert.ToByte throw.
        /// </summary>
        public static string DeCrypt(string strDest, string key)
        {
            if (strDest.Length % 3 != 0)
            {
                return string.Empty;
            }

            var newLength = strDest.Length / 3;
            var byteSource = new byte[newLength];
            for (int i = 0; i < newLength; i++)
            {
                byteSource[i] = Convert.ToByte(strDest.Substring(i * 3, 3));
            }
            string strSource = Encoding.Default.GetString(byteSource);

            return XOR(strSource, key);
        }
        /// <summary>
        /// The key's UTF-16 bytes repeat cyclically over the source bytes, so XOR-ing twice with
        /// one key restores the source.
        /// </summary>
        static string XOR(string strSource, string key)
        {
            var byteKey = Encoding.Unicode.GetBytes(key);
            var byteSource = Encoding.Default.GetBytes(strSource);

            for (int i = 0; i < byteSource.Length; i++)
            {
                byteSource[i] = (byte)(byteSource[i] ^ byteKey[i % byteKey.Length]);
            }

            return Encoding.Default.GetString(byteSource);
        }

        public static string MD5Code(string text)
        {
            MD5 md5 = new MD5CryptoServiceProvider();
            var bytes = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
            return BitConverter.ToString(bytes).Replace("-", "");
        }

        /// <summary>
        /// From 10000 up, the number splits into ten-thousands and a remainder: 25000 gives 2万 and
        /// 25003 gives 2万3, with the remainder unpadded.
        /// </summary>
        public static string NumberToString(long number)
        {
            string numberStr = number.ToString();
            if (number >= 10000)
            {
                int wan = (int)(number / 10000);
                int ge = (int)(number % 10000);
                numberStr = wan + "万";
                if (ge != 0)
                {
                    numberStr += ge.ToString();
                }
            }

            return numberStr;
        }
        /// <summary>
        /// Resources.Load returns null when the path holds no asset. GamePanel calls three of these
        /// loaders with indexes 0 to 5.
        /// </summary>
        public static Sprite LoadSpriteIndex(int index)
        {
            return Resources.Load<Sprite>("TouZiSprites/" + index);
        }
        public static GameObject LoadBackgroundGoIndex(int index)
        {
            return Resources.Load<GameObject>("Backgrounds/" + index);
        }
        public static Material LoadMazeMaterialIndex(int index)
        {
            return Resources.Load<Material>("MazeMaterials/" + index);
        }
        public static Material LoadSkyboxIndex(int index)
        {
            return Resources.Load<Material>("Skyboxs/" + index);
        }
    }
}
