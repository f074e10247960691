// The start: does the engine's part. It builds each scene from the objects its scripts look up or
// bind (blank placeholder sprites and clips), runs frames and takes typed commands.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Game.Controller;
using Game.Manager;
using Game.Screen;
using Game.SpriteGame;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Printed for any unknown command word, and for the word help itself, since it falls to the
    /// default case.
    /// </summary>
    public const string Help = "commands: wait S | click Type.method [N] | drag X1 Y1 X2 Y2 | tap X Y | key Escape | show | prefs | adfail on|off";

    /// <summary>
    /// Click presses and releases at this one point whatever button it stands for, then calls the
    /// method itself, so the point only gives scripts that poll the mouse a press and a release to
    /// see.
    /// </summary>
    private static readonly Vector2 Button = new Vector2(0, -6);

    public static void Start()
    {
        // Makes float formatting independent of the machine's locale, so the values Show prints,
        // such as "0.##" positions, always use a dot.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Each entry is a builder that the engine runs when that scene loads. Splash needs only a
        // camera and the SplashManager, and Store gets nothing but a camera.
        Engine.Scenes["Splash"] = () => { MainCamera(); Make("Splash").AddComponent<SplashManager>(); };
        Engine.Scenes["Home"] = BuildHome;
        Engine.Scenes["Menu"] = BuildMenu;
        Engine.Scenes["NewTower"] = BuildNewTower;
        Engine.Scenes["Main"] = BuildMain;
        Engine.Scenes["Store"] = () => MainCamera();
        // Splash is the first scene. Any later scene is reached only through the names registered
        // above.
        Engine.Start("Splash");
    }

    public static void Execute(string line)
    {
        // Repeated spaces give no empty words. For example, "drag 0 -4.5  0 4.5" yields five
        // words, and F(2) parses "0".
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A blank line or a line starting with # is skipped, so command scripts can hold comments.
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        // A missing word makes F throw an index error, and a word that is not a number throws a
        // FormatException. Neither is caught here.
        float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
        switch (w[0])
        {
            case "wait": Engine.Run(F(1)); break;
            case "click": Click(w[1], w.Length > 2 ? w[2] : null); break;
            // A tap is a drag to the same point with no moves in between: one frame pressed, one
            // frame released.
            case "tap": Drag(new Vector2(F(1), F(2)), new Vector2(F(1), F(2)), 0); break;
            case "drag": Drag(new Vector2(F(1), F(2)), new Vector2(F(3), F(4)), 10); break;
            // Enum.Parse throws on a name that is not a KeyCode. The single Step lets scripts see
            // the key in one frame.
            case "key": Engine.Key(Enum.Parse<KeyCode>(w[1])); Engine.Step(); break;
            case "show": Show(); break;
            case "prefs": foreach (var p in PlayerPrefs.All) Engine.Print("pref " + p.Key + " = " + p.Value); break;
            // Only the word "on" turns no-fill on. Any other word, "off" included, turns it off.
            case "adfail": AdRequest.NoFill = w[1] == "on"; break;
            default: Engine.Print(Help); break;
        }
    }

    /// <summary>A button wired to a public method of a script in the scene.</summary>
    private static void Click(string target, string argument)
    {
        // A target without a dot makes parts[1] throw. parts[0] is the script's type name, looked
        // up in the running scene.
        string[] parts = target.Split('.');
        MonoBehaviour script = Engine.Script(parts[0]);
        // Only public instance methods are found. A missing script gives a null method through the
        // null-conditional, so both cases print the same message.
        MethodInfo method = script?.GetType().GetMethod(parts[1], BindingFlags.Public | BindingFlags.Instance);
        if (method == null)
        {
            Engine.Print("no button " + target + " in " + Engine.SceneName);
            return;
        }
        // Every parameter receives the one argument converted to its type, so "click
        // InitCanvas.clickOption 3" passes the int 3. Without an argument, null is converted,
        // which works for reference types and throws for value types. A parameterless method gets
        // an empty array.
        object[] args = method.GetParameters().Select(p => Convert.ChangeType(argument, p.ParameterType)).ToArray();
        // A press and a release below the field; the button acts on the release.
        Engine.Mouse(Button, true, true, false);
        Engine.Step();
        Engine.Mouse(Button, false, false, true);
        // The call comes after the release and before the next Step, so whatever the method
        // changes is processed in the frame that follows.
        method.Invoke(script, args);
        Engine.Step();
    }

    /// <summary>
    /// The press frame, each move frame and the release frame each set a different one of the three
    /// flags. With steps 10 from y -4.5 to 4.5, the moves land at -3.6, -2.7, … up to 4.5, so the
    /// release happens where the last move ended. With steps 0 the loop never runs, so there is no
    /// division by zero.
    /// </summary>
    private static void Drag(Vector2 from, Vector2 to, int steps)
    {
        Engine.Mouse(from, true, true, false);
        Engine.Step();
        for (int i = 1; i <= steps; i++)
        {
            Engine.Mouse(from + (to - from) * ((float)i / steps), false, true, false);
            Engine.Step();
        }
        Engine.Mouse(to, false, false, true);
        Engine.Step();
    }

    private static void Show()
    {
        // Camera.main is read here, so every scene builder adds MainCamera first.
        Engine.Print("scene " + Engine.SceneName + " | sun " + Global.totalPrice + " | coins " + Global.totalCoin + " | speed " + Time.timeScale + " | camera x " + Camera.main.transform.position.x.ToString("0.##"));
        foreach (GameObject go in Engine.SceneObjects)
        {
            Text text = go.GetComponent<Text>();
            Image image = go.GetComponent<Image>();
            Tower tower = go.GetComponent<Tower>();
            Enemy enemy = go.GetComponent<Enemy>();
            SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
            // The else-if chain prints each object once, under the first kind that matches. Towers
            // and enemies appear only once their model is set, sounds only while playing, and
            // tiles only once their alpha is above zero, which TileAt leaves at zero.
            if (text != null) Engine.Print("  text " + go.name + ": " + text.text.Replace("\n", " "));
            else if (image != null) Engine.Print("  image " + go.name + ": " + image.sprite?.name + " " + image.color);
            else if (tower != null && tower.mTower != null)
                Engine.Print("  tower " + tower.mTower.state + " lane " + tower.mTower.step + " x " + go.transform.position.x.ToString("0.##") + " hp " + tower.mTower.curHealth + (tower.isDefense ? " shield" : ""));
            else if (enemy != null && enemy.mModel != null)
                Engine.Print("  enemy " + enemy.mModel.state + " lane " + enemy.mModel.step + " x " + go.transform.position.x.ToString("0.##") + " hp " + enemy.mModel.curHealth);
            else if (go.GetComponent<Sun>() != null) Engine.Print("  sun at " + (Vector2)go.transform.position);
            else if (go.GetComponent<AudioSource>() is AudioSource audio && audio.isPlaying) Engine.Print("  sound " + audio.clip?.name);
            else if (sprite != null && sprite.color.a > 0 && go.GetComponent<Tile>() != null) Engine.Print("  tile " + go.name + " " + sprite.color);
        }
    }

    /// <summary>
    /// Position is set before parenting, so x and y are world coordinates rather than offsets from
    /// the parent.
    /// </summary>
    private static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, y);
        if (parent != null) go.transform.parent = parent.transform;
        return go;
    }

    private static T With<T>(GameObject go) where T : Component, new() { return go.AddComponent<T>(); }

    /// <summary>
    /// Label and Picture each make a named child holding a Text or an Image. Tests later find these
    /// objects by that name.
    /// </summary>
    private static Text Label(string name, GameObject parent) { return With<Text>(Make(name, parent)); }

    private static Image Picture(string name, GameObject parent) { return With<Image>(Make(name, parent)); }

    /// <summary>Gives a script a blank placeholder for each of its sprites, clips and sounds.</summary>
    private static T Placeholders<T>(T script) where T : Component
    {
        // GetFields sees only public fields. Each Sprite or AudioClip field gets an object named
        // after the field, so Show and the tests can tell which one a script used, for example a
        // clip named gError.
        foreach (FieldInfo f in script.GetType().GetFields())
        {
            if (f.FieldType == typeof(Sprite)) f.SetValue(script, new Sprite { name = f.Name });
            if (f.FieldType == typeof(AudioClip)) f.SetValue(script, new AudioClip { name = f.Name });
            if (f.FieldType == typeof(AudioSource))
            {
                // An AudioSource field gets a child object of its own, whose clip also carries the
                // field's name.
                AudioSource source = With<AudioSource>(Make(f.Name, script.gameObject));
                source.clip = new AudioClip { name = f.Name };
                f.SetValue(script, source);
            }
        }
        return script;
    }

    private static void MainCamera()
    {
        GameObject cam = Make("Main Camera");
        // The tag is what lets Camera.main find this camera. The z of -10 puts it in front of the
        // sprites at z 0.
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        With<Camera>(cam);
    }

    private static void AdsBar()
    {
        // The Ads script comes together with an AdsOff object that has an image and a button.
        With<Ads>(Make("Ads"));
        GameObject off = Make("AdsOff");
        With<Image>(off).sprite = new Sprite { name = "adsOff" };
        With<Button>(off);
    }

    private static GameObject Prefab(string name, string tag = "Untagged")
    {
        // The object is handed to Engine.Prefab before tag and renderer are added, and it is
        // returned so the pools can clone it.
        GameObject go = Engine.Prefab(Make(name));
        go.tag = tag;
        With<SpriteRenderer>(go);
        return go;
    }

    private static BoxCollider2D Box(GameObject go, float w, float h, float offsetY = 0, bool body = false)
    {
        // The offset moves the box only vertically. With body set, a Rigidbody2D with zero gravity
        // is added so the pooled object does not fall.
        BoxCollider2D box = With<BoxCollider2D>(go);
        box.size = new Vector2(w, h);
        box.offset = new Vector2(0, offsetY);
        if (body) With<Rigidbody2D>(go).gravityScale = 0;
        return box;
    }

    private static GameObject TileAt(GameObject parent, int step, int column)
    {
        // Columns are 1.3 apart: column 0 sits at x -5.2 and column 8 at 5.2. The y value is the
        // lane's Global.posY entry plus 1. The name Tile{step}-{column}, for example Tile3-2, is
        // what tests look up.
        GameObject tile = Make("Tile" + step + "-" + column, parent, -5.2f + 1.3f * column, Global.posY[step] + 1);
        tile.layer = LayerMask.NameToLayer("Tile");
        // Zero alpha hides an untouched tile from Show.
        With<SpriteRenderer>(tile).color = new Color(1, 1, 1, 0);
        Box(tile, 1.3f, 1.5f);
        With<Tile>(tile).step = step;
        return tile;
    }

    /// <summary>The pools' nine prefabs and the sounds, shared by NewTower and Main.</summary>
    private static void Pools()
    {
        // The audio manager gets placeholder clips. Every pool gets a prefab made below.
        Placeholders(With<AudioManager>(Make("AudioManager")));
        ObjectPoolerManager pools = With<ObjectPoolerManager>(Make("ObjectPoolerManager"));
        // The Pool object's transform is the parent given to the pooler manager.
        pools.parent = Make("Pool").transform;

        pools.SkillPrefab = Prefab("Skill", "Skill");
        With<Animator>(pools.SkillPrefab);
        Box(pools.SkillPrefab, 0.3f, 0.2f, 0, true);
        With<Skill>(pools.SkillPrefab);

        pools.EnemyPrefab = Prefab("Enemy", "Enemy");
        With<Animator>(pools.EnemyPrefab);
        Box(pools.EnemyPrefab, 0.8f, 1.0f, 0.5f, true);
        With<Enemy>(pools.EnemyPrefab);

        pools.ExplosionPrefab = Prefab("Explosion");
        pools.Explosion2Prefab = Prefab("Explosion2");
        With<Animator>(pools.Explosion2Prefab);
        With<Explosion2>(pools.Explosion2Prefab);

        // The tower prefab goes on the Tower layer, apart from the tiles on the Tile layer. It
        // carries its weapon, line and defense sprites as children, plus a RocketTarget template.
        GameObject tower = pools.TowerPrefab = Prefab("Tower", "Tower");
        tower.layer = LayerMask.NameToLayer("Tower");
        With<Animator>(tower);
        Box(tower, 1.0f, 1.2f, 0.3f);
        Tower script = With<Tower>(tower);
        With<SpriteRenderer>(Make("Weapon", tower));
        script.mLineOn = With<SpriteRenderer>(Make("LineOn", tower)).transform;
        script.mLineOff = With<SpriteRenderer>(Make("LineOff", tower)).transform;
        script.mDefense = With<SpriteRenderer>(Make("Defense", tower)).gameObject;
        script.TargetPre = Prefab("RocketTarget");

        pools.SunPrefab = Prefab("Sun", "Sun");
        Box(pools.SunPrefab, 0.8f, 0.8f);
        With<Rigidbody2D>(pools.SunPrefab);
        With<Sun>(pools.SunPrefab);

        pools.TileBGPrefab = Prefab("TileBG");
        pools.DeathPrefab = Prefab("Death");
        // The audio prefab skips the Prefab helper, so it has no SpriteRenderer and keeps the
        // default tag.
        pools.AudioPrefab = Engine.Prefab(Make("Audio"));
        With<AudioSource>(pools.AudioPrefab);
    }

    private static void BuildHome()
    {
        MainCamera();
        AdsBar();
        With<MethodUtils>(Make("MethodUtils"));
        Home home = Placeholders(With<Home>(Make("Home")));
        home.btnSound = Picture("btnSound", home.gameObject).gameObject;
        home.btnMusic = Picture("btnMusic", home.gameObject).gameObject;
        home.BGPre = Prefab("BG");
    }

    private static void BuildMenu()
    {
        MainCamera();
        AdsBar();
        Menu menu = Placeholders(With<Menu>(Make("Menu")));
        menu.txtStar = Label("txtStar", menu.gameObject);
        menu.pnMap = Make("pnMap", menu.gameObject);
        // Twelve level buttons sit under pnMap, each with three star images as children named
        // Level{i}Star{s}.
        for (int i = 1; i <= 12; i++)
        {
            Image level = Picture("Level" + i, menu.pnMap);
            for (int s = 1; s <= 3; s++) Picture("Level" + i + "Star" + s, level.gameObject);
        }
        menu.BGPre = Prefab("BG");
    }

    private static void BuildNewTower()
    {
        MainCamera();
        AdsBar();
        Pools();
        InitNewTower show = With<InitNewTower>(Make("NewTower"));
        // The tower preview screen needs just one tile, on lane 3, column 1.
        show.tile = TileAt(Make("pnTile"), 3, 1);
        show.txtStatus = Label("txtStatus", show.gameObject);
    }

    private static void BuildMain()
    {
        MainCamera();
        AdsBar();
        Pools();
        GameObject canvas = Make("Canvas");
        InitCanvas ui = Placeholders(With<InitCanvas>(canvas));
        Init init = With<Init>(canvas);
        init.txtPrice = Label("txtPrice", canvas);
        init.pnTile = Make("pnTile");
        // Five lanes of nine columns give 45 tiles under pnTile.
        for (int step = 1; step <= 5; step++)
            for (int column = 0; column < 9; column++) TileAt(init.pnTile, step, column);

        ui.pnTower = Make("pnTower", canvas);
        // Each of the ten slots has a marker, an icon, a price label and a hidden Wait child. The
        // Wait child holds TowerWating and the count label.
        for (int i = 1; i <= 10; i++)
        {
            GameObject slot = Picture("Slot" + i, ui.pnTower).gameObject;
            Picture("Slot" + i + "Marker", slot);
            Picture("Slot" + i + "Icon", slot);
            Label("Slot" + i + "Price", slot);
            GameObject wait = Make("Slot" + i + "Wait", slot);
            With<TowerWating>(wait);
            Label("Slot" + i + "Count", wait);
            wait.SetActive(false);
        }
        ui.pnBottom = Make("pnBottom", canvas);
        Picture("Shovel", ui.pnBottom);
        // Each skill button nests a tag image inside it and a price label inside the tag.
        foreach (string skill in new[] { "Bonus21", "Bonus27", "Bonus23", "Magnet" })
            Label(skill + "Price", Picture(skill + "Tag", Picture(skill, ui.pnBottom).gameObject).gameObject);
        Label("Survival", ui.pnBottom).gameObject.SetActive(false);
        ui.pnBottom.SetActive(false);
        ui.pnOption = Make("pnOption", canvas);
        // The picker holds options 0 to 27, each with a frame, an icon and a price label. The
        // whole panel starts hidden.
        for (int i = 0; i < 28; i++)
        {
            GameObject option = Picture("Option" + i, ui.pnOption).gameObject;
            Picture("Option" + i + "Frame", option);
            Picture("Option" + i + "Icon", option);
            Label("Option" + i + "Price", option);
        }
        Picture("OptionPlay", ui.pnOption);
        ui.pnOption.SetActive(false);
        ui.pnMenu = Picture("pnMenu", canvas).gameObject;
        ui.pnMenu.SetActive(false);
        ui.btnForWard = With<Button>(Picture("btnForWard", canvas).gameObject);
        ui.btnPause = With<Button>(Picture("btnPause", canvas).gameObject);
        ui.mGenerateGoPre = Prefab("Preview", "Target");
        Box(ui.mGenerateGoPre, 0.3f, 0.3f, 0, true);
        With<Target>(ui.mGenerateGoPre);

        // The result panel and its labels and stars start hidden until a battle ends.
        InitResult result = With<InitResult>(Make("Result"));
        result.pnResult = Make("pnResult", result.gameObject);
        result.txtStatus = Label("txtStatus", result.pnResult);
        result.txtPlusStar = Label("txtPlusStar", result.pnResult);
        result.Star1 = Picture("Star1", result.pnResult);
        result.Star2 = Picture("Star2", result.pnResult);
        result.Star3 = Picture("Star3", result.pnResult);
        result.pnResult.SetActive(false);
    }
}
