/*
 * Plain data holder with three settable values: an int, a ClientService reference and a bool. The
 * constructor sets nothing, so until assigned they stay 0, null and false.
 */
namespace MivaFen.Xamarin.iOS
{
  internal class AddinOptions
  {
    private int activeValues;
    private ClientService urlDisposed;
    private bool keywordsMap;

    public AddinOptions()
    {
    }

    internal int CopyPackage
    {
      get
      {
        return this.activeValues;
      }

      set
      {
        this.activeValues = value;
      }
    }

    internal ClientService DisconnectWindow
    {
      get
      {
        return this.urlDisposed;
      }

      set
      {
        this.urlDisposed = value;
      }
    }

    internal bool TestIcon
    {
      get
      {
        return this.keywordsMap;
      }

      set
      {
        this.keywordsMap = value;
      }
    }
  }
}
