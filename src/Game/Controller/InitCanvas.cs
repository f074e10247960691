/*
 * Runs one level's HUD: the tower picker shown before play, the bar of up to ten chosen towers,
 * the bottom skill bar, pause and fast-forward, and the drag-and-drop that puts towers on tiles.
 * Start fills mTowerState either automatically from the saved MaxLevel or through the picker.
 * clickPlay then closes the picker, spawns five state-29 towers and starts the level through
 * Init.GoStart. Slot and skill buttons only arm a selection; Update moves one shared preview
 * object with the mouse and, on release, builds, upgrades or removes a tower on the Tile under the
 * pointer. Spending goes through Global.totalPrice for slot towers and Global.totalCoin for
 * skills, and each totalCoin change made here is written to PlayerPrefs at once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Game.SpriteGame;
using Game.Model;
using System.Collections.Generic;

namespace Game.Controller
{
    public class InitCanvas : MonoBehaviour
    {
        /// <summary>
        /// In each pnTower slot, child 0 is the selection marker, child 1 the icon, child 2 the
        /// price text and child 3 the waiting overlay; a slot is ignored while its child 3 is
        /// active.
        /// </summary>
        public GameObject pnTower, pnBottom, pnOption, pnMenu, mGenerateGoPre;
        public Button btnForWard,btnPause;
        /// <summary>
        /// One preview object reused for every drag; Start creates it hidden, and Update shows it
        /// only between a press and the next release.
        /// </summary>
        GameObject mGenerateGo;
        public Sprite tw1, tw2, tw3, tw4, tw5, tw6, tw7, tw8, tw9, tw10, tw11, tw12, tw13, tw14, tw15, tw16, tw17, tw18, tw19, tw20, tw21, tw22, tw23, tw24, tw25, tw26, tw27, tw28, target, unTarget, shovel, marget, forOn, forOff, icPlay, icPause;
        /// <summary>
        /// Tower ids chosen for this level, in slot order; entry i drives pnTower child i, and
        /// clickOption stops adding at ten.
        /// </summary>
        private List<int> mTowerState;
        /// <summary>
        /// 1-based number of the armed tower slot, 0 when none; while it is non-zero, Update
        /// ignores bottomState.
        /// </summary>
        int towerGenerateState;
        /// <summary>
        /// 1-based number of the armed bottom-bar skill, 0 when none; 1 is the shovel and 2 to 4
        /// build towers 21, 27 and 23. State 5 is bought at once in clickBottom and never armed.
        /// </summary>
        int bottomState;
        /// <summary>
        /// True from the click that arms a tower slot until the next mouse release, so that this
        /// click neither shows the preview nor places a tower.
        /// </summary>
        bool isSelect;
        /// <summary>
        /// Same role as isSelect, for the bottom-bar click that arms a skill.
        /// </summary>
        bool isBottomSelect;
        int[] mOptions;
        // Use this for initialization
        void Start()
        {
            towerGenerateState = 0;
            bottomState = 0;
            mTowerState = new List<int>();
            isSelect = false;
            isBottomSelect = false;

            // Picker order holding each id from 1 to 28 once; picker child i always shows
            // mOptions[i], and levels unlock entries from the front of this list.
            mOptions = new int[] { 20, 1, 21, 18, 4, 26, 2, 6, 25, 13, 16, 17, 12, 14, 5, 19, 8, 22, 24, 9, 3, 28, 7, 10, 23, 27, 15, 11 };

            initOption();
            mGenerateGo = Instantiate(mGenerateGoPre, Vector3.zero, Quaternion.identity) as GameObject;
            mGenerateGo.SetActive(false);
        }

        private void initOption()
        {
            // GetInt returns 0 for a key that was never saved, so a first run takes the automatic
            // branch and gets two towers.
            int maxLevel = PlayerPrefs.GetInt("MaxLevel");
            if (maxLevel < 10)//la nguoi choi moi
            {
                // Automatic loadout: the first two picker towers always, then one more for each
                // level reached from 2 to 9. For example, MaxLevel 5 takes mOptions[0..5], ids 20,
                // 1, 21, 18, 4 and 26, which is six towers.
                mTowerState.Add(mOptions[0]);
                mTowerState.Add(mOptions[1]);
                if (maxLevel >= 2)
                {
                    mTowerState.Add(mOptions[2]);
                }
                if (maxLevel >= 3)
                {
                    mTowerState.Add(mOptions[3]);
                }
                if (maxLevel >= 4)
                {
                    mTowerState.Add(mOptions[4]);
                }
                if (maxLevel >= 5)
                {
                    mTowerState.Add(mOptions[5]);
                }
                if (maxLevel >= 6)
                {
                    mTowerState.Add(mOptions[6]);
                }
                if (maxLevel >= 7)
                {
                    mTowerState.Add(mOptions[7]);
                }
                if (maxLevel >= 8)
                {
                    mTowerState.Add(mOptions[8]);
                }
                if (maxLevel >= 9)
                {
                    mTowerState.Add(mOptions[9]);
                }                
                // No picker is shown on this path, so play starts by itself after 3 seconds of
                // scaled time.
                initTowerButton();
                Invoke("clickPlay", 3);
            }
            else//option
            {
                // While the picker is open, time is slowed to a tenth rather than stopped;
                // clickPlay restores it to 1.
                Time.timeScale = 0.1f;
                pnOption.SetActive(true);
                // Number of picker entries left visible. MaxLevel 10 to 13 gives 11 to 14 and 14
                // also gives 14; after that, each two levels add one entry, so 20 gives 17 and 41
                // or 42 give 28. Above 42 the default gives maxLevel+1, which the cap below cuts
                // to 28.
                int optionTotal = maxLevel + 1;
                switch (maxLevel)
                {
                    case 14: optionTotal = 14;
                        break;
                    case 15: optionTotal = 15;
                        break;
                    case 16: optionTotal = 15;
                        break;
                    case 17:optionTotal = 16;
                        break;
                    case 18: optionTotal = 16;
                        break;
                    case 19:optionTotal = 17;
                        break;
                    case 20: optionTotal = 17;
                        break;
                    case 21:optionTotal = 18;
                        break;
                    case 22: optionTotal = 18;
                        break;
                    case 23:optionTotal = 19;
                        break;
                    case 24: optionTotal = 19;
                        break;
                    case 25: optionTotal = 20;
                        break;
                    case 26: optionTotal = 20;
                        break;
                    case 27: optionTotal = 21;
                        break;
                    case 28: optionTotal = 21;
                        break;
                    case 29: optionTotal = 22;
                        break;
                    case 30: optionTotal = 22;
                        break;
                    case 31: optionTotal = 23;
                        break;
                    case 32: optionTotal = 23;
                        break;
                    case 33: optionTotal = 24;
                        break;
                    case 34: optionTotal = 24;
                        break;
                    case 35: optionTotal = 25;
                        break;
                    case 36: optionTotal = 25;
                        break;
                    case 37: optionTotal = 26;
                        break;
                    case 38: optionTotal = 26;
                        break;
                    case 39: optionTotal = 27;
                        break;
                    case 40: optionTotal = 27;
                        break;
                    case 41: optionTotal = 28;
                        break;
                    case 42: optionTotal = 28;
                        break;
                    default: optionTotal = maxLevel+1;
                        break;
                }
                // Labels every picker child except the last with its tower sprite and price, in
                // mOptions order; the last child is left as it is.
                for (int i = 0; i < pnOption.transform.childCount-1; i++)
                {
                    GameObject go = pnOption.transform.GetChild(i).gameObject;
                    go.transform.GetChild(1).GetComponent<Image>().sprite = spriteTower(mOptions[i]);
                    go.transform.GetChild(2).GetComponent<Text>().text = string.Empty+Global.towerPrice[mOptions[i]];
                }   
                
                if(optionTotal>28)
                    optionTotal = 28;
                // Hides the entries from optionTotal onward. For example, with optionTotal 17 the
                // loop hides entry 17 and every later tower entry.
                for (int i = optionTotal; i < pnOption.transform.childCount - 1; i++)
                {
                    GameObject go = pnOption.transform.GetChild(i).gameObject;
                    go.SetActive(false);                  
                }

                // In survival, the towers saved by the last clickPlay come back: each id is added
                // to the bar and its picker entry is hidden, so it cannot be chosen twice.
                if (Global.isSurvival)
                {
                    string tower = PlayerPrefs.GetString(kw.towerState);
                    // An empty string means nothing was saved; the bar is then not redrawn here,
                    // and the picker starts with nothing chosen.
                    if (!tower.Equals(string.Empty))
                    {
                        string[] array = tower.Split('*');
                        for (int i = 0; i < array.Length; i++)
                        {
                            // int.Parse throws on any piece that is not a number, so the string
                            // must be ids joined by '*', exactly as clickPlay writes it.
                            int state = int.Parse(array[i]);
                            mTowerState.Add(state);
                            // Linear search for the id's picker position, relying on picker child
                            // j matching mOptions[j].
                            for (int j = 0; j < mOptions.Length; j++)
                            {
                                if (state == mOptions[j])
                                {
                                    pnOption.transform.GetChild(j).gameObject.SetActive(false);
                                    break;
                                }
                            }
                        }
                        initTowerButton();
                    }
                }
            }
        }        

        public void clickChangePage(int state)
        {
            AudioManager.Instance.PlayGClick();
            // Time.timeScale carries over between scenes, so it is reset to 1 before loading,
            // whatever pause or slow-down was active. An unknown state only plays the click and
            // resets the time scale.
            Time.timeScale = 1f;
            switch (state)
            {
                case 0: SceneManager.LoadScene("Main"); break;// main
                case 1: SceneManager.LoadScene("Store"); break;//store
                case 2: SceneManager.LoadScene("Menu"); break; //option
                default: break;
            }

        }
        public void clickCloseMenu()
        {
            AudioManager.Instance.PlayGClick();
            // Closing the menu resumes at 1x, so the forward icon also goes back to off, matching
            // clickForward's 1x state.
            Global.isPause = false;
            btnPause.GetComponent<Image>().sprite = icPause;
            btnForWard.GetComponent<Image>().sprite = forOff;
            pnMenu.SetActive(false);
            Ads.Instance.hideBanner();
            Time.timeScale = 1f;
        }
        /// <summary>
        /// Does nothing once the game is over. Otherwise it toggles between paused, with the menu
        /// and banner shown and time slowed to 0.1 rather than stopped, and running at 1x.
        /// </summary>
        public void clickPause()
        {
            AudioManager.Instance.PlayGClick();
            if (!Global.isGameOver)
            {
                if (Global.isPause)
                {
                    Global.isPause = false;
                    btnPause.GetComponent<Image>().sprite = icPause;
                    // Resuming drops any fast-forward, so the forward icon is reset to off.
                    btnForWard.GetComponent<Image>().sprite = forOff;
                    pnMenu.SetActive(false);
                    Time.timeScale = 1f;
                    Ads.Instance.hideBanner();
                }
                else
                {
                    Global.isPause = true;
                    btnPause.GetComponent<Image>().sprite = icPlay;
                    pnMenu.SetActive(true);
                    Time.timeScale = 0.1f;
                    Ads.Instance.showBanner();
                }
            }
        }

        /// <summary>
        /// Blocked while paused or over, so the pause scale is never overwritten.
        /// </summary>
        public void clickForward()
        {
            AudioManager.Instance.PlayGClick();
            if (!Global.isGameOver && !Global.isPause)
            {
                // Toggles only between 1x and 2x; any other scale, such as the picker's 0.1, is
                // set to 1.
                if (Time.timeScale == 1f)
                {
                    btnForWard.GetComponent<Image>().sprite = forOn;
                    Time.timeScale = 2f;
                }
                else
                {
                    btnForWard.GetComponent<Image>().sprite = forOff;
                    Time.timeScale = 1f;
                }
            }
        }

        /// <summary>
        /// Redraws the ten slots from mTowerState. Filled slots get an opaque background, icon and
        /// price; the rest get a transparent background with icon and price hidden. pnTower needs
        /// at least ten children.
        /// </summary>
        void initTowerButton()
        {
            for (int i = 0; i < mTowerState.Count; i++)
            {
                GameObject go = pnTower.transform.GetChild(i).gameObject;
                go.transform.GetComponent<Image>().color = Color.white;
                go.transform.GetChild(1).gameObject.SetActive(true);
                go.transform.GetChild(2).gameObject.SetActive(true);
                go.transform.GetChild(1).GetComponent<Image>().sprite = spriteTower(mTowerState[i]);
                go.transform.GetChild(2).GetComponent<Text>().text = string.Empty+Global.towerPrice[mTowerState[i]];
            }
            for (int i = mTowerState.Count; i < 10; i++)
            {
                GameObject go = pnTower.transform.GetChild(i).gameObject;
                go.transform.GetComponent<Image>().color = new Color(1,1,1,0);
                go.transform.GetChild(1).gameObject.SetActive(false);
                go.transform.GetChild(2).gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Maps tower ids 1 to 28 to their sprite fields; any other id, including 29, falls back to
        /// tw1.
        /// </summary>
        Sprite spriteTower(int state)
        {
            switch (state)
            {
                case 1: return tw1;
                case 2: return tw2;
                case 3: return tw3;
                case 4: return tw4;
                case 5: return tw5;
                case 6: return tw6;
                case 7: return tw7;
                case 8: return tw8;
                case 9: return tw9;
                case 10: return tw10;
                case 11: return tw11;
                case 12: return tw12;
                case 13: return tw13;
                case 14: return tw14;
                case 15: return tw15;
                case 16: return tw16;
                case 17: return tw17;
                case 18: return tw18;
                case 19: return tw19;
                case 20: return tw20;
                case 21: return tw21;
                case 22: return tw22;
                case 23: return tw23;
                case 24: return tw24;
                case 25: return tw25;
                case 26: return tw26;
                case 27: return tw27;
                case 28: return tw28;
                default: return tw1;
            }
        }
        /// <summary>
        /// Preview sprite for an armed bottom-bar skill: the shovel for 1 and, for 2 to 4, the
        /// sprites of towers 21, 27 and 23, which Update builds for them.
        /// </summary>
        Sprite spriteBottom(int state)
        {
            switch (state)
            {
                case 1: return shovel;
                case 2: return tw21;
                case 3: return tw27;
                case 4: return tw23;
                default: return tw1;
            }
        }

        /// <summary>
        /// state is the 1-based slot number; a slot whose child 3 is active is ignored.
        /// </summary>
        public void clickGenerateTower(int state)
        {
            AudioManager.Instance.PlayGClick();
            if (!pnTower.transform.GetChild(state - 1).GetChild(3).gameObject.activeSelf)
            {
                // Before play starts the picker is open and isGameOver is true, so tapping a slot
                // removes that tower from the selection and shows its picker entry again. Otherwise,
                // tapping selects the tower for placement, and an empty slot does nothing.
                if (pnOption.activeSelf && Global.isGameOver)
                {
                    // Only filled slots respond; after the removal, initTowerButton redraws the
                    // bar and every later tower shifts one slot left.
                    if (mTowerState.Count >= state && mTowerState.Contains(mTowerState[state - 1]))
                    {
                        // The entry to show again is found by the tower's position in mOptions,
                        // which matches its picker child.
                        pnOption.transform.GetChild(System.Array.IndexOf(mOptions, mTowerState[state - 1])).gameObject.SetActive(true);
                        mTowerState.RemoveAt(state - 1);
                        initTowerButton();
                    }
                }
                else if (mTowerState.Count >= state)
                {
                    // The previously armed slot loses its marker first, so only one slot shows the
                    // target sprite.
                    if (towerGenerateState != 0)
                    {
                        pnTower.transform.GetChild(towerGenerateState - 1).GetChild(0).GetComponent<Image>().sprite = unTarget;
                    }
                    // totalPrice is compared with the tower's price when the slot is armed; if it
                    // falls short, the error sound plays and nothing is armed.
                    if (Global.totalPrice >= Global.towerPrice[mTowerState[state - 1]])
                    {
                        towerGenerateState = state;
                        pnTower.transform.GetChild(towerGenerateState - 1).GetChild(0).GetComponent<Image>().sprite = target;
                        // Makes Update skip the press and release that belong to this button
                        // click.
                        isSelect = true;
                    }
                    else
                    {
                        AudioManager.Instance.PlayGError();
                    }
                }
            }
        }
        /// <summary>
        /// state is a 0-based picker index into mOptions. With ten towers already chosen this only
        /// plays the error sound, and with the picker hidden it does nothing.
        /// </summary>
        public void clickOption(int state)
        {
            if (mTowerState.Count < 10)
            {
                if (pnOption.activeSelf)
                {
                    pnOption.transform.GetChild(state).gameObject.SetActive(false);
                    mTowerState.Add(mOptions[state]);
                    initTowerButton();
                    AudioManager.Instance.PlayGClick();
                }
            }
            else 
            {
                AudioManager.Instance.PlayGError();
            }
        }
        /// <summary>
        /// Reached from outside as a public handler, or from the 3-second Invoke in initOption.
        /// </summary>
        public void clickPlay()
        {
            Time.timeScale = 1f;
            AudioManager.Instance.PlayGClick();
            pnOption.gameObject.SetActive(false);
            pnBottom.SetActive(true);
            // From here on, clickGenerateTower arms towers for placement instead of removing them
            // from the selection.
            Global.isGameOver = false;
            // Spawns one state-29 tower on each step from 1 to 5. initTower29 places them at the
            // left limit and charges nothing.
            initTower29(1);
            initTower29(2);
            initTower29(3);
            initTower29(4);
            initTower29(5);
            // Writes skill prices on bottom children 1 through the second-to-last; child 0, the
            // free shovel, and the last child get none. Child i uses skillPrice[i], the same index
            // that clickBottom uses for state i+1.
            for (int i = 1; i < pnBottom.transform.childCount - 1; i++)
            {
                GameObject go = pnBottom.transform.GetChild(i).gameObject;
                go.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = string.Empty+Global.skillPrice[i];
            }
            // Empty slots are now hidden outright, since the selection can no longer change.
            for (int i = mTowerState.Count; i < 10; i++)
            {
                pnTower.transform.GetChild(i).gameObject.SetActive(false);
            }

            // Init must be on this same GameObject, or GetComponent returns null and the call
            // throws; it runs only after the towers and bars are ready.
            GetComponent<Init>().GoStart();
            if (Global.isSurvival)
            {
                // Bottom child 5 shows the endless level read from PlayerPrefs.
                pnBottom.transform.GetChild(5).gameObject.SetActive(true);
                pnBottom.transform.GetChild(5).GetComponent<Text>().text = "SURVIVAL ENDLESS: "+PlayerPrefs.GetInt(kw.endlessLevel);
                // Saves the chosen towers as "id*id*id" so that the next survival run can restore
                // them in initOption.
                string tw = string.Empty;
                // For example, towers 20, 1 and 21 are saved as "20*1*21"; an empty selection
                // saves an empty string, which initOption skips.
                for (int i = 0; i < mTowerState.Count; i++)
                {
                    tw += mTowerState[i];
                    if (i != mTowerState.Count - 1)
                    {
                        tw += "*";
                    }
                }
                PlayerPrefs.SetString(kw.towerState, tw);
            }
        }

        /// <summary>
        /// state is the 1-based bottom button. The shovel (1) is free; 2 and up need totalCoin of
        /// at least skillPrice[state-1]. This is only checked here, and the coins are taken later
        /// in Update, except for state 5, which is paid at once.
        /// </summary>
        public void clickBottom(int state)
        {
            AudioManager.Instance.PlayGClick();
            if (bottomState != 0)
            {
                // The previous highlight is cleared first, even when the new press fails.
                pnBottom.transform.GetChild(bottomState - 1).GetComponent<Image>().color = Color.white;
            }
            if (state >= 2 && Global.totalCoin >= Global.skillPrice[state - 1])
            {
                // State 5 is a one-time purchase: it sets Global.isMagnet, swaps the sprite, hides
                // the price label and saves the coin balance, and a second press buys nothing.
                if (state == 5)
                {
                    if (!Global.isMagnet)
                    {
                        Global.isMagnet = true;
                        pnBottom.transform.GetChild(state - 1).GetComponent<Image>().sprite = marget;
                        pnBottom.transform.GetChild(state - 1).GetChild(0).gameObject.SetActive(false);
                        Global.totalCoin -= Global.skillPrice[state - 1];
                        PlayerPrefs.SetInt(kw.coin, Global.totalCoin);
                    }
                }
                else
                {
                    // Arming grays the button; the coins are taken only when the drop in Update
                    // lands on an empty tile.
                    bottomState = state;
                    pnBottom.transform.GetChild(bottomState - 1).GetComponent<Image>().color = Color.gray;
                    isBottomSelect = true;
                }

            }
            else if (state == 1)
            {
                bottomState = state;
                pnBottom.transform.GetChild(bottomState - 1).GetComponent<Image>().color = Color.gray;
                isBottomSelect = true;
            }
            else
            {
                // Reached for an unaffordable skill, or for a state of 0 or below.
                AudioManager.Instance.PlayGError();
            }
        }

        // Update is called once per frame
        void Update()
        {
            // Each branch works the same way: a press shows the preview, holding moves it, and the
            // release acts on the Tile under the pointer.
            if (towerGenerateState != 0)
            {
                if (Input.GetMouseButtonDown(0) && !isSelect)
                {
                    // Converts screen to world coordinates and zeroes z so the preview stays on
                    // the 2D plane.
                    Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    mousePosition.z = 0;
                    mGenerateGo.SetActive(true);
                    mGenerateGo.transform.position = mousePosition;
                    mGenerateGo.GetComponent<SpriteRenderer>().sprite = spriteTower(mTowerState[towerGenerateState - 1]);
                    // Tower 28 is not built on its own but applied to an existing tower, so the
                    // preview's Target is told which kind of drop it shows.
                    if (mTowerState[towerGenerateState - 1] == 28)
                    {
                        mGenerateGo.GetComponent<Target>().isDefense = true;
                    }
                    else
                    {
                        mGenerateGo.GetComponent<Target>().isDefense = false;
                    }
                }
                else if (Input.GetMouseButton(0) && !isSelect)
                {

                    Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    mousePosition.z = 0;
                    mGenerateGo.transform.position = mousePosition;
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    // The release that ends the arming click skips placement and only clears
                    // isSelect below, leaving the slot armed for the next drag.
                    if (!isSelect)
                    {
                        Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                        // Only colliders on the Tile layer are hit; a release away from any tile
                        // still disarms the slot further down.
                        Collider2D col = Physics2D.OverlapPoint(mousePosition, 1 << LayerMask.NameToLayer("Tile"));
                        if (col != null)
                        {
                            // Every drop onto a tile makes the tile's own sprite fully
                            // transparent.
                            col.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
                            if (!col.GetComponent<Tile>().isHasTower)
                            {
                                // On an empty tile, any tower except 28 is built. initTower takes
                                // its price, and the slot's child 3 starts with this tower's
                                // Global.towerWating value, blocking the slot until it goes
                                // inactive.
                                if (mTowerState[towerGenerateState - 1] != 28)
                                {
                                    initTower(mTowerState[towerGenerateState - 1], col.gameObject, false);
                                    pnTower.transform.GetChild(towerGenerateState - 1).GetChild(3).gameObject.SetActive(true);
                                    pnTower.transform.GetChild(towerGenerateState - 1).GetChild(3).GetComponent<TowerWating>().setState(Global.towerWating[mTowerState[towerGenerateState - 1]]);
                                }
                            }
                            else
                            {
                                // On an occupied tile, only tower 28 acts, and only if that tower
                                // is not already defended; its price is taken here because
                                // initTower is not used.
                                if(mTowerState[towerGenerateState-1] == 28)
                                {
                                    if(!col.GetComponent<Tile>().mTower.GetComponent<Tower>().isDefense)
                                    {
                                        Global.totalPrice -= Global.towerPrice[mTowerState[towerGenerateState - 1]];
                                        col.GetComponent<Tile>().mTower.GetComponent<Tower>().setDefense();

                                        pnTower.transform.GetChild(towerGenerateState - 1).GetChild(3).gameObject.SetActive(true);
                                        pnTower.transform.GetChild(towerGenerateState - 1).GetChild(3).GetComponent<TowerWating>().setState(Global.towerWating[mTowerState[towerGenerateState - 1]]);
                                    }
                                }
                            }
                        }
                        // Every real release after arming ends the selection, whether or not
                        // anything was built.
                        pnTower.transform.GetChild(towerGenerateState - 1).GetChild(0).GetComponent<Image>().sprite = unTarget;
                        towerGenerateState = 0;
                    }

                    mGenerateGo.SetActive(false);
                    isSelect = false;
                }
            }
            else if (bottomState != 0)
            {
                if (Input.GetMouseButtonDown(0) && !isBottomSelect)
                {
                    Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    mousePosition.z = 0;
                    mGenerateGo.SetActive(true);
                    mGenerateGo.transform.position = mousePosition;
                    // bottomState 1 previews the shovel; 2 to 4 preview the towers they build.
                    mGenerateGo.GetComponent<SpriteRenderer>().sprite = spriteBottom(bottomState);
                    mGenerateGo.GetComponent<Target>().isDefense = false;
                }
                else if (Input.GetMouseButton(0) && !isBottomSelect)
                {

                    Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    mousePosition.z = 0;
                    mGenerateGo.transform.position = mousePosition;
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    if (!isBottomSelect)
                    {
                        Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                        Collider2D col = Physics2D.OverlapPoint(mousePosition, 1 << LayerMask.NameToLayer("Tile"));
                        if (col != null)
                        {
                            col.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
                            // The shovel on an occupied tile disables that tower and refunds two
                            // thirds of its price by integer division, so a price of 100 returns
                            // 66.
                            if (col.GetComponent<Tile>().isHasTower)
                            {
                                if (bottomState == 1)
                                {
                                    AudioManager.Instance.PlayGBuildSuccess();
                                    col.GetComponent<Tile>().mTower.GetComponent<Tower>().disable();
                                    Global.totalPrice += Global.towerPrice[col.GetComponent<Tile>().mTower.GetComponent<Tower>().mTower.state]*2/3;
                                }
                            }
                            else
                            {
                                // Skills 2 to 4 on an empty tile pay skillPrice[bottomState-1]
                                // from totalCoin, and initTower builds tower 21, 27 or 23 with
                                // doubled damage. Adding the tower's price back cancels what
                                // initTower subtracted, so totalPrice ends unchanged.
                                if (bottomState == 2)
                                {
                                    Global.totalCoin -= Global.skillPrice[bottomState - 1];
                                    initTower(21, col.gameObject, true);
                                    Global.totalPrice += Global.towerPrice[21];
                                    PlayerPrefs.SetInt(kw.coin, Global.totalCoin);
                                }
                                else if (bottomState == 3)
                                {
                                    Global.totalCoin -= Global.skillPrice[bottomState - 1];
                                    initTower(27, col.gameObject, true);
                                    Global.totalPrice += Global.towerPrice[27];
                                    PlayerPrefs.SetInt(kw.coin, Global.totalCoin);
                                }
                                else if (bottomState == 4)
                                {
                                    Global.totalCoin -= Global.skillPrice[bottomState - 1];
                                    initTower(23, col.gameObject, true);
                                    Global.totalPrice += Global.towerPrice[23];
                                    PlayerPrefs.SetInt(kw.coin, Global.totalCoin);
                                }
                            }
                        }
                        // The skill is disarmed after every real release, hit or miss.
                        pnBottom.transform.GetChild(bottomState - 1).GetComponent<Image>().color = Color.white;
                        bottomState = 0;
                    }

                    mGenerateGo.SetActive(false);
                    isBottomSelect = false;

                }
            }
            // Escape toggles pause in any frame it is pressed, whatever mode is active.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                clickPause();
            }

        }
        /// <summary>
        /// Builds a tower with id state on tile, taking it from the tower pool and subtracting
        /// Global.towerPrice[state] from totalPrice. It also links the tower to the tile so that
        /// later drops find it.
        /// </summary>
        public void initTower(int state, GameObject tile, bool isDouble)
        {
            AudioManager.Instance.PlayGBuildSuccess();
            GameObject towerGo = ObjectPoolerManager.Instance.TowerPooler.GetPooledObject();
            towerGo.SetActive(true);
            TowerModel towerModel = new TowerModel();
            // Health is 40 for tower 18, 80 for 17, 1 for 29 and 5 for every other id; curHealth
            // starts full.
            if (state == 18)
            {
                towerModel.health = 40;
            }
            else if (state == 17)
            {
                towerModel.health = 80;
            }
            else if (state == 29)
            {
                towerModel.health = 1;
            }
            else
            {
                towerModel.health = 5;
            }

            towerModel.curHealth = towerModel.health;
            towerModel.step = tile.GetComponent<Tile>().step;
            // Sorting order follows the tile's step, so towers on a higher step draw over those on
            // lower ones.
            towerGo.GetComponent<SpriteRenderer>().sortingOrder = towerModel.step + 2;
            towerModel.state = state;
            Global.totalPrice -= Global.towerPrice[state];
            towerModel.posX = tile.transform.position.x;
            towerGo.GetComponent<Tower>().setState(towerModel, tile);
            // The x position comes from the tile, while y is the step's Global.posY row plus 1
            // rather than the tile's own y.
            Vector2 pos = new Vector2(towerModel.posX, Global.posY[towerModel.step] + 1);
            towerGo.transform.position = pos;
            // Update reads mTower and isHasTower to find this tower for the shovel or for tower
            // 28.
            tile.GetComponent<Tile>().mTower = towerGo;
            tile.GetComponent<Tile>().isHasTower = true;
            if (isDouble)
            {
                // Damage is doubled last, after setState has run.
                towerGo.GetComponent<Tower>().mTower.damage *= 2;
            }
        }

        /// <summary>
        /// Same setup as initTower, but for tower 29 on a step rather than a tile: health 1, placed
        /// at -Global.limitRange, given a null tile, and nothing subtracted from totalPrice.
        /// </summary>
        void initTower29(int step)
        {
            GameObject towerGo = ObjectPoolerManager.Instance.TowerPooler.GetPooledObject();
            towerGo.SetActive(true);
            TowerModel towerModel = new TowerModel();

            towerModel.health = 1;
            towerModel.curHealth = towerModel.health;
            towerModel.step = step;
            towerGo.GetComponent<SpriteRenderer>().sortingOrder = towerModel.step + 2;
            towerModel.state = 29;
            towerModel.posX = -Global.limitRange;
            towerGo.GetComponent<Tower>().setState(towerModel, null);
            Vector2 pos = new Vector2(towerModel.posX, Global.posY[towerModel.step] + 1);
            towerGo.transform.position = pos;
        }
    }
}
