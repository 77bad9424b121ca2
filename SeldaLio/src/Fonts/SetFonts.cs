namespace SeldaLio.Fonts
{
    /// <summary>The font sizes that the request forms give their labels and entries.</summary>
    public static class SetFonts
    {
        public const double FontSize11 = 11;
        public const double FontSize12 = 12;
    }
}
