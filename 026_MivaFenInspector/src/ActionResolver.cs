/*
 * Keeps a list of AspectContext wrappers in step with a backing QueueOptions node. Each insert,
 * replace, remove and clear first updates the base collection, then applies the same change to
 * node at the same index. When ClearDomain holds a value, each item inserted or replaced
 * afterwards gets it as its ClearDomain; items already in the list are not changed.
 */
using System.Collections.ObjectModel;

namespace MivaFen.Inspector
{
  public class ActionResolver : Collection<AspectContext>, DialogEditor
  {
    private QueueOptions node;
    private WindowLoader document;
    public ActionResolver()
    {
      node = new QueueOptions();
    }

    internal ActionResolver(QueueOptions Node, MemoryEditor Schema)
    {
      node = Node;
      for (int i = PaneScopeAspectDesigner.HideSolution(1075190); i < Node.AttachAspect; i += PaneScopeAspectDesigner.HideSolution(1075194))
      {
        AspectContext item = new AspectContext(Node[i] as QueueType, Schema);
        // base.InsertItem is called here instead of Add because the overridden InsertItem would
        // write each element back into Node, which already holds it.
        base.InsertItem(i, item);
      }
    }
    internal WindowLoader EditStub
    {
      get
      {
        return node;
      }
    }
    internal WindowLoader ClearDomain
    {
      get
      {
        return document;
      }
      set
      {
        document = value;
      }
    }
    public WindowLoader ListConfig
    {
      get
      {
        return node;
      }
    }
    protected override void InsertItem(int itemIndex, AspectContext Node)
    {
      base.InsertItem(itemIndex, Node);
      if (document != null)
      {
        Node.ClearDomain = document;
      }

      node.DeleteProject(itemIndex, Node.CopyConfig);
    }
    protected override void SetItem(int index, AspectContext Node)
    {
      base.SetItem(index, Node);
      if (document != null)
      {
        Node.ClearDomain = document;
      }

      node[index] = Node.CopyConfig;
    }
    protected override void RemoveItem(int index)
    {
      base.RemoveItem(index);
      node.ReplaceTemplate(index);
    }
    protected override void ClearItems()
    {
      base.ClearItems();
      node.DeployPartition();
    }
  }
}
