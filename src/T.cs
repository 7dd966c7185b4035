namespace LanroVel
{
    /// <summary>
    /// The program's texts. The source texts are Chinese, the program's language ("zh"), so for
    /// it a text is its own translation.
    /// </summary>
    public static class T
    {
        public static string CurrLang = "zh";

        public static string _(string text)
        {
            return text;
        }
    }
}
