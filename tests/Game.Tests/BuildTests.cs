// The game's data and saved values, through the game's own code (issue: make the game build).
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

public class BuildTests
{
    static string NewSaveDir()
    {
        string dir = Directory.CreateTempSubdirectory("save").FullName;
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dir);
        return dir;
    }

    [Fact]
    public void ReadStaticConfigFillsBikesScenesModesAndProducts()
    {
        NewSaveDir();
        GameConfig.ReadStaticConfig();
        Assert.Equal(6, GameConfig.Motos.Count);
        Assert.True(GameConfig.Scenes.Count >= 2);
        Assert.True(GameConfig.Modes.Count >= 5);
        Assert.False(string.IsNullOrEmpty(GameConfig.Motos[1].DataKey));
        foreach (ProductType t in Enum.GetValues(typeof(ProductType)))
            Assert.False(string.IsNullOrEmpty(GameConfig.Products[t].PayCode));
    }

    [Fact]
    public void SavedValuesOfEachKindSurviveAFreshLoad()
    {
        string dir = NewSaveDir();
        DateTime when = new DateTime(2026, 5, 4, 3, 2, 1);
        PlayerGameStatusSys.SetInt("i", 42);
        PlayerGameStatusSys.SetBool("b", true);
        PlayerGameStatusSys.SetString("s", "a=b\nc");
        PlayerGameStatusSys.Set("d", new[] { when, when.AddDays(1) });
        PlayerGameStatusSys.Set("p", new List<PlayerInfo> { new PlayerInfo("Ann") { Score = 12.5f } });
        PlayerGameStatusSys.SetArray("a", new object[] { true, 7 });
        PlayerGameStatusSys.Flush();

        NewSaveDir();
        Assert.Equal(0, PlayerGameStatusSys.GetInt("i"));
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dir);
        Assert.Equal(42, PlayerGameStatusSys.GetInt("i"));
        Assert.True(PlayerGameStatusSys.GetBool("b"));
        Assert.Equal("a=b\nc", PlayerGameStatusSys.GetString("s"));
        Assert.Null(PlayerGameStatusSys.GetString("missing"));
        Assert.Equal(new[] { when, when.AddDays(1) }, PlayerGameStatusSys.Get<DateTime[]>("d"));
        List<PlayerInfo> players = PlayerGameStatusSys.Get<List<PlayerInfo>>("p");
        Assert.Equal("Ann", players[0].Name);
        Assert.Equal(12.5f, players[0].Score);
        Assert.Equal(new object[] { true, 7 }, PlayerGameStatusSys.GetArray("a"));
    }

    [Fact]
    public void GetProductPicksTheCheapestProductThatCoversTheShortfall()
    {
        NewSaveDir();
        GameConfig.ReadStaticConfig();
        ProductCollection products = GameConfig.Products;
        products.GoldCount = 100;
        products.EmeraldCount = 0;
        ProductAttribute p = products.GetProduct(5100, 0);
        Assert.True(p.GoldCount >= 5000);
        foreach (ProductType t in Enum.GetValues(typeof(ProductType)))
            if (products[t].GoldCount >= 5000)
                Assert.True(Price(p) <= Price(products[t]));
        Assert.Null(products.GetProduct(100000000, 0));
    }

    static float Price(ProductAttribute p) { return float.Parse(p.Price, System.Globalization.CultureInfo.InvariantCulture); }

    [Fact]
    public void StringEncryptionRoundTrips()
    {
        NewSaveDir();
        string text = "<Products><Product Type=\"EMERALD\"/></Products>";
        Assert.Equal(text, StringEncryption.Decrypt(StringEncryption.Encrypt(text, "some key"), "some key"));
        Assert.Equal(text, StringEncryption.Decrypt(StringEncryption.Encrypt(text)));
        Assert.NotEqual(text, StringEncryption.Encrypt(text));
    }
}
