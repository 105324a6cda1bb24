/*
 * Holds two long values and a long array, each read and written through a property with no checks
 * or derived values; a null array is stored as given.
 */
namespace MivaFen.Render.Xamarin.Android
{
  #region FileFactory

  internal class FileFactory
  {
    #region Fields

    private long firstValue;
    private long secondValue;
    private long[] values;
    #endregion //Fields

    #region Constructors

    public FileFactory()
    {
    }
    #endregion //Constructors

    #region Properties

    internal long FreeBitmap
    {
      get { return firstValue; }
      set { firstValue = value; }
    }

    internal long CheckDatabase
    {
      get { return secondValue; }
      set { secondValue = value; }
    }

    internal long[] DisconnectAssistant
    {
      get { return values; }
      set { values = value; }
    }
    #endregion //Properties
  }

  #endregion //FileFactory
}
