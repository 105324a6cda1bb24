/*
 * Bundles a font, an int array, two ints and a bool given at construction, and exposes each
 * through a read-only property under a different name. No setters exist, so the stored references
 * never change after construction.
 */
namespace MivaFen.Xamarin.Mac
{
  using MivaFen.Graphics.Fonts.Otf;

  internal class FunctionOptions
  {
    private OtfFont addressInstance;

    private int[] queryHeader;

    private int currentCategory;

    private int urlHandle;

    private bool lockHeader;

    internal FunctionOptions(OtfFont addressInstance, int[] queryHeader, int currentCategory, int urlHandle, bool lockHeader)
    {
      this.addressInstance = addressInstance;
      // The array is stored by reference, so later changes made by the caller show through
      // PrintServer.
      this.queryHeader = queryHeader;
      this.currentCategory = currentCategory;
      this.urlHandle = urlHandle;
      this.lockHeader = lockHeader;
    }

    internal OtfFont ChangeNode
    {
      get
      {
        return addressInstance;
      }
    }

    internal int[] PrintServer
    {
      get
      {
        return queryHeader;
      }
    }

    internal int ConnectActivity
    {
      get
      {
        return currentCategory;
      }
    }

    internal int ProcessLine
    {
      get
      {
        return urlHandle;
      }
    }

    internal bool BuildActivity
    {
      get
      {
        return lockHeader;
      }
    }
  }
}
