namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Specifies the pixel layout of a rendering surface.
    /// </summary>
    public enum PdfRenderingSurfaceType
    {
        /// <summary>
        /// Unknown is 0 so an unset value never counts as a real pixel layout; names give channel
        /// order and storage type.
        /// </summary>
        Unknown = 0,
        ArgbInt = 1,
        ArgbByte = 2,
        RgbaInt = 3,
        RgbaByte = 4,
        RgbByte = 5,
        BgraInt = 6,
        BgraByte = 7,
        BgrByte = 8,
        Gray8 = 9,
        BlackWhite = 10,
    }
}
