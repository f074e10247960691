/*
 * Tints a tile while a Target-tagged object overlaps it. The colour depends on whether a
 * Tower-layer collider sits at the tile's centre and on the target's isDefense flag. The tint
 * clears after 3 seconds or when the target leaves.
 */
using UnityEngine;

namespace Game.SpriteGame
{
    public class Tile : MonoBehaviour
    {
        /// <summary>
        /// Lane index. Tower.initTower copies it into the new tower's model and uses it for sorting
        /// order and vertical placement.
        /// </summary>
        public int step = 0;
        public bool isHasTower = false;
        public GameObject mTower = null;

        void OnTriggerEnter2D(Collider2D col)
        {
            if (col.tag.Equals("Target") == true)
            {
                // Only colliders on the layer named Tower count, and only at the tile's exact
                // centre point.
                Collider2D tower = Physics2D.OverlapPoint(transform.position, 1 << LayerMask.NameToLayer("Tower"));
                var color = Color.white;
                // The colour is decided in two steps. On an empty tile, a defense target turns it
                // red and a normal target leaves it white. An occupied tile inverts this: white
                // for defense and red otherwise.
                if (col.GetComponent<Target>().isDefense == true)
                {
                    color = Color.red;
                }
                if (tower != null)
                {
                    if (col.GetComponent<Target>().isDefense == true)
                    {
                        color = Color.white;
                    }
                    else
                    {
                        color = Color.red;
                    }
                }
                color.a = 0.5f;
                transform.GetComponent<SpriteRenderer>().color = color;
                // Each new overlap queues another reset. The first reset that runs cancels any
                // others.
                Invoke("backToNormal", 3.0f);
            }
        }

        void backToNormal()
        {
            CancelInvoke();
            // Resets to fully transparent white, which hides the tile's sprite again.
            transform.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        }

        void OnTriggerExit2D(Collider2D col)
        {
            if (col.tag.Equals("Target") == true)
            {
                backToNormal();
            }
        }
    }
}
