/*
 * The start. It stands in for the game's one scene and its assets: the scene objects the scripts
 * look up (by name, by path under a parent, by tag, or through ComponentFactory), each carrying its
 * game component; the objects that start hidden; the references the scene's inspector held; and
 * the prefabs the game loads, with their root tag and game components. Everything else stays a
 * placeholder. Boot builds it all under the root GlobalInit, whose children start inactive, and
 * switches GlobalInit on: its Awake loads the config and saved settings and then switches its
 * children on, in the order listed here. Main then hands over to the engine's frame loop, which
 * reads typed commands from standard input, and saves the game when it ends, as Unity does at quit.
 */
using System;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Path prefixes, each ending in '/' so a child name can be appended to it.
    /// </summary>
    const string UI = "GlobalInit/UI/";
    const string Over = UI + "Page7GameOver/";
    /// <summary>
    /// Used with TrimEnd('/') to name the championship window itself, and with a child name for the
    /// windows inside it.
    /// </summary>
    const string Champ = UI + "Page3ShowPage/GameChampionship/";
    const string CompOver = UI + "ChampionshipGameOver/";
    const string Login = UI + "Page12LoginAwards/ContentBgSprite/";

    public static void Main(string[] args)
    {
        Boot();
        // Runs the frame loop until it returns, which happens once the typed commands from
        // standard input run out.
        Engine.Run(Console.In);
        // Writes the saved values to disk, so anything Set during play but not flushed is still
        // kept.
        PlayerGameStatusSys.Flush();
    }

    public static void Boot()
    {
        // The scene: path, tag, components. LoadResourcesMoto comes first: its Start sets the bike
        // list the pages read in Awake, and no page that reads it shows before the first frame.
        SceneObject("GlobalInit", null, typeof(GlobalInit));
        SceneObject("GlobalInit/LoadResourcesMoto", null, typeof(LoadResourcesMoto));
        SceneObject("GlobalInit/SoundManager", null, typeof(SoundManager));
        SceneObject("GlobalInit/BgSoundSys", null, typeof(BgSoundSys));
        SceneObject("GlobalInit/BgSoundSys/goldSource", null, typeof(AudioSource));
        SceneObject("GlobalInit/BgSoundSys/letterSource", null, typeof(AudioSource));
        SceneObject("GlobalInit/BgSoundSys/overCarSource", null, typeof(AudioSource));
        SceneObject("GlobalInit/BgSoundSys/GameOver", null, typeof(AudioSource));
        SceneObject("GlobalInit/InputController", null, typeof(InputController));
        SceneObject("GlobalInit/GameInfo", null, typeof(GameInfo));
        SceneObject("GlobalInit/MessageSys", null, typeof(MessageSys));
        SceneObject("GlobalInit/Panel", null, typeof(Panel));
        SceneObject("GlobalInit/GameControl", null, typeof(GameControl));
        SceneObject("GlobalInit/GameControl/TaskSystem", null, typeof(TaskSystem));
        SceneObject("GlobalInit/GameControl/MotorGen", null, typeof(MotorGen));
        SceneObject("GlobalInit/GameControl/MovableObstacleGen", null, typeof(MovableObstacleGen));
        SceneObject("GlobalInit/GameControl/StaticObstacleGen", null, typeof(StaticObstacleGen));
        SceneObject("GlobalInit/GameControl/RoadHandler", null, typeof(RoadHandler));
        // Tagged "CameraControl", one of the GameObjectTagName tags, so a lookup by tag finds it.
        SceneObject("GlobalInit/GameControl/CameraControl", "CameraControl", typeof(CameraControl), typeof(Camera));
        // The object named PaticleSystem carries the "Fire1" tag and the particle components the
        // tag lookups expect.
        SceneObject("GlobalInit/GameControl/PaticleSystem", "Fire1", typeof(PaticleSystem), typeof(ParticleEmitter), typeof(ParticleAnimator));
        SceneObject("GlobalInit/GameControl/Fire2", "Fire2", typeof(ParticleEmitter));
        SceneObject("GlobalInit/GameControl/Fire3", "Fire3");
        SceneObject("GlobalInit/GameControl/Guang", "Guang", typeof(GuangControl), typeof(MeshRenderer));
        SceneObject("GlobalInit/GameControl/Invincible", "Invincible", typeof(MeshRenderer));

        // The pages and their siblings under UISwitcher.
        SceneObject("GlobalInit/UI", null, typeof(UISwitcher));
        // UISwitcher and the pages below it are built before the objects at 815 onward are hidden,
        // so each page already exists when its path is switched off.
        SceneObject(UI + "Public", null, typeof(UIPublic));
        SceneObject(UI + "FingerConduct", null, typeof(FingerConduct));
        SceneObject(UI + "PageAward", null, typeof(PageAward));
        SceneObject(UI + "PagePrivilegePacks", null, typeof(PagePrivilegePacks));
        SceneObject(UI + "Page1HomePage", null, typeof(Page1HomePage));
        SceneObject(UI + "Page2NewbiePacks", null, typeof(Page2NewbiePacks));
        SceneObject(UI + "Page3ShowPage", null, typeof(Page3ShowPage));
        SceneObject(UI + "Page3ShowPage/PageWindowsHint", null, typeof(PageWindowsHint));
        SceneObject(UI + "Page3ShowPage/PageRankingView", null, typeof(PageRankingView));
        SceneObject(UI + "Page3ShowPage/TelNumberPage", null, typeof(TelNumberPage));
        SceneObject(UI + "Page4SelectScenes", null, typeof(Page4SelectScenes));
        SceneObject(UI + "Page4SelectScenes/SelectScene/Grid", null, typeof(UIWrapContent), typeof(UICenterOnChild));
        SceneObject(UI + "Page5ModePage", null, typeof(Page5ModePage));
        SceneObject(UI + "Page5ModePage/Content/Mode/ScrollView", null, typeof(GameModeSelect));
        SceneObject(UI + "Page5ModePage/Content/Mode/ScrollView/Grid", null, typeof(UIWrapContent), typeof(UICenterOnChild));
        // Builds the mode cards Sprite0 to Sprite7, each one draggable within the scroll view.
        for (int i = 0; i < 8; i++)
            SceneObject(UI + "Page5ModePage/Content/Mode/ScrollView/Grid/Sprite" + i, null, typeof(UIDragScrollView));
        SceneObject(UI + "Page6BeginGame", null, typeof(Page6BeginGame));
        SceneObject(UI + "Page7GameOver", null, typeof(Page7GameOver));
        SceneObject(Over + "success", null, typeof(GameOverSuccess));
        SceneObject(Over + "failed", null, typeof(GameOverFaild));
        SceneObject(Over + "again/hintInfo/btnSaveMe", null, typeof(GameOverSaveMe));
        SceneObject(Over + "TestDrive", null, typeof(GameOverTestDrive));
        SceneObject(Over + "ScoreRanking", null, typeof(GameOverScoreRanking));
        SceneObject(UI + "Page10BuyMoto", null, typeof(Page10BuyMoto));
        SceneObject(UI + "Page11RefitPage", null, typeof(Page11RefitPage));
        // One object carries four page components. SetField on this path would set the first of
        // them that declares the field.
        SceneObject(UI + "Page12LoginAwards", null,
            typeof(Page12LoginAwards), typeof(Page12ChangeControl), typeof(OnlineRewardPage), typeof(GameExchangePage));
        SceneObject(UI + "Page13Achievement", null, typeof(AchievementRewardPage));
        // Built with no component, only so that something exists at this path; the same holds for
        // the other bare items below.
        SceneObject(UI + "Page13Achievement/ContentBgSprite/ScrollViewPanel/UIGrid/ItemAchieve0", null);
        SceneObject(UI + "Page17MainPage", null, typeof(Page17MainPage));
        SceneObject(UI + "Page17MainPage/GamePause", null, typeof(GamePause));
        SceneObject(UI + "Page18StorePage", null, typeof(Page18StorePage));
        SceneObject(UI + "ChampionshipGameOver", null, typeof(ChampionshipGameOver));
        SceneObject(CompOver + "GameOver/Gameover", null, typeof(GameOverAccount));
        SceneObject(CompOver + "GameOver/CompWait", null, typeof(ChampionGameWaitTime));
        SceneObject(CompOver + "GameOver/CompWait/RankShow/UIGrid/ItemRank0", null);
        SceneObject(CompOver + "GameOver/CompSuccess", null, typeof(ChampionGameSuccess));
        SceneObject(CompOver + "GameOver/CompFailed", null, typeof(ChampionGameFailed));

        // The championship windows (GameChampionship.showWindows names them).
        SceneObject(Champ.TrimEnd('/'), null, typeof(GameChampionship));
        SceneObject(Champ + "Win2Rename", null, typeof(Rename));
        SceneObject(Champ + "Win3CompetitionSelect", null, typeof(CompetitionSelect));
        SceneObject(Champ + "Win4MototJudgment", null, typeof(MotoJudgment));
        SceneObject(Champ + "Win5GameCome", null, typeof(GameSelectCome));
        SceneObject(Champ + "RandomPlayer", null, typeof(BeginChampsGame));
        SceneObject(Champ + "TimeWaitRank", null, typeof(TimeWaitRank));
        SceneObject(Champ + "TimeWaitRank/RankShow/ScrollViewPanel/UIGrid/ItemRank0", null);
        for (int i = 0; i < 3; i++)
        {
            SceneObject(Champ + "Win9SuccessHint/SpAward/SpriteG" + i, null);
            SceneObject(Champ + "Win9SuccessHint/SpAward/Sprite" + i, null);
        }

        // What starts hidden: GlobalInit's children (its Awake switches them on), the race objects
        // (GameControl.PlayGame switches them on), every page (UISwitcher shows one) and the windows
        // and panels their scripts show.
        foreach (Transform t in SceneObject("GlobalInit", null).transform)
            t.gameObject.SetActive(false);
        // GameControl's children start hidden as well, like GlobalInit's.
        foreach (Transform t in SceneObject("GlobalInit/GameControl", null).transform)
            t.gameObject.SetActive(false);
        // Each UIPageName member's name is also its page's path under UI; for example,
        // Page10BuyMoto hides "GlobalInit/UI/Page10BuyMoto".
        foreach (UIPageName page in Enum.GetValues(typeof(UIPageName)))
            StartHidden(UI + page);
        // Every path here starts inactive until a script switches it on; for example,
        // FingerConduct's own ShowConduct and Page3ShowPage.ShowTip for PageWindowsHint.
        StartHidden("GlobalInit/GameControl/Fire3/jiasu", "GlobalInit/GameControl/Invincible/huzhao_01", UI + "TitleMenuButton/SettingPage",
            UI + "Public/Head", UI + "Public/Hint", UI + "FingerConduct", UI + "PageAward", UI + "PagePrivilegePacks",
            UI + "Page2NewbiePacks/NewbiePacks/MsgInfo", UI + "Page3ShowPage/PageWindowsHint",
            UI + "Page3ShowPage/GameChampionship", UI + "Page3ShowPage/PageRankingView", UI + "Page3ShowPage/TelNumberPage",
            UI + "Page4SelectScenes/MsgInfo", UI + "Page5ModePage/Content/IsCup/Msg", UI + "Page11RefitPage/MsgInfo",
            Login + "Content1/LoginAwards/Msg", Login + "Content2/MsgPanel/Msg", Login + "Content2/ScrollViewPanel/UIGrid/Item0",
            Login + "Content3/Msg", Login + "Content3/FailedMsg", UI + "Page13Achievement/ContentBgSprite/MsgPanel/Msg",
            UI + "Page17MainPage/GamePause", UI + "Page17MainPage/PropSuit", UI + "Page17MainPage/MainInfo/PanelProp/PropButton1/Progress",
            UI + "Page17MainPage/MainInfo/PanelProp/PropButton2/Progress", UI + "Page17MainPage/MainInfo/PanelProp/PropButton3/Progress",
            UI + "Page17MainPage/MainInfo/PlayHint/PerfectOverCar",
            Over + "success", Over + "success/hintInfo/boxAward", Over + "success/hintInfo/btnFinish", Over + "failed",
            Over + "success/hintInfo/boxAward/box1", Over + "success/hintInfo/boxAward/box2", Over + "success/hintInfo/boxAward/box3",
            Over + "success/hintBg/infoRightBg", Over + "again", Over + "TestDrive", Over + "ScoreRanking", Over + "Achievement",
            CompOver + "GameOver/Gameover", CompOver + "GameOver/CompWait", CompOver + "GameOver/CompSuccess",
            CompOver + "GameOver/CompFailed");

        // The prefabs the game loads: root tag and game components; their parts that scripts use.
        GameObject explosion = Engine.Prefab("Effects/Explosion", null, typeof(Detonator));
        // Builds six bikes; "{0:00}" pads the number, so i = 1 gives "Moto_V2/moto01" and i = 6
        // gives "moto06".
        for (int i = 1; i <= 6; i++)
        {
            GameObject moto = Engine.Prefab(string.Format("Moto_V2/moto{0:00}", i), "MotorAI",
                typeof(PropsControl), typeof(Rigidbody), typeof(BoxCollider));
            // Gravity is off for every bike, as it is below for the cars and the missile.
            moto.GetComponent<Rigidbody>().useGravity = false;
            PrefabPart(moto, "shadow");
            PrefabPart(moto, "guang");
            // Only the rotateMagnet part of each bike starts hidden.
            PrefabPart(moto, "rotateMagnet").SetActive(false);
            PrefabPart(moto, "Collider1");
        }
        foreach (string car in new[] { "ClosedCar", "PickUpCar", "FreightCar", "FireTruck", "PikaCar", "SchoolBus" })
        {
            GameObject g = Engine.Prefab("CarObject/" + car, "car",
                typeof(CarAI), typeof(Rigidbody), typeof(BoxCollider), typeof(MeshRenderer));
            g.GetComponent<Rigidbody>().useGravity = false;
            // Every car shares the one explosion prefab built above; the missile gets it too.
            SetField(g, "explosion", explosion);
            // Sets all six light fields on each car, two placeholder textures apiece, named for
            // example "car1Light0" and "car1Light1". SetField skips any name that no component of
            // the car declares.
            foreach (string lights in new[] { "car1Light", "car2Light", "car3Light",
                "car4FireTruckLight", "car5PikaLight", "car6SchoolBusLight" })
                SetField(g, lights, Array.ConvertAll(Textures(lights, 2), t => (Texture)t));
        }
        // These six props get only a trigger collider and no tag or game component.
        foreach (string prop in new[] { "danqi", "xitieshi", "dunpai", "jiasudai", "baoxiang", "baoshi" })
            Trigger(Engine.Prefab("Props/PropsGIft/" + prop, null, typeof(BoxCollider)));
        // The big gold carries the same "gold" tag and GoldTrigger as the coin at 867.
        Trigger(Engine.Prefab("Props/PropsGIft/biggold", "gold", typeof(GoldTrigger), typeof(BoxCollider), typeof(MeshRenderer)));
        // Trigger returns the object it is given, so the missile can be built, made a trigger and
        // kept in one step.
        GameObject missile = Trigger(Engine.Prefab("Props/PropsGIft/TianLei", "Daodan", typeof(Daodan), typeof(Rigidbody), typeof(BoxCollider)));
        missile.GetComponent<Rigidbody>().useGravity = false;
        // A missile flies up to 3.4 m a step: its trigger is long enough not to skip a car.
        missile.GetComponent<BoxCollider>().size = new Vector3(1f, 1f, 4f);
        SetField(missile, "explosion", explosion);
        // The coin prefab is also handed to StaticObstacleGen as its goldPre at 893.
        GameObject gold = Trigger(Engine.Prefab("Props/Gold", "gold",
            typeof(GoldTrigger), typeof(Lodestone), typeof(DestoryGold), typeof(BoxCollider), typeof(MeshRenderer)));
        // The coin's Lodestone starts disabled while its other components stay enabled.
        gold.GetComponent<Lodestone>().enabled = false;
        // Road segments: each tells RoadHandler its number (1..n) when the bike enters it.
        Road("ROAD1_XueShan", "a", "b", "c", "d", "e");
        Road("ROAD2_Town", "ShopRoad", "BridgeRoad", "SuidaoRoad", "WaterRoad", "HouseRoad");
        Road("ROAD3_Park", "Parklake", "Parkprecipice", "ParkTunnel", "Parkice", "ParkGrass");
        Road("ROAD4_MoRi", "A", "B", "C", "D", "E");
        Road("ROAD5_Gold", "a", "b");
        // The messages' art: each loops its animation until MessageSys ends it when its time is up.
        foreach (string n in new[] { "ready", "go", "becareful", "tap", "tapWord", "turn",
            "info_control", "info_touch", "info_touch_icon", "speedup", "newrecord" })
            Engine.Prefab("GUI/" + n, null, typeof(GUITexture), typeof(Animation)).animation.wrapMode = WrapMode.Loop;

        // What the scene's inspector held.
        SetField("GlobalInit/MessageSys", "becarefulGUI", Resources.Load("GUI/becareful"));
        // MessageSys's fields hold the GUI prefabs built in the loop above, loaded back by the
        // same paths.
        SetField("GlobalInit/MessageSys", "readyGUI", Resources.Load("GUI/ready"));
        SetField("GlobalInit/MessageSys", "goGUI", Resources.Load("GUI/go"));
        SetField("GlobalInit/MessageSys", "tapGUI", Resources.Load("GUI/tap"));
        SetField("GlobalInit/MessageSys", "tapWordGUI", Resources.Load("GUI/tapWord"));
        SetField("GlobalInit/MessageSys", "turnGUI", Resources.Load("GUI/turn"));
        // GameInfo's fields have the bare art names, so each name serves both as the field and in
        // the resource path.
        foreach (string n in new[] { "ready", "go", "becareful", "info_control", "info_touch", "info_touch_icon", "speedup", "newrecord" })
            SetField("GlobalInit/GameInfo", n, Resources.Load("GUI/" + n));
        // Textures returns an array, and [0] takes its single texture for a field that holds one;
        // "gears" takes all six, named gear0 to gear5.
        SetField("GlobalInit/Panel", "bg_panel", Textures("bg_panel", 1)[0]);
        SetField("GlobalInit/Panel", "finger", Textures("finger", 1)[0]);
        SetField("GlobalInit/Panel", "gears", Textures("gear", 6));
        // goldPre holds the same coin object returned by Trigger at 867.
        SetField("GlobalInit/GameControl/StaticObstacleGen", "goldPre", gold);
        SetField(UI + "Page17MainPage", "explosion", explosion);
        SetField(UI + "Page17MainPage", "playLines", Textures("playLine", 1));
        SetField(UI + "Page17MainPage", "playLines2", Textures("playLine2", 1));
        // Each pair is a field of GameModeSelect and a path under Page5ModePage/Content. Because
        // the value is a string, SetField looks the object up and hands over its component of the
        // field's type; for example, lbTitle gets the component on ".../Content/Title".
        string[,] modeLabels = { { "lbTitle", "Title" }, { "lbDescName", "modeName" }, { "lbDescInfo", "modeDesInfo" },
            { "lbFirst", "Rank/First" }, { "lbSecond", "Rank/Second" }, { "lbThird", "Rank/Third" }, { "lbRecord", "Record" } };
        // GetLength(0) counts the seven pairs.
        for (int i = 0; i < modeLabels.GetLength(0); i++)
            SetField(UI + "Page5ModePage/Content/Mode/ScrollView", modeLabels[i, 0], UI + "Page5ModePage/Content/" + modeLabels[i, 1]);
        SetField(Over + "success", "panBG", Over + "success/hintInfo/boxAward");
        SetField(Over + "success", "btnFinish", Over + "success/hintInfo/btnFinish");
        SetField(Over + "failed", "btnAgain", Over + "failed/hintInfo/AgainGame");
        SetField(Over + "failed", "lbHint", Over + "failed/hintInfo/lbInfoShow/Label");
        SetField(Over + "failed", "lbCount", Over + "failed/hintBg/lbInfoShow/goldCount");
        SetField(Over + "failed", "lbSum", Over + "failed/hintBg/lbInfoShow/goldSum");
        SetField(Over + "failed", "lbAward", Over + "failed/hintBg/lbInfoShow/goldAward");
        // The btnSaveMe field is given the very object its component sits on.
        SetField(Over + "again/hintInfo/btnSaveMe", "btnSaveMe", Over + "again/hintInfo/btnSaveMe");
        SetField(Over + "again/hintInfo/btnSaveMe", "btnSkip", Over + "again/btnSkip");
        // The login award days' ticks start empty (Page12LoginAwards fills them).
        foreach (string day in new[] { "OneDay", "TwoDay", "ThreeDay", "FourDay", "FiveDay", "SixDay", "SevenDay" })
            SceneObject(Login + "Content1/LoginAwards/Center/" + day + "/OK", null, typeof(UISprite)).GetComponent<UISprite>().fillAmount = 0f;

        // Comes after every field and hidden state is set, so the scripts that run once GlobalInit
        // is on find them in place.
        SceneObject("GlobalInit", null).SetActive(true);
    }

    /// <summary>
    /// Passes straight through to Engine.SceneObject. Boot also calls it again with paths it has
    /// already built, to reach those objects for StartHidden and SetField.
    /// </summary>
    static GameObject SceneObject(string path, string tag, params Type[] components)
    {
        return Engine.SceneObject(path, tag, components);
    }

    /// <summary>
    /// Hides each path given, in order.
    /// </summary>
    static void StartHidden(params string[] paths)
    {
        foreach (string path in paths)
            SceneObject(path, null).SetActive(false);
    }

    /// <summary>
    /// Adds the components to the part in the order given and returns the part, so calls can be
    /// chained, as Road does with Trigger.
    /// </summary>
    static GameObject PrefabPart(GameObject prefab, string path, params Type[] components)
    {
        GameObject g = prefab.transform.Find(path).gameObject;
        foreach (Type t in components) g.AddComponent(t);
        return g;
    }

    static GameObject Trigger(GameObject g)
    {
        // Needs a BoxCollider; every object passed here was built with one.
        g.GetComponent<BoxCollider>().isTrigger = true;
        return g;
    }

    /// <summary>
    /// Builds the road prefab "Roads_V2/" + name, tagged "road", and turns each named part into a
    /// trigger segment.
    /// </summary>
    static void Road(string name, params string[] segments)
    {
        GameObject road = Engine.Prefab("Roads_V2/" + name, "road");
        for (int i = 0; i < segments.Length; i++)
        {
            GameObject segment = Trigger(PrefabPart(road, segments[i], typeof(MoveRoad), typeof(BoxCollider)));
            // Segments are numbered from 1 in the order given; for ROAD2_Town, ShopRoad is 1 and
            // HouseRoad is 5.
            segment.GetComponent<MoveRoad>().index = i + 1;
            // Each segment's trigger is 20 wide, 10 high and 640 long.
            segment.GetComponent<BoxCollider>().size = new Vector3(20f, 10f, 640f);
        }
    }

    /// <summary>
    /// Builds count 1×1 placeholders named name plus index; for example, Textures("playLine", 1)
    /// gives one texture named "playLine0".
    /// </summary>
    static Texture2D[] Textures(string name, int count)
    {
        Texture2D[] art = new Texture2D[count];
        for (int i = 0; i < count; i++)
            art[i] = new Texture2D(1, 1) { name = name + i };
        return art;
    }

    // Sets a field the scene's inspector held on the component of the object that declares it. A
    // string value is the path of a scene object; an object given for a component field gives its
    // component of that type.
    static void SetField(string path, string field, object value)
    {
        SetField(SceneObject(path, null), field, value);
    }

    static void SetField(GameObject g, string field, object value)
    {
        // A string becomes the scene object at that path before any field is set.
        if (value is string) value = SceneObject((string)value, null);
        foreach (Component c in g.GetComponents<MonoBehaviour>())
        {
            // Type.GetField with a name alone finds only public fields. Components are tried in
            // order, and the first one declaring the field takes the value; when none does,
            // nothing is set.
            System.Reflection.FieldInfo f = c.GetType().GetField(field);
            if (f == null) continue;
            // A GameObject passed to a component-typed field is replaced by that object's
            // component of the field's type.
            if (value is GameObject && f.FieldType != typeof(GameObject))
                value = ((GameObject)value).GetComponent(f.FieldType);
            f.SetValue(c, value);
            // Returns after the first match, so at most one component is set per call.
            return;
        }
    }
}
