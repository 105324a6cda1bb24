/*
 * Wraps an AddinHelper that describes a selection mode and an optional LineDictionary link.
 * RebuildAddin maps between BitmapSite values and stored text, and ReplaceComponent stores the
 * linked wrapper's backing object under namesToken.
 */
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Columns;
namespace MivaFen.Inspector
{
  public class SolutionType
  {
    internal SolutionType(AddinHelper lineAvailable)
    {
      this.lineAvailable = lineAvailable;
    }

    internal AddinHelper SaveLine
    {
      get
      {
        return lineAvailable;
      }
    }

    public BitmapSite RebuildAddin
    {
      get
      {
        BitmapSite value = BitmapSite.lineAvailable;

        // Reads the literal key select_type with none as the fallback. None, small and medium map
        // to three values, and any other text yields BitmapSite.lineAvailable.
        var x = lineAvailable.CleanPackage("select_type", "none");
        switch (x)
        {
          case "none":
            value = BitmapSite.lineAvailable;

            break;
          case "small":
            value = BitmapSite.managerInitialized;
            break;
          case "medium":
            value = BitmapSite.activeMessage;
            break;
        }
        return value;
      }

      set
      {
        // Writes under SelectionLoader.colorHeader; a value outside the three listed cases leaves
        // the entry unchanged.
        switch (value)
        {
          case BitmapSite.lineAvailable: lineAvailable[SelectionLoader.colorHeader] = SelectionLoader.currentNode;
            break;
          case BitmapSite.managerInitialized:
            lineAvailable[SelectionLoader.colorHeader] = SelectionLoader.messageHandle;
            break;
          case BitmapSite.activeMessage:
            lineAvailable[SelectionLoader.colorHeader] = SelectionLoader.generatorEnabled;

            break;
          default:
            break;
        }
      }
    }

    public LineDictionary ReplaceComponent
    {
      get
      {
        return managerInitialized;
      }

      set
      {
        managerInitialized = value;
        // A null link removes the stored reference by writing null.
        lineAvailable[SelectionLoader.namesToken] = managerInitialized == null ? null : managerInitialized.SaveLine;
      }
    }

    public SolutionType()
    {
      // Builds a nested AddinHelper with four keys set to StubResolver.FindIcon and session set to
      // logList, then stores it under logHandle.
      var s = new AddinHelper();
      s[SelectionLoader.idPosition] = StubResolver.FindIcon;
      s[SelectionLoader.fontHandle] = StubResolver.FindIcon;
      s[SelectionLoader.previousPropStore] = StubResolver.FindIcon;
      s[SelectionLoader.firstUserData] = StubResolver.FindIcon;

      s[SelectionLoader.session] = SelectionLoader.logList;

      lineAvailable = new AddinHelper();
      // Starts colorHeader at the constant the setter writes for BitmapSite.lineAvailable.
      lineAvailable[SelectionLoader.colorHeader] = SelectionLoader.currentNode;
      lineAvailable[SelectionLoader.logHandle] = s;


      lineAvailable[SelectionLoader.categoryHandle] = SelectionLoader.previousCaption;

    }

    private AddinHelper lineAvailable ;

    private LineDictionary managerInitialized;
  }
}
