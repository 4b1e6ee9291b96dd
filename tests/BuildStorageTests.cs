/*
 * Checks that a build saved in one slot survives export and import into another, that a malformed
 * build string is refused before anything is stored, and that the number converter works both ways
 * with a chosen radix. PlayerPrefs is static and shared, so each test reloads it in the
 * constructor, and parallel test runs are turned off for the assembly.
 */
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BuildStorageTests
{
    public BuildStorageTests()
    {
        // Reloads the shared store before each test; the checks below rely on slots they don't set
        // being unset.
        PlayerPrefs.Load(null);
    }

    [Fact]
    public void AnExportedBuildImportsIntoAnotherSlot()
    {
        PlayerPrefs.SetInt("BUILD0SKILL3", 2);
        PlayerPrefs.SetInt("BUILD0SKILL25", 1);
        PlayerPrefs.SetInt("BUILD0SKILL69", 5);
        PlayerPrefs.SetInt("BUILD0MUTAGENSLOT4", 25);
        PlayerPrefs.SetInt("BUILD0MUTAGEN1", 3);
        var build = new WitcherBuildExporter(0).Export();

        new WitcherBuildImporter(2).ImportBuild(build);

        // The round trip must give back the same string, and the import also writes the per-colour
        // counts read below.
        Assert.Equal(build, new WitcherBuildExporter(2).Export());
        Assert.Equal(5, PlayerPrefs.GetInt("BUILD2SKILL69"));
        Assert.Equal(25, PlayerPrefs.GetInt("BUILD2MUTAGENSLOT4"));
        Assert.Equal("1/1/0/1", string.Join("/", PlayerPrefs.GetInt("RED_2"), PlayerPrefs.GetInt("BLUE_2"),
                                            PlayerPrefs.GetInt("GREEN_2"), PlayerPrefs.GetInt("YELLOW_2")));
    }

    [Theory]
    [InlineData("123_-1.-1.-1.-1.-1.-1.-1.-1.-1.-1.-1.-1_0000", "Skill points")]
    [InlineData(AWitcherBuildHandler.EMPTY_SKILLS + "_-1.-1_0000", "Selected skills")]
    [InlineData(AWitcherBuildHandler.EMPTY_SKILLS + "_-1.-1.-1.-1.-1.-1.-1.-1.-1.-1.-1.x_0000", "Selected skills")]
    [InlineData(AWitcherBuildHandler.EMPTY_SKILLS + "_" + AWitcherBuildHandler.MUTAGENS_IDS + "_00a0", "Mutagens")]
    public void AMalformedBuildIsRefusedBeforeAnythingIsStored(string build, string part)
    {
        var error = Assert.Throws<ArgumentException>(() => new WitcherBuildImporter(1).ImportBuild(build));

        Assert.StartsWith(part, error.Message);
        // A default of -1 coming back shows that slot 1 got no skill entry, so the string is
        // checked before anything is written.
        Assert.Equal(-1, PlayerPrefs.GetInt("BUILD1SKILL0", -1));
    }

    [Fact]
    public void NumbersConvertBothWays()
    {
        var converter = new WitcherNumberConverter();

        Assert.Equal("1a", converter.DecimalToArbitrarySystem(100));
        Assert.Equal(100, converter.ArbitraryToDecimalSystem("1a"));
        // 255 = 15*16 + 15 gives FF in radix 16, and the sign is kept as a leading minus.
        Assert.Equal("-FF", converter.DecimalToArbitrarySystem(-255, 16));
        Assert.Equal(-255, converter.ArbitraryToDecimalSystem("-FF", 16));
    }

    [Fact]
    public void TheConverterRefusesABadRadixOrDigit()
    {
        var converter = new WitcherNumberConverter();

        // A radix of 1 and one of 66 are refused, and so is a '#', which is not a digit in the
        // default radix.
        Assert.Throws<ArgumentException>(() => converter.DecimalToArbitrarySystem(5, 1));
        Assert.Throws<ArgumentException>(() => converter.ArbitraryToDecimalSystem("5", 66));
        Assert.Throws<ArgumentException>(() => converter.ArbitraryToDecimalSystem("1#"));
    }
}
