/*
 * Writes the settings of a DatabaseProvider to a stream in a fixed sequence and holds containers
 * of related resources. MenuItemFactory, a MemoryLoader, creates eight AddinHelper containers at
 * construction and registers seven of them under SelectionLoader keys in the eighth, nextVersion,
 * which AttachStream exposes. RemoveImage sends the provider's values through SelectionLayout and
 * BookmarkLoader writers, so the order of its calls fixes the order of the output. StoreStack only
 * passes an AddinHelper to OutlineTable. MemoryEventArgs bundles a DirectoryLayout, a Database and
 * a StreamOptions.
 */
using System.IO;

namespace MivaFen.Inspector
{
  class MenuItemFactory : MemoryLoader
  {
    string generatorMap;
    int propStoreEnabled;
    bool lastNames; 
    /// <summary>
    /// syncObject is created with managerSet, so it and RegisterMenuItem share one DirectoryContext
    /// until RegisterMenuItem is given a different one.
    /// </summary>
    DeviceStream syncObject;
    DirectoryContext managerSet;

    /// <summary>
    /// This form starts from a new DatabaseProvider.
    /// </summary>
    internal MenuItemFactory(TextFileStack lineAvailable, byte[] managerInitialized)
      : this(lineAvailable, new DatabaseProvider(), managerInitialized)
    {
    }

    internal MenuItemFactory(TextFileStack lineAvailable, DatabaseProvider managerInitialized, byte[] activeMessage)
      : base(lineAvailable, managerInitialized, activeMessage)
    {
      // managerSet must exist before syncObject is created, because syncObject receives it.
      managerSet = new DirectoryContext();
      syncObject = new DeviceStream(PaneManagerContextEditor.SaveLine(2631685), managerSet, new OutlineProvider(), PaneManagerContextEditor.SaveLine(2631689) != 0);
      propStoreEnabled = PaneManagerContextEditor.SaveLine(2631693);
      lastNames = PaneManagerContextEditor.SaveLine(2631697) != 0;

      activeWindow = new AddinHelper();
      cancelSet = new AddinHelper();
      keywordsCollection = new AddinHelper();
      logAvailable = new AddinHelper();
      uriLength = new AddinHelper();
      reasonToken = new AddinHelper();
      nextWindow = new AddinHelper();
      nextVersion = new AddinHelper();

      // nextVersion itself is not registered under any key, only the seven containers below it.
      nextVersion[SelectionLoader.valuesCollection] = activeWindow;
      nextVersion[SelectionLoader.optionsInitialized] = cancelSet;
      nextVersion[SelectionLoader.firstMessage] = keywordsCollection;
      nextVersion[SelectionLoader.namesDisposed] = logAvailable;
      nextVersion[SelectionLoader.firstPropStore] = uriLength;
      nextVersion[SelectionLoader.versionHeader] = reasonToken;
      nextVersion[SelectionLoader.childTimer] = nextWindow;
    }

    internal string ChangeMemory { get { return generatorMap; } set { generatorMap = value; } }
    internal DirectoryContext RegisterMenuItem { get { return managerSet; } set { managerSet = value; } }
    /// <summary>
    /// Replacing nextVersion through this setter leaves the seven child fields pointing to the
    /// containers created in the constructor.
    /// </summary>
    internal AddinHelper AttachStream { get { return nextVersion; } set { nextVersion = value; } }

    AddinHelper nextVersion;
    AddinHelper activeWindow;
    AddinHelper cancelSet;
    AddinHelper keywordsCollection;
    AddinHelper logAvailable;
    AddinHelper uriLength;
    AddinHelper reasonToken;
    AddinHelper nextWindow;
    
    /// <summary>
    /// Writes six SortRegistry values first, then AddMethod and SaveEmulator as integers, then
    /// ExtractSelection, SavePage and AddStub. Reordering these calls changes the written output.
    /// </summary>
    private void RemoveImage(Stream lineAvailable, DatabaseProvider managerInitialized)
    {
      SelectionLayout.ProcessMenu(lineAvailable, managerInitialized.SortRegistry.ToggleDatabase, managerInitialized.SortRegistry.EditConfig, managerInitialized.SortRegistry.RemoveProcess,
        managerInitialized.SortRegistry.DisposeMethod, managerInitialized.SortRegistry.ExitAssistant, managerInitialized.SortRegistry.EditSymbol);
      SelectionLayout.HidePartition(lineAvailable, (int)managerInitialized.AddMethod);
      SelectionLayout.DetachStore(lineAvailable, (int)managerInitialized.SaveEmulator);
      SelectionLayout.CopyLine(lineAvailable, managerInitialized.ExtractSelection);
      SelectionLayout.ReplaceTextFile(lineAvailable, managerInitialized.SavePage);
      SelectionLayout.SaveAspect(lineAvailable, managerInitialized.AddStub);
      // The nested conditional picks one of two writers for the first group. The string comparison
      // decides first; after that, a null PublishPane decides; after that, its ResolveNetwork
      // value decides. Both writers take the whole FormatTeltanex array.
      if (managerInitialized.AddStub == IconConverterContextEditor.NavigateXmlFile(21855) ? PaneManagerContextEditor.SaveLine(2631605) != 0 :
        managerInitialized.PublishPane == null ? PaneManagerContextEditor.SaveLine(2631601) != 0 :
        (int)managerInitialized.PublishPane.ResolveNetwork == PaneManagerContextEditor.SaveLine(2631597))
        SelectionLayout.EditBuilder(lineAvailable, managerInitialized.PublishPane, managerInitialized.BatchBuildNetwork, managerInitialized.FormatTeltanex,
          PaneManagerContextEditor.SaveLine(2631609), managerInitialized.FormatTeltanex.Length);
      else
        SelectionLayout.ExitToolbar(lineAvailable, managerInitialized.PublishPane, managerInitialized.FormatTeltanex,
          PaneManagerContextEditor.SaveLine(2631613), managerInitialized.FormatTeltanex.Length);
      SelectionLayout.OrderComponent(lineAvailable, managerInitialized.ListControl);
      // The same three-step choice applies here to ListControl, DetachClient and LoadCommand.
      if (managerInitialized.ListControl == IconConverterContextEditor.NavigateXmlFile(21855) ? PaneManagerContextEditor.SaveLine(2631625) != 0 :
        managerInitialized.DetachClient == null ? PaneManagerContextEditor.SaveLine(2631621) != 0 :
        (int)managerInitialized.DetachClient.ResolveNetwork == PaneManagerContextEditor.SaveLine(2631617))
        SelectionLayout.RemoveGroup(lineAvailable, managerInitialized.DetachClient, managerInitialized.ViewPane, managerInitialized.LoadCommand,
          PaneManagerContextEditor.SaveLine(2631629), managerInitialized.LoadCommand.Length);
      else
        SelectionLayout.FreeView(lineAvailable, managerInitialized.DetachClient, managerInitialized.LoadCommand,
          PaneManagerContextEditor.SaveLine(2631633), managerInitialized.LoadCommand.Length);
      SelectionLayout.PublishReference(lineAvailable, managerInitialized.PublishProcess, managerInitialized.PublishBookmark);
      
      // The BookmarkLoader calls write text and arrays of numbers. The FindPartition block is
      // written only when the IsNullOrEmpty result matches the constant flag, and it holds
      // FindPartition plus a suffix, then an array carrying UnregisterTreeNode.
      BookmarkLoader.NavigateXmlFile(lineAvailable, IconConverterContextEditor.NavigateXmlFile(31431));
      if (string.IsNullOrEmpty(managerInitialized.FindPartition) == (PaneManagerContextEditor.SaveLine(2631637) != 0))
      {
        BookmarkLoader.NavigateXmlFile(lineAvailable, managerInitialized.FindPartition + IconConverterContextEditor.NavigateXmlFile(1317));
        double[] offsetValues = new double[PaneManagerContextEditor.SaveLine(2631641)];
        offsetValues[PaneManagerContextEditor.SaveLine(2631645)] = managerInitialized.UnregisterTreeNode;
        BookmarkLoader.SaveLine(lineAvailable, offsetValues);
        BookmarkLoader.NavigateXmlFile(lineAvailable, IconConverterContextEditor.NavigateXmlFile(31486));
      }
      // CleanPackage is narrowed to int before it is stored in the long array.
      long[] packageValues = new long[PaneManagerContextEditor.SaveLine(2631649)];
      packageValues[PaneManagerContextEditor.SaveLine(2631653)] = (int)managerInitialized.CleanPackage;
      BookmarkLoader.RebuildAddin(lineAvailable, packageValues);
      BookmarkLoader.NavigateXmlFile(lineAvailable, IconConverterContextEditor.NavigateXmlFile(31454));
      // UncheckDirectory's six values follow the same order as the SortRegistry values written at
      // the start.
      double[] directoryValues = new double[PaneManagerContextEditor.SaveLine(2631657)];
      directoryValues[PaneManagerContextEditor.SaveLine(2631661)] = managerInitialized.UncheckDirectory.ToggleDatabase;
      directoryValues[PaneManagerContextEditor.SaveLine(2631665)] = managerInitialized.UncheckDirectory.EditConfig;
      directoryValues[PaneManagerContextEditor.SaveLine(2631669)] = managerInitialized.UncheckDirectory.RemoveProcess;
      directoryValues[PaneManagerContextEditor.SaveLine(2631673)] = managerInitialized.UncheckDirectory.DisposeMethod;
      directoryValues[PaneManagerContextEditor.SaveLine(2631677)] = managerInitialized.UncheckDirectory.ExitAssistant;
      directoryValues[PaneManagerContextEditor.SaveLine(2631681)] = managerInitialized.UncheckDirectory.EditSymbol;
      BookmarkLoader.SaveLine(lineAvailable, directoryValues);
      BookmarkLoader.NavigateXmlFile(lineAvailable, IconConverterContextEditor.NavigateXmlFile(31438));
      BookmarkLoader.NavigateXmlFile(lineAvailable, IconConverterContextEditor.NavigateXmlFile(31493));
    }
  }

  /// <summary>
  /// Adds nothing to OutlineTable and only forwards the AddinHelper.
  /// </summary>
  public class StoreStack : OutlineTable
  {
    internal StoreStack(AddinHelper lineAvailable)
      : base(lineAvailable)
    {
    }
  }

  public class MemoryEventArgs
  {
    DirectoryLayout lineAvailable;
    StreamOptions managerInitialized;
    Database activeMessage;
    internal byte[] lastPropStore = new byte[PaneManagerContextEditor.SaveLine(2631701)];

    /// <summary>
    /// lineAvailable must be created before AttachDrive is set, because that setter writes into its
    /// EditSymbol. ToggleDatabase stays null until it is assigned.
    /// </summary>
    public MemoryEventArgs()
    {
      lineAvailable = new DirectoryLayout(null);
      activeMessage = new Database(null);
      AttachDrive = new PaneSet();
    }

    internal DirectoryLayout ReplaceComponent
    {
      get
      {
        return lineAvailable;
      }
    }

    /// <summary>
    /// The value is stored on the DirectoryLayout rather than in this object, so it matches
    /// ReplaceComponent.EditSymbol.
    /// </summary>
    public PaneSet AttachDrive
    {
      get
      {
        return lineAvailable.EditSymbol;
      }
      set
      {
        lineAvailable.EditSymbol = value;
      }
    }

    public StreamOptions ToggleDatabase
    {
      get
      {
        return managerInitialized;
      }
      set
      {
        managerInitialized = value;
      }
    }

    internal Database EditConfig
    {
      get
      {
        return activeMessage;
      }
    }

    /// <summary>
    /// Calls AttachNetwork on the layout and then on the database, and leaves the StreamOptions
    /// alone.
    /// </summary>
    public void RemoveProcess()
    {
      lineAvailable.AttachNetwork();
      activeMessage.AttachNetwork();
    }
  }
}
