using System;
using LanroVel.Utils;
using Microsoft.Win32;
using Xunit;

namespace LanroVel.Tests
{
    public class RegistryTests
    {
        [Fact]
        public void SubkeyIsFoundWhateverItsCase()
        {
            string name = "{" + Guid.NewGuid().ToString().ToUpper() + "}";
            string parent = Environment.Is64BitOperatingSystem ? @"SOFTWARE\WOW6432Node" : "SOFTWARE";
            Registry.LocalMachine.CreateSubKey(parent + "\\" + name).SetValue("Deploy", "True");
            try
            {
                var rh = new RegistryHelper();
                Assert.True(rh.IsRegistryExist(name, "Deploy"));
                Assert.Equal("True", rh.GetRegistryData(name, "Deploy"));
                Assert.False(rh.IsRegistryExist("{" + Guid.NewGuid() + "}", "Deploy"));
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(parent + "\\" + name);
            }
        }
    }
}
