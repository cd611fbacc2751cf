namespace FontAwesome
{
    /// <summary>
    /// Font Awesome 5 glyphs (the FontAwesomeSolid font) by name.
    /// </summary>
    public static class FontAwesomeIcons
    {
        public const string Gift = "\uf06b";
        public const string Users = "\uf0c0";
        public const string Cog = "\uf013";
        public const string InfoCircle = "\uf05a";
    }
}
