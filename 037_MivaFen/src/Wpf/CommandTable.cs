/*
 * Builds a DriveConverter from a binary stream. It reads a fixed-layout header first, at the
 * stream's current position, and the header's offsets then drive three seeks. currentVersion leads
 * to a StreamCollection record, firstCancel to a name, and valuesAvailable to one width per code
 * from childCategory to outputHeader. If the stored name is empty, it is replaced by text cut from
 * the constructor string.
 */
using System.IO;

namespace MivaFen.Wpf
{
	internal class CommandTable
	{
		#region Fields

    protected string valuesEnabled;

		#endregion
		#region Constructors

    internal CommandTable(string valuesEnabled)
		{
			this.valuesEnabled = valuesEnabled;
		}

		#endregion
		#region Static methods

    internal DriveConverter ViewDomain(Stream valuesEnabled)
    {
      XmlFileContext reader = new XmlFileContext(valuesEnabled);

      QueueStack header = SearchTextFile(reader);
      StreamCollection table = ExtractIcon(reader, header.currentVersion);
      string name = AddDatabase(reader, header.firstCancel);

      // Fallback: the name is the text between the last occurrences of two markers in the
      // constructor string. A missing start marker gives start 0 and a missing end marker gives
      // the full length, so with neither marker the whole string is used.
      if (name == "")
      {
        int start = this.valuesEnabled.LastIndexOf(AssemblyDesigner.ViewDomain(71720));

        // The +1 moves past the first character of the found marker.
        start = start == -1 ? 0 : start + 1;

        int end = this.valuesEnabled.LastIndexOf(AssemblyDesigner.ViewDomain(23964));

        end = end == -1 ? this.valuesEnabled.Length : end;
        name = this.valuesEnabled.Substring(start, end - start);
      }

      int[] widths = ChangeGroup(reader, header.valuesAvailable, header.childCategory, header.outputHeader);

      DriveConverter metrics = new DriveConverter();

      metrics.ReplaceProcess = name;
      // True when bit 0 of captionHandle is set or when optionsLength equals logSet; for example,
      // captionHandle 3 sets it whatever the other two hold.
      metrics.ShowDomain = (header.captionHandle & 1) == 1 || header.optionsLength == header.logSet;
      metrics.SearchTemplate = header.fontInitialized;
      metrics.AddToolbar = table.currentMessage;
      metrics.DisposeSelection = table.parentFilter;
      // For example, ShowDomain false, parentFilter 200, logSet 1000 and fontInitialized 700 give
      // {-100, -205, 1010, 705}.
      metrics.ExitProject = new double[] { metrics.ShowDomain ? -20 : -100, -(table.parentFilter + 5), header.logSet + 10, header.fontInitialized + 5 };
      // A stored 15 becomes 1.5.
      metrics.ListDevice = table.colorHandle / 10f;
      metrics.CleanQueue = 80;
      metrics.EditRegistry = table.currentLog;
      metrics.ReplaceAssistant = header.childCategory;
      metrics.SplitDirectory = header.outputHeader;

      double spaceWidth = 0;

      // widths starts at childCategory, so the index is code minus childCategory. With 32..126
      // there are 95 widths, and code 32, the space, reads widths[0]. If 32 lies outside the
      // range, the space width stays 0.
      for (int code = header.childCategory;
        code <= header.outputHeader; code++)
      {
        metrics.UpdateReference[code] = widths[code - header.childCategory];
        if (code == 32)
        {
          spaceWidth = widths[code - header.childCategory];
        }
      }
      metrics.CleanBitmap = spaceWidth;
      return metrics;
    }

    /// <summary>
    /// Object initializer assignments run in textual order, so these sequential reads must keep
    /// this order to match the stored layout.
    /// </summary>
    private QueueStack SearchTextFile(GroupLoader valuesEnabled)
    {
      return new QueueStack
      {
        valuesEnabled = valuesEnabled.ExtractIcon(),
        optionsCollection = valuesEnabled.ChangeGroup(),
        currentMessage = valuesEnabled.BatchBuildForm(60),
        currentLog = valuesEnabled.ExtractIcon(),
        firstId = valuesEnabled.ExtractIcon(),
        parentFilter = valuesEnabled.ExtractIcon(),
        colorHandle = valuesEnabled.ExtractIcon(),
        fontInitialized = valuesEnabled.ExtractIcon(),
        activeCategory = valuesEnabled.ExtractIcon(),
        syncObject = valuesEnabled.ExtractIcon(),
        parentAddress = (byte)valuesEnabled.CloneXmlFile(),
        urlDisposed = (byte)valuesEnabled.CloneXmlFile(),
        urlLength = (byte)valuesEnabled.CloneXmlFile(),
        optionsHeader = valuesEnabled.ExtractIcon(),
        keywordsID = (byte)valuesEnabled.CloneXmlFile(),
        syncObjectDisposed = valuesEnabled.ExtractIcon(),
        colorAvailable = valuesEnabled.ExtractIcon(),
        captionHandle = (byte)valuesEnabled.CloneXmlFile(),
        optionsLength = valuesEnabled.ExtractIcon(),
        logSet = valuesEnabled.ExtractIcon(),
        childCategory = (byte)valuesEnabled.CloneXmlFile(),
        outputHeader = (byte)valuesEnabled.CloneXmlFile(),
        parentSession = (byte)valuesEnabled.CloneXmlFile(),
        dataCount = (byte)valuesEnabled.CloneXmlFile(),
        reasonInstance = valuesEnabled.ExtractIcon(),
        parentCancel = valuesEnabled.ChangeGroup(),
        generatorCache = valuesEnabled.ChangeGroup(),
        reasonHandle = valuesEnabled.ChangeGroup(),
        nextUrl = valuesEnabled.ChangeGroup(),
        nextUserData = valuesEnabled.ExtractIcon(),
        currentVersion = valuesEnabled.ChangeGroup(),
        valuesAvailable = valuesEnabled.ChangeGroup(),
        childSyncObject = valuesEnabled.ChangeGroup(),
        currentManager = valuesEnabled.ChangeGroup(),
        cancelSet = valuesEnabled.ChangeGroup(),
        firstCancel = valuesEnabled.ChangeGroup()
      };
    }

    /// <summary>
    /// Seeks to the absolute offset, then reads the record fields one after another, in the order
    /// the initializer lists them.
    /// </summary>
    private StreamCollection ExtractIcon(GroupLoader valuesEnabled, long optionsCollection)
    {
      valuesEnabled.HideActivity.Seek(optionsCollection, SeekOrigin.Begin);

      return new StreamCollection
      {
        valuesEnabled = valuesEnabled.ExtractIcon(),
        optionsCollection = valuesEnabled.BatchBuildForm(12),
        currentMessage = valuesEnabled.ExtractIcon(),
        currentLog = valuesEnabled.ExtractIcon(),
        firstId = valuesEnabled.ExtractIcon(),
        parentFilter = valuesEnabled.ExtractIcon(),
        colorHandle = valuesEnabled.SearchTextFile(),
        fontInitialized = valuesEnabled.SearchTextFile(),
        activeCategory = valuesEnabled.SearchTextFile(),
        syncObject = valuesEnabled.SearchTextFile(),
        parentAddress = valuesEnabled.SearchTextFile(),
        urlDisposed = valuesEnabled.SearchTextFile(),
        urlLength = valuesEnabled.SearchTextFile()
      };
    }

    /// <summary>
    /// Reads a 256-byte field at the offset and decodes only the bytes before the first zero. With
    /// no zero byte, all 256 are decoded; a leading zero gives the empty name that triggers the
    /// fallback in ViewDomain.
    /// </summary>
    private string AddDatabase(GroupLoader valuesEnabled, 
      long optionsCollection)
    {
      long num = valuesEnabled.HideActivity.Seek(optionsCollection, SeekOrigin.Begin);
      byte[] array = valuesEnabled.BatchBuildForm(256);
      int num2 = 0;

      while (num2 < 256 && array[num2] != 0)
        num2++;
      return PackageLoader.ShowDomain.ExitLine(array, 0, num2);
    }

    /// <summary>
    /// Reads one value per code in the inclusive range currentMessage..currentLog; if currentLog is
    /// one below currentMessage, the array is empty.
    /// </summary>
    private int[] ChangeGroup(GroupLoader valuesEnabled, long optionsCollection, byte currentMessage, byte currentLog)
    {
      int[] array = new int[currentLog - currentMessage + 1];
      long num = valuesEnabled.HideActivity.Seek(optionsCollection, SeekOrigin.Begin);

      for (int i = 0; i < array.Length; i++)
        array[i] = valuesEnabled.ExtractIcon();
      return array;
    }

		#endregion
	}
}
