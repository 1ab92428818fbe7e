/*
 * Checks the shutdown wrapper's call with the reboot and force flags combined, and checks that
 * CGetAssemblyInfo reads the file version of the ToolLibrary assembly.
 */
using System;
using System.Linq;
using System.Reflection;
using GetAssemblyInfo;
using ToolLibrary;
using Xunit;

namespace ArrowBackup.Tests
{
    public class ShutdownAndVersionTests
    {
        [Fact]
        public void DoExitWindowsCallsExitWindowsEx()
        {
            Assert.True(ShutdownLibWrap.DoExitWindows(ShutdownLibWrap.Reboot | ShutdownLibWrap.Force));
        }

        [Fact]
        public void GetAssemblyInfoReadsTheFileVersion()
        {
            Assembly aLibrary = typeof(CFolderMirror).Assembly;
            // The expected version comes from the assembly's AssemblyFileVersion attribute and is
            // split into its four parts to compare with the part properties.
            Version vFile = new Version(aLibrary.GetCustomAttribute<AssemblyFileVersionAttribute>().Version);
            CGetAssemblyInfo cInfo = new CGetAssemblyInfo();

            Assert.True(cInfo.GetAssemblyInfo(aLibrary.Location));

            Assert.Equal(vFile.ToString(), cInfo.GetFileVersion);
            Assert.Equal(new[] { vFile.Major, vFile.Minor, vFile.Build, vFile.Revision }.Select(i => i.ToString()),
                new[] { cInfo.GetFileMajorPart, cInfo.GetFileMinorPart, cInfo.GetFileBuildPart, cInfo.GetFilePrivatePart });
        }
    }
}
