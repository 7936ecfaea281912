/*
 * Drives the host player by text commands and checks its printed output: a sample script from the
 * menu to an unlocked map node, the usage text for rejected commands, and a bench GUI button's
 * animation.
 */
using System.IO;
using System.Linq;
using Xunit;

public class HostTests : GameTest
{
    [Fact]
    public void TheSamplePlaysFromTheMenuToTheNextNodeUnlocked()
    {
        Assert.StartsWith("[MainMenuWindow]", Start());
        // Commands come from sample.txt beside the test binaries; blank lines and lines starting
        // with # are skipped.
        var commands = File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "sample.txt"))
            .Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")).ToArray();
        string output = Run(commands);
        Assert.DoesNotContain("ERROR", output);
        Assert.Contains("world 1 level 1, playing | player", output);
        Assert.Contains("dial 3-4-1", output);
        Assert.Contains("world 1 level 1, playing, won", output);
        // Output ends with a newline, so [^2] is the last state line.
        Assert.EndsWith("maps 1[C U L* L L] 2[L L L]", output.Split('\n')[^2].Split(" | camera")[0]);
        Assert.StartsWith("[MapWindow]", output.Split('\n')[^2]);
    }

    [Fact]
    public void AnUnknownCommandPrintsTheUsage()
    {
        Start();
        Assert.StartsWith(HostPlayer.Usage, Run("jump 3"));
        Assert.StartsWith(HostPlayer.Usage, Run("draw 3 9"));
    }

    [Fact]
    public void ABenchsGuiButtonPlaysItsAnimation()
    {
        Start(bench: true);
        string line = Run("gui 100 50").Split('\n')[^2];
        Assert.Contains("AnimationTester (-2.0, 3.0) scale (0.0, 0.0)", line);
        Assert.Contains("AnimationTester (-2.0, 3.0) scale (1.0, 1.0)", Run("wait 0.5"));
    }
}
