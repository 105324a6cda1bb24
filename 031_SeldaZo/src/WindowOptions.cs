using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo;

/// <summary>
/// Represents a clipping mask placed at an offset.
/// </summary>
internal class WindowOptions
{
    /// <summary>
    /// offsetX, offsetY and stride are passed on to the mask surface to map device pixels to mask
    /// indices.
    /// </summary>
    private int offsetX;
    private int offsetY;
    private int stride;
    /// <summary>
    /// height is stored but is not read by any method shown here.
    /// </summary>
    private int height;

    internal IMaskRenderingSurface wrapperInstance;

    /// <summary>
    /// Construct a new instance of the class <see cref="WindowOptions"/>.
    /// </summary>
    internal WindowOptions()
    {
        offsetX = 0;
        offsetY = 0;
        stride = 0;
        height = 0;
        wrapperInstance = null;
    }

    /// <summary>
    /// Construct a new instance of the class <see cref="WindowOptions"/> from a mask surface.
    /// </summary>
    /// <param name="mask">Mask surface that is the basis for creating <see cref="WindowOptions"/>.</param>
    /// <param name="offsetX">Horizontal offset of the mask.</param>
    /// <param name="offsetY">Vertical offset of the mask.</param>
    /// <param name="stride">Width of a mask row.</param>
    /// <param name="height">Height of the mask.</param>
    internal WindowOptions(IMaskRenderingSurface mask, int offsetX, int offsetY, int stride, int height)
    {
        // Same as building an empty instance and then calling CloneCondition with these values.
        CloneCondition(mask, offsetX, offsetY, stride, height);
    }

    internal int CleanDevice(int x, int y)
    {
        // The parameterless constructor leaves wrapperInstance null. It must be set before this is
        // called.
        return wrapperInstance.GetIndexForPixel(x, y, this.offsetX, offsetY, this.stride);
    }

    internal byte[] DetachVector(int y)
    {
        // Returns the mask row for device row y, shifted by offsetY.
        return wrapperInstance.GetMaskLine(y, this.offsetY);
    }

    internal void CloneCondition(IMaskRenderingSurface mask, int offsetX, int offsetY, int stride, int height)
    {
        this.wrapperInstance = mask;
        this.offsetX = offsetX;
        this.offsetY = offsetY;
        this.stride = stride;
        this.height = height;
    }
}
