using System;
using Microsoft.Win32;

namespace LanroVel.Utils
{
    class RegistryHelper
    {
        /// <summary>
        /// 获取当前的注册表key
        /// </summary>
        private RegistryKey key;

        /// <summary>
        /// 查找目标注册表文件
        /// </summary>
        public RegistryHelper()
        {
            if (Environment.Is64BitOperatingSystem)
            {
                // On a 64-bit OS the 32-bit view under WOW6432Node is opened with write access.
                // This can fail or return null without administrator rights.
                key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node", true);
            }
            else
            {
                key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE", true);
            }
        }

        /// <summary>
        /// 创建注册表
        /// </summary>
        /// <param name="root">根目录，软件名称</param>
        /// <param name="registFileName">注册表路径</param>
        public bool CreateRegistFile(string root, string registFileName)
        {
            try
            {
                using (RegistryKey rk = key.OpenSubKey(root, true))
                {
                    rk.CreateSubKey(registFileName).Close();  //创建子目录
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 在注册表中添加数据
        /// </summary>
        /// <param name="root">根目录的名称 一般为软件名称</param>
        /// <param name="valueName">注册表项名称</param>
        /// <param name="valueDefaultValue">注册表项默认值</param>
        public bool addRegistItem(string root, string valueName, string valueDefaultValue)
        {
            try
            {
                using (RegistryKey rk = key.OpenSubKey(root, true))
                {
                    rk.SetValue(valueName, valueDefaultValue);  //将更改项写入注册表
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 读取注册表中的数据
        /// </summary>
        /// <param name="root">根目录的名称 一般为软件名称</param>
        /// <param name="name">待读取数据名称</param>
        public string GetRegistryData(string root, string name)
        {
            try
            {
                var value = "";
                using (var rk = key.OpenSubKey(root, true))
                {
                    if (rk != null)
                    {
                        // A missing value makes GetValue return null, so ToString throws and the
                        // method returns "False". A missing root returns an empty string.
                        value = rk.GetValue(name).ToString();
                    }
                }
                return value;
            }
            catch (Exception)
            {
                // "False" is returned as text on error, so callers must tell it apart from a
                // stored value.
                return "False";
            }
        }

        /// <summary>
        /// 向注册表中写入数据
        /// </summary>
        public bool SetRegistryData(string rootPath, string name, string value)
        {
            try
            {
                // The path is opened from HKEY_LOCAL_MACHINE directly, not under the software key.
                using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(rootPath, true))    //打开当前.net窗体应用程序对应的注册表键  值可以支持可写
                {
                    rk.SetValue(name, value);  //将更改项写入注册表 
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 若要打开待删除子项的父项，请调用带  一个参数的 RegistryKey.OpenSubKey 重载，并使用 true 指定该项可写。
        /// 该重载返回父项的 RegistryKey.特别说明：
        /// 若要删除子项及其所有值，请调用 DeleteSubKeyTree 方法。
        /// 无法删除有子项的子项。要删除子项及其所有值，请使用 DeleteSubKeyTree 方法。
        /// 若要删除注册表项的值，请使用 DeleteValue 方法。
        /// </summary>
        public void DeleteRegist(RegistryKey root, String subkey, String name)
        {
            RegistryKey rk = root.OpenSubKey(subkey, true);//打开当前.net窗体应用程序对应的注册表键  值可以支持可写
            if (rk == null)
            {
                return;
            }
            // Only a direct child subkey that matches the name is deleted, along with everything
            // beneath it; registry names are not case sensitive, so neither is the match.
            foreach (String keyName in rk.GetSubKeyNames())
            {
                if (string.Equals(keyName, name, StringComparison.OrdinalIgnoreCase))
                {
                    rk.DeleteSubKeyTree(name);
                }
            }
            rk.Close();
        }

        /// <summary>
        /// 查询是否存在指定的注册表目录
        /// </summary>
        public bool IsRegistryExist(string rootKey, string Value)
        {
            // The second argument is not used. Only subkey names directly under the current key
            // are checked; registry names are not case sensitive, so neither is the match.
            foreach (string rk in key.GetSubKeyNames())
            {
                if (string.Equals(rk, rootKey, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 查询注册表是否存值为KeyName的Value键
        /// </summary>
        public bool IsValueExist(RegistryKey root, string KeyName)
        {
            string[] valueNames = root.GetValueNames();
            // The caller's key is closed here, so it cannot be used after this call.
            root.Close();
            foreach (string item in valueNames)
            {
                if (item == KeyName)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
