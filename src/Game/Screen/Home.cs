/*
 * Runs the home screen. Awake seeds first-run PlayerPrefs defaults and stores the camera's
 * half-extents in Global.CamPos. Start sets the sound and music icons from the saved flags. Most
 * buttons play a click and load a scene after a 0.5 second Invoke. The survival entry turns the
 * saved wave number into a map and mode before loading Main, and the rank button signs in to
 * Google Play Games and reports a score.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;

namespace Game.Screen
{
	public class Home : MonoBehaviour
	{
		public AudioSource click;
		public GameObject btnSound, 
						  btnMusic,
		                  BGPre;
		public Sprite sSoundOn, sSoundOff,
		              sMusicOn, sMusicOff;

		private string leaderboardID = "YOUR_SURVIVAL_LEADERBOARD_ID";

		void Awake ()
		{
			// kw.isFirst at 0 marks a first launch, so the 100 starting coins are granted once.
			if (PlayerPrefs.GetInt (kw.isFirst) == 0) {
				PlayerPrefs.SetInt (kw.coin, 100);
				PlayerPrefs.SetInt (kw.isFirst, 1);
			}
			// MaxLevel at 0 means no progress is saved yet, so the campaign and survival both
			// start at level 1.
			if (PlayerPrefs.GetInt ("MaxLevel") == 0) {
				PlayerPrefs.SetInt (kw.endlessLevel, 1);
				PlayerPrefs.SetInt ("MaxLevel", 1);
			}
			Global.isSurvival = false;
			// The half-height is the orthographic size, and the half-width scales it by the aspect
			// ratio; size 5 at 16:9 gives about 8.89 by 5.
			Global.CamPos.y = Camera.main.GetComponent<Camera> ().orthographicSize;
			Global.CamPos.x = Global.CamPos.y * Camera.main.GetComponent<Camera> ().aspect;
		}

		void initBG(){
			// The column count x/2 equals (int)CamPos.x + 1, with columns 2 units apart from the
			// left edge; CamPos.x 8.89 gives 9 columns at x -8 to 8.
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
		// Use this for initialization
		void Start ()
		{
			Ads.Instance.showBanner();
			// 0 is what an unset key reads as, so sound counts as on until it is switched off; any
			// value other than 0 or 1 leaves the sprite set in the scene.
			if (PlayerPrefs.GetInt ("MusicSound") == 0) {
				btnSound.GetComponent<UnityEngine.UI.Image> ().sprite = sSoundOn;
			} else if (PlayerPrefs.GetInt ("MusicSound") == 1) {
				btnSound.GetComponent<UnityEngine.UI.Image> ().sprite = sSoundOff;
			}

			if (PlayerPrefs.GetInt ("MusicMusic") == 0) {
				btnMusic.GetComponent<UnityEngine.UI.Image> ().sprite = sMusicOn;
			} else if (PlayerPrefs.GetInt ("MusicMusic") == 1) {
				btnMusic.GetComponent<UnityEngine.UI.Image> ().sprite = sMusicOff;
			}
		}

		public void clickStore(){
			click.Play ();
			MethodUtils.Instance.changeToPage ("Store");
		}

		public void clickWeb(int state){
			switch(state){
			case 1: //FB
				Application.OpenURL("https://social.example/profile");
				break;
			case 2: //YTB
				Application.OpenURL("https://video.example/channel");
				break;
			case 3: //WEB
				Application.OpenURL("https://store.example/developer");
				break;
			}
		}

		public void clickPlay(){
			Invoke ("changeToMain", 0.5f);
			click.Play ();
		}

		public void clickMap (){
			Invoke ("changeToMap", 0.5f);
			click.Play ();
		}

		public void clickRate(){
			click.Play ();
			Application.OpenURL ("market://details?id=com.example.memevsrage");
		}

		public void clickRank(){
			click.Play ();
			PlayGamesPlatform.Activate ();
			Social.localUser.Authenticate((bool success) => {
				if(success){
					// The score adds the survival wave to the campaign unlock level, for example
					// 12 + 7 = 19.
					int score = PlayerPrefs.GetInt(kw.endlessLevel) + PlayerPrefs.GetInt("MaxLevel");
					Social.ReportScore(score, "YOUR_LEADERBOARD_ID", (bool success2) => {
						((PlayGamesPlatform)Social.Active).ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
					});
				}
			});
		}

		void ProcessAuthentication (bool success) {
			if (success) {
				int score = PlayerPrefs.GetInt(kw.endlessLevel) + PlayerPrefs.GetInt("MaxLevel");
				Social.ReportScore(score, leaderboardID, (bool success3) => {
					if(success3){
						Social.ShowLeaderboardUI();
					}
				});
			}else {
				Debug.Log("Reported score to leaderboard successfully Failed to report score");
			}
		}

		/// <summary>
		/// Flips the stored flag between 0 and 1 and swaps the icon to match; clickMusic does the
		/// same for music.
		/// </summary>
		public void clickSound(){
			click.Play ();
			if (PlayerPrefs.GetInt ("MusicSound") == 0) {
				PlayerPrefs.SetInt ("MusicSound", 1);
				btnSound.GetComponent<UnityEngine.UI.Image> ().sprite = sSoundOff;
			} else if (PlayerPrefs.GetInt ("MusicSound") == 1) {
				PlayerPrefs.SetInt ("MusicSound", 0);
				btnSound.GetComponent<UnityEngine.UI.Image> ().sprite = sSoundOn;
			}
		}

		public void clickMusic(){
			if (PlayerPrefs.GetInt ("MusicMusic") == 0) {
				PlayerPrefs.SetInt ("MusicMusic", 1);
				btnMusic.GetComponent<UnityEngine.UI.Image> ().sprite = sMusicOff;
			} else if (PlayerPrefs.GetInt ("MusicMusic") == 1) {
				PlayerPrefs.SetInt ("MusicMusic", 0);
				btnMusic.GetComponent<UnityEngine.UI.Image> ().sprite = sMusicOn;
			}
			click.Play ();
		}

		private void changeToMain(){
			// Play always resumes at the highest unlocked campaign level, going through the
			// NewTower scene.
			Global.map = PlayerPrefs.GetInt("MaxLevel");
			SceneManager.LoadScene ("NewTower");
		}

		public void clickSurvival(){
			Invoke ("changeToSurvival", 0.5f);
			click.Play ();
		}

		private void changeToSurvival(){
			Global.survivalMode = 0;
			Global.isSurvival = true;
			Global.map = PlayerPrefs.GetInt(kw.endlessLevel);
			int tempMap = Global.map;
			// Same mapping as InitResult.clickNext: waves past 48 cycle through maps 30 to 47, so
			// wave 49 gives map 31 and survivalMode 1.
			if(tempMap > 48){
				tempMap = tempMap - 48;
				Global.survivalMode = 1;
				Global.survivalMode += tempMap/18;
				Global.map = tempMap % 18 + 30;
			}
			SceneManager.LoadScene("Main");
		}

		private void changeToMap(){
			SceneManager.LoadScene ("Menu");
		}
		// Update is called once per frame
		void Update ()
		{
			// Escape quits the application from this screen.
			if (Input.GetKeyDown (KeyCode.Escape)) {
				Application.Quit ();
			}
		}
	}
}
