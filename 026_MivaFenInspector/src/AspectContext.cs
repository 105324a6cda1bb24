/*
 * Wraps a QueueType node as a typed object: its properties read from the node, and its setters
 * write back, storing null to clear an entry. The internal constructor loads an existing node. It
 * registers the wrapper in Schema.DisablePane, resolves EnablePage through
 * Schema.DisposeDirectory, builds the child through ActivatorFull and CheckTeltanex, and wraps the
 * optional lists. After construction, assign through the properties rather than the fields, so
 * that fields and node entries stay in step. Allocate links parent and child both ways through
 * RemoveEmulator, which records the parent's node under windowDisposed.
 */
using System;

namespace MivaFen.Inspector
{
  public class AspectContext : DialogEditor, ContextService
  {
    /// <summary>
    /// Backing node; every persisted property reads and writes its entries here under
    /// SolutionEventArgs keys.
    /// </summary>
    private QueueType xml;
    private AspectContext parent;
    private ContextService childNode;
    private XmlFileInvoker document;
    private ActionResolver rootLock;
    private BitmapType imageMask;
    private StoreEventArgs metaDataModify;
    /// <summary>
    /// Held only in memory through DisposeActivator and never written to xml; the loading
    /// constructor leaves it false.
    /// </summary>
    private bool deleteMetaDataItem;
    public AspectContext()
    {
      xml = new ActivityAttribute();
      // Tags the new node. When loading, CheckTeltanex reads this same childContainer key to
      // decide which wrapper to build.
      xml[SolutionEventArgs.childContainer] = SolutionEventArgs.uriID;
      deleteMetaDataItem = PaneScopeAspectDesigner.HideSolution(1075178) != 0;
    }

    public AspectContext(string Node) : this()
    {
      NavigateDevice = Node;
    }

    internal AspectContext(QueueType Node, MemoryEditor Schema)
    {
      xml = Node;
      // Registers this wrapper in Schema.DisablePane, keyed by its node, before any children are
      // built.
      Schema.DisablePane[Node] = this;
      QueueType val = Node[SolutionEventArgs.captionInitialized] as QueueType;
      int pos = Schema.DisposeDirectory.OrderPackage(val);
      // document is taken from Schema.DisposeDirectory only when the lookup position passes this
      // test; otherwise EnablePage stays null.
      if ((pos == PaneScopeAspectDesigner.HideSolution(1075182) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1075186))
      {
        document = Schema.DisposeDirectory[pos];
      }
      // Fills childNode directly rather than through Allocate, so loading reads the node without
      // rewriting the parentValues entry.
      ActivatorFull(Node, Schema);
      QueueOptions val2 = Node[SolutionEventArgs.logHeader] as QueueOptions;
      if (val2 != null)
      {
        rootLock = new ActionResolver(val2, Schema);
      }

      QueueOptions val3 = Node[SolutionEventArgs.generatorAvailable] as QueueOptions;
      if (val3 != null)
      {
        imageMask = new BitmapType(val3);
      }

      // syncObjectInitialized may hold either a QueueOptions or an ImageList. The return after the
      // first match skips the ImageList check, and it would also skip any statement placed after
      // it.
      QueueOptions val4 = Node[SolutionEventArgs.syncObjectInitialized] as QueueOptions;
      if (val4 != null)
      {
        metaDataModify = new StoreEventArgs(val4);
        return;
      }

      ImageList val5 = Node[SolutionEventArgs.syncObjectInitialized] as ImageList;
      if (val5 != null)
      {
        metaDataModify = new StoreEventArgs(val5);
      }
    }
    public QueueType CopyConfig
    {
      get
      {
        return xml;
      }
    }
    public AspectContext RemoveEmulator
    {
      get
      {
        return parent;
      }
      // Records the parent's node under windowDisposed, or null when the parent is cleared, so the
      // link is kept in the node itself.
      internal set
      {
        parent = value;
        xml[SolutionEventArgs.windowDisposed] = parent != null ? parent.CopyConfig : null;
      }
    }
    /// <summary>
    /// Shares the windowDisposed entry with RemoveEmulator, so the getter returns whatever either
    /// one last wrote. The setter drops the typed parent: RemoveEmulator then returns null while
    /// the raw value stays in the node.
    /// </summary>
    internal WindowLoader ClearDomain
    {
      get
      {
        return xml[SolutionEventArgs.windowDisposed];
      }
      set
      {
        parent = null;
        xml[SolutionEventArgs.windowDisposed] = value;
      }
    }
    /// <summary>
    /// Returns the same node as CopyConfig, typed as WindowLoader; the Allocate setter reads this
    /// from any ContextService to store it under parentValues.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public WindowLoader GenerateForm
    {
      get
      {
        return xml;
      }
    }
    public ContextService Allocate
    {
      get
      {
        return childNode;
      }
      // Stores the child's node under parentValues, then links back. A single AspectContext gets
      // this wrapper as its parent; an Emulator gets it for itself and for each AspectContext
      // element. Elements of other types are not linked.
      set
      {
        childNode = value;
        xml[SolutionEventArgs.parentValues] = childNode != null ? childNode.GenerateForm : null;
        AspectContext child = childNode as AspectContext;
        if (child != null)
        {
          child.RemoveEmulator = this;
        }
        else
        {
          Emulator children = value as Emulator;
          if (children != null)
          {
            children.RemoveEmulator = this;
            for (int i = PaneScopeAspectDesigner.HideSolution(1075150); i < children.Count; i += PaneScopeAspectDesigner.HideSolution(1075154))
            {
              child = children[i] as AspectContext;
              if (child != null)
              {
                child.RemoveEmulator = this;
              }
            }
          }
        }
      }
    }
    public XmlFileInvoker EnablePage
    {
      get
      {
        return document;
      }
      set
      {
        document = value;
        // Stores document.SelectProcess under captionInitialized, the entry the loading
        // constructor resolves back through Schema.DisposeDirectory.
        xml[SolutionEventArgs.captionInitialized] = document != null ? document.SelectProcess : null;
      }
    }
    public string NavigateDevice
    {
      get
      {
        // The read uses the BuildDomain(1671) text as its default, strips that prefix when
        // present, and passes the rest through ClientStack.SplitBookmark.
        string Address = xml.PrintResource(SolutionEventArgs.messageDisposed, ImageOptionsAspectDesigner.BuildDomain(1671));
        if (Address.StartsWith(ImageOptionsAspectDesigner.BuildDomain(1671)))
        {
          Address = Address.Substring(PaneScopeAspectDesigner.HideSolution(1075158));
        }

        Address = ClientStack.SplitBookmark(Address);
        return Address;
      }
      set
      {
        // Null or empty writes null to the entry. Any other value is trimmed, given the
        // BuildDomain(1671) prefix depending on the StartsWith test, rewritten by
        // ClientStack.ReduceAspect and stored as an ImageList.
        if (string.IsNullOrEmpty(value))
        {
          xml[SolutionEventArgs.messageDisposed] = null;
        }
        else
        {
          value = value.Trim();
          if ((value.StartsWith(ImageOptionsAspectDesigner.BuildDomain(1671)) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1075162))
          {
            value = ImageOptionsAspectDesigner.BuildDomain(1671) + value;
          }

          value = ClientStack.ReduceAspect(value, PaneScopeAspectDesigner.HideSolution(1075166) != 0);
          xml[SolutionEventArgs.messageDisposed] = new ImageList(value);
        }
      }
    }
    public string SearchConnection
    {
      get
      {
        return xml.PrintResource(SolutionEventArgs.wrapperInstance, null);
      }
      set
      {
        // Null and empty both write null, so empty text is never stored; DisconnectXmlFile,
        // InsertProject, FindBuilder and PublishServer follow the same rule.
        xml[SolutionEventArgs.wrapperInstance] = string.IsNullOrEmpty(value) ? null : new ControlConverter(value);
      }
    }
    public ActionResolver FreeCommand
    {
      get
      {
        return rootLock;
      }
      set
      {
        rootLock = value;
        // Writes the resolver's backing list (EditStub) under logHeader, so later edits through
        // the resolver change that same list.
        xml[SolutionEventArgs.logHeader] = rootLock != null ? rootLock.EditStub : null;
      }
    }
    public BitmapType AllocatePane
    {
      get
      {
        return imageMask;
      }
      set
      {
        imageMask = value;
        xml[SolutionEventArgs.generatorAvailable] = imageMask != null ? imageMask.BuildDomain : null;
      }
    }
    public StoreEventArgs SortActivator
    {
      get
      {
        return metaDataModify;
      }
      set
      {
        metaDataModify = value;
        xml[SolutionEventArgs.syncObjectInitialized] = metaDataModify != null ? metaDataModify.HideSolution : null;
      }
    }
    public int ChangeNetwork
    {
      get
      {
        return xml.DeleteXmlFile(SolutionEventArgs.nodeCount, PaneScopeAspectDesigner.HideSolution(1075170));
      }
      set
      {
        // Values that pass the threshold comparison are stored as a ConnectionLayout built from
        // the value as a double; any other value writes null.
        xml[SolutionEventArgs.nodeCount] = value >= PaneScopeAspectDesigner.HideSolution(1075174) ? new ConnectionLayout((double)value) : null;
      }
    }
    public string DisconnectXmlFile
    {
      get
      {
        return xml.PrintResource(SolutionEventArgs.versionInitialized, null);
      }
      set
      {
        xml[SolutionEventArgs.versionInitialized] = string.IsNullOrEmpty(value) ? null : new ControlConverter(value);
      }
    }
    public string InsertProject
    {
      get
      {
        return xml.PrintResource(SolutionEventArgs.containerAvailable, null);
      }
      set
      {
        xml[SolutionEventArgs.containerAvailable] = string.IsNullOrEmpty(value) ? null : new ControlConverter(value);
      }
    }
    public string FindBuilder
    {
      get
      {
        return xml.PrintResource(SolutionEventArgs.sessionPosition, null);
      }
      set
      {
        xml[SolutionEventArgs.sessionPosition] = string.IsNullOrEmpty(value) ? null : new ControlConverter(value);
      }
    }
    public string PublishServer
    {
      get
      {
        return xml.PrintResource(SolutionEventArgs.currentCategory, null);
      }
      set
      {
        xml[SolutionEventArgs.currentCategory] = string.IsNullOrEmpty(value) ? null : new ControlConverter(value);
      }
    }
    public string GenerateResource
    {
      get
      {
        return xml.PrintResource(SolutionEventArgs.managerID, null);
      }
      set
      {
        // Unlike the properties above, only null clears here, so an empty string is still stored
        // as a ControlConverter; SearchAction and QuoteView behave the same way.
        xml[SolutionEventArgs.managerID] = value != null ? new ControlConverter(value) : null;
      }
    }
    public string SearchAction
    {
      get
      {
        return xml.PrintResource(SolutionEventArgs.handlerHandle, null);
      }
      set
      {
        xml[SolutionEventArgs.handlerHandle] = value == null ? null : new ControlConverter(value);
      }
    }
    public string QuoteView
    {
      get
      {
        return xml.PrintResource(SolutionEventArgs.rootPropStore, null);
      }
      set
      {
        xml[SolutionEventArgs.rootPropStore] = value == null ? null : new ControlConverter(value);
      }
    }
    public bool DisposeActivator
    {
      get
      {
        return deleteMetaDataItem;
      }
      set
      {
        deleteMetaDataItem = value;
      }
    }
    /// <summary>
    /// The first child is assigned directly. A second child turns the current child into the first
    /// element of a new Emulator. That Emulator is assigned through Allocate, which updates the
    /// node and the back-links, and Node is then appended to it.
    /// </summary>
    public void SortDisk(ContextService Node)
    {
      if (Allocate == null)
      {
        Allocate = Node;
        return;
      }

      Emulator emulator = childNode as Emulator;
      if (emulator == null)
      {
        emulator = new Emulator();
        emulator.Add(Allocate);
        Allocate = emulator;
      }

      emulator.Add(Node);
    }
    /// <summary>
    /// A list under parentValues becomes an Emulator parented to this wrapper; any other value is
    /// resolved to a single child by CheckTeltanex.
    /// </summary>
    private void ActivatorFull(QueueType Node, MemoryEditor Schema)
    {
      QueueOptions value = Node[SolutionEventArgs.parentValues] as QueueOptions;
      if (value != null)
      {
        childNode = new Emulator(this, value, Schema);
        return;
      }

      childNode = AspectContext.CheckTeltanex(this, Node[SolutionEventArgs.parentValues], Schema);
    }
    /// <summary>
    /// Maps a stored value to a child wrapper. A ConnectionLayout becomes a PaneQueue. A QueueType
    /// is chosen by its childContainer tag: two specific tags give TreeNodeFactory and IconScope,
    /// and any other tag gives a nested AspectContext linked to Node. Any other value, including
    /// null, yields null.
    /// </summary>
    internal static ContextService CheckTeltanex(AspectContext Node, WindowLoader Element, MemoryEditor Schema)
    {
      ContextService result = null;
      ConnectionLayout number = Element as ConnectionLayout;
      if (number != null)
      {
        result = new PaneQueue(number);
      }
      else
      {
        QueueType xmlElement = Element as QueueType;
        if (xmlElement != null)
        {
          string text = xmlElement.PrintResource(SolutionEventArgs.childContainer, "");
          if (text == ImageOptionsAspectDesigner.BuildDomain(49877))
          {
            result = new TreeNodeFactory(xmlElement, Schema);
          }
          else
          {
            if (text == ImageOptionsAspectDesigner.BuildDomain(49886))
            {
              result = new IconScope(xmlElement);
            }
            else
            {
              result = new AspectContext(xmlElement, Schema);
              (result as AspectContext).RemoveEmulator = Node;
            }
          }
        }
      }
      return result;
    }
  }
}
