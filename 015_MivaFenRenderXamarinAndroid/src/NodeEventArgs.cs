/*
 * Declares ten virtual blend entry points in five named families. Each family has an overload that
 * reads a per-pixel source buffer and one that takes a single packed color, and both are gated by
 * one mask byte per pixel. Every default except one throws NotSupportedException, so a subclass
 * overrides only the layouts it handles and any other call fails at once.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
  /// <summary>
  /// Carries no fields; subclasses supply all behavior.
  /// </summary>
  internal class NodeEventArgs
  {
    public NodeEventArgs()
    {
    }

    /// <summary>
    /// Shared shape of the source overloads: count pixels, each buffer read from its own offset,
    /// one mask byte per pixel.
    /// </summary>
    internal virtual void HidePackage(
      int[] destination,
      int destinationOffset,
      int count,
      int[] source,
      int sourceOffset,
      byte[] mask,
      int maskOffset)
    {
      throw new NotSupportedException();
    }

    internal virtual void HidePackage(
      int[] destination,
      int destinationOffset,
      int count,
      int color,
      byte[] mask,
      int maskOffset)
    {
      throw new NotSupportedException();
    }

    internal virtual void HidePackage(
      byte[] destination,
      int destinationOffset,
      int count,
      byte[] source,
      int sourceOffset,
      byte[] mask,
      int maskOffset)
    {
      throw new NotSupportedException();
    }

    internal virtual void HidePackage(
      byte[] destination,
      int destinationOffset,
      int count,
      int color,
      byte[] mask,
      int maskOffset)
    {
      throw new NotSupportedException();
    }

    internal virtual void CopyClient(
      byte[] destination,
      int destinationOffset,
      int count,
      byte[] source,
      int sourceOffset,
      byte[] mask,
      int maskOffset)
    {
      throw new NotSupportedException();
    }

    internal virtual void CopyClient(
      byte[] destination,
      int destinationOffset,
      int count,
      int color,
      byte[] mask,
      int maskOffset)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// RegistryQueue overrides this family and DockingPaneTree does not, so on DockingPaneTree both
    /// ChangeAssistant overloads throw.
    /// </summary>
    internal virtual void ChangeAssistant(
      byte[] destination,
      int destinationOffset,
      int count,
      byte[] source,
      int sourceOffset,
      byte[] mask,
      int maskOffset)
    {
      throw new NotSupportedException();
    }

    internal virtual void ChangeAssistant(
      byte[] destination,
      int destinationOffset,
      int count,
      int color,
      byte[] mask,
      int maskOffset)
    {
      throw new NotSupportedException();
    }

    internal virtual void DisconnectPage(
      byte[] destination,
      int destinationOffset,
      int count,
      byte[] source,
      int sourceOffset,
      byte[] mask,
      int maskOffset)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Unlike every other default, this body is empty, so an unsupported constant-color call
    /// returns and leaves destination unchanged.
    /// </summary>
    internal virtual void DisconnectPage(
      byte[] destination,
      int destinationOffset,
      int count,
      int color,
      byte[] mask,
      int maskOffset)
    {
    }
  }
}
