// The game's data, through the game's own code.
using System;
using System.IO;
using Xunit;

public class BuildTests
{
    [Fact]
    public void ReadStaticConfigFillsBikesScenesModesAndProducts()
    {
        // PERSISTENT_DATA_PATH is set process-wide, so it also applies to any later code in this
        // test process. Each run gets a fresh, empty temporary folder before the config is read.
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory("save").FullName);
        GameConfig.ReadStaticConfig();
        Assert.Equal(6, GameConfig.Motos.Count);
        Assert.True(GameConfig.Scenes.Count >= 2);
        Assert.True(GameConfig.Modes.Count >= 5);
        Assert.False(string.IsNullOrEmpty(GameConfig.Motos[1].DataKey));
        // Each ProductType value must have a product with a pay code, so adding an enum member
        // needs a matching product entry.
        foreach (ProductType t in Enum.GetValues(typeof(ProductType)))
            Assert.False(string.IsNullOrEmpty(GameConfig.Products[t].PayCode));
    }
}
