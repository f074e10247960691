/*
 * Shows a countdown in the first child's Text, one number per second from the given time down to
 * 1, and then deactivates the object.
 */
using System.Collections;
using System.Collections.Generic;
using Game.Controller;
using Game.Model;
using UnityEngine;
using Game.Manager;
using UnityEngine.UI;

namespace Game.SpriteGame
{
    public class TowerWating : MonoBehaviour
    {
        public void setState(int time)
        {
            StartCoroutine(countDown(time));
        }

        private IEnumerator countDown(int time)
        {
            // For example, time 3 shows 3, 2 and 1 over three seconds. A time of 0 or less
            // deactivates the object at once, inside the setState call.
            for (int i = time; i > 0; i--)
            {
                transform.GetChild(0).GetComponent<Text>().text = i + string.Empty;
                yield return new WaitForSeconds(1.0f);
            }
            gameObject.SetActive(false);
        }
    }
}
