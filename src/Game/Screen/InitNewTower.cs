/*
 * Shows a new-weapon preview before a campaign level. Start looks up the tower the level unlocks;
 * if the level is already cleared or unlocks nothing, it goes straight to Main. Otherwise it pans
 * the camera and spawns five state-2 enemies on rows 1 to 5. It then places the new tower on the
 * given tile, with all objects taken from the pools. Global.newTower holds the unlocked tower
 * until clickPlay clears it and loads Main.
 */
using UnityEngine;
using System.Collections;
using Game.MyUtils;
using Game.SpriteGame;
using Game.Model;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Game.Screen
{
	public class InitNewTower : MonoBehaviour {

		private float posX;
		private float posX2;
		public GameObject tile;

		private int [] mOptions; 
		public Text txtStatus;
		// Use this for initialization
		void Start () {
			Global.isSurvival = false;
			Global.newTower = getTower(Global.map);
			// A MaxLevel above the map means the map is already cleared, so the preview is skipped
			// and newTower is zeroed.
			if(PlayerPrefs.GetInt("MaxLevel") > Global.map || Global.newTower == 0){
				Global.newTower = 0;
				SceneManager.LoadScene("Main");
			}else{
				txtStatus.text = "NEW WEAPON";
				Global.CamPos.y = Camera.main.GetComponent<Camera>().orthographicSize;
				Global.CamPos.x = Global.CamPos.y * Camera.main.GetComponent<Camera>().aspect;
				// The camera pans about 4 units, from x = -(CamPos.x - 11) toward -(CamPos.x - 7),
				// at 0.03 per frame in moveCamera, which takes about 134 frames.
				posX = Global.CamPos.x -11;
				posX2 = Global.CamPos.x -7;
				Camera.main.transform.position = new Vector3(-posX,0,-10);
				GoStart();
				initEnemy(2, 1);
				initEnemy(2, 2);
				initEnemy(2,3);
				initEnemy(2,4);
				initEnemy(2,5);
				initTower(Global.newTower, tile, false);
				
			}
			Ads.Instance.showBanner();
		}

		private int getTower(int map){
			// Levels 2 to 13 map to the same table index. From 15 to 41 only odd levels have
			// entries, each taking the next index in turn. Level 1, even levels from 14 up and
			// levels above 41 return 0.
			mOptions = new int [] { 20,1,21,18,4,26,2,6,25,13,16,17,12,14,5,19,8,22,24,9,3,28,7,10,23,27,15,11};
			switch(map){
			case 2:
				return mOptions[2]; 
			case 3:
				return mOptions[3]; 
			case 4:
				return mOptions[4]; 
			case 5:
				return mOptions[5]; 
			case 6:
				return mOptions[6]; 
			case 7:
				return mOptions[7]; 
			case 8:
				return mOptions[8]; 
			case 9:
				return mOptions[9]; 
			case 10:
				return mOptions[10]; 
			case 11:
				return mOptions[11]; 
			case 12:
				return mOptions[12]; 
			case 13:
				return mOptions[13]; 
				
			case 15:
				return mOptions[14]; 
			case 17:
				return mOptions[15]; 
			case 19:
				return mOptions[16]; 
			case 21:
				return mOptions[17]; 
			case 23:
				return mOptions[18]; 
			case 25:
				return mOptions[19]; 
			case 27:
				return mOptions[20]; 
			case 29:
				return mOptions[21]; 
				
			case 31:
				return mOptions[22]; 
			case 33:
				return mOptions[23]; 
			case 35:
				return mOptions[24]; 
			case 37:
				return mOptions[25]; 
			case 39:
				return mOptions[26]; 
			case 41:
				return mOptions[27]; 
			default:
				return 0;
			}
		}

		void initBG(){
			int x= 12;
			int y=6;
			Vector2 tempPos = new Vector2(-10, 5);
		
			for(int i=0;i<x;i++){
				for(int j=0;j<y;j++){
					GameObject go = ObjectPoolerManager.Instance.TileBGPooler.GetPooledObject();
					go.SetActive(true);
					go.transform.position = tempPos;
					tempPos.y = tempPos.y - 2; 
				}
				tempPos.x = tempPos.x + 2; 
				tempPos.y = 5;
			}
		}
	
		IEnumerator moveCamera(){
			// Moves one step per frame and stops once posX passes posX2.
			while(posX <= posX2){
				posX+=0.03f;
				Camera.main.transform.position = new Vector3(-posX,0,-10);
				yield return 0;
			}
		}

		public void GoStart()
		{
			StartCoroutine(moveCamera());
		}

		/// <summary>
		/// Damage is 1, or 1000 for states 13 and 14; speed and health come from Global tables
		/// indexed by state, and the enemy starts at full health at x 7.5 on its row.
		/// </summary>
		public static GameObject initEnemy(int state, int step){
			GameObject enemy = ObjectPoolerManager.Instance.EnemyPooler.GetPooledObject();
			enemy.SetActive(true);
			EnemyModel mEnemy = new EnemyModel();
			mEnemy.damage = 1;
			if(state == 13 || state == 14){
				mEnemy.damage = 1000;
			}
			mEnemy.step = step;
			mEnemy.speed = Global.enemySpeed[state];
			mEnemy.health = Global.enemyHealth[state];
			mEnemy.state = state;
			mEnemy.curHealth = mEnemy.health;
			// Sorting order step + 3 draws an enemy above a tower on the same row, which initTower
			// gives step + 2.
			enemy.GetComponent<SpriteRenderer>().sortingOrder = step + 3;
			enemy.GetComponent<Enemy>().setState(mEnemy);
			Vector2 position = new Vector2(7.5f, Global.posY[mEnemy.step] + 1);
			enemy.transform.position = position;
			return enemy;
		}

		private void initTower(int state, GameObject tile, bool isDouble){
			GameObject tower = ObjectPoolerManager.Instance.TowerPooler.GetPooledObject();
			tower.SetActive(true);
			TowerModel mTower = new TowerModel ();
			// Health is 20 for state 18, 50 for state 17, 1 for state 29 and 5 for any other
			// state.
			if(state == 18){
				mTower.health = 20;
			}else if(state == 17){
				mTower.health = 50;
			}else if(state == 29){
				mTower.health = 1;
			}else{
				mTower.health = 5;
			}
			mTower.curHealth = mTower.health;
			mTower.step = tile.GetComponent<Tile> ().step;
			tower.GetComponent<SpriteRenderer> ().sortingOrder = mTower.step + 2;
			mTower.state = state;
			// Placing a tower takes its price from Global.totalPrice, and this preview does so
			// too.
			Global.totalPrice = Global.totalPrice - Global.towerPrice [state];
			mTower.posX = tile.transform.position.x;
			tower.GetComponent<Tower>().setState (mTower, tile);
			Vector2 position = new Vector2 (mTower.posX, Global.posY [mTower.step] + 1);
			tower.transform.position = position;
			// Links tile and tower both ways: Tower.setState was given the tile, and the tile now
			// keeps the tower and marks itself occupied.
			tile.GetComponent<Tile> ().mTower = tower;
			tile.GetComponent<Tile> ().isHasTower = true;
			// Doubling happens after setState, on the model the Tower component now holds.
			if(isDouble){
				tower.GetComponent<Tower>().mTower.damage *= 2;
			}
		}
		
		public void clickPlay(){
			Global.newTower = 0;
			SceneManager.LoadScene ("Main");
		}

		void Update ()
		{
			if (Input.GetKeyDown (KeyCode.Escape)) {
				SceneManager.LoadScene ("Home");
			}
		}
	}
}
