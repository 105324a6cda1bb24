/*
 * Image scaling choices: nearest neighbour, bilinear or bicubic; NearestNeighbour is 0.
 */
namespace MivaFen.Rendering;

public enum PdfRendererImageScalingMode
{
    NearestNeighbour,
    Bilinear,
    Bicubic
}
