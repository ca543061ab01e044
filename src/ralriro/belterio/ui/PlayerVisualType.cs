namespace ralriro.belterio.ui
{
    /// <summary>
    /// Types of visuals that can be customized.
    /// </summary>
    public enum PlayerVisualType
    {
        /// <summary>
        /// Gender is 0 and is the default value of this type.
        /// </summary>
        Gender, Clothes, Accessories, SkinColor, EyeShape, HairStyle,
        EyeColor, HairColor
    }
}
