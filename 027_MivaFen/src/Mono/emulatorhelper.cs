/*
 * Reads a small header of two 16-bit format codes and a 32-bit data offset, in that order, and
 * exposes them through read-only properties. Nothing beyond these three values is read here.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
  internal class EmulatorHelper : OtfTable
  {
    private ushort indexFormat;
    private ushort imageFormat;
    private uint imageDataOffset;

    internal EmulatorHelper()
    {
    }

    internal ushort CheckComponent
    {
      get
      {
        return this.indexFormat;
      }
    }

    internal ushort LoadProcess
    {
      get
      {
        return this.imageFormat;
      }
    }

    internal uint UncheckDialog
    {
      get
      {
        return this.imageDataOffset;
      }
    }

    internal static EmulatorHelper LoadGroup(Stream stream, uint length)
    {
      long startPosition = stream.Position;
      EmulatorHelper emulatorHelper = new EmulatorHelper();
      // A zero length skips the check; otherwise the flag records whether the start position plus
      // the length fits within the stream.
      if (length > 0U)
        emulatorHelper.IsValid = startPosition + (long) length <= stream.Length;
      emulatorHelper.indexFormat = OtfTable.ExitBitmap(stream, ref emulatorHelper.isValid);
      emulatorHelper.imageFormat = OtfTable.ExitBitmap(stream, ref emulatorHelper.isValid);
      emulatorHelper.imageDataOffset = OtfTable.CloneVector(stream, ref emulatorHelper.isValid);
      return emulatorHelper;
    }
  }
}
