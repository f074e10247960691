/*
 * Checks the smaller parts one by one: ad fallback and interstitial counting, the poolers, the
 * ValriroUtil helpers, the Interop events, the map waves, and how enemies take skills, blasts,
 * bites, traps and the edge. Objects are taken straight from the pools or made by Walker and Shot,
 * then driven with short waits. Every test starts from Campaign or Launch, so each builds its own
 * scene.
 */
using System.Collections.Generic;
using System.Linq;
using Game.Controller;
using Game.Manager;
using Game.Model;
using Game.Screen;
using Game.SpriteGame;
using UnityEngine;
using Xunit;

public class LibraryTests : Play
{
    [Fact]
    public void AdsShowAdMobFallBackToAudienceNetworkAndCountInterstitials()
    {
        Launch();
        // With fill available, AdMob shows the banner and the state is 1.
        Assert.Equal(1, Global.stateBannerAds);
        Assert.Null(GameObject.Find("AdsOff"));
        Ads.Instance.hideBanner();
        Assert.False(Global.bannerView.Shown);

        Global.bannerView = null;
        Global.stateBannerAds = 0;
        Do("adfail on");
        Launch();
        // With no fill, the banner falls back to Audience Network and the state is 2.
        Assert.Equal(2, Global.stateBannerAds);
        Assert.Contains("ad Audience Network banner shown", Output);
        Ads.Instance.showAdsOff();
        Assert.NotNull(GameObject.Find("AdsOff"));

        Do("adfail off");
        Ads.Instance.showFullScreen(3);
        Ads.Instance.showFullScreen(3);
        // The "Ads" preference counts requests. At the third request with 3, the interstitial is
        // shown and the count returns to 0, with only one shown.
        Assert.Equal(2, Pref("Ads"));
        Ads.Instance.showFullScreen(3);
        Do("wait 0.1");
        Assert.Equal(0, Pref("Ads"));
        Assert.Single(Output.Split('\n').Where(l => l == "ad AdMob interstitial shown"));
        // The next scene's Ads adds its own handler to the same ad, yet each load is shown once.
        Launch();
        Ads.Instance.showFullScreen(1);
        Do("wait 0.1");
        // A request with 1 is shown at once, bringing the total shown to two.
        Assert.Equal(2, Output.Split('\n').Count(l => l == "ad AdMob interstitial shown"));
    }

    [Fact]
    public void UtilitiesPoolsEventsAndMapsWork()
    {
        Campaign();
        var pools = ObjectPoolerManager.Instance;
        ObjectPooler[] all = { pools.SkillPooler, pools.EnemyPooler, pools.ExplosionPooler, pools.Explosion2Pooler, pools.TowerPooler, pools.SunPooler, pools.TileBGPooler, pools.DeathPooler, pools.AudioPooler };
        Assert.Equal(new[] { "Skill", "Enemy", "Explosion", "Explosion2", "Tower", "Sun", "TileBG", "Death", "Audio" }, all.Select(p => p.PooledObject.name));
        GameObject first = pools.DeathPooler.GetPooledObject();
        Assert.False(first.activeSelf);
        // An inactive pooled object is handed out again and again until it is activated. Only then
        // does the pooler give a different one.
        Assert.Same(first, pools.DeathPooler.GetPooledObject());
        first.SetActive(true);
        Assert.NotSame(first, pools.DeathPooler.GetPooledObject());

        GameObject near = InitNewTower.initEnemy(1, 2), far = InitNewTower.initEnemy(1, 2);
        far.transform.position = new Vector3(7, Lane(2));
        near.transform.position = new Vector3(2, Lane(2));
        var enemies = new List<GameObject> { near, far };
        Assert.True(ValriroUtil.isShoot(enemies, 2, 1));
        Assert.False(ValriroUtil.isShoot(enemies, 3, 1));
        Assert.False(ValriroUtil.isShoot(enemies, 2, 2));
        Assert.True(ValriroUtil.isShootNear(enemies, 2, 1, 2));
        Assert.False(ValriroUtil.isShootNear(enemies, 2, 2, 2));
        Assert.Equal(new[] { near }, ValriroUtil.getListActive(enemies));
        // getObjWithPos matches an object 0.2 away from the point. An inactive one gives null.
        Assert.Same(far, ValriroUtil.getObjWithPos(enemies.Select(e => e.transform).ToList(), new Vector3(7.2f, Lane(2) - 0.2f)));
        near.SetActive(false);
        Assert.Equal(new[] { far }, ValriroUtil.getListEnemies(enemies));
        Assert.Null(ValriroUtil.getObjWithPos(new List<Transform> { near.transform }, near.transform.position));
        Assert.Equal("", ValriroUtil.getSpritePath("Sprites", "none").name ?? "");
        ValriroUtil.visibleSprite(far.transform, 0.25f);
        Assert.Equal(0.25f, far.GetComponent<SpriteRenderer>().color.a);
        Assert.Null(ValriroUtil.getRayCastObj(new RaycastHit2D[0], "Sun"));
        Assert.Same(far.transform, ValriroUtil.getRayCastObj(Physics2D.RaycastAll(far.transform.position + new Vector3(0, 0.5f), Vector2.zero), "Enemy"));
        Assert.True(ValriroUtil.isAudioExit("nothing", 0));
        Assert.False(ValriroUtil.isAudioExit("nothing", 1));

        int raised = 0;
        System.EventHandler count = (sender, args) => raised++;
        Interop.DisableAdDuplex();
        Interop.AdDuplexEnabled += count;
        Interop.AdDuplexDisabled += count;
        Interop.showFullScreen += count;
        Interop.EnableAdDuplex();
        Interop.DisableAdDuplex();
        Interop.EnableFullScreen();
        // The first Disable runs before any handler is added. The three calls after it each raise
        // one event.
        Assert.Equal(3, raised);

        Global.map = 0;
        List<WaveModel> waves = InitMap.getWaves();
        Assert.Equal(1, Global.map);
        // Map 0 is turned into map 1, whose two waves come at 15 and 20 s. Its first enemy walks
        // lane 2.
        Assert.Equal(new[] { 15f, 20f }, waves.Select(w => w.time));
        Assert.Equal(2, waves[0].enemy[0].step);
        Assert.Equal(1, Global.initEnemy[0]);
        Global.map = 48;
        Assert.Contains(InitMap.getWaves().SelectMany(w => w.enemy), e => e.state == 14);
    }

    private static Skill Shot(int state, int damage, float x, float y)
    {
        // A skill is taken from the pool and activated before setState, with a tower model placed
        // at posX -9.
        Skill skill = ObjectPoolerManager.Instance.SkillPooler.GetPooledObject().GetComponent<Skill>();
        skill.gameObject.SetActive(true);
        skill.setState(state, new TowerModel { damage = damage, posX = -9 });
        skill.transform.position = new Vector3(x, y);
        return skill;
    }

    [Fact]
    public void EnemiesTakeSkillsByTheirRules()
    {
        Campaign();
        Global.statePlayer = 3;
        Enemy frozen = Walker(1, 1, 3), plain = Walker(1, 2, 3);
        Skill frost = Shot(2, 2, 3, Lane(1) + 0.75f), bullet = Shot(1, 2, 3, Lane(2) + 0.75f);
        Skill beam = Shot(9, 2, -4, Lane(3) + 0.75f), rocket = Shot(13, 50, 3, Lane(4) + 0.75f);
        Enemy lit = Walker(1, 3, 3.5f), rocketed = Walker(1, 4, 3);
        Do("wait 0.05");
        // Enemies start at 15 health. Three took 2 damage, and the rocketed one has not been hit
        // yet.
        Assert.Equal(new[] { 13, 13, 13, 15 }, new[] { frozen, plain, lit, rocketed }.Select(e => e.mModel.curHealth));
        // Frost and bullet vanish on hitting, while beam and rocket stay active.
        Assert.False(frost.gameObject.activeSelf);
        Assert.False(bullet.gameObject.activeSelf);
        Assert.True(beam.gameObject.activeSelf);
        Assert.True(rocket.gameObject.activeSelf);
        Do("wait 2");
        // The frozen enemy walked slower, so it is more than 0.8 behind.
        Assert.True(frozen.transform.position.x > plain.transform.position.x + 0.8f);

        // Rocket blast: variant 3 reaches two lanes; variant 5 only its lane, the whole width.
        Explosion2 blast = ObjectPoolerManager.Instance.Explosion2Pooler.GetPooledObject().GetComponent<Explosion2>();
        blast.gameObject.SetActive(true);
        blast.setState(5, new TowerModel { damage = 5 });
        blast.transform.position = new Vector3(0, Lane(2));
        Do("wait 0.05");
        // Variant 5 hits only lane 2: plain goes from 13 to 8 and frozen is untouched.
        Assert.Equal(new[] { 13, 8 }, new[] { frozen, plain }.Select(e => e.mModel.curHealth));
        blast.gameObject.SetActive(true);
        blast.setState(1, new TowerModel { damage = 10 });
        blast.transform.position = plain.transform.position;
        Do("wait 1.1");
        // Variant 1 with damage 10 kills plain at 8 and reaches frozen on lane 1, taking it from
        // 13 to 3. The blast ends within 1.1 s.
        Assert.False(plain.gameObject.activeSelf);
        Assert.Equal(3, frozen.mModel.curHealth);
        Assert.False(blast.gameObject.activeSelf);
    }

    [Fact]
    public void EnemiesBiteTowersSpringTrapsAndLoseAtTheEdge()
    {
        Campaign();
        Global.totalPrice = 100;
        Build(1, 1, 3);
        Tower built = TowerOn(1, 3);
        Enemy biter = Walker(1, 1, built.transform.position.x + 1);
        Do("wait 1.5");
        float stoppedAt = biter.transform.position.x;
        Do("wait 2");
        // The enemy stops at the tower while biting it, and takes its health down to between 2 and
        // 4 in 3.5 s.
        Assert.Equal(stoppedAt, biter.transform.position.x);
        Assert.InRange(built.mTower.curHealth, 2, 4);
        Assert.True(built.mLineOn.gameObject.activeSelf);
        Do("wait 3");
        // Once the tower is destroyed, the enemy walks on.
        Assert.False(built.gameObject.activeSelf);
        Assert.True(biter.transform.position.x < stoppedAt);

        Launch(("MaxLevel", 6));
        Do("click Home.clickPlay\nwait 1\nclick InitNewTower.clickPlay\nwait 3.1");
        Global.totalPrice = 100;
        Build(6, 5, 3);
        Enemy trapped = Walker(2, 5, TowerOn(5, 3).transform.position.x + 0.95f);
        Do("wait 0.2");
        // The trap from slot 6 kills an enemy 0.95 to its right within 0.2 s. Its tile is freed
        // after 3 s.
        Assert.False(trapped.gameObject.activeSelf);
        Do("wait 3");
        Assert.False(GameObject.Find("Tile5-3").GetComponent<Tile>().isHasTower);

        Enemy runner = Walker(1, 5, -8.8f);
        Do("wait 0.2");
        // An enemy at x -8.8 reaches the edge and the level is lost.
        Assert.Equal("LOSE", Label("txtStatus"));
    }
}
