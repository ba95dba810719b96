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
    const string UI = "GlobalInit/UI/";
    const string Over = UI + "Page7GameOver/";
    const string Champ = UI + "Page3ShowPage/GameChampionship/";
    const string CompOver = UI + "ChampionshipGameOver/";
    const string Login = UI + "Page12LoginAwards/ContentBgSprite/";

    public static void Main(string[] args)
    {
        Boot();
        Engine.Run(Console.In);
        PlayerGameStatusSys.Flush();
    }

    public static void Boot()
    {
        // The scene: path, tag, components. LoadResourcesMoto comes first: its Start sets the bike
        // list the pages read in Awake, and no page that reads it shows before the first frame.
        S("GlobalInit", null, typeof(GlobalInit));
        S("GlobalInit/LoadResourcesMoto", null, typeof(LoadResourcesMoto));
        S("GlobalInit/SoundManager", null, typeof(SoundManager));
        S("GlobalInit/BgSoundSys", null, typeof(BgSoundSys));
        S("GlobalInit/BgSoundSys/goldSource", null, typeof(AudioSource));
        S("GlobalInit/BgSoundSys/letterSource", null, typeof(AudioSource));
        S("GlobalInit/BgSoundSys/overCarSource", null, typeof(AudioSource));
        S("GlobalInit/BgSoundSys/GameOver", null, typeof(AudioSource));
        S("GlobalInit/InputController", null, typeof(InputController));
        S("GlobalInit/GameInfo", null, typeof(GameInfo));
        S("GlobalInit/MessageSys", null, typeof(MessageSys));
        S("GlobalInit/Panel", null, typeof(Panel));
        S("GlobalInit/GameControl", null, typeof(GameControl));
        S("GlobalInit/GameControl/TaskSystem", null, typeof(TaskSystem));
        S("GlobalInit/GameControl/MotorGen", null, typeof(MotorGen));
        S("GlobalInit/GameControl/MovableObstacleGen", null, typeof(MovableObstacleGen));
        S("GlobalInit/GameControl/StaticObstacleGen", null, typeof(StaticObstacleGen));
        S("GlobalInit/GameControl/RoadHandler", null, typeof(RoadHandler));
        S("GlobalInit/GameControl/CameraControl", "CameraControl", typeof(CameraControl), typeof(Camera));
        S("GlobalInit/GameControl/PaticleSystem", "Fire1", typeof(PaticleSystem), typeof(ParticleEmitter), typeof(ParticleAnimator));
        S("GlobalInit/GameControl/Fire2", "Fire2", typeof(ParticleEmitter));
        S("GlobalInit/GameControl/Fire3", "Fire3");
        S("GlobalInit/GameControl/Guang", "Guang", typeof(GuangControl), typeof(MeshRenderer));
        S("GlobalInit/GameControl/Invincible", "Invincible", typeof(MeshRenderer));

        // The pages and their siblings under UISwitcher.
        S("GlobalInit/UI", null, typeof(UISwitcher));
        S(UI + "Public", null, typeof(UIPublic));
        S(UI + "FingerConduct", null, typeof(FingerConduct));
        S(UI + "PageAward", null, typeof(PageAward));
        S(UI + "PagePrivilegePacks", null, typeof(PagePrivilegePacks));
        S(UI + "Page1HomePage", null, typeof(Page1HomePage));
        S(UI + "Page2NewbiePacks", null, typeof(Page2NewbiePacks));
        S(UI + "Page3ShowPage", null, typeof(Page3ShowPage));
        S(UI + "Page3ShowPage/PageWindowsHint", null, typeof(PageWindowsHint));
        S(UI + "Page3ShowPage/PageRankingView", null, typeof(PageRankingView));
        S(UI + "Page3ShowPage/TelNumberPage", null, typeof(TelNumberPage));
        S(UI + "Page4SelectScenes", null, typeof(Page4SelectScenes));
        S(UI + "Page4SelectScenes/SelectScene/Grid", null, typeof(UIWrapContent), typeof(UICenterOnChild));
        S(UI + "Page5ModePage", null, typeof(Page5ModePage));
        S(UI + "Page5ModePage/Content/Mode/ScrollView", null, typeof(GameModeSelect));
        S(UI + "Page5ModePage/Content/Mode/ScrollView/Grid", null, typeof(UIWrapContent), typeof(UICenterOnChild));
        for (int i = 0; i < 8; i++)
            S(UI + "Page5ModePage/Content/Mode/ScrollView/Grid/Sprite" + i, null, typeof(UIDragScrollView));
        S(UI + "Page6BeginGame", null, typeof(Page6BeginGame));
        S(UI + "Page7GameOver", null, typeof(Page7GameOver));
        S(Over + "success", null, typeof(GameOverSuccess));
        S(Over + "failed", null, typeof(GameOverFaild));
        S(Over + "again/hintInfo/btnSaveMe", null, typeof(GameOverSaveMe));
        S(Over + "TestDrive", null, typeof(GameOverTestDrive));
        S(Over + "ScoreRanking", null, typeof(GameOverScoreRanking));
        S(UI + "Page10BuyMoto", null, typeof(Page10BuyMoto));
        S(UI + "Page11RefitPage", null, typeof(Page11RefitPage));
        S(UI + "Page12LoginAwards", null,
            typeof(Page12LoginAwards), typeof(Page12ChangeControl), typeof(OnlineRewardPage), typeof(GameExchangePage));
        S(UI + "Page13Achievement", null, typeof(AchievementRewardPage));
        S(UI + "Page13Achievement/ContentBgSprite/ScrollViewPanel/UIGrid/ItemAchieve0", null);
        S(UI + "Page17MainPage", null, typeof(Page17MainPage));
        S(UI + "Page17MainPage/GamePause", null, typeof(GamePause));
        S(UI + "Page18StorePage", null, typeof(Page18StorePage));
        S(UI + "ChampionshipGameOver", null, typeof(ChampionshipGameOver));
        S(CompOver + "GameOver/Gameover", null, typeof(GameOverAccount));
        S(CompOver + "GameOver/CompWait", null, typeof(ChampionGameWaitTime));
        S(CompOver + "GameOver/CompWait/RankShow/UIGrid/ItemRank0", null);
        S(CompOver + "GameOver/CompSuccess", null, typeof(ChampionGameSuccess));
        S(CompOver + "GameOver/CompFailed", null, typeof(ChampionGameFailed));

        // The championship windows (GameChampionship.showWindows names them).
        S(Champ.TrimEnd('/'), null, typeof(GameChampionship));
        S(Champ + "Win2Rename", null, typeof(Rename));
        S(Champ + "Win3CompetitionSelect", null, typeof(CompetitionSelect));
        S(Champ + "Win4MototJudgment", null, typeof(MotoJudgment));
        S(Champ + "Win5GameCome", null, typeof(GameSelectCome));
        S(Champ + "RandomPlayer", null, typeof(BeginChampsGame));
        S(Champ + "TimeWaitRank", null, typeof(TimeWaitRank));
        S(Champ + "TimeWaitRank/RankShow/ScrollViewPanel/UIGrid/ItemRank0", null);
        S(Champ + "Win10FailedHint/BtnAgain", null);
        for (int i = 0; i < 3; i++)
        {
            S(Champ + "Win9SuccessHint/SpAward/SpriteG" + i, null);
            S(Champ + "Win9SuccessHint/SpAward/Sprite" + i, null);
        }

        // What starts hidden: GlobalInit's children (its Awake switches them on), the race objects
        // (GameControl.PlayGame switches them on), every page (UISwitcher shows one) and the windows
        // and panels their scripts show.
        foreach (Transform t in S("GlobalInit", null).transform)
            t.gameObject.SetActive(false);
        foreach (Transform t in S("GlobalInit/GameControl", null).transform)
            t.gameObject.SetActive(false);
        foreach (UIPageName page in Enum.GetValues(typeof(UIPageName)))
            Off(UI + page);
        Off("GlobalInit/GameControl/Fire3/jiasu", "GlobalInit/GameControl/Invincible/huzhao_01", UI + "TitleMenuButton/SettingPage",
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
        for (int i = 1; i <= 6; i++)
        {
            GameObject moto = Engine.Prefab(string.Format("Moto_V2/moto{0:00}", i), "MotorAI",
                typeof(PropsControl), typeof(Rigidbody), typeof(BoxCollider));
            moto.GetComponent<Rigidbody>().useGravity = false;
            Part(moto, "shadow");
            Part(moto, "guang");
            Part(moto, "rotateMagnet").SetActive(false);
            Part(moto, "Collider1");
        }
        foreach (string car in new[] { "ClosedCar", "PickUpCar", "FreightCar", "FireTruck", "PikaCar", "SchoolBus" })
        {
            GameObject g = Engine.Prefab("CarObject/" + car, "car",
                typeof(CarAI), typeof(Rigidbody), typeof(BoxCollider), typeof(MeshRenderer));
            g.GetComponent<Rigidbody>().useGravity = false;
            Set(g, "explosion", explosion);
            foreach (string lights in new[] { "car1Light", "car2Light", "car3Light",
                "car4FireTruckLight", "car5PikaLight", "car6SchoolBusLight" })
                Set(g, lights, Array.ConvertAll(Art(lights, 2), t => (Texture)t));
        }
        foreach (string prop in new[] { "danqi", "xitieshi", "dunpai", "jiasudai", "baoxiang", "baoshi" })
            Trigger(Engine.Prefab("Props/PropsGIft/" + prop, null, typeof(BoxCollider)));
        Trigger(Engine.Prefab("Props/PropsGIft/biggold", "gold", typeof(GoldTrigger), typeof(BoxCollider), typeof(MeshRenderer)));
        GameObject missile = Trigger(Engine.Prefab("Props/PropsGIft/TianLei", "Daodan", typeof(Daodan), typeof(Rigidbody), typeof(BoxCollider)));
        missile.GetComponent<Rigidbody>().useGravity = false;
        // A missile flies up to 3.4 m a step: its trigger is long enough not to skip a car.
        missile.GetComponent<BoxCollider>().size = new Vector3(1f, 1f, 4f);
        Set(missile, "explosion", explosion);
        GameObject gold = Trigger(Engine.Prefab("Props/Gold", "gold",
            typeof(GoldTrigger), typeof(Lodestone), typeof(DestoryGold), typeof(BoxCollider), typeof(MeshRenderer)));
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
        Set("GlobalInit/MessageSys", "becarefulGUI", Resources.Load("GUI/becareful"));
        Set("GlobalInit/MessageSys", "readyGUI", Resources.Load("GUI/ready"));
        Set("GlobalInit/MessageSys", "goGUI", Resources.Load("GUI/go"));
        Set("GlobalInit/MessageSys", "tapGUI", Resources.Load("GUI/tap"));
        Set("GlobalInit/MessageSys", "tapWordGUI", Resources.Load("GUI/tapWord"));
        Set("GlobalInit/MessageSys", "turnGUI", Resources.Load("GUI/turn"));
        foreach (string n in new[] { "ready", "go", "becareful", "info_control", "info_touch", "info_touch_icon", "speedup", "newrecord" })
            Set("GlobalInit/GameInfo", n, Resources.Load("GUI/" + n));
        Set("GlobalInit/Panel", "bg_panel", Art("bg_panel", 1)[0]);
        Set("GlobalInit/Panel", "finger", Art("finger", 1)[0]);
        Set("GlobalInit/Panel", "gears", Art("gear", 6));
        Set("GlobalInit/GameControl/StaticObstacleGen", "goldPre", gold);
        Set(UI + "Page17MainPage", "explosion", explosion);
        Set(UI + "Page17MainPage", "playLines", Art("playLine", 1));
        Set(UI + "Page17MainPage", "playLines2", Art("playLine2", 1));
        string[,] modeLabels = { { "lbTitle", "Title" }, { "lbDescName", "modeName" }, { "lbDescInfo", "modeDesInfo" },
            { "lbFirst", "Rank/First" }, { "lbSecond", "Rank/Second" }, { "lbThird", "Rank/Third" }, { "lbRecord", "Record" } };
        for (int i = 0; i < modeLabels.GetLength(0); i++)
            Set(UI + "Page5ModePage/Content/Mode/ScrollView", modeLabels[i, 0], UI + "Page5ModePage/Content/" + modeLabels[i, 1]);
        Set(Over + "success", "panBG", Over + "success/hintInfo/boxAward");
        Set(Over + "success", "btnFinish", Over + "success/hintInfo/btnFinish");
        Set(Over + "failed", "btnAgain", Over + "failed/hintInfo/AgainGame");
        Set(Over + "failed", "lbHint", Over + "failed/hintInfo/lbInfoShow/Label");
        Set(Over + "failed", "lbCount", Over + "failed/hintBg/lbInfoShow/goldCount");
        Set(Over + "failed", "lbSum", Over + "failed/hintBg/lbInfoShow/goldSum");
        Set(Over + "failed", "lbAward", Over + "failed/hintBg/lbInfoShow/goldAward");
        Set(Over + "again/hintInfo/btnSaveMe", "btnSaveMe", Over + "again/hintInfo/btnSaveMe");
        Set(Over + "again/hintInfo/btnSaveMe", "btnSkip", Over + "again/btnSkip");
        // The login award days' ticks start empty (Page12LoginAwards fills them).
        foreach (string day in new[] { "OneDay", "TwoDay", "ThreeDay", "FourDay", "FiveDay", "SixDay", "SevenDay" })
            S(Login + "Content1/LoginAwards/Center/" + day + "/OK", null, typeof(UISprite)).GetComponent<UISprite>().fillAmount = 0f;

        S("GlobalInit", null).SetActive(true);
    }

    static GameObject S(string path, string tag, params Type[] components)
    {
        return Engine.SceneObject(path, tag, components);
    }

    static void Off(params string[] paths)
    {
        foreach (string path in paths)
            S(path, null).SetActive(false);
    }

    static GameObject Part(GameObject prefab, string path, params Type[] components)
    {
        GameObject g = prefab.transform.Find(path).gameObject;
        foreach (Type t in components) g.AddComponent(t);
        return g;
    }

    static GameObject Trigger(GameObject g)
    {
        g.GetComponent<BoxCollider>().isTrigger = true;
        return g;
    }

    static void Road(string name, params string[] segments)
    {
        GameObject road = Engine.Prefab("Roads_V2/" + name, "road");
        for (int i = 0; i < segments.Length; i++)
        {
            GameObject segment = Trigger(Part(road, segments[i], typeof(MoveRoad), typeof(BoxCollider)));
            segment.GetComponent<MoveRoad>().index = i + 1;
            segment.GetComponent<BoxCollider>().size = new Vector3(20f, 10f, 640f);
        }
    }

    static Texture2D[] Art(string name, int count)
    {
        Texture2D[] art = new Texture2D[count];
        for (int i = 0; i < count; i++)
            art[i] = new Texture2D(1, 1) { name = name + i };
        return art;
    }

    // Sets a field the scene's inspector held on the component of the object that declares it. A
    // string value is the path of a scene object; an object given for a component field gives its
    // component of that type.
    static void Set(string path, string field, object value)
    {
        Set(S(path, null), field, value);
    }

    static void Set(GameObject g, string field, object value)
    {
        if (value is string) value = S((string)value, null);
        foreach (Component c in g.GetComponents<MonoBehaviour>())
        {
            System.Reflection.FieldInfo f = c.GetType().GetField(field);
            if (f == null) continue;
            if (value is GameObject && f.FieldType != typeof(GameObject))
                value = ((GameObject)value).GetComponent(f.FieldType);
            f.SetValue(c, value);
            return;
        }
    }
}
