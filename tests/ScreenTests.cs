/*
 * Drives the game's screens end to end through a scripted host, then checks the saved preferences,
 * scene names, sprites, colors and captured output that the screen code leaves behind. Each check
 * follows a Launch, some with name/value pairs to seed, and then command scripts. Preferences and
 * the static Global fields carry over from one launch to the next, so each assertion depends on
 * the launches and clicks before it.
 */
using Game.Screen;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class ScreenTests : Play
{
    [Fact]
    public void SplashCapsTheFrameRateAndOpensHomeAfterHalfASecond()
    {
        Host.Start();
        // The scene is still Splash at 0.4 s and is Home by 0.6 s, so the switch falls between the
        // two.
        Do("wait 0.4");
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Equal("Splash", Engine.SceneName);
        Do("wait 0.2");
        Assert.Equal("Home", Engine.SceneName);
    }

    [Fact]
    public void FirstLaunchSeedsCoinsAndLevelsOnce()
    {
        Launch();
        // A fresh start gives 100 coins and level 1 for both. Relaunching after setting 30 and 7
        // keeps those values, so seeding never overwrites existing values.
        Assert.Equal(new[] { 100, 1, 1 }, new[] { Pref(kw.coin), Pref("MaxLevel"), Pref(kw.endlessLevel) });
        PlayerPrefs.SetInt(kw.coin, 30);
        PlayerPrefs.SetInt("MaxLevel", 7);
        Launch();
        Assert.Equal(new[] { 30, 7 }, new[] { Pref(kw.coin), Pref("MaxLevel") });
    }

    [Fact]
    public void SoundAndMusicSwitchesFlipTheSavedValueAndTheSprite()
    {
        Launch();
        Do("click Home.clickSound\nclick Home.clickMusic");
        // One click on each switch saves 1, and the Off sprites show that 1 means off for these
        // keys.
        Assert.Equal(new[] { 1, 1 }, new[] { Pref("MusicSound"), Pref("MusicMusic") });
        Assert.Equal("sSoundOff", Picture("btnSound").sprite.name);
        Assert.Equal("sMusicOff", Picture("btnMusic").sprite.name);
        Do("click Home.clickPlay\nwait 1");
        // With both switched off, a click sound adds nothing to Sounds, and music is still silent
        // on the next screen.
        Script<Game.Controller.AudioManager>().PlayGClick();
        Assert.Empty(Sounds);
        Assert.False(Script<Game.Controller.AudioManager>().music.isPlaying);

        // Preferences survive the relaunch, so sound starts at 1 here and a single click brings it
        // back to 0 with the On sprite.
        Launch();
        Do("click Home.clickSound");
        Assert.Equal(0, Pref("MusicSound"));
        Assert.Equal("sSoundOn", Picture("btnSound").sprite.name);
    }

    [Fact]
    public void LinksOpenTheirAddresses()
    {
        Launch();
        Do("click Home.clickWeb 1\nclick Home.clickWeb 2\nclick Home.clickWeb 3\nclick Home.clickWeb 4\nclick Home.clickRate\nclick Ads.clickAds\nclick MethodUtils.clickAds");
        // Splitting on "open " gives one more piece than there are matches, hence the minus one.
        // Seven clicks give six opens, so one click opens no address.
        Assert.Equal(6, Output.Split("open ").Length - 1);
        Assert.Contains("open https://social.example/profile", Output);
        Assert.Contains("open market://details?id=com.example.memevsrage", Output);
    }

    [Fact]
    public void RankingReportsEndlessLevelPlusMaxLevelAndShowsTheBoard()
    {
        Launch(("MaxLevel", 5), (kw.endlessLevel, 7));
        Do("click Home.clickRank");
        Assert.Same(PlayGamesPlatform.Instance, Social.Active);
        // 12 is endless level 7 plus MaxLevel 5.
        Assert.True(PlayGamesPlatform.Instance.Scores["YOUR_LEADERBOARD_ID"] >= 12);
        Assert.Contains("signed in", Output);
        Assert.Contains("score 12 reported to YOUR_LEADERBOARD_ID", Output);
        Assert.Contains("leaderboard YOUR_LEADERBOARD_ID", Output);
    }

    [Fact]
    public void HomeLeadsToStoreMenuCampaignAndSurvival()
    {
        Launch(("MaxLevel", 5), (kw.endlessLevel, 60));
        // The Store also opens after a delay: the scene is still Home at 0.4 s and is Store by 0.6
        // s.
        Do("click Home.clickStore\nwait 0.4");
        Assert.Equal("Home", Engine.SceneName);
        Do("wait 0.2");
        Assert.Equal("Store", Engine.SceneName);

        Launch();
        Do("click Home.clickMap\nwait 0.6");
        Assert.Equal("Menu", Engine.SceneName);

        Launch();
        Do("click Home.clickPlay\nwait 0.6");
        // Play goes to the map equal to MaxLevel, which is 5 here.
        Assert.Equal(5, Global.map);
        Assert.Equal("NewTower", Engine.SceneName);

        // Wave 60 is 12 past the 48 maps: mode 1 on map 12 % 18 + 30.
        Launch();
        Do("click Home.clickSurvival\nwait 0.6");
        Assert.Equal(new[] { 42, 1 }, new[] { Global.map, Global.survivalMode });
        Assert.True(Global.isSurvival);
        Assert.Equal("Main", Engine.SceneName);

        Launch();
        // Escape on Home quits the game.
        Do("key Escape");
        Assert.Contains("quit", Output);
    }

    [Fact]
    public void LevelMenuShowsThePageOfMaxLevelWithStarsAndLocks()
    {
        // Pages hold 12 maps, so MaxLevel 14 opens page 2. On that page Level1 is map 13 with
        // three yellow stars, Level2 is map 14, unlocked, white and starless, and Level3 is map
        // 15, locked and gray.
        Launch(("MaxLevel", 14), ("Map13", 3), ("Map1", 1), (kw.coin, 42));
        Do("click Home.clickMap\nwait 1");
        Assert.Equal("42", Label("txtStar"));
        Assert.Equal("sCampagn2", Picture("Level1").sprite.name);
        Assert.Equal(Color.yellow, Picture("Level1Star3").color);
        Assert.Equal(Color.white, Picture("Level2").color);
        Assert.Null(GameObject.Find("Level2Star1"));
        Assert.Equal(Color.gray, Picture("Level3").color);

        // Pages wrap around. Three Nexts go 2→3→4→1, and Pre from page 1 goes back to page 4, so
        // four pages cover the 48 maps.
        Do("click Menu.clickNext\nclick Menu.clickNext\nclick Menu.clickNext");
        Assert.Equal("sCampagn1", Picture("Level1").sprite.name);
        // Map 1 has one star, where map 13 had three.
        Assert.Equal(Color.yellow, Picture("Level1Star1").color);
        Assert.NotEqual(Color.yellow, Picture("Level1Star2").color);
        Do("click Menu.clickPre");
        Assert.Equal("sCampagn4", Picture("Level1").sprite.name);

        // Two Nexts go 4→1→2. Slot 3 is the locked map 15 and stays on Menu, while slot 2 plays
        // map 14.
        Do("click Menu.clickNext\nclick Menu.clickNext\nclick Menu.clickPlay 3\nwait 1");
        Assert.Equal("Menu", Engine.SceneName);
        Do("click Menu.clickPlay 2\nwait 1");
        Assert.Equal(14, Global.map);
        Assert.Contains("scene NewTower", Output);

        // Each way out of the menu must land on its own scene.
        foreach (var (command, scene) in new[] { ("click Menu.clickBack", "Home"), ("click Menu.clickStore", "Store"), ("key Escape", "Home") })
        {
            Launch();
            Do("click Home.clickMap\nwait 1\n" + command + "\nwait 0.1");
            Assert.Equal(scene, Engine.SceneName);
        }
    }

    [Fact]
    public void NewWeaponShowcaseWalksEnemiesAtTheNewTowerWhichComesBack()
    {
        // MaxLevel 12 shows the new weapon showcase with five enemies and a tower in state 12. The
        // camera starts right of 0.5 and settles near -1.9 within 10 s.
        Launch(("MaxLevel", 12));
        Do("click Home.clickPlay\nwait 0.6");
        Assert.Equal("NewTower", Engine.SceneName);
        Assert.Equal("NEW WEAPON", Label("txtStatus"));
        Assert.Equal(5, Enemies.Count);
        Assert.Equal(12, Towers[0].mTower.state);
        Assert.True(Camera.main.transform.position.x > 0.5f);
        Do("wait 10");
        Assert.InRange(Camera.main.transform.position.x, -1.95f, -1.85f);
        // The lane-3 enemy bites the 5-health tower down; it is back 3 s later.
        Until(() => Towers[0].transform.position.x < -10, 10);
        // It goes on firing from where it is parked, at an enemy that has walked past it.
        Walker(2, 3, -18);
        // The tower is still parked at 2.9 s and is back by 3.1 s in state 12 with full health 5,
        // which matches the 3 s return.
        Do("wait 2.9");
        Assert.True(Towers[0].transform.position.x < -10);
        Do("wait 0.2");
        Assert.Equal(12, Towers[0].mTower.state);
        Assert.Equal(5, Towers[0].mTower.curHealth);
        Do("click InitNewTower.clickPlay\nwait 0.1");
        Assert.Equal("Main", Engine.SceneName);

        Launch(("MaxLevel", 12));
        Do("click Home.clickPlay\nwait 1\nkey Escape\nwait 0.1");
        Assert.Equal("Home", Engine.SceneName);

        // MaxLevel 14 goes straight to Main, while 12 and 29 get the showcase. With 29, the tower
        // is in state 28.
        Launch(("MaxLevel", 14));
        Do("click Home.clickPlay\nwait 0.6");
        Assert.Equal("Main", Engine.SceneName);

        Launch(("MaxLevel", 29));
        Do("click Home.clickPlay\nwait 0.6");
        Assert.Equal("NewTower", Engine.SceneName);
        Assert.Equal(28, Towers[0].mTower.state);
    }
}
