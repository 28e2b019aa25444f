/*
 * Start panel component whose Start and Update hooks are empty, so it adds no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

namespace weldatix.qmaze
{
    public class StartPanel : MonoBehaviour
    {

        private void Start()
        {

        }

        private void Update()
        {

        }
    }
}
