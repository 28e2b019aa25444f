/*
 * Ends the game through the game panel's gameover routine when a collider tagged Player enters
 * this trigger.
 */
using UnityEngine;

namespace weldatix.qmaze
{
    public class FinishiPointPrefab : MonoBehaviour
    {
        void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag == "Player")
            {
                GameManager.gameManagerInstace.gamePanel.DoGameover();
            }
        }
    }
}
