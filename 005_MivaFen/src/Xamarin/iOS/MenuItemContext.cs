using MivaFen.Graphics.Fonts.Otf;

using MivaFen.Graphics;

namespace MivaFen.Xamarin.iOS
{
  /// <summary>MenuItemContext pairs a key with the table read for it.</summary>
  /// <seealso cref="T:MivaFen.Graphics.Fonts.Otf.OtfTable"/>
  internal class MenuItemContext : OtfTable
  {
    #region fields

    private DockingPaneSerializer key;
    private NetworkInvoker data;

    #endregion fields

    #region Constructor

    /// <summary>Initializes a new instance of the MivaFen.Xamarin.iOS.MenuItemContext class.</summary>
    internal MenuItemContext()
    {
    }

    #endregion Constructor

    #region [DataMemberAttribute]

    internal DockingPaneSerializer JoinPackage
    {
      get
      {
        return key;
      }

      set
      {
        key = value;
      }
    }

    internal NetworkInvoker ExtractBookmark
    {
      get
      {
        return data;
      }

      set
      {
        data = value;
      }
    }

    #endregion DataMemberAttribute

    #region [VirtualAndOverride]

    ///<exclude/>
    public override string ToString()
    {
      // Throws if the key is null and its type is a reference type.
      return key.ToString();
    }

    #endregion [VirtualAndOverride]
  }
}
