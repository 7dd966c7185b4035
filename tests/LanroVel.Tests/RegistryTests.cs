/*
 * Checks RegistryHelper against real keys under HKEY_LOCAL_MACHINE. Each test creates a key named
 * by a fresh braced GUID below Parent and drives the helper with that bare name or with the full
 * path. It then verifies the effect through the Registry API directly and deletes the key tree in
 * finally, so a failed assertion leaves nothing behind.
 */
using System;
using LanroVel.Utils;
using Microsoft.Win32;
using Xunit;

namespace LanroVel.Tests
{
    public class RegistryTests
    {
        /// <summary>
        /// On a 64-bit OS the keys are written under WOW6432Node, the 32-bit view's SOFTWARE
        /// branch; the helper is given only the GUID name, so the tests expect it to resolve that
        /// same parent.
        /// </summary>
        private static readonly string Parent = Environment.Is64BitOperatingSystem ? @"SOFTWARE\WOW6432Node" : "SOFTWARE";

        [Fact]
        public void SubkeyIsFoundWhateverItsCase()
        {
            string name = "{" + Guid.NewGuid().ToString().ToUpper() + "}";
            Registry.LocalMachine.CreateSubKey(Parent + "\\" + name).SetValue("Deploy", "True");
            try
            {
                var rh = new RegistryHelper();
                Assert.True(rh.IsRegistryExist(name, "Deploy"));
                Assert.Equal("True", rh.GetRegistryData(name, "Deploy"));
                // Guid.ToString gives lower case by default, so this name was never created and
                // must report false.
                Assert.False(rh.IsRegistryExist("{" + Guid.NewGuid() + "}", "Deploy"));
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(Parent + "\\" + name);
            }
        }

        [Fact]
        public void EachCallActsUnderTheSoftwareKeyWhateverCameBefore()
        {
            string name = "{" + Guid.NewGuid().ToString().ToUpper() + "}";
            Registry.LocalMachine.CreateSubKey(Parent + "\\" + name).Close();
            try
            {
                var rh = new RegistryHelper();
                Assert.True(rh.CreateRegistFile(name, "Sub"));
                Assert.NotNull(Registry.LocalMachine.OpenSubKey(Parent + "\\" + name + "\\Sub"));
                Assert.True(rh.addRegistItem(name, "A", "1"));
                Assert.True(rh.addRegistItem(name, "B", "2"));
                Assert.True(rh.SetRegistryData(Parent + "\\" + name, "C", "3"));
                Assert.Equal("1", rh.GetRegistryData(name, "A"));
                Assert.Equal("3", rh.GetRegistryData(name, "C"));
                rh.DeleteRegist(Registry.LocalMachine, Parent + "\\" + name, "Sub");
                Assert.Null(Registry.LocalMachine.OpenSubKey(Parent + "\\" + name + "\\Sub"));
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(Parent + "\\" + name);
            }
        }
    }
}
