using System.Collections;
using System.Collections.Generic;
using Game.Model;
using Game.Screen;
using Game.SpriteGame;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Controller
{
    /// <summary>
    /// Starts a game on the Main screen: the per-game values, survival's saved sun and towers, the
    /// map's waves sent by GoStart, the win once they are all beaten, and the taps on suns.
    /// </summary>
    public class Init : MonoBehaviour
    {
        public Text txtPrice;
        /// <summary>
        /// Parent of the 45 tiles, which survival's saved towers are put back on.
        /// </summary>
        public GameObject pnTile;
        private bool isAllSent;

        void Start()
        {
            // isGameOver stays true while the tower picker is open; InitCanvas.clickPlay clears it.
            Global.isGameOver = true;
            Global.statePlayer = 0;
            Global.isPause = false;
            Global.isMagnet = false;
            // No showcase tower waits to come back in a real game.
            Global.newTower = 0;
            isAllSent = false;
            Global.totalCoin = PlayerPrefs.GetInt(kw.coin);
            if (Global.isSurvival)
            {
                initSurvival();
                Global.totalPrice = PlayerPrefs.GetInt(kw.sun, 10);
                // Saved, so that InitResult's snapshot, taken in its Start after this one (the
                // start builds Init's object first), restarts a first wave with the same 10 sun.
                PlayerPrefs.SetInt(kw.sun, Global.totalPrice);
            }
            else
            {
                Global.totalPrice = 10;
            }
        }

        /// <summary>
        /// Puts back the towers that InitResult.saveTower wrote as state_x_y_curHealth_defenseFlag.
        /// </summary>
        private void initSurvival()
        {
            string tower = PlayerPrefs.GetString(kw.tower);
            if (tower.Equals(string.Empty))
            {
                return;
            }
            List<Transform> tiles = new List<Transform>();
            for (int i = 0; i < pnTile.transform.childCount; i++)
            {
                tiles.Add(pnTile.transform.GetChild(i));
            }
            foreach (string item in tower.Split('*'))
            {
                string[] value = item.Split('_');
                GameObject tile = ValriroUtil.getObjWithPos(tiles, new Vector3(float.Parse(value[1]), float.Parse(value[2])));
                GetComponent<InitCanvas>().initTower(int.Parse(value[0]), tile, false);
                Tower mTower = tile.GetComponent<Tile>().mTower.GetComponent<Tower>();
                mTower.mTower.curHealth = int.Parse(value[3]);
                mTower.setSurvival(mTower.mTower.curHealth, value[4].Equals("1"));
            }
        }

        public void GoStart()
        {
            StartCoroutine(sendWaves(InitMap.getWaves()));
        }

        /// <summary>
        /// Each wave comes its Time in seconds after the one before.
        /// </summary>
        private IEnumerator sendWaves(List<WaveModel> waves)
        {
            foreach (WaveModel wave in waves)
            {
                yield return new WaitForSeconds(wave.time);
                foreach (EnemyModel enemy in wave.enemy)
                {
                    EnemyModel mEnemy = InitNewTower.initEnemy(enemy.state, enemy.step).GetComponent<Enemy>().mModel;
                    if (Global.isSurvival)
                    {
                        mEnemy.health *= 1 + Global.survivalMode;
                        mEnemy.curHealth = mEnemy.health;
                    }
                }
            }
            isAllSent = true;
        }

        void Update()
        {
            txtPrice.text = string.Empty + Global.totalPrice;
            if (isAllSent && Global.statePlayer == 0
                && ValriroUtil.getListEnemies(ObjectPoolerManager.Instance.EnemyPooler.PooledObjects).Count == 0)
            {
                Global.statePlayer = 2;
            }
            if (Input.GetMouseButtonDown(0))
            {
                Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Transform sun = ValriroUtil.getRayCastObj(Physics2D.RaycastAll(mousePosition, Vector2.zero), "Sun");
                if (sun != null)
                {
                    // Sun.Update collects it once it reaches the top-left corner.
                    sun.GetComponent<Sun>().stopMove(true);
                    Vector2 direction = new Vector2(-Global.CamPos.x, Global.CamPos.y) - (Vector2)sun.position;
                    sun.GetComponent<Rigidbody2D>().AddForce(direction * 50.0f);
                }
            }
        }
    }
}
