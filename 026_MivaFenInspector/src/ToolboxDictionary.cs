/*
 * Wraps an AddinHelper and maps its selection-mode text to ImageHelper values. It has the same
 * shape as SolutionType but stores different constants.
 */
using DevExpress.XtraBars;

namespace MivaFen.Inspector
{
  public class ToolboxDictionary
  {
    internal ToolboxDictionary(AddinHelper lineAvailable)
    {
      this.lineAvailable = lineAvailable;
    }

    internal AddinHelper NavigateXmlFile
    {
      get
      {
        return lineAvailable;
      }
    }

    public ImageHelper SaveLine
    {
      get
      {
        ImageHelper value = ImageHelper.lineAvailable;

        // Reads the literal key select_type, defaulting to none. None, small and medium map to
        // three values, and any other text yields ImageHelper.lineAvailable.
        var x = lineAvailable.CleanPackage("select_type", "none");
        switch (x)
        {
          case "none":
            value = ImageHelper.lineAvailable;

            break;
          case "small":
            value = ImageHelper.managerInitialized;
            break;
          case "medium":
            value = ImageHelper.activeMessage;
            break;
        }
        return value;
      }

      set
      {
        // Writes under SelectionLoader.colorHeader; an unlisted value writes nothing.
        switch (value)
        {
          case ImageHelper.lineAvailable: lineAvailable[SelectionLoader.colorHeader] = SelectionLoader.colorSet;
            break;
          case ImageHelper.managerInitialized:
            lineAvailable[SelectionLoader.colorHeader] = SelectionLoader.userDataMap;
            break;
          case ImageHelper.activeMessage:
            lineAvailable[SelectionLoader.colorHeader] = SelectionLoader.propStorePosition;

            break;
          default:
            break;
        }
      }
    }

    public ToolboxDictionary()
    {
      lineAvailable = new AddinHelper();
      // Starts colorHeader at colorSet, the constant the setter writes for
      // ImageHelper.lineAvailable.
      lineAvailable[SelectionLoader.colorHeader] = SelectionLoader.colorSet;
      lineAvailable[SelectionLoader.categoryHandle] = SelectionLoader.firstUrl;

    }

    private AddinHelper lineAvailable;
  }
}
