/*
 * Loads the game's fixed data into static collections: bikes, scenes and race modes come from the
 * StaticConfig_ XML resource, and shop products come from the ProductConfig resource after it
 * passes through StringEncryption.Decrypt with decryptKey. ReadStaticConfig reads the static file
 * first and then the products, and each reader skips its work when its collections already exist,
 * so repeated calls cost nothing. SceneMode is created when the class loads and is filled
 * separately by ReadDynamicConfig. Two helpers shift characters by a repeating 1, 2, 3 offset.
 */
using UnityEngine;
using System.Xml.Linq;
using SrvD = ProtoEnum;

public class GameConfig : MonoBehaviour {
	public static readonly string decryptKey = "CONFIG_DECRYPT_KEY_PLACEHOLDER";

	/// <summary>
	/// Adds 1, 2, 3, 1, 2, 3 and so on to successive character codes, the exact reverse of
	/// encodeString: "cbac" becomes "dddd".
	/// </summary>
	public static string decodeString(string text)
	{
		char[] arry = text.ToCharArray();
		string res = string.Empty;
		for (int i = 0;i < arry.Length; i++)
		{
			res += (char)(arry[i] + (i%3 + 1));
	    }
		return res;
	}

	/// <summary>
	/// Subtracts the same repeating 1, 2, 3 offsets, so "dddd" becomes "cbac" and decodeString
	/// restores it.
	/// </summary>
	public static string encodeString(string text)
	{
		char[] arry = text.ToCharArray();
		string res = string.Empty;
		for (int i = 0;i < arry.Length; i++)
		{
			res += (char)(arry[i] - (i%3 + 1));
	    }
		return res;
	}

    public static ProductCollection Products = null;
    public static ModeCollection Modes = null;
    public static MotoCollection Motos = null;
    public static SceneCollection Scenes = null;
    /// <summary>
    /// Created eagerly, unlike the other collections, so ReadDynamicConfig can call Read on it at
    /// any time.
    /// </summary>
    public static SceneModeCollection SceneMode = SceneModeCollection.Create();

    public static void ReadDynamicConfig() {
        SceneMode.Read();
    }

    static void readProductConfig() {
        // Products is rebuilt only while null. PayCode, PrePrice and Price must be present on
        // every row; Name and the count attributes are optional and leave the entry's existing
        // value when absent.
        if (Products == null) {
            var rootElement = XDocument.Parse(StringEncryption.Decrypt(Resources.Load("Config/ProductConfig").ToString(), decryptKey));

            Products = ProductCollection.Create();
            foreach (var row in rootElement.Root.Elements("Product")) {
                if (row == null) {
                    return;
                }

                // Type may be an enum member name or its number, since Enum.Parse accepts both;
                // two rows with the same Type write into the same entry, and the later row wins
                // for every attribute it sets.
                ProductType type = (ProductType)(int)System.Enum.Parse(typeof(ProductType), row.Attribute("Type").Value);

                if (row.Attribute("Name") != null) {
                    Products[type].Name = row.Attribute("Name").Value;
                }

                Products[type].PayCode = row.Attribute("PayCode").Value;
                Products[type].PrePrice = row.Attribute("PrePrice").Value;
                Products[type].Price = row.Attribute("Price").Value;

                if (row.Attribute("GoldCount") != null) {
                    Products[type].GoldCount = int.Parse(row.Attribute("GoldCount").Value);
                }

                if (row.Attribute("EmeraldCount") != null) {
                    Products[type].EmeraldCount = int.Parse(row.Attribute("EmeraldCount").Value);
                }

                if (row.Attribute("InvincibleCount") != null) {
                    Products[type].InvincibleCount = int.Parse(row.Attribute("InvincibleCount").Value);
                }

                if (row.Attribute("NitrogenCount") != null) {
                    Products[type].NitrogenCount = int.Parse(row.Attribute("NitrogenCount").Value);
                }

                if (row.Attribute("MissileCount") != null) {
                    Products[type].MissileCount = int.Parse(row.Attribute("MissileCount").Value);
                }
            }
        }
    }

    static void readStaticConfig() {
        // Everything below runs only while Motos or Scenes is null, and it then rebuilds all three
        // collections, Modes included.
        if (Motos == null || Scenes == null) {
            var file = Resources.Load("Config/StaticConfig_") as TextAsset;
            var content = file.text;
            var doc = XDocument.Parse(content);
            var rootMoto = doc.Root.Element("Motos");
            int motoCount = int.Parse(rootMoto.Attribute("Count").Value);
            Motos = MotoCollection.Create(motoCount);

            for (int i = 0; i < motoCount; i++) {
                // Rows are looked up by position: i 0 reads Moto_01, i 9 reads Moto_10 and i 99
                // reads Moto_100. The first missing row is logged and ends the loop, leaving later
                // entries as Create made them.
                var rowMoto = rootMoto.Element(string.Format("Moto_{0:00}", i + 1));
                if (rowMoto == null) {
                    if (i < motoCount) {
                        Debug.LogError(string.Format("Error in ReadConfig moto i={0}", i));
                    }
                    break;
                }
                Motos[i].DataKey = rowMoto.Attribute("DataKey").Value;
                Motos[i].MinSpeed = int.Parse(rowMoto.Attribute("MinSpeed").Value);
                Motos[i].MaxSpeed = int.Parse(rowMoto.Attribute("MaxSpeed").Value);
                Motos[i].Price = int.Parse(rowMoto.Attribute("Price").Value);
                Motos[i].BuyType = rowMoto.Attribute("BuyType").Value;
                Motos[i].NameKey = rowMoto.Attribute("NameKey").Value;
                Motos[i].Ability = rowMoto.Attribute("Ability").Value;
                Motos[i].MotoSkill = int.Parse(rowMoto.Attribute("MotoSkill").Value);

                #region Performance
                // Performance holds one row per level separated by bars, each row a comma list:
                // "10,20|30,40,50" gives Performance[0] = {10,20} and Performance[1] = {30,40,50}.
                // Each row gets its own array length, but the number of rows must fit the outer
                // array.
                string[] levelConfigs = rowMoto.Attribute("Performance").Value.Split('|');
                for (int j = 0; j < levelConfigs.Length; j++) {
                    string[] inLevelConfig = levelConfigs[j].Split(',');
                    Motos[i].Performance[j] = new int[inLevelConfig.Length];
                    for (int k = 0; k < inLevelConfig.Length; k++) {
                        Motos[i].Performance[j][k] = int.Parse(inLevelConfig[k]);
                    }
                }
                #endregion

                Motos[i].TopLevelCost = int.Parse(rowMoto.Attribute("TopLevelCost").Value);

                #region UpgradeCost
                // The loop runs over the length UpgradeCost already has, so the attribute must
                // list at least that many values; extra values are ignored.
                string[] upgradeCosts = rowMoto.Attribute("UpgradeCost").Value.Split(',');
                for (int j = 0; j < Motos[i].UpgradeCost.Length; j++) {
                    Motos[i].SetUpgradeCost(j, int.Parse(upgradeCosts[j]));
                }
                #endregion

                // Called only once every attribute of the bike has been assigned.
                Motos[i].Read();
            }

            var rootScene = doc.Root.Element("Scenes");
            int sceneCount = int.Parse(rootScene.Attribute("Count").Value);

            Scenes = SceneCollection.Create(sceneCount);

            for (int i = 0; i < sceneCount; i++) {
                var rowScene = rootScene.Element(string.Format("Scene_{0:00}", i + 1));
                if (rowScene == null) {
                    if (i < sceneCount) {
                        Debug.LogError(string.Format("Error in ReadConfig mode i={0}", i));
                    }
                    break;
                }

                Scenes[i].DataKey = rowScene.Attribute("DataKey").Value;
                Scenes[i].NameKey = rowScene.Attribute("NameKey").Value;
                Scenes[i].Price = int.Parse(rowScene.Attribute("Price").Value);
                // The XML attribute CupCount fills UnLockCupCount.
                Scenes[i].UnLockCupCount = int.Parse(rowScene.Attribute("CupCount").Value);
                Scenes[i].Read();
            }

            var rootMode = doc.Root.Element("Modes");
            int modeCount = int.Parse(rootMode.Attribute("Count").Value);
            Modes = ModeCollection.Create(modeCount);

            for (int i = 0; i < modeCount; i++) {
                var rowMode = rootMode.Element(string.Format("Mode_{0:00}", i + 1));
                if (rowMode == null) {
                    if (i < modeCount) {
                        Debug.LogError(string.Format("Error in ReadConfig mode i={0}", i));
                    }
                    break;
                }
                Modes[i].DataKey = rowMode.Attribute("DataKey").Value;
                Modes[i].NameKey = rowMode.Attribute("NameKey").Value;
                Modes[i].DescKey = rowMode.Attribute("DescKey").Value;
                Modes[i].NewResult = int.Parse(rowMode.Attribute("NewResult").Value);
                Modes[i].NextSenceRatio = int.Parse(rowMode.Attribute("NextSenceRatio").Value);
                Modes[i].GoldBoxRatio = int.Parse(rowMode.Attribute("GoldBoxRatio").Value);
                Modes[i].ModeType = (ModeType)System.Enum.Parse(typeof(ModeType), rowMode.Attribute("Type").Value);
                Modes[i].InitFinishCondation = int.Parse(rowMode.Attribute("FinishCondation").Value);

                // TimeLimit is optional; without it the value Create gave is kept.
                if (rowMode.Attribute("TimeLimit") != null) {
                    Modes[i].TimeLimit = int.Parse(rowMode.Attribute("TimeLimit").Value);
                }

                // Rank and GoldBox follow the same sizing rule as UpgradeCost, since the loops run
                // over InitRank and InitGoldBox as already sized. So "5|3|1" fills three rank
                // slots, and "1,2|3,4" fills InitGoldBox[0] with 1,2 and InitGoldBox[1] with 3,4.
                string[] ranks = rowMode.Attribute("Rank").Value.Split('|');
                for (int j = 0; j < Modes[i].InitRank.Length; j++) {
                    Modes[i].InitRank[j] = int.Parse(ranks[j]);
                }

                string[] goldBoxes = rowMode.Attribute("GoldBox").Value.Split('|');
                for (int j = 0; j < Modes[i].InitGoldBox.Length; j++) {
                    string[] inGoldBox = goldBoxes[j].Split(',');
                    for (int k = 0; k < inGoldBox.Length; k++) {
                        Modes[i].InitGoldBox[j][k] = int.Parse(inGoldBox[k]);
                    }
                }
            }
        }
    }

    public static void ReadStaticConfig() {
        readStaticConfig();
        readProductConfig();
    }
}
