/*
 * Base for span blenders whose virtual methods each take a destination array with an offset, a
 * pixel count, a mask array with an offset, and either a source array with its offset or one
 * packed int color. Every method here throws NotSupportedException except the color overload of
 * DisconnectProject, whose body is empty. A subclass must therefore override each overload it is
 * called through. The blending subclasses override all of them to blend count pixels into
 * destination, weighted per pixel by the mask.
 */
using System;
namespace MivaFen.Render.Uwp;
internal class NodeDesigner
{
    public NodeDesigner()
    {
    }

    /// <summary>
    /// Overloads come in pairs: one blends a source span and the other blends one color over the
    /// span. Only these int[] JoinTemplate overloads work on packed pixels; all the others use byte
    /// arrays.
    /// </summary>
    internal virtual void JoinTemplate(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
        throw new NotSupportedException();
    }

    internal virtual void JoinTemplate(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
        throw new NotSupportedException();
    }

    internal virtual void JoinTemplate(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
        throw new NotSupportedException();
    }

    internal virtual void JoinTemplate(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
        throw new NotSupportedException();
    }

    internal virtual void LoadDrive(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
        throw new NotSupportedException();
    }

    internal virtual void LoadDrive(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
        throw new NotSupportedException();
    }

    internal virtual void IncreaseFunction(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
        throw new NotSupportedException();
    }

    internal virtual void IncreaseFunction(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
        throw new NotSupportedException();
    }

    internal virtual void DisconnectProject(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Unlike every other member, this body is empty, so a call that reaches the base returns and
    /// leaves destination unchanged.
    /// </summary>
    internal virtual void DisconnectProject(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
    }
}
