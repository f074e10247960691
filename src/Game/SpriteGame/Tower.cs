/*
 * Runs one placed tower. setState reads the TowerModel's state number and sets damage, fire
 * interval, the first child's visibility and its offset. Update starts the shoot coroutine each
 * frame for types 1–16, 20 and 27. That coroutine acts only after ShootWaitTime has passed. It
 * then spawns pooled Skill projectiles, sun drops or the type-15 aiming logic, and switches the
 * animator to state+20 until BackToIdie restores it. disable ends the tower: some types leave an
 * explosion, the tile is freed, and a queued Global.newTower type may take the same tile 3 seconds
 * later.
 */
using System.Collections;
using System.Collections.Generic;
using Game.Controller;
using Game.Model;
using Game.Manager;
using UnityEngine;
using System.Linq;

namespace Game.SpriteGame
{
    public class Tower : MonoBehaviour
    {
        /// <summary>
        /// Prefab instantiated as the aiming marker by the type-15 click logic.
        /// </summary>
        public GameObject TargetPre = null;
        public GameObject mTile = null;
        /// <summary>
        /// Time of the last pass through the shoot gate, compared against ShootWaitTime.
        /// </summary>
        private float LastShootTime = 0.0f;
        public TowerModel mTower = null;
        private Animator mAni = null;
        /// <summary>
        /// Green health bar. Its x scale of 6 means full health, and setSurvival shrinks it in
        /// proportion.
        /// </summary>
        public Transform mLineOn = null;
        public Transform mLineOff = null;
        /// <summary>
        /// Shield visual. It is shown by setDefense or setSurvival and hidden by Update once health
        /// drops below the base value.
        /// </summary>
        public GameObject mDefense = null;
        public bool isDefense = false;
        /// <summary>
        /// Aiming marker instance. While it is non-null, no new marker is created. The Skill that
        /// hits it destroys it, and Unity's overloaded null comparison then treats the destroyed
        /// object as null.
        /// </summary>
        private GameObject targetGo = null;
        private Vector2 location;
        /// <summary>
        /// Set on the first release of an aim and cleared on the second, so a bomb is launched only
        /// by the second click-drag-release.
        /// </summary>
        private bool isSelectBomb = false;

        void OnEnable()
        {
            // The Animator is cached on enable, because setState calls BackToIdie, which uses it.
            // Activate the pooled tower before calling setState.
            mAni = GetComponent<Animator>();
            mLineOn.localScale = new Vector3(6.0f, 0.5f, 1.0f);
            mLineOn.gameObject.SetActive(false);
            mLineOff.gameObject.SetActive(false);
            mDefense.SetActive(false);
            isDefense = false;
            isSelectBomb = false;
        }

        public void setDefense()
        {
            // The shield adds 40 on top of base health. Update removes the shield once curHealth
            // falls below base health, so the 40 works as a buffer that is used up first.
            mTower.curHealth = mTower.health + 40;
            mDefense.SetActive(true);
            isDefense = true;
        }

        public void setState(TowerModel tower, GameObject tile)
        {
            mTile = tile;
            // mTower has to be assigned before BackToIdie, because BackToIdie reads mTower.state.
            mTower = tower;
            BackToIdie();
            // Producer types 20 and 27 start the timer now, so their first sun comes after a full
            // wait. Every other type starts 30 seconds in the past, so any wait under 30 passes on
            // the first check.
            if (mTower.state == 27 || mTower.state == 20)
            {
                LastShootTime = Time.time;
            }
            else
            {
                LastShootTime = Time.time - 30;
            }

            // Damage by type: 7 and 19 give 1; 6, 9, 12 and 14 give 3; 5 and 11 give 12; 15, 21,
            // 23, 25 and 26 give 100; 29 gives 300. Any other type gives 2.
            if (mTower.state == 7 || mTower.state == 19)
            {
                mTower.damage = 1;
            }
            else if (mTower.state == 6 || mTower.state == 12 || mTower.state == 14 || mTower.state == 9)
            {
                mTower.damage = 3;
            }
            else if (mTower.state == 11 || mTower.state == 5)
            {
                mTower.damage = 12;
            }
            else if (mTower.state == 15 || mTower.state == 21 || mTower.state == 23 || mTower.state == 25 || mTower.state == 26)
            {
                mTower.damage = 100;
            }
            else if (mTower.state == 29)
            {
                mTower.damage = 300;
            }
            else
            {
                mTower.damage = 2;
            }

            // Types not matched here, such as 17, 18, 22 and 29, keep whatever ShootWaitTime the
            // model already had. For 12 the 1-second interval replaces the 4 seconds set just
            // before.
            if (mTower.state == 15)
            {
                mTower.ShootWaitTime = 45;
            }
            else if (mTower.state == 20 || mTower.state == 27)
            {
                mTower.ShootWaitTime = 25;
            }
            else if (mTower.state == 21 || mTower.state == 23 || mTower.state == 24 || mTower.state == 25)
            {
                // These types fire nothing. They end through disable after 1 second, which spawns
                // their explosion.
                mTower.ShootWaitTime = 1;
                Invoke("disable", mTower.ShootWaitTime);
            }
            else if (mTower.state >= 1 && mTower.state <= 16)
            {
                mTower.ShootWaitTime = 4;
                if (mTower.state == 12)
                {
                    mTower.ShootWaitTime = 1;
                }
            }
            // The first child is hidden for type 19 and for types 21–27, and shown for every other
            // type.
            if (mTower.state == 19 || (mTower.state >= 21 && mTower.state <= 27))
            {
                transform.GetChild(0).gameObject.SetActive(false);
            }
            else
            {
                transform.GetChild(0).gameObject.SetActive(true);
            }

            Vector3 temp = transform.GetChild(0).position;
            // Per-type offset of the first child from the tower's position. Most types set only y
            // level with the tower and keep the child's current x. Types 13–15 shift x instead and
            // keep the child's current y.
            switch (mTower.state)
            {
                case 11:
                    temp.y = transform.position.y - 0.60f;
                    break;
                case 13:
                    temp.x = transform.position.x + 0.04f;
                    break;
                case 14:
                    temp.x = transform.position.x + 0.04f;
                    break;
                case 15:
                    temp.x = transform.position.x - 0.40f;
                    break;
                default:
                    temp.y = transform.position.y;
                    break;
            }
            transform.GetChild(0).position = temp;
            // Clears the red tint left by the type-15 aim, because pooled towers are reused.
            GetComponent<SpriteRenderer>().color = Color.white;
        }

        public void setSurvival(int health, bool isDefense)
        {
            // Only restores the shield flag and visual. curHealth is not changed here.
            if (isDefense == true)
            {
                mDefense.SetActive(true);
                this.isDefense = true;
            }

            // Example: base health 5 with a shield gives a maximum of 45. If curHealth is 30, the
            // green bar scale is 30 / 45 × 6 = 4 out of 6. The bar only becomes visible once
            // health is below the maximum.
            float maxHealth = mTower.health;
            if (isDefense)
            {
                maxHealth += 40;
            }
            if (health < maxHealth)
            {
                mLineOn.gameObject.SetActive(true);
                mLineOff.gameObject.SetActive(true);
                float temp = mTower.curHealth / maxHealth;
                temp *= 6.0f;
                mLineOn.localScale = new Vector3(temp, 0.5f, 1.0f);
            }
        }

        /// <summary>
        /// A new coroutine starts every frame. The time gate inside shoot lets only one of them per
        /// interval do any work, because LastShootTime is updated before any yield.
        /// </summary>
        void Update()
        {
            if ((this.mTower.state >= 1 && this.mTower.state <= 16) || this.mTower.state == 20 || this.mTower.state == 27)
            {
                StartCoroutine(shoot(this.mTower.state));
            }
            // The shield ends as soon as curHealth falls below base health, which means the extra
            // 40 from setDefense has been used up.
            if (isDefense == true && mTower.curHealth < mTower.health)
            {
                isDefense = false;
                mDefense.SetActive(false);
            }
        }

        private IEnumerator shoot(int state)
        {
            // Everything inside this block runs at most once per ShootWaitTime. The type-15 input
            // check below is outside the gate and runs every frame.
            if (Time.time - LastShootTime > mTower.ShootWaitTime)
            {
                LastShootTime = Time.time;
                // The first switch fires only when ValriroUtil.isShoot reports an enemy for this
                // tower's lane step, checked from half a unit left of the tower.
                if (ValriroUtil.isShoot(ObjectPoolerManager.Instance.EnemyPooler.PooledObjects, mTower.step, this.transform.position.x - 0.5f))
                {
                    // Projectiles start 0.5 right and 0.75 up from the tower's position.
                    var pos = this.transform.position;
                    pos.y += 0.75f;
                    pos.x += 0.5f;
                    switch (state)
                    {
                        case 1:
                            AudioManager.Instance.PlaySGun();
                            initSkill(1, pos);
                            break;

                        case 2:
                            // Two shots 0.25 apart vertically.
                            AudioManager.Instance.PlaySGun();
                            initSkill(1, pos);
                            pos.y += 0.25f;
                            initSkill(1, pos);
                            break;

                        // Ten shots 0.2 seconds apart, about 1.8 seconds in total. Later frames
                        // cannot restart the burst, because the gate timestamp was already set.
                        case 3:
                            initSkill(1, pos);
                            AudioManager.Instance.PlaySGun();

                            yield return new WaitForSeconds(0.2f);
                            initSkill(1, pos);
                            AudioManager.Instance.PlaySGun();

                            yield return new WaitForSeconds(0.2f);
                            initSkill(1, pos);
                            AudioManager.Instance.PlaySGun();

                            yield return new WaitForSeconds(0.2f);
                            initSkill(1, pos);
                            AudioManager.Instance.PlaySGun();

                            yield return new WaitForSeconds(0.2f);
                            initSkill(1, pos);
                            AudioManager.Instance.PlaySGun();

                            yield return new WaitForSeconds(0.2f);
                            initSkill(1, pos);
                            AudioManager.Instance.PlaySGun();

                            yield return new WaitForSeconds(0.2f);
                            initSkill(1, pos);
                            AudioManager.Instance.PlaySGun();

                            yield return new WaitForSeconds(0.2f);
                            initSkill(1, pos);
                            AudioManager.Instance.PlaySGun();

                            yield return new WaitForSeconds(0.2f);
                            initSkill(1, pos);
                            AudioManager.Instance.PlaySGun();

                            yield return new WaitForSeconds(0.2f);
                            AudioManager.Instance.PlaySGun();
                            initSkill(1, pos);
                            AudioManager.Instance.PlaySGun();
                            break;

                        case 4:
                            AudioManager.Instance.PlaySFrozen();
                            initSkill(2, pos);
                            break;

                        case 5:
                            AudioManager.Instance.PlaySFlame();
                            initSkill(3, pos);
                            break;

                        case 8:
                            AudioManager.Instance.PlaySThunder();
                            // Spawns 0.5 lower than the other types' shots.
                            pos.y -= 0.5f;
                            initSkill(6, pos);
                            break;

                        case 9:
                            AudioManager.Instance.PlaySSwing();
                            initSkill(7, pos);
                            break;

                        case 10:
                            AudioManager.Instance.PlaySSwing();
                            initSkill(8, pos);
                            break;

                        case 11:
                            AudioManager.Instance.PlaySLazer();
                            // The beam spawns at the tower's x, because the beam collider set by
                            // Skill already extends to the right.
                            pos.x -= 0.5f;
                            initSkill(9, pos);
                            break;
                        // Types 12 and 16 also need an isShootNear check, with argument 4.0 for
                        // type 12 and 6.0 for type 16, before they attack.
                        case 12:
                            {
                                if (ValriroUtil.isShootNear(ObjectPoolerManager.Instance.EnemyPooler.PooledObjects, mTower.step, this.transform.position.x - 0.5f, 4.0f))
                                {
                                    AudioManager.Instance.PlaySWolfman();
                                    initSkill(10, pos);
                                }
                            }
                            break;
                        case 13:
                            AudioManager.Instance.PlaySKungfu();
                            initSkill(11, pos);
                            break;

                        case 16:
                            {
                                if (ValriroUtil.isShootNear(ObjectPoolerManager.Instance.EnemyPooler.PooledObjects, mTower.step, this.transform.position.x - 0.5f, 6.0f))
                                {
                                    initSkill(14, pos);
                                    AudioManager.Instance.PlaySSongoku();
                                }
                            }
                            break;
                    }
                }

                // The second switch runs on every gate pass whether or not the lane check above
                // succeeded. Each type here makes its own checks.
                switch (state)
                {
                    case 6:
                        {
                            // Type 6 fires if any of three lane steps has an enemy: its own and
                            // the two next to it. It then spawns three shots at y offsets +0.75,
                            // +2.25 and −0.75.
                            if (ValriroUtil.isShoot(ObjectPoolerManager.Instance.EnemyPooler.PooledObjects, mTower.step, this.transform.position.x - 0.5f) ||
                                ValriroUtil.isShoot(ObjectPoolerManager.Instance.EnemyPooler.PooledObjects, mTower.step + 1, this.transform.position.x - 0.5f) ||
                                ValriroUtil.isShoot(ObjectPoolerManager.Instance.EnemyPooler.PooledObjects, mTower.step - 1, this.transform.position.x - 0.5f))
                            {
                                AudioManager.Instance.PlaySLight();
                                var pos = this.transform.position;
                                pos.y += 0.75f;
                                pos.x += 0.5f;
                                initSkill(4, pos);
                                pos.y += 1.5f;
                                initSkill(4, pos);

                                pos.y -= 3f;
                                initSkill(4, pos);
                            }
                        }
                        break;

                    case 7:
                        {
                            var pos = this.transform.position;
                            pos.y += 0.75f;
                            pos.x += 0.5f;
                            // Type 7 makes no lane check. initSkill7 itself requires at least one
                            // active enemy.
                            initSkill7(5, pos);
                        }
                        break;

                    // Eight-way burst: four shots along the axes, then after 0.5 seconds four
                    // diagonal shots. The diagonals use components of 0.75, so their force is
                    // about 1.06 times the axis force.
                    case 14:
                        {
                            var pos = this.transform.position;
                            pos.y += 0.75f;
                            initSkill14(12, pos, Vector3.left);
                            initSkill14(12, pos, Vector3.right);
                            initSkill14(12, pos, Vector3.up);
                            initSkill14(12, pos, Vector3.down);

                            yield return new WaitForSeconds(0.5f);
                            initSkill14(12, pos, new Vector2(0.75f, 0.75f));
                            initSkill14(12, pos, new Vector2(-0.75f, 0.75f));
                            initSkill14(12, pos, new Vector2(0.75f, -0.75f));
                            initSkill14(12, pos, new Vector2(-0.75f, -0.75f));
                            this.mAni.SetInteger("State", this.mTower.state + 20);
                            Invoke("BackToIdie", 2.0f);

                            AudioManager.Instance.PlaySWith();
                        }
                        break;
                    case 20:
                        {
                            // Producer types make no enemy check and drop suns on every gate pass.
                            initTower20();
                        }
                        break;
                    case 27:
                        {
                            initTower27();
                        }
                        break;
                }
            }
            // Type 15 has no shot in either switch. It only polls input here, every frame.
            if (state == 15)
            {
                initSkill13(13);
            }
            yield return 0;
        }

        /// <summary>
        /// Drops two suns from y 6, at 0.5 left and 0.5 right of the tower. Each falls until it
        /// reaches the tower's own y.
        /// </summary>
        public void initTower27()
        {
            GameObject go = ObjectPoolerManager.Instance.SunPooler.GetPooledObject();
            go.SetActive(true);
            go.GetComponent<Sun>().mPosY = this.transform.position.y;
            var pos = new Vector2(this.transform.position.x - 0.5f, 6.0f);
            go.transform.position = pos;

            go = ObjectPoolerManager.Instance.SunPooler.GetPooledObject();
            go.SetActive(true);
            go.GetComponent<Sun>().mPosY = this.transform.position.y;
            pos = new Vector2(this.transform.position.x + 0.5f, 6.0f);
            go.transform.position = pos;
        }

        public void initTower20()
        {
            // One sun, dropped from y 6 straight above the tower. It stops at the tower's y.
            GameObject go = ObjectPoolerManager.Instance.SunPooler.GetPooledObject();
            go.SetActive(true);
            go.GetComponent<Sun>().mPosY = this.transform.position.y;
            var pos = new Vector2(this.transform.position.x, 6.0f);
            go.transform.position = pos;
        }

        void initSkill13(int state)
        {
            // A press starts an aim only if the animator shows idle state 15, no marker exists,
            // and the point hits this tower's own BoxCollider2D on the Tower layer. The tower is
            // then tinted red.
            if (Input.GetMouseButtonDown(0) && this.mAni.GetInteger("State") == 15 && targetGo == null)
            {
                location = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Collider2D hit = Physics2D.OverlapPoint(location, 1 << LayerMask.NameToLayer("Tower"));
                if (this.gameObject.GetComponent<BoxCollider2D>() == hit)
                {
                    targetGo = Instantiate(TargetPre, location, Quaternion.identity) as GameObject;
                    this.GetComponent<SpriteRenderer>().color = Color.red;
                }
            }
            else if (Input.GetMouseButton(0) && this.mAni.GetInteger("State") == 15 && targetGo != null)
            {
                location = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                targetGo.transform.position = location;
            }
            else if (Input.GetMouseButtonUp(0) && this.mAni.GetInteger("State") == 15 && targetGo != null)
            {
                // On the second release, a Skill in state 13 is launched upward from one unit
                // above the tower and given the marker. Skill.Update then drops it onto the
                // marker.
                if (isSelectBomb)
                {
                    AudioManager.Instance.PlaySRocket();
                    GameObject go = ObjectPoolerManager.Instance.SkillPooler.GetPooledObject();
                    go.SetActive(true);
                    go.GetComponent<Skill>().setState(state, this.mTower);
                    var pos = transform.position;
                    pos.y++;
                    go.transform.position = pos;
                    go.GetComponent<Rigidbody2D>().AddForce(Vector3.up * 300.0f);
                    // The attack pose blocks further aiming, because every branch needs animator
                    // state 15. BackToIdie restores it after ShootWaitTime, which is 45 seconds
                    // for this type.
                    this.mAni.SetInteger("State", this.mTower.state + 20);
                    go.GetComponent<Skill>().setSkill13(targetGo);
                    Invoke("BackToIdie", this.mTower.ShootWaitTime);

                    var touch = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    // Clears the tint of the tile under the release point, which Tile may have set
                    // while the marker overlapped it.
                    Collider2D tile = Physics2D.OverlapPoint(touch, 1 << LayerMask.NameToLayer("Tile"));
                    if (tile != null)
                    {
                        tile.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
                    }
                    isSelectBomb = false;
                    this.GetComponent<SpriteRenderer>().color = Color.white;
                }
                else
                {
                    isSelectBomb = true;
                }
            }
        }

        void initSkill14(int state, Vector3 pos, Vector3 move)
        {
            GameObject go = ObjectPoolerManager.Instance.SkillPooler.GetPooledObject();
            go.SetActive(true);
            go.GetComponent<Skill>().setState(state, this.mTower);
            go.transform.position = pos;
            // Force is move times Global.skillSpeed, so the direction vector's length scales the
            // push.
            go.GetComponent<Rigidbody2D>().AddForce(move * Global.skillSpeed);
        }

        void initSkill(int state, Vector3 pos)
        {
            GameObject go = ObjectPoolerManager.Instance.SkillPooler.GetPooledObject();
            go.SetActive(true);
            go.GetComponent<Skill>().setState(state, this.mTower);
            go.transform.position = pos;
            // Skill state 9 is the stationary beam and gets no push. Every other state is pushed
            // right.
            if (state != 9)
            {
                go.GetComponent<Rigidbody2D>().AddForce(Vector3.right * Global.skillSpeed);
            }
            if (state != 29)
            {
                this.mAni.SetInteger("State", this.mTower.state + 20);
            }
            // Skill state 10 returns to idle after 0.75 seconds, which is shorter than the
            // 1-second interval its type uses. Other skill states wait 2 seconds. Each call queues
            // another BackToIdie, and the first one that runs cancels the rest.
            if (state != 10)
            {
                Invoke("BackToIdie", 2.0f);
            }
            else
            {
                Invoke("BackToIdie", 0.75f);
            }
        }

        public void initSkill26()
        {
            AudioManager.Instance.PlaySTrap();
            // Sets animator state 27 and removes the tower 3 seconds later through disable.
            this.mAni.SetInteger("State", 27);

            Invoke("disable", 3.0f);
        }

        void initSkill7(int state, Vector3 pos)
        {
            List<GameObject> activeEnemies = ValriroUtil.getListActive(ObjectPoolerManager.Instance.EnemyPooler.PooledObjects);
            // Nothing is fired, and no sound plays, when no enemy is active.
            if (activeEnemies.Count > 0)
            {
                AudioManager.Instance.PlaySHock();
                GameObject go = ObjectPoolerManager.Instance.SkillPooler.GetPooledObject();
                go.SetActive(true);
                go.GetComponent<Skill>().setState(state, this.mTower);
                go.transform.position = pos;
                go.GetComponent<Rigidbody2D>().AddForce(Vector3.up * Global.skillSpeed);
                // Two projectiles, one pushed up and one pushed down, each steered afterwards by
                // its own targetEnemy coroutine.
                StartCoroutine(targetEnemy(go));

                GameObject go2 = ObjectPoolerManager.Instance.SkillPooler.GetPooledObject();
                go2.SetActive(true);
                go2.GetComponent<Skill>().setState(state, this.mTower);
                go2.transform.position = pos;
                go2.GetComponent<Rigidbody2D>().AddForce(Vector3.down * Global.skillSpeed);
                StartCoroutine(targetEnemy(go2));
                this.mAni.SetInteger("State", this.mTower.state + 20);
                Invoke("BackToIdie", 2.0f);
            }
        }

        /// <summary>
        /// Steering starts after 1 second and is reapplied every 0.5 seconds, at most 4 times (time
        /// 0 to 3). It stops early if the projectile is inactive, has been reused with a state
        /// other than 5, or no enemies remain.
        /// </summary>
        private IEnumerator targetEnemy(GameObject go)
        {
            yield return new WaitForSeconds(1.0f);
            List<GameObject> fEnemies = ValriroUtil.getListActive(ObjectPoolerManager.Instance.EnemyPooler.PooledObjects);
            int time = 0;
            while (time <= 3 && go.GetComponent<Skill>().mState == 5 && go.activeSelf == true && fEnemies.Count > 0)
            {
                // Picks the nearest active enemy. On equal distances the later enemy in the list
                // wins.
                GameObject targetedEnemy = fEnemies.Aggregate((current, next) =>
                                      Vector2.Distance(current.transform.position, go.transform.position) <
                                      Vector2.Distance(next.transform.position, go.transform.position) ? current : next);
                if (targetedEnemy.activeSelf == true)
                {
                    Vector2 direction = targetedEnemy.transform.position - go.transform.position;
                    // When the enemy is 1.5 or more away on either axis, velocity is cleared first
                    // so the new force sets a fresh heading. Closer enemies only add force.
                    // Example: an offset of (3, 0) clears velocity and applies (150, 0).
                    if (direction.x > -1.5f && direction.x < 1.5f && direction.y > -1.5f && direction.y < 1.5f)
                    {
                        
                    }
                    else
                    {
                        go.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                    }
                    go.GetComponent<Rigidbody2D>().AddForce(direction * 50);
                }
                yield return new WaitForSeconds(0.5f);
                fEnemies = ValriroUtil.getListActive(ObjectPoolerManager.Instance.EnemyPooler.PooledObjects);
                time++;
            }
        }

        public void BackToIdie()
        {
            // Only a pending BackToIdie is dropped, so a queued waitInitTower still runs.
            CancelInvoke("BackToIdie");
            // Returns from the attack pose (state + 20) to the type's own idle value.
            this.mAni.SetInteger("State", this.mTower.state);
        }

        void OnDisable()
        {
            // Drops timers such as BackToIdie or disable, so a pooled tower does not carry them
            // into its next placement.
            CancelInvoke();
        }
        public void disable()
        {
            mAni.SetInteger("State", 0);
            // Types 21, 23, 24 and 25 leave an explosion where they stood.
            switch (this.mTower.state)
            {
                case 21:
                    initExplosion2(this.transform.position, 21);
                    break;
                case 23:
                    initExplosion2(this.transform.position, 23);
                    break;
                case 24:
                    initExplosion2(this.transform.position, 24);
                    break;
                case 25:
                    initExplosion2(this.transform.position, 25);
                    break;
            }
            // Type 29 does not free its tile. It fires skill state 15 from its own position
            // instead.
            if (mTower.state != 29)
            {
                this.mTile.GetComponent<Tile>().isHasTower = false;
            }
            else
            {
                initSkill(15, this.transform.position);
            }
            // When a replacement type is queued, the tower is parked off-screen at (-20, -20). It
            // stays active so that the 3-second Invoke can still run, and it is then replaced on
            // the same tile. What was pending is dropped first. Type 22 never gets a replacement.
            if (Global.newTower != 0 && this.mTower.state != 22)
            {
                gameObject.transform.position = new Vector2(-20, -20);
                CancelInvoke();
                Invoke("waitInitTower", 3.0f);
            }
            else
            {
                this.gameObject.SetActive(false);
            }
        }

        void waitInitTower()
        {
            // Clears timers queued before the move off-screen, such as the BackToIdie from type
            // 29's last shot, before this object is deactivated.
            CancelInvoke();
            this.gameObject.SetActive(false);
            // The replacement goes on the same tile and is never doubled.
            initTower(Global.newTower, this.mTile, false);
        }

        void initTower(int state, GameObject tile, bool isDouble)
        {
            GameObject go = ObjectPoolerManager.Instance.TowerPooler.GetPooledObject();
            go.SetActive(true);
            TowerModel temp = new TowerModel();
            // Starting health by type: 18 gets 20, 17 gets 50, 29 gets 1, and every other type
            // gets 5.
            if (state == 18)
            {
                temp.health = 20;
            }
            else if (state == 17)
            {
                temp.health = 50;
            }
            else if (state == 29)
            {
                temp.health = 1;
            }
            else
            {
                temp.health = 5;
            }
            temp.curHealth = temp.health;
            temp.step = tile.GetComponent<Tile>().step;
            go.GetComponent<SpriteRenderer>().sortingOrder = temp.step + 2;
            temp.state = state;
            // The new tower's price is taken from Global.totalPrice here, at placement.
            Global.totalPrice -= Global.towerPrice[state];
            temp.posX = tile.transform.position.x;
            // setState runs before positioning and before the tile is updated. It also overwrites
            // damage, so the doubling below must come after it.
            go.GetComponent<Tower>().setState(temp, tile);
            // The tower stands one unit above its lane's Global.posY value, at the tile's x.
            var pos = new Vector2(temp.posX, Global.posY[temp.step] + 1.0f);
            go.transform.position = pos;
            tile.GetComponent<Tile>().mTower = go;
            tile.GetComponent<Tile>().isHasTower = true;
            if (isDouble)
            {
                go.GetComponent<Tower>().mTower.damage *= 2;
            }
        }

        private void initExplosion2(Vector3 pos, int state)
        {
            GameObject go = ObjectPoolerManager.Instance.Explosion2Pooler.GetPooledObject();
            go.SetActive(true);
            // Maps tower type to explosion state: 21→1, 23→3, 24→4, 25→5, and anything else→1.
            switch (state)
            {
                case 21:
                    state = 1;
                    break;
                case 23:
                    state = 3;
                    break;
                case 24:
                    state = 4;
                    break;
                case 25:
                    state = 5;
                    break;
                default:
                    state = 1;
                    break;
            }
            // Explosion state 5 is centred at x 0 instead of at the tower's x.
            if (state == 5)
            {
                pos.x = 0.0f;
            }
            go.GetComponent<Explosion2>().setState(state, this.mTower);
            go.transform.position = pos;
        }
    }
}
