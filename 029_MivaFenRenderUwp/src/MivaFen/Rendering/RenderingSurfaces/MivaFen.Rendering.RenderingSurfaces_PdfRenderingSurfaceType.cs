/*
 * Surface pixel layouts in int and byte forms, plus Gray8, BlackWhite and Unknown.
 */
namespace MivaFen.Rendering.RenderingSurfaces;

public enum PdfRenderingSurfaceType
{
    Unknown,
    ArgbInt,
    ArgbByte,
    RgbaInt,
    RgbaByte,
    RgbByte,
    BgraInt,
    BgraByte,
    BgrByte,
    Gray8,
    BlackWhite
}
