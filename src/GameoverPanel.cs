/*
 * Shows the end-of-game screen with the elapsed time, and sends both buttons back to the game
 * panel, where continue also starts a new round. The game panel is hidden first, so only this
 * panel is visible while it is open.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


namespace weldatix.qmaze
{
    public class GameoverPanel : MonoBehaviour
    {
        public Text useTimeText;

        /// <summary>
        /// 打开结束界面。
        /// </summary>
        public void ShowGameoverPanel()
        {
            GameManager.gameManagerInstace.gamePanel.gameObject.SetActive(false);
            gameObject.SetActive(true);
            // Both branches cast the cost time to int, which drops the fraction, e.g. 12.9 shows
            // as 12.
            if (CommonDefine.isChinese)
            {
                useTimeText.text = "用时：" + (int)GameManager.gameManagerInstace.gameCostTime + "秒";
            }
            else
            {
                useTimeText.text = "Time：" + (int)GameManager.gameManagerInstace.gameCostTime + "s";
            }
        }

        public void OnReturnButtonClick()
        {
            GameManager.gameManagerInstace.audioManager.PlaybuttonAudio();
            GameManager.gameManagerInstace.gamePanel.ShowGamePanel();
        }

        public void OnContinueButtonClick()
        {
            GameManager.gameManagerInstace.audioManager.PlaybuttonAudio();
            GameManager.gameManagerInstace.gamePanel.ShowGamePanel();
            
            // Same as return, then starts a new round.
            GameManager.gameManagerInstace.gamePanel.DoGameStart();
        }
    }
}
