/*
 * Declares the abstract per-span blending kernels that DriveStream and PathHelper implement, each
 * writing its first array in place. Each name's overloads pair a source-array form (source,
 * offset, coverage array, offset) with a form that takes one packed int colour, a coverage array
 * and an offset. Only the first two ReplaceSelection overloads have an int-array destination.
 */
namespace MivaFen.Render.Xamarin.Mac
{
  /// <summary>
  /// Defines no fields and no shared code, so each subclass carries its complete per-pixel
  /// arithmetic.
  /// </summary>
  abstract class IconFactory
  {
    internal abstract void ReplaceSelection(int[] firstGenerator, int childData, int addressDisposed, int[] sessionList, int nextOptions, byte[] currentNames, int childManager);

    internal abstract void ReplaceSelection(int[] firstGenerator, int childData, int addressDisposed, int sessionList, byte[] nextOptions, int currentNames);

    internal abstract void ReplaceSelection(byte[] firstGenerator, int childData, int addressDisposed, byte[] sessionList, int nextOptions, byte[] currentNames, int childManager);

    internal abstract void ReplaceSelection(byte[] firstGenerator, int childData, int addressDisposed, int sessionList, byte[] nextOptions, int currentNames);

    internal abstract void OpenDrive(byte[] firstGenerator, int childData, int addressDisposed, byte[] sessionList, int nextOptions, byte[] currentNames, int childManager);

    internal abstract void OpenDrive(byte[] firstGenerator, int childData, int addressDisposed, int sessionList, byte[] nextOptions, int currentNames);

    internal abstract void RegisterOutline(byte[] firstGenerator, int childData, int addressDisposed, byte[] sessionList, int nextOptions, byte[] currentNames, int childManager);

    internal abstract void RegisterOutline(byte[] firstGenerator, int childData, int addressDisposed, int sessionList, byte[] nextOptions, int currentNames);

    internal abstract void PrintTextFile(byte[] firstGenerator, int childData, int addressDisposed, byte[] sessionList, int nextOptions, byte[] currentNames, int childManager);

    internal abstract void PrintTextFile(byte[] firstGenerator, int childData, int addressDisposed, int sessionList, byte[] nextOptions, int currentNames);
  }
}
