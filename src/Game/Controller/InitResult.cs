/*
 * Drives the end-of-round result panel. Each frame it watches Global.statePlayer, and on a win or
 * a loss it pauses time, fills the panel, plays a sound and shows ads. A survival win saves the
 * run to PlayerPrefs, and a campaign win awards coins and stars. Start snapshots the survival keys
 * first so that clickRestart can restore them. The buttons set Time.timeScale back to 1 before
 * they leave the scene or resume play.
 */
using System.Collections.Generic;
using UnityEngine;
using Game.MyUtils;
using Game.SpriteGame;
using Game.Model;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Game.Controller
{
	public class InitResult : MonoBehaviour {

		public GameObject pnResult;
		public Text txtStatus;
		public Text txtPlusStar;
		public Image Star1, Star2, Star3;
		/// <summary>
		/// Survival values read in Start, before finish can overwrite them; clickRestart writes
		/// them back.
		/// </summary>
		private int preSun;
		private string preTower;
		private int preEndlessLevel;

		// Use this for initialization
		void Start () {
			Star1.color = Color.black;
			Star2.color = Color.black;
			Star3.color = Color.black;
			if(Global.isSurvival){
				preSun = PlayerPrefs.GetInt(kw.sun);
				preTower = PlayerPrefs.GetString(kw.tower);
				preEndlessLevel = PlayerPrefs.GetInt(kw.endlessLevel);
			}

			Ads.Instance.hideBanner();
		}
		
		// Update is called once per frame
		void Update () {
			// Moving statePlayer off 2 or 1 (to 3 in finish, to 4 below) stops this branch from
			// running again on the next frame while time is stopped.
			if(Global.statePlayer == 2){
				Time.timeScale = 0;
				finish();
				AudioManager.Instance.PlayGVictory();
				Ads.Instance.showFullScreen(1);
				Ads.Instance.showBanner();
			}else if(Global.statePlayer == 1){
				Time.timeScale = 0;
				Global.statePlayer = 4;
				pnResult.SetActive(true);
				txtStatus.text = "LOSE";
				txtPlusStar.text = "Save Me!\n(-50 stars)";
				txtPlusStar.fontSize = 16;
				AudioManager.Instance.PlayGGameOver();
				Ads.Instance.showFullScreen(1);
				Ads.Instance.showBanner();
			}
		}
		
		private void finish(){
			pnResult.SetActive(true);
			txtStatus.text = "WIN";
			Global.statePlayer = 3;
			if(Global.isSurvival){
				// The label uses the wave count before the increment below, so clearing wave 5
				// shows "5 waves completed" and stores 6.
				txtPlusStar.text = PlayerPrefs.GetInt(kw.endlessLevel) + " waves\n completed";
				PlayerPrefs.SetInt(kw.sun, Global.totalPrice);
				PlayerPrefs.SetInt(kw.endlessLevel, PlayerPrefs.GetInt(kw.endlessLevel)+1);
				saveTower();
			}else{

				int starSaved = PlayerPrefs.GetInt("Map" + Global.map); 
				int starAward = 10;
				int total = 3;
				Star1.color = Color.white;
				// A stored 0 means a first clear, which unlocks the next map and pays 10; a
				// replay, or map 48, pays 2. For example, a first win on map 5 sets MaxLevel to 6,
				// adds 10 coins and stores 3 for Map5.
				if(starSaved == 0 && Global.map != 48){
					PlayerPrefs.SetInt("MaxLevel", Global.map + 1);
				}else{
					starAward = 2;
				}
				Star1.color = Color.white;
				Star2.color = Color.white;
				Star3.color = Color.white;
				txtPlusStar.text = "+" + starAward;
				txtPlusStar.fontSize = 30;
				PlayerPrefs.SetInt(kw.coin, PlayerPrefs.GetInt(kw.coin) + starAward);
				Global.totalCoin = PlayerPrefs.GetInt(kw.coin);
				// Every campaign win counts as three stars, and the stored count is only ever
				// raised.
				if(starSaved < total){
					PlayerPrefs.SetInt("Map" + Global.map, total);
				}
			}
		}

		/// <summary>
		/// Encodes each active tower as state_x_y_curHealth_defenseFlag, joined by '*' with no
		/// trailing separator; an empty string means no towers.
		/// </summary>
		private void saveTower(){
			// Only active pooled towers are written, so towers already returned to the pool are
			// left out.
			List<GameObject> mTowers = ValriroUtil.getListActive(ObjectPoolerManager.Instance.TowerPooler.PooledObjects);
			string tower = string.Empty;
			for(int i=0;i<mTowers.Count;i++){
				tower = tower + mTowers[i].GetComponent<Tower>().mTower.state + "_";
				tower = tower + mTowers[i].GetComponent<Tower>().mTile.transform.position.x + "_";
				tower = tower + mTowers[i].GetComponent<Tower>().mTile.transform.position.y + "_";
				tower = tower + mTowers[i].GetComponent<Tower>().mTower.curHealth + "_";
				if(mTowers[i].GetComponent<Tower>().isDefense){
					tower += "1";
				}else{
					tower += "0";
				}
				if(i != mTowers.Count-1){
					tower += "*";
				}
			}
			PlayerPrefs.SetString(kw.tower, tower);
		}

		/// <summary>
		/// After a survival loss (state 4), quitting resets the run to sun 10, wave 1 and no
		/// towers; quitting after a win keeps the saved run.
		/// </summary>
		public void clickQuit(){
			AudioManager.Instance.PlayGClick();
			Time.timeScale = 1;
			if(Global.isSurvival){
				if(Global.statePlayer == 4){
					PlayerPrefs.SetInt(kw.sun, 10);
					PlayerPrefs.SetString(kw.tower, string.Empty);
					PlayerPrefs.SetInt(kw.endlessLevel, 1);
					PlayerPrefs.SetString(kw.towerState, string.Empty);
				}
				SceneManager.LoadScene("Home");
			}else{
				SceneManager.LoadScene("Menu");
			}
		}

		public void clickRestart(){
			AudioManager.Instance.PlayGClick();
			Time.timeScale = 1;
			if(Global.isSurvival){
				// Undoes the survival save made in finish, so the replay starts from the same wave
				// and layout.
				PlayerPrefs.SetInt(kw.sun, preSun);
				PlayerPrefs.SetString(kw.tower, preTower);
				PlayerPrefs.SetInt(kw.endlessLevel, preEndlessLevel);
			}
			SceneManager.LoadScene("Main");
		}

		public void clickNext(){
			Time.timeScale = 1;
			AudioManager.Instance.PlayGClick();
			if(Global.isSurvival){
				Global.survivalMode = 0;
				Global.isSurvival = true;
				// Waves above 48 cycle through maps 30 to 47 and add one survival mode per 18
				// waves. For example, wave 70 gives tempMap 22, survivalMode 2 and map 34.
				Global.map = PlayerPrefs.GetInt(kw.endlessLevel);
				int tempMap = Global.map;
				if(tempMap > 48){
					tempMap = tempMap - 48;
					Global.survivalMode = 1;
					Global.survivalMode += tempMap/18;
					Global.map = tempMap % 18 + 30;
				}
				SceneManager.LoadScene("Main");
			}else{
				Global.map = PlayerPrefs.GetInt("MaxLevel");
				SceneManager.LoadScene("NewTower");
			}
		}

		public void clickSaveMe(){
			AudioManager.Instance.PlayGClick();
			// Works only after a loss and needs at least 50 coins; it adds 200 to
			// Global.totalPrice, disables each active enemy and sets state 0 so play resumes.
			if(Global.statePlayer == 4){
				Global.totalCoin = PlayerPrefs.GetInt(kw.coin);
				if(Global.totalCoin >= 50){
					Time.timeScale = 1;
					Ads.Instance.hideBanner();
					Global.totalCoin -= 50;
					pnResult.SetActive(false);
					Global.statePlayer = 0;
					PlayerPrefs.SetInt(kw.coin, Global.totalCoin);
					Global.totalPrice += 200;
					for(int i=0;i<ObjectPoolerManager.Instance.EnemyPooler.PooledObjects.Count;i++){
						if(ObjectPoolerManager.Instance.EnemyPooler.PooledObjects[i].activeSelf){
							ObjectPoolerManager.Instance.EnemyPooler.PooledObjects[i].GetComponent<Enemy>().disable();
						}
					}
				}else{
					AudioManager.Instance.PlayGError();
				}
			}
		}
	}
}
