/*
 * Drives the whole example through text lines, the same commands a user would type, and checks
 * scene objects, the store and the printed output. The constructor gives each test a fresh start
 * and captures console output in a buffer. Tests that export or import also start a local build
 * service on a free port and restart the example against it. Helpers look up scene objects by name
 * through Host, and Dispose restores the console and stops any service.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The planner's jobs, each through the example's scene and its input lines.
/// </summary>
public class ExampleTests : IDisposable
{
    private readonly TextWriter console = Console.Out;
    private readonly StringWriter output = new StringWriter();
    private readonly StringWriter serviceLog = new StringWriter();
    /// <summary>
    /// Set only by StartWithService and null in tests that need no service, hence the check in
    /// Dispose.
    /// </summary>
    private HttpListener service;

    public ExampleTests()
    {
        Console.SetOut(this.output);
        // No save file and the default service address; tests that need another file or address
        // call Example.Start again to start over.
        Example.Start(null, Example.DefaultServiceAddress);
    }

    public void Dispose()
    {
        Console.SetOut(this.console);
        if (this.service != null)
        {
            this.service.Stop();
        }
    }

    private static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    /// <summary>
    /// Starts the build service on a free port, then the example pointed at it.
    /// </summary>
    private void StartWithService()
    {
        var port = FreePort();
        this.service = BuildService.Listen(port);
        // Serve runs on a background thread so it won't keep the process alive. The example is
        // started after the listener, so its startup requests find the service up.
        new Thread(() => BuildService.Serve(this.service, this.serviceLog)) { IsBackground = true }.Start();
        Example.Start(null, "http://127.0.0.1:" + port + "/wtc/");
    }

    private static void Run(params string[] lines)
    {
        foreach (var line in lines)
        {
            Example.Execute(line);
        }
    }

    private static T Get<T>(string name) where T : class
    {
        return Host.Find(name).GetComponent<T>();
    }

    private static string TextOf(string name)
    {
        return Get<Text>(name).text;
    }

    private static bool Shown(string name)
    {
        // For sections and the preview, shown means a unit scale; menus are checked through
        // activeSelf instead.
        return Host.Find(name).transform.localScale == Vector3.one;
    }

    /// <summary>
    /// Saves full ranks from skill 0 on until total points stand in the slot.
    /// </summary>
    private static void SaveRanks(int slot, int total)
    {
        for (int id = 0; id < 70; id++)
        {
            // Ranks run 1 to 5 by id, so each five ids hold 15 points. With a total of 69, ids
            // 0-19 take 60, ids 20, 21 and 22 take 1, 2 and 3, and id 23 takes the last 3. Every
            // later id gets rank 0, which overwrites anything stored there.
            var rank = Math.Min(1 + id % 5, total);
            PlayerPrefs.SetInt("BUILD" + slot + "SKILL" + id, rank);
            total -= rank;
        }
    }

    [Fact]
    public void TheBuildMenuShowsSavedCountsAfterARestart()
    {
        var file = Path.GetTempFileName();
        Example.Start(file, Example.DefaultServiceAddress);
        // Skill0 and Skill20 each get one rank in slot two; the example is then started again from
        // the same file.
        Run("Witcher SetBuildTwo", "Skill0 Click", "Preview ClickPlus", "Skill20 Click", "Preview ClickPlus");

        Example.Start(file, Example.DefaultServiceAddress);
        File.Delete(file);

        Assert.Equal("1/1/0/0", TextOf("BuildButton2Text"));
        Assert.Equal("0/0/0/0", TextOf("BuildButton0Text"));
    }

    [Fact]
    public void OpeningASlotLoadsItsBuild()
    {
        PlayerPrefs.SetInt("BUILD1SKILL3", 2);
        PlayerPrefs.SetInt("BUILD1MUTAGENSLOT0", 3);
        PlayerPrefs.SetInt("BUILD1MUTAGEN0", (int)Mutagen.Red);

        Run("Witcher SetBuildOne");

        Assert.False(Host.Find("MenuZero").activeSelf);
        Assert.True(Host.Find("MenuOne").activeSelf && Shown("Section0") && !Shown("Section1"));
        // The rank of 2 set above shows in the skill's counter and, because the skill sits in
        // mutagen slot 0, in that slot's text too.
        Assert.Equal("2/4", TextOf("Skill3Counter"));
        Assert.Equal("2/4", TextOf("Slot0Text"));
        Assert.Equal(Color.red, Get<Image>("Mutagen0ToSkillOne").color);
    }

    [Fact]
    public void APreviewShowsTheRanksOrThePointsALockedSkillNeeds()
    {
        Run("Witcher SetBuildZero", "Skill1 Click", "Preview ClickPlus");

        Assert.Equal("Skill 1", TextOf("PreviewTitle"));
        Assert.Equal("1/2", TextOf("PreviewRank"));
        Assert.Contains("Actual rank:\nSkill 1, rank 1\n\nNext rank:\nSkill 1, rank 2", TextOf("PreviewDescription"));

        Run("Skill5 Click");

        // Skill5 needs six points spent in the tiers below it, and while it is locked the preview
        // offers no plus button.
        Assert.StartsWith("You need 6 points in the previous tiers", TextOf("PreviewDescription"));
        Assert.False(Host.Find("PreviewPlus").activeSelf);
    }

    [Fact]
    public void RankingCountsPointsPerTabAndSlot()
    {
        Run("Witcher SetBuildOne", "Skill0 Click", "Preview ClickPlus", "Skill60 Click", "Preview ClickPlus");

        Assert.Equal("1/1", TextOf("Skill0Counter"));
        // Skill0 and Skill60 count toward different tab headers, and each header shows its own
        // total.
        Assert.Equal("1/20", TextOf("RedTabHeader"));
        Assert.Equal("1/10", TextOf("YellowTabHeader"));
        Assert.Equal("Points Spent: 2", TextOf("Points"));
        Assert.Equal(1, PlayerPrefs.GetInt("BUILD1SKILL60"));
        Assert.Equal(0, PlayerPrefs.GetInt("BUILD0SKILL60"));

        // With 69 points the counter stays white, and the rank on Skill23 makes 70 and turns it
        // yellow. With 89 saved, ids 25-28 take 1 to 4 and id 29 takes the last 4, so one more
        // rank there gives 90 and turns the counter red.
        SaveRanks(0, 69);
        Run("Witcher SetBuildZero");
        Assert.Equal(Color.white, Get<Text>("Points").color);
        Run("Skill23 Click", "Preview ClickPlus");
        Assert.Equal(Color.yellow, Get<Text>("Points").color);

        SaveRanks(0, 89);
        Run("Witcher SetBuildZero", "Skill29 Click", "Preview ClickPlus");
        Assert.Equal("Points Spent: 90", TextOf("Points"));
        Assert.Equal(Color.red, Get<Text>("Points").color);
    }

    [Fact]
    public void AHigherTierUnlocksWithEnoughPointsBelowIt()
    {
        Run("Witcher SetBuildZero", "Skill4 Click");
        // Five ranks on Skill4 are one short of the six points Skill5 needs, so it stays half
        // transparent until a rank on Skill0 adds the sixth.
        Run("Preview ClickPlus", "Preview ClickPlus", "Preview ClickPlus", "Preview ClickPlus", "Preview ClickPlus");

        Assert.Equal(new Color(1, 1, 1, 0.5F), Get<Image>("Skill5").color);

        Run("Skill0 Click", "Preview ClickPlus");

        Assert.Equal(Color.white, Get<Image>("Skill5").color);
        Assert.True(Get<WitcherSkill>("Skill5").Available);
    }

    [Fact]
    public void ASectionShowsAloneAndHidesThePreview()
    {
        // Going to section 2 hides the open preview, and the listing of MenuOne prints only that
        // section; clicking a skill shows the preview again.
        Run("Witcher SetBuildZero", "Skill0 Click", "Witcher GoToSection 2", "show MenuOne");

        Assert.Contains("  Section2\n", this.output.ToString());
        Assert.DoesNotContain("Section0", this.output.ToString());
        Assert.False(Shown("Preview"));

        Run("Skill40 Click");
        Assert.True(Shown("Preview"));
        Run("Preview ClosePreview");
        Assert.False(Shown("Preview"));
    }

    [Fact]
    public void ARankedSkillGoesIntoOneMutagenSlotAtATime()
    {
        Run("Witcher SetBuildZero", "Skill0 Click", "Preview ClickPlus", "Witcher ActiveSelectionMode 3");
        Assert.Equal("Select a skill to put it in the slot", TextOf("Points"));

        Run("Skill1 Click");
        Assert.Null(Get<WitcherMutagenSlot>("Slot3").Skill);

        // Skill1 has no rank and is not placed. Skill0 then goes into slot 3, and putting it into
        // slot 5 takes it out of slot 3. Choosing slot 5 again empties it and stores -1.
        Run("Skill0 Click", "Witcher ActiveSelectionMode 5", "Skill0 Click");
        Assert.Null(Get<WitcherMutagenSlot>("Slot3").Skill);
        Assert.Equal(0, Get<WitcherMutagenSlot>("Slot5").Skill.Id);
        Assert.True(Shown("Section4"));

        Run("Witcher ActiveSelectionMode 5");
        Assert.Null(Get<WitcherMutagenSlot>("Slot5").Skill);
        Assert.Equal(-1, PlayerPrefs.GetInt("BUILD0MUTAGENSLOT5"));
    }

    [Fact]
    public void AMutagenLightsTheLinksToRankedSkillsOfItsColour()
    {
        Run("Witcher SetBuildZero", "Skill40 Click", "Preview ClickPlus", "Witcher ActiveSelectionMode 1", "Skill40 Click");

        // Skill40 is ranked and placed in mutagen slot 1. Green lights only the link to that side,
        // red leaves it black, and four more presses bring green back.
        Run("Mutagen0 NextMutagen");
        Assert.Equal(Color.green, Get<Image>("Mutagen0ToSkillTwo").color);
        Assert.Equal(Color.black, Get<Image>("Mutagen0ToSkillOne").color);

        Run("Mutagen0 NextMutagen");
        Assert.Equal(Mutagen.Red, Get<WitcherMutagen>("Mutagen0").Mutagen);
        Assert.Equal(Color.black, Get<Image>("Mutagen0ToSkillTwo").color);
        Assert.Equal((int)Mutagen.Red, PlayerPrefs.GetInt("BUILD0MUTAGEN0"));

        Run("Mutagen0 NextMutagen", "Mutagen0 NextMutagen", "Mutagen0 NextMutagen");
        Assert.Equal(Mutagen.Green, Get<WitcherMutagen>("Mutagen0").Mutagen);
        // Taking away Skill40's rank darkens the lit link, even though the mutagen is still green.
        Run("Skill40 Click", "Preview ClickMinus");
        Assert.Equal(Color.black, Get<Image>("Mutagen0FirstHorizontal").color);
    }

    [Fact]
    public void ResettingASlotEmptiesIt()
    {
        Run("Witcher SetBuildZero", "Skill0 Click", "Preview ClickPlus", "Witcher ActiveSelectionMode 0", "Skill0 Click");

        Run("Witcher ResetBuildZero");

        Assert.Equal("0/1", TextOf("Skill0Counter"));
        Assert.Null(Get<WitcherMutagenSlot>("Slot0").Skill);
        Assert.Equal("0/0/0/0", TextOf("BuildButton0Text"));
    }

    [Fact]
    public void TheBackKeyStepsBackThenQuitsWhenPressedTwice()
    {
        // Each Escape steps back one level: selection mode, then the open preview, then the build
        // menu. On the main menu the button reads QUIT.
        Run("Witcher SetBuildZero", "Skill0 Click", "Witcher ActiveSelectionMode 3", "key Escape");
        Assert.False(Witcher.Instance.SelectionMode);

        Run("Skill0 Click", "key Escape");
        Assert.False(Shown("Preview"));
        Assert.True(Host.Find("MenuOne").activeSelf);

        Run("key Escape", "key Escape");
        Assert.True(Host.Find("MenuZero").activeSelf);
        Assert.Equal("QUIT", TextOf("BackText"));

        // After two seconds without another press the button reads BACK again; two presses one
        // second apart request the quit.
        Run("wait 2");
        Assert.Equal("BACK", TextOf("BackText"));

        Run("key Escape", "wait 1", "key Escape");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void AVoiceLinePlaysAndItsObjectGoesAfterFiveSeconds()
    {
        Run("Witcher PlayRandomAudio");

        Assert.Contains("Playing sound: VoiceLine", this.output.ToString());
        Assert.NotNull(Host.Find("Voice(Clone)"));

        Run("wait 5");
        Assert.Null(Host.Find("Voice(Clone)"));
    }

    [Fact]
    public void ThePageLinkPrintsItsUrl()
    {
        Run("PageLink OpenURL");

        Assert.Contains("Opening URL: fb://page/", this.output.ToString());
    }

    [Fact]
    public void AnExportedBuildImportsByItsIdIntoAnotherSlot()
    {
        this.StartWithService();
        Run("Witcher SetBuildZero", "Skill0 Click", "Preview ClickPlus", "key Escape", "key Escape");

        // Exporting puts the new numeric id in the on-screen keyboard. An empty entry while
        // importing to slot one closes the loading panel and changes nothing.
        Run("Witcher ExportBuildZero", "Witcher ImportToBuildOne");
        var id = Host.Keyboard.text;
        Assert.Matches("^[0-9]+$", id);
        Assert.Equal("Paste this id to a friend to let him/her import the selected build!", TextOf("LoadingText"));
        Run("type");
        Assert.False(Shown("Loading"));

        Run("Witcher ImportToBuildTwo");
        Assert.Equal("Paste the id of a build to load it in the selected slot!", TextOf("LoadingText"));
        // Typing the id during the import to slot two loads the build there and opens that slot;
        // slot one stays empty.
        Run("type " + id);

        Assert.Equal(2, Witcher.Instance.CurrentBuildNumber);
        Assert.Equal("1/1", TextOf("Skill0Counter"));
        Assert.Equal("1/0/0/0", TextOf("BuildButton2Text"));
        Assert.Equal("0/0/0/0", TextOf("BuildButton1Text"));
    }

    [Fact]
    public void AnUnknownOrEmptyIdImportsNothing()
    {
        this.StartWithService();

        Run("Witcher ImportToBuildOne", "type 999");
        Assert.Equal("Error: not a valid build", TextOf("LoadingText"));

        Run("wait 1", "Witcher ImportToBuildOne", "type", "wait 1");
        Assert.False(Shown("Loading"));
        Assert.True(Host.Find("MenuZero").activeSelf);
    }

    [Fact]
    public void AnExportWithNoServiceShowsAnError()
    {
        // A free port with nothing listening, so the export request fails.
        Example.Start(null, "http://127.0.0.1:" + FreePort() + "/wtc/");

        Run("Witcher ExportBuildZero");

        Assert.Equal("ERROR", Host.Keyboard.text);
    }

    [Fact]
    public void TheStartLogsTheDeviceAndRequestsABanner()
    {
        this.StartWithService();

        // The start logs the device to the service by its identifier and prints a banner request
        // locally.
        Assert.Contains("Device logged: Android_" + SystemInfo.deviceUniqueIdentifier, this.serviceLog.ToString());
        Assert.Contains("Ad banner requested: ", this.output.ToString());
    }
}
