/*
 * Declares the base for in-place pixel-blending routines. Every overload takes a destination
 * buffer, its start offset and a pixel count, plus a coverage mask with one byte per pixel and the
 * mask's own offset. Subclasses override these methods. Any overload a subclass does not override
 * throws NotSupportedException, except the six-argument DisableProject.
 */
namespace MivaFen.Render.Uwp;
class ActionProvider
{
    public ActionProvider()
    {
    }
    /// <summary>
    /// Seven-argument shape: destination, destination offset, count, source pixel array, source
    /// offset, mask bytes, mask offset. Pixel i reads mask byte pathID + i.
    /// </summary>
    internal virtual void LoadPath(int[] pathCollection, int generatorEnabled, int sessionLength, int[] currentFilter, int rootOutput, byte[] addressLength, int pathID)
    {
        throw new System.NotSupportedException();
    }
    /// <summary>
    /// Six-argument shape: the fourth argument is one packed colour used for every pixel, and the
    /// fifth and sixth are the mask array and its offset.
    /// </summary>
    internal virtual void LoadPath(int[] pathCollection, int generatorEnabled, int sessionLength, int currentFilter, byte[] rootOutput, int addressLength)
    {
        throw new System.NotSupportedException();
    }
    internal virtual void LoadPath(byte[] pathCollection, int generatorEnabled, int sessionLength, byte[] currentFilter, int rootOutput, byte[] addressLength, int pathID)
    {
        throw new System.NotSupportedException();
    }
    internal virtual void LoadPath(byte[] pathCollection, int generatorEnabled, int sessionLength, int currentFilter, byte[] rootOutput, int addressLength)
    {
        throw new System.NotSupportedException();
    }
    internal virtual void CopyDrive(byte[] pathCollection, int generatorEnabled, int sessionLength, byte[] currentFilter, int rootOutput, byte[] addressLength, int pathID)
    {
        throw new System.NotSupportedException();
    }
    internal virtual void CopyDrive(byte[] pathCollection, int generatorEnabled, int sessionLength, int currentFilter, byte[] rootOutput, int addressLength)
    {
        throw new System.NotSupportedException();
    }
    internal virtual void OrderDevice(byte[] pathCollection, int generatorEnabled, int sessionLength, byte[] currentFilter, int rootOutput, byte[] addressLength, int pathID)
    {
        throw new System.NotSupportedException();
    }
    internal virtual void OrderDevice(byte[] pathCollection, int generatorEnabled, int sessionLength, int currentFilter, byte[] rootOutput, int addressLength)
    {
        throw new System.NotSupportedException();
    }
    internal virtual void DisableProject(byte[] pathCollection, int generatorEnabled, int sessionLength, byte[] currentFilter, int rootOutput, byte[] addressLength, int pathID)
    {
        throw new System.NotSupportedException();
    }
    /// <summary>
    /// When it is not overridden, this overload returns without touching the buffer instead of
    /// throwing.
    /// </summary>
    internal virtual void DisableProject(byte[] pathCollection, int generatorEnabled, int sessionLength, int currentFilter, byte[] rootOutput, int addressLength)
    {
    }
}
