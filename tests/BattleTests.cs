/*
 * Plays whole battles through the typed commands. Each test launches with chosen saved values,
 * clicks through the menus with Do, waits in simulated seconds, and then checks Global, saved
 * preferences, sounds and objects found by name. Towers with state 29, one per lane and five in
 * all, are the ones the comments call mowers. Several tests relaunch partway through, so each
 * section starts from the values it passes to Launch.
 */
using System.Linq;
using Game.Controller;
using UnityEngine;
using Xunit;

public class BattleTests : Play
{
    [Fact]
    public void TowerSetIsFixedBelowLevelTenAndPickedFromLevelTen()
    {
        // At level 3 the tower set is fixed. During the countdown the game is held as over: true
        // at 2.5 s, false a second later.
        Launch(("MaxLevel", 3));
        Do("click Home.clickPlay\nwait 1\nclick InitNewTower.clickPlay\nwait 2.5");
        Assert.True(Global.isGameOver);
        Assert.Equal(new[] { "tw20", "tw1", "tw21", "tw18" }, Enumerable.Range(1, 4).Select(i => Picture("Slot" + i + "Icon").sprite.name));
        Do("wait 1");
        Assert.False(Global.isGameOver);
        Assert.Equal(5, Towers.Count(t => t.mTower.state == 29));

        // From level 10 the player picks towers. Play is slowed to 0.1 while the picker is shown,
        // and at level 14 it offers exactly options 0 to 13.
        Launch(("MaxLevel", 14));
        Do("click Home.clickPlay\nwait 1");
        Assert.Equal(0.1f, Time.timeScale);
        Assert.NotNull(GameObject.Find("Option13"));
        Assert.Null(GameObject.Find("Option14"));
        // Eleven picks go to ten slots, so only the last click fails, with a single error sound.
        Do(string.Join("\n", Enumerable.Range(0, 11).Select(i => "click InitCanvas.clickOption " + i)));
        Assert.Equal("tw13", Picture("Slot10Icon").sprite.name);
        Assert.Equal(new[] { "gError" }, Sounds.Where(s => s == "gError"));
        // Clicking a filled slot during picking hands its option back, so Option0 is shown again.
        Do("click InitCanvas.clickGenerateTower 1");
        Assert.NotNull(GameObject.Find("Option0"));
        Assert.Equal("tw1", Picture("Slot1Icon").sprite.name);
        // Starting play restores normal speed and removes the picker.
        Do("click InitCanvas.clickPlay\nwait 0.1");
        Assert.False(Global.isGameOver);
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("pnOption"));

        // Survival mode reads the saved set "4*12" into slots 1 and 2 and leaves option 4 out of
        // the picker.
        PlayerPrefs.SetString(kw.towerState, "4*12");
        Launch();
        Do("click Home.clickSurvival\nwait 1");
        Assert.Equal(new[] { "tw4", "tw12" }, new[] { Picture("Slot1Icon").sprite.name, Picture("Slot2Icon").sprite.name });
        Assert.Null(GameObject.Find("Option4"));
    }

    [Fact]
    public void PlacementNeedsTheSunAndAFreeTile()
    {
        Campaign();
        // With no sun, slot 2 cannot be chosen: the marker stays empty and an error sounds.
        Do("click InitCanvas.clickGenerateTower 2");
        Assert.Null(Picture("Slot2Marker").sprite);
        Assert.Contains("gError", Sounds);

        // This drag builds nothing, so only the mowers are present.
        Do("click InitCanvas.clickGenerateTower 1\ndrag 0 -4.5 0 4.5");
        Assert.Empty(Towers.Where(t => t.mTower.state != 29));
        // The build on lane 3, column 2 spends all the sun, and slot 1 then shows a count of 8.
        // Pressing the slot again gives only the unTarget marker.
        Build(1, 3, 2);
        Assert.Equal(20, TowerOn(3, 2).mTower.state);
        Assert.Equal(0, Global.totalPrice);
        Assert.Equal("8", Label("Slot1Count"));
        Do("click InitCanvas.clickGenerateTower 1");
        Assert.Equal("unTarget", Picture("Slot1Marker").sprite.name);

        // An occupied tile takes no second tower; tower 28 shields a built one for 25 sun.
        Global.totalPrice = 40;
        Do("wait 9");
        Build(1, 3, 2);
        Assert.Equal(40, Global.totalPrice);
        // Sun goes from 100 to 55: 45 in all, made of 20 for the tower and 25 for the shield.
        // Shield health is 45.
        Launch(("MaxLevel", 30));
        Do("click Home.clickPlay\nwait 1\nclick InitCanvas.clickOption 21\nclick InitCanvas.clickOption 1\nclick InitCanvas.clickPlay");
        Global.totalPrice = 100;
        Build(2, 1, 0);
        Build(1, 1, 0);
        Assert.True(TowerOn(1, 0).isDefense);
        Assert.Equal(45, TowerOn(1, 0).mTower.curHealth);
        Assert.Equal(55, Global.totalPrice);
    }

    [Fact]
    public void SkillsSellBuyBonusTowersAndTheMagnet()
    {
        Campaign();
        Build(1, 3, 2);
        // Skill 1 dragged onto the tower sells it for 6 sun and frees its tile.
        Do("click InitCanvas.clickBottom 1\ndrag 0 -4.5 " + Column(2) + " " + Lane(3));
        Assert.Equal(6, Global.totalPrice);
        Assert.False(GameObject.Find("Tile3-2").GetComponent<Game.SpriteGame.Tile>().isHasTower);

        // Skill 3 places a bonus tower, state 27 with damage 4, paid in coins rather than sun.
        Do("click InitCanvas.clickBottom 3\ndrag 0 -4.5 " + Column(4) + " " + Lane(2));
        Assert.Equal(27, TowerOn(2, 4).mTower.state);
        Assert.Equal(4, TowerOn(2, 4).mTower.damage);
        Assert.Equal(6, Global.totalPrice);
        Assert.Equal(90, Pref(kw.coin));

        // Two clicks on skill 5 turn the magnet on at a cost of 20 coins.
        Do("click InitCanvas.clickBottom 5\nclick InitCanvas.clickBottom 5");
        Assert.True(Global.isMagnet);
        Assert.Equal(70, Pref(kw.coin));
        // The bonus sun tower drops two suns after 25 s; they fly to the corner by themselves.
        Do("wait 40");
        // The sun rises from 6 to 16, so the two suns bring 10.
        Assert.Equal(16, Global.totalPrice);
    }

    [Fact]
    public void PauseSlowsPlayForwardDoublesAndLeavingResets()
    {
        Campaign();
        Do("click InitCanvas.clickPause");
        Assert.Equal(0.1f, Time.timeScale);
        Assert.NotNull(GameObject.Find("pnMenu"));
        Assert.True(Global.bannerView.Shown);
        // Forward has no effect while paused. After closing the menu, it doubles the speed to 2.
        Do("click InitCanvas.clickForward");
        Assert.Equal(0.1f, Time.timeScale);
        Do("click InitCanvas.clickCloseMenu");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("pnMenu"));
        Do("click InitCanvas.clickForward");
        Assert.Equal(2f, Time.timeScale);
        // Escape leaves play at 0.1, the paused speed. Changing page then loads Menu at normal
        // speed.
        Do("click InitCanvas.clickForward\nkey Escape");
        Assert.Equal(0.1f, Time.timeScale);
        Do("click InitCanvas.clickChangePage 2\nwait 0.1");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("Menu", Engine.SceneName);
    }

    [Fact]
    public void BattleSendsWavesThatTowersShootAndMowersSweep()
    {
        Campaign();
        Global.totalPrice = 100;
        Build(2, 2, 2);
        Build(1, 4, 0);
        // The first enemy comes on lane 2 and enters from the right, beyond x 7.
        Until(() => Enemies.Count == 1, 20);
        Assert.Equal(2, Enemies[0].mModel.step);
        Assert.True(Enemies[0].transform.position.x > 7);
        Do("wait 10");
        Assert.True(Enemies[0].mModel.curHealth < 15);
        Do("wait 10");
        Assert.Single(Active(ObjectPoolerManager.Instance.SunPooler));
        // Tapping the sun's position collects it, and the sun rises to 75.
        Do("tap " + Column(0) + " " + Active(ObjectPoolerManager.Instance.SunPooler)[0].transform.position.y + "\nwait 3");
        Assert.Equal(75, Global.totalPrice);
        // The gun tower cannot stop the enemy alone: the lane's mower sweeps it.
        Do("wait 10");
        Assert.DoesNotContain(Towers, t => t.mTower.state == 29 && t.mTower.step == 2);
        Assert.Equal(0, Global.statePlayer);
    }

    [Fact]
    public void BombsAndTheAimedRocketBlastTheEnemiesAround()
    {
        Launch(("MaxLevel", 40));
        Do("click Home.clickPlay\nwait 1\nclick InitCanvas.clickOption 26\nclick InitCanvas.clickOption 2\nclick InitCanvas.clickPlay");
        Global.totalPrice = 500;
        Build(1, 3, 0);
        Build(2, 1, 4);
        Game.SpriteGame.Enemy near = Walker(1, 2, Column(4) + 1), aimed = Walker(4, 4, 2);
        aimed.mModel.speed = 0;
        Do("wait 1.2");
        // The bomb blasts the nearby enemy and frees its own tile.
        Assert.False(near.gameObject.activeSelf);
        Assert.False(GameObject.Find("Tile1-4").GetComponent<Game.SpriteGame.Tile>().isHasTower);

        // Press the rocket tower and release to arm it, then drag the marker onto the target.
        Do("tap " + Column(0) + " " + (Lane(3) + 0.3f) + "\ndrag 0 0 2 " + Lane(4));
        Until(() => !aimed.gameObject.activeSelf, 6);
        // The aimed rocket's blast is an Explosion2 in variant 3.
        Assert.Contains(Active(ObjectPoolerManager.Instance.Explosion2Pooler), e => e.GetComponent<Game.Manager.Explosion2>().mState == 3);
    }

    [Fact]
    public void WinningSavesProgressInBothModes()
    {
        Campaign();
        // State 3 is the win: the victory sound plays and the label reads WIN.
        Until(() => Global.statePlayer == 3, 50);
        Assert.Contains("gVictory", Sounds);
        Do("wait 0.1");
        Assert.Equal("WIN", Label("txtStatus"));
        // A first win saves MaxLevel 2, 110 coins and 3 stars for map 1. It also shows an
        // interstitial and a banner and stops time.
        Assert.Equal(new[] { 2, 110, 3 }, new[] { Pref("MaxLevel"), Pref(kw.coin), Pref("Map1") });
        Assert.Contains("ad AdMob interstitial shown", Output);
        Assert.True(Global.bannerView.Shown);
        Assert.Equal(0f, Time.timeScale);
        Do("click InitResult.clickRestart\nwait 55");
        // Replaying level 1 and winning again leaves MaxLevel at 2 and adds only 2 coins.
        Assert.Equal(new[] { 2, 112 }, new[] { Pref("MaxLevel"), Pref(kw.coin) });

        Launch();
        Do("click Home.clickSurvival\nwait 1");
        Build(1, 3, 2);
        Until(() => Global.statePlayer == 3, 60);
        // Restart replays the same wave: the count comes back with the sun.
        Do("click InitResult.clickRestart\nwait 1");
        Assert.Equal(new[] { 1, 10 }, new[] { Pref(kw.endlessLevel), Global.totalPrice });
        Build(1, 3, 2);
        Until(() => Global.statePlayer == 3, 60);
        // A survival win saves endless level 2 and a sun of 0. It also saves the tower as
        // state_x_y_5_0, which Next rebuilds on map 2.
        Assert.Equal("1 waves  completed", Label("txtPlusStar").Replace("\n", " "));
        Assert.Equal(2, Pref(kw.endlessLevel));
        Assert.Equal(0, Pref(kw.sun));
        Assert.Equal("20_" + Column(2) + "_" + Lane(3) + "_5_0", PlayerPrefs.GetString(kw.tower));
        Do("click InitResult.clickNext\nwait 0.1");
        Assert.Equal(2, Global.map);
        Assert.Equal(20, TowerOn(3, 2).mTower.state);
    }

    [Fact]
    public void LosingOffersSaveMeQuitRestartAndNext()
    {
        // Waiting 80 s on map 9 without towers ends in a loss, with state 4.
        Campaign(9);
        Do("wait 80");
        Assert.Equal("LOSE", Label("txtStatus"));
        Assert.Equal(4, Global.statePlayer);
        // Saved: the enemies are gone, and with every wave already out the level is won.
        Do("click InitResult.clickSaveMe");
        // Save-me spends coins down to 60, sets the sun to 210, clears the enemies and turns the
        // result into a win.
        Assert.Equal(new[] { 60, 210 }, new[] { Pref(kw.coin), Global.totalPrice });
        Assert.Empty(Enemies);
        Assert.Equal("WIN", Label("txtStatus"));
        Do("click InitResult.clickNext\nwait 0.1");
        // Map 10 reaches the picking screen, NewTower.
        Assert.Equal(10, Global.map);
        Assert.Equal("NewTower", Engine.SceneName);

        // No Sun saved yet: the restart puts back the 10 the wave started with.
        Launch((kw.coin, 10), ("MaxLevel", 1), (kw.endlessLevel, 9));
        Do("click Home.clickSurvival\nwait 83");
        Assert.Equal("LOSE", Label("txtStatus"));
        Do("click InitResult.clickSaveMe");
        Assert.Contains("gError", Sounds);
        Do("click InitResult.clickRestart\nwait 0.1");
        Assert.Equal(10, Global.totalPrice);
        Do("wait 83\nclick InitResult.clickQuit\nwait 0.1");
        Assert.Equal("Home", Engine.SceneName);
        // Quitting saves the sun of 10 and endless level 1, and clears the saved tower string.
        Assert.Equal(new[] { 10, 1 }, new[] { Pref(kw.sun), Pref(kw.endlessLevel) });
        Assert.Equal("", PlayerPrefs.GetString(kw.tower));
    }
}
