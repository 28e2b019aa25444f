/*
 * Holds only a public Rigidbody field for the player, with no behaviour.
 */
using UnityEngine;
using DG.Tweening;

namespace weldatix.qmaze
{
    public class PlayerController : MonoBehaviour
    {
        public Rigidbody playerRig;
    }
}
