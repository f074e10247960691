using Game.Model;
using Game.SpriteGame;
using UnityEngine;

namespace Game.Manager
{
    /// <summary>
    /// Pooled blast of the bombs and the rocket. For about a second it shows, and every active enemy
    /// inside it loses the model's damage once. Variant 1 reaches the tiles around it, 3 and 4 two
    /// tiles further, and 5 the whole width of its lane.
    /// </summary>
    public class Explosion2 : MonoBehaviour
    {
        public TowerModel mModel = null;
        public int mState = 0;
        private bool isHit = false;

        public void setState(int state, TowerModel model)
        {
            mModel = model;
            mState = state;
            isHit = false;
            GetComponent<Animator>().SetInteger("State", state);
            CancelInvoke();
            Invoke("disable", 1.0f);
        }

        /// <summary>
        /// Callers place the blast after setState, so it hurts on its first frame.
        /// </summary>
        void Update()
        {
            if (isHit)
            {
                return;
            }
            isHit = true;
            float reachX = mState == 1 ? 1.5f : 3.0f;
            float reachY = mState == 1 ? 1.6f : 3.1f;
            if (mState == 5)
            {
                reachX = 20.0f;
                reachY = 0.8f;
            }
            foreach (GameObject go in ValriroUtil.getListEnemies(ObjectPoolerManager.Instance.EnemyPooler.PooledObjects))
            {
                if (System.Math.Abs(go.transform.position.x - transform.position.x) <= reachX
                    && System.Math.Abs(go.transform.position.y - transform.position.y) <= reachY)
                {
                    go.GetComponent<Enemy>().hurt(mModel.damage);
                }
            }
        }

        void disable()
        {
            CancelInvoke();
            gameObject.SetActive(false);
        }
    }
}
