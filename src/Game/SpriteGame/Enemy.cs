using Game.Model;
using UnityEngine;

namespace Game.SpriteGame
{
    /// <summary>
    /// Pooled attacker. It walks left along its lane (mModel.step), is hurt by skills and blasts,
    /// stops to bite the towers it meets, and loses the game once it is past the left edge.
    /// </summary>
    public class Enemy : MonoBehaviour
    {
        public EnemyModel mModel = null;
        private Animator mAni = null;
        private Tower mTarget = null;
        private float lastBiteTime = 0.0f;
        private float slowTime = 0.0f;

        void OnEnable()
        {
            mAni = GetComponent<Animator>();
            mTarget = null;
            slowTime = 0.0f;
        }

        public void setState(EnemyModel enemy)
        {
            mModel = enemy;
            mTarget = null;
            slowTime = 0.0f;
            mAni.SetInteger("State", enemy.state);
        }

        void Update()
        {
            if (mTarget != null && !mTarget.gameObject.activeSelf)
            {
                mTarget = null;
            }
            if (mTarget != null)
            {
                // One bite a second; the tower's bar shows what is left.
                if (Time.time - lastBiteTime >= 1.0f)
                {
                    lastBiteTime = Time.time;
                    mTarget.mTower.curHealth -= mModel.damage;
                    mTarget.setSurvival(mTarget.mTower.curHealth, mTarget.isDefense);
                    if (mTarget.mTower.curHealth <= 0)
                    {
                        mTarget.disable();
                        mTarget = null;
                    }
                }
            }
            else
            {
                // speed is per frame at 60 frames a second; the frost shot halves it for a while.
                float speed = Time.time < slowTime ? mModel.speed / 2 : mModel.speed;
                var pos = transform.position;
                pos.x -= speed * 60.0f * Time.deltaTime;
                transform.position = pos;
            }
            if (transform.position.x < -Global.CamPos.x && Global.statePlayer == 0)
            {
                Global.statePlayer = 1;
            }
        }

        void OnTriggerEnter2D(Collider2D col)
        {
            if (col.tag.Equals("Skill"))
            {
                Skill skill = col.GetComponent<Skill>();
                // The rocket (13) hurts only through its blast.
                if (skill.mState == 13)
                {
                    return;
                }
                if (skill.mState == 2)
                {
                    slowTime = Time.time + 3.0f;
                }
                hurt(skill.mModel.damage);
                // The beam (9), the returning shot (11) and the mower sweep (15) go on through.
                if (skill.mState != 9 && skill.mState != 11 && skill.mState != 15)
                {
                    skill.disable();
                }
            }
            else if (col.tag.Equals("Tower"))
            {
                Tower tower = col.GetComponent<Tower>();
                if (tower.mTower.step != mModel.step)
                {
                    return;
                }
                switch (tower.mTower.state)
                {
                    case 29:
                        tower.disable();
                        break;
                    case 26:
                        tower.initSkill26();
                        hurt(tower.mTower.damage);
                        break;
                    // The bombs blow by themselves.
                    case 21:
                    case 23:
                    case 24:
                    case 25:
                        break;
                    default:
                        mTarget = tower;
                        lastBiteTime = Time.time;
                        break;
                }
            }
        }

        void OnTriggerExit2D(Collider2D col)
        {
            if (mTarget != null && col.gameObject == mTarget.gameObject)
            {
                mTarget = null;
            }
        }

        public void hurt(int damage)
        {
            mModel.curHealth -= damage;
            if (mModel.curHealth <= 0)
            {
                disable();
            }
        }

        public void disable()
        {
            mTarget = null;
            gameObject.SetActive(false);
        }
    }
}
