/*
 * Runs the campaign level-select screen, where each page covers 12 levels and there are four
 * pages. Start opens the page that holds MaxLevel. changeCampaign gives every level button that
 * page's sprite, then setStar colours each button and its three stars from saved PlayerPrefs.
 * aniMap then grows the buttons in one at a time. A button loads NewTower only for a level that
 * has stars or is the current MaxLevel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Game.Screen
{
	public class Menu : MonoBehaviour {
	
		public Text txtStar;
		public GameObject pnMap;
		public Sprite sCampagn1, sCampagn2, sCampagn3, sCampagn4;
		private int mMapState;
		public GameObject BGPre;
		public AudioSource click;
		public AudioSource touch;

		void Awake ()
		{
 			Global.CamPos.y = Camera.main.GetComponent<Camera> ().orthographicSize;
			Global.CamPos.x = Global.CamPos.y * Camera.main.GetComponent<Camera> ().aspect;
		}

		// Use this for initialization
		void Start () {
			txtStar.text = PlayerPrefs.GetInt(kw.coin) + string.Empty;
			// Pages are 12 levels wide, so MaxLevel 13 opens page 1 and MaxLevel 12 opens page 0.
			mMapState = (PlayerPrefs.GetInt("MaxLevel") - 1)/12;
			changeCampaign();
			Ads.Instance.showBanner();
		}

		void initBG(){
			int x = (int)Global.CamPos.x * 2 + 2;
			int y = (int)Global.CamPos.y * 2 + 2;
			Vector2 tempPos = new Vector2 (-(int)Global.CamPos.x, (int)Global.CamPos.y);
			for (int i = 0; i < x/2; i++) {
				for(int j = 0;j<y/2;j++){
					GameObject go = (GameObject)Instantiate(BGPre,tempPos,Quaternion.identity);
					go.SetActive(true);
					tempPos.y = tempPos.y - 2; 
				}
				tempPos.x = tempPos.x + 2;
				tempPos.y = (int)Global.CamPos.y;
			}
		}
		
		public void clickPlay(int level){
			// The level number is offset by the page, so level 3 on page 2 is map 27.
			int stars = PlayerPrefs.GetInt("Map" + (level+mMapState*12));
			click.Play();
			// A locked level only plays the click; a level is open once it has stars or equals the
			// unlock level.
			if(stars != 0 || PlayerPrefs.GetInt("MaxLevel") == level + mMapState*12){
				Global.map = level + mMapState*12;
				Invoke("changeToMain", 0.5f);
			}
		}

		private void changeToMain(){
			SceneManager.LoadScene("NewTower");
		}

		public void clickBack(){
			click.Play();
			SceneManager.LoadScene("Home");
		}

		public void clickStore(){
			click.Play();
			SceneManager.LoadScene ("Store");
		}

		public void clickPre(){
			click.Play();
			// Pages wrap from 0 back to 3 here, and from 3 to 0 in clickNext.
			mMapState-- ;
			if(mMapState < 0){
				mMapState = 3;
			}
			changeCampaign();
		}
		
		public void clickNext(){
			click.Play();
			mMapState++;
			if(mMapState > 3){
				mMapState = 0;
			}
			changeCampaign();
		}

		private void changeCampaign(){
			Sprite img = null;
			switch(mMapState){
			case 0:
				img = sCampagn1;
				break;
			case 1:
				img = sCampagn2;
				break;
			case 2:
				img = sCampagn3;
				break;
			case 3:
				img = sCampagn4;
				break;
			}
			for(int i=0;i<pnMap.transform.childCount;i++){
				pnMap.transform.GetChild(i).GetComponent<Image>().sprite = img;
			}
			setStar();
			StartCoroutine(aniMap());
		}

		/// <summary>
		/// Each button grows from zero at 15 scale units per second, about four frames at 60 fps.
		/// It then snaps to full size with a touch sound before the next button starts.
		/// </summary>
		IEnumerator aniMap(){
			for(int i=0;i<pnMap.transform.childCount;i++){
				pnMap.transform.GetChild(i).localScale = Vector3.zero;
			}
			float rate = 15f;
			float ii = 0.0f;
			Vector3 scale = Vector3.zero;
			for(int j=0;j<pnMap.transform.childCount;j++){
				ii = 0.0f;
				while(ii < 1.0f)
				{
					ii += Time.deltaTime * rate;
					scale = pnMap.transform.GetChild(j).localScale;
					scale.x = ii;
					scale.y = ii;
					pnMap.transform.GetChild(j).localScale = scale;
					yield return 0;
				}
				touch.Play();
				pnMap.transform.GetChild(j).localScale = Vector3.one;
			}
		}

		private void setStar(){
			int unlockLevel = PlayerPrefs.GetInt("MaxLevel");
			for (int i=0;i<pnMap.transform.childCount;i++) {
				Transform childTemp = pnMap.transform.GetChild (i);
				// Child i is level i + 1 on this page, so child 0 on page 1 is level 13.
				int stars = PlayerPrefs.GetInt ("Map" + (i + 1 + mMapState * 12));
				if (stars == 0) {
					// An unplayed level shows white only if it is the next to unlock, otherwise
					// grey, and its stars are hidden.
					if (unlockLevel == i + 1 + mMapState * 12) {
						childTemp.GetComponent<Image> ().color = Color.white;
					} else {
						childTemp.GetComponent<Image> ().color = Color.gray;
					}
					childTemp.GetChild (0).gameObject.SetActive (false);
					childTemp.GetChild (1).gameObject.SetActive (false);
					childTemp.GetChild (2).gameObject.SetActive (false);
				} else {
					childTemp.GetComponent<Image> ().color = Color.white;
					childTemp.GetChild (0).gameObject.SetActive (true);
					childTemp.GetChild (1).gameObject.SetActive (true);
					childTemp.GetChild (2).gameObject.SetActive (true);
					// Stars left yellow by another page go back to white before this level's are set.
					childTemp.GetChild (1).GetComponent<Image> ().color = Color.white;
					childTemp.GetChild (2).GetComponent<Image> ().color = Color.white;
					// Star k turns yellow when the saved count exceeds k - 1, so 2 saved stars
					// light the first two.
					if (stars > 0) {
						childTemp.GetChild (0).GetComponent<Image> ().color = Color.yellow;
						if (stars > 1) {
							childTemp.GetChild (1).GetComponent<Image> ().color = Color.yellow;
						}
						if (stars > 2) {
							childTemp.GetChild (2).GetComponent<Image> ().color = Color.yellow;
						}
					}
				}
			}
		}
		// Update is called once per frame
		void Update () {
			if(Input.GetKeyDown(KeyCode.Escape)){
				SceneManager.LoadScene("Home");
			}
		}
	}
}
