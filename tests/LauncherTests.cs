/*
 * Runs each launcher executable under Mono with the arguments "one two" and checks that it exits
 * with zero and prints exactly the engine's one summary line. Run finds the executable from this
 * test project's own output folder, so both must be built in the same configuration.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class LauncherTests
{
    /// <summary>
    /// Runs a launcher built in the same configuration as this test project, with Mono.
    /// </summary>
    static string Run(string program, out int exitCode)
    {
        // The base directory sits in a folder such as bin/Debug/net48, so its parent is the
        // configuration folder, for example Debug.
        DirectoryInfo configuration = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent;
        // Three levels up from Debug is the solution root, giving
        // root/SCRChanger/bin/Debug/net48/SCRChanger.exe.
        string exe = Path.Combine(configuration.Parent.Parent.Parent.FullName, program, "bin", configuration.Name, "net48", program + ".exe");
        ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" one two")
        {
            UseShellExecute = false,
            RedirectStandardOutput = true,
        };
        using (Process process = Process.Start(start))
        {
            // Reading all output before waiting keeps a full pipe from stalling the child process.
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            exitCode = process.ExitCode;
            // Trim drops the trailing newline, so the result compares with the expected single
            // line.
            return output.Trim();
        }
    }

    /// <summary>
    /// Each launcher registers every runtime library from its resources and hands its script
    /// parts and arguments to the engine.
    /// </summary>
    [Theory]
    [InlineData("SCRChanger", "SCRChanger: 13 script parts, 10 libraries (utopiat.Host.dll, Produire.Core.dll, "
        + "Produire.CoreLibrary.dll, Produire.Crypto.dll, Produire.Data.dll, Produire.File.dll, Produire.Network.dll, "
        + "Produire.SystemInfo.dll, Produire.WinControl.dll, utopiat.Control.dll), arguments: one two")]
    [InlineData("SpecialFolderNavigator", "SpecialFolderNavigator: 7 script parts, 9 libraries (utopiat.Host.dll, "
        + "Produire.Core.dll, Produire.CoreLibrary.dll, Produire.Crypto.dll, Produire.Data.dll, Produire.Network.dll, "
        + "Produire.SystemInfo.dll, Produire.WinControl.dll, utopiat.Control.dll), arguments: one two")]
    public void LauncherRunsItsScriptWithTheRuntimeLibraries(string program, string expected)
    {
        int exitCode;
        string line = Run(program, out exitCode);
        Assert.Equal(0, exitCode);
        Assert.Equal(expected, line);
    }
}
