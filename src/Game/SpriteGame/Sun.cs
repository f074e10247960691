using Game.Controller;
using Game.Model;
using UnityEngine;
using Game.Manager;

namespace Game.SpriteGame
{
    /// <summary>
    /// Collectible currency drop. It falls slowly until it reaches mPosY, then waits, or flies to
    /// the collection corner when Global.isMagnet is set. If nothing collects it, it disappears
    /// after 20 seconds.
    /// </summary>
    public class Sun : MonoBehaviour
    {
        private bool isStopped = false;
        public float mPosY;
        private Vector3 mMagnet;
        void OnEnable()
        {
            isStopped = false;
            GetComponent<Rigidbody2D>().gravityScale = 0.03f;
            Invoke("disable", 20f);
        }

        void Update()
        {
            // The sun is collected once it has stopped (isStopped) and reached the corner near
            // -CamPos. Each sun adds 5, and no more is added once the total has reached 2000, so
            // it can end at most 5 above that limit.
            if (Global.isMagnet == true && isStopped == true)
            {
                if (this.transform.position.x <= -Global.CamPos.x + 1.0f)
                {
                    if (this.transform.position.y <= -Global.CamPos.y + 0.5f)
                    {
                        disable();
                        AudioManager.Instance.PlayGSun();
                        if (Global.totalPrice < 2000)
                        {
                            Global.totalPrice += 5;
                        }
                    }
                }
            }
            // This is a second collection corner, at the top-left of the view, checked whether or
            // not isMagnet is set.
            if (isStopped == true)
            {
                if (this.transform.position.x <= -Global.CamPos.x + 1.0f)
                {
                    if (this.transform.position.y >= Global.CamPos.y - 0.5f)
                    {
                        disable();
                        AudioManager.Instance.PlayGSun();
                        if (Global.totalPrice < 2000)
                        {
                            Global.totalPrice += 5;
                        }
                    }
                }
            }
            // While it is falling, the sun stops as soon as it drops to the row height it was
            // given.
            if (isStopped == false)
            {
                if (this.transform.position.y <= mPosY)
                {
                    stopMove(false);
                }
            }
        }

        /// <summary>
        /// Gravity is switched off so the sun stays where it landed. isClick set to true suppresses
        /// the automatic flight, so the caller is left to move it. A sun on its way to a corner
        /// is not taken by the 20-second timer.
        /// </summary>
        public void stopMove(bool isClick)
        {
            isStopped = true;
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            GetComponent<Rigidbody2D>().gravityScale = 0.0f;
            if (isClick == true || Global.isMagnet == true)
            {
                CancelInvoke();
            }
            if (Global.isMagnet == true && isClick == false)
            {
                // The force is proportional to the distance to the corner, so a sun that lands
                // further away starts faster.
                mMagnet = new Vector3(-Global.CamPos.x + Camera.main.transform.position.x + 2.0f, -Global.CamPos.y + 0.5f, 0.0f);
                Vector2 direction = mMagnet - this.transform.position;
                this.GetComponent<Rigidbody2D>().AddForce(direction * 50.0f);
            }
        }

        void OnDisable()
        {
            CancelInvoke();
        }
        void disable()
        {
            CancelInvoke();
            this.gameObject.SetActive(false);
        }
    }
}
