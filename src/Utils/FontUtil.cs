/*
 * Returns the full path of the first listed font file found in the system fonts folder, or an
 * empty string when none exists.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LanroVel.Utils
{
    class FontUtil
    {
        private static string sysFontPath = Environment.GetFolderPath(Environment.SpecialFolder.Fonts);

        public static string GetFontZhTW()
        {
            // windows下
            List<string> zhTwFonts = new List<string> { "mingliu.ttc", "msjh.ttc", "msjhbd.ttc", "msjhl.ttc" };
            // Stays empty when no listed file exists, so callers get an empty string rather than
            // null.
            string fontPath = string.Empty;
            // List order sets preference: the first existing file wins.
            foreach (string item in zhTwFonts)
            {
                var fullPath = Path.Combine(sysFontPath, item);
                // 存在字体，则退出
                if (File.Exists(fullPath))
                {
                    fontPath = fullPath;
                    break;
                }
            }

            // ToLower makes the check case-insensitive, so ".TTC" also gets the suffix.
            if (Path.GetExtension(fontPath).ToLower() == ".ttc")
            {
                // 如果是ttc，需要加后面的“,0”
                fontPath += ",0";
            }

            return fontPath;
        }
    }
}
