/*
 * Runs one pooled projectile fired by a tower. setState takes the owning TowerModel and a state
 * number, which sets the animator, the collider shape and a self-disable timer. Update moves
 * states 11 and 13 by hand. State 11 turns back at x 6 and stops at the owner's column. State 13
 * climbs, is dropped onto the marker given by setSkill13, and explodes there. Other states only
 * fly under the force their spawner applied until the timer or something else disables them.
 */
using Game.Controller;
using Game.Model;
using UnityEngine;
using Game.Manager;

namespace Game.SpriteGame
{
    public class Skill : MonoBehaviour
    {
        public TowerModel mModel = null;
        private Animator mAni = null;
        /// <summary>
        /// Behaviour selector and animator value: 11 and 13 get their own movement in Update, 9
        /// gets the long collider. 0 is the resting value set on enable and disable.
        /// </summary>
        public int mState = 0;
        /// <summary>
        /// Marker object the state-13 projectile falls onto. It is destroyed on impact, so the same
        /// marker is never hit twice.
        /// </summary>
        private GameObject skill13;
        /// <summary>
        /// True only after the state-13 projectile has been placed above the marker and is falling.
        /// Before that it may still be rising below the marker, so no impact check is made.
        /// </summary>
        private bool isDown = false;

        void OnEnable()
        {
            isDown = false;
            transform.eulerAngles = Vector3.zero;
            // The Animator is fetched on each enable. setState writes to it, so a pooled
            // projectile must be activated before setState is called.
            mAni = GetComponent<Animator>();
            mAni.SetInteger("State", 0);
        }

        public void setState(int state, TowerModel model)
        {
            mModel = model;
            mState = state;
            mAni.SetInteger("State", mState);
            // Drops a disable timer left over from a previous use, so the timers chosen below are
            // the only ones pending.
            CancelInvoke();
            // State 9 is a thin horizontal beam. Its collider spans from 0.075 to 15.075 units
            // right of the origin (centre 7.575, width 15), and it lives 2 seconds.
            if (state == 9)
            {
                Invoke("disable", 2.0f);
                this.gameObject.GetComponent<BoxCollider2D>().offset = new Vector2(7.575f, 0.0f);
                this.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(15.0f, 0.2f);
            }
            else
            {
                this.gameObject.GetComponent<BoxCollider2D>().offset = Vector2.zero;
                this.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.2f);
                // The two hand-moved states get 20 seconds to finish their path. Every other state
                // gets 10.
                if (state == 11 || state == 13)
                {
                    Invoke("disable", 20.0f);
                }
                else
                {
                    Invoke("disable", 10.0f);
                }
            }
        }

        public void setSkill13(GameObject skill)
        {
            skill13 = skill;
        }

        void Update()
        {
            if (this.mState == 11)
            {
                // Outbound leg. Once x reaches 6, velocity is cleared, a leftward force of 75 is
                // applied and the sprite is flipped 180° about y. This repeats each frame while x
                // stays at or past 6.
                if (this.transform.position.x >= 6.0f)
                {
                    this.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                    this.GetComponent<Rigidbody2D>().AddForce(Vector2.left * 75.0f);
                    var temp = this.transform.eulerAngles;
                    temp.y = 180.0f;
                    this.transform.eulerAngles = temp;
                }
                else if (this.transform.position.x <= this.mModel.posX)
                {
                    disable();
                }
            }
            else if (this.mState == 13)
            {
                if (skill13 != null)
                {
                    // Passing y 8 happens once per launch, because the projectile is moved to 7.8,
                    // which is below the threshold. It is placed over the marker's x, turned 180°
                    // about z and pushed down with force 150.
                    if (this.transform.position.y > 8.0f)
                    {

                        isDown = true;
                        this.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                        var temp = this.transform.position;
                        temp.y = 7.8f;
                        temp.x = skill13.transform.position.x;
                        this.transform.position = temp;
                        temp = Vector3.zero;
                        temp.z = 180f;
                        this.transform.eulerAngles = temp;
                        this.GetComponent<Rigidbody2D>().AddForce(Vector2.down * 150f);
                    }
                    else if (isDown == true)
                    {
                        // Impact is when the projectile is within 0.5 above the marker's y. The
                        // explosion uses the owner's tower state, and then both the projectile and
                        // the marker are removed.
                        if (this.transform.position.y <= skill13.transform.position.y + 0.5f)
                        {
                            initExplosion2(mModel, this.transform.position, mModel.state);
                            isDown = false;
                            disable();
                            Destroy(skill13);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Maps the owner's tower state to an explosion state: tower 15 gives explosion 3, and any
        /// other tower gives 1. For example, a bomb from tower 15 calls Explosion2.setState(3,
        /// model).
        /// </summary>
        private void initExplosion2(TowerModel model, Vector3 pos, int state)
        {
            GameObject go = ObjectPoolerManager.Instance.Explosion2Pooler.GetPooledObject();
            go.SetActive(true);
            switch (state)
            {
                case 15:
                    state = 3;
                    break;
                default:
                    state = 1;
                    break;
            }
            go.GetComponent<Explosion2>().setState(state, model);
            go.transform.position = pos;
        }
        /// <summary>
        /// Shared end point for the timers and both movement paths. It cancels any remaining timer
        /// and resets the animator to 0 before deactivating, so a later reuse starts clean.
        /// </summary>
        public void disable()
        {
            CancelInvoke();
            mAni.SetInteger("State", 0);
            this.gameObject.SetActive(false);
        }
    }
}
