using System;
using System.Collections.ObjectModel;

namespace MivaFen
{
  /// <summary>
  /// Represents a collection of <see cref="MivaFen.PdfJavaScriptBlock"/> objects.
  /// </summary>
  public class PdfJavaScriptBlockCollection : Collection<PdfJavaScriptBlock>
	{
    /// <summary>
    /// Flat key/value list: the block at collection index i has its key at 2*i and its dictionary
    /// at 2*i + 1. Every override below keeps this alignment.
    /// </summary>
    private Core.Cos.PdfCosArray _names;

    /// <summary>
    /// ReadNameTree always builds a new array, so _names is a flattened copy of the JavaScript name
    /// tree, exposed through ConnectActivity.
    /// </summary>
    internal PdfJavaScriptBlockCollection(Core.Cos.PdfCosDictionary catalogDictionary) { 
      Core.Cos.PdfCosDictionary namesDictionary = catalogDictionary[Core.PdfNames.Names] as Core.Cos.PdfCosDictionary;
      if (namesDictionary != null) {
        Core.Cos.PdfCosDictionary javaScriptDictionary = namesDictionary[Core.PdfNames.JavaScript] as Core.Cos.PdfCosDictionary;
        if (javaScriptDictionary != null) {
          _names = ReadNameTree(javaScriptDictionary);
        }
      }
      if (_names == null) {
        _names = new Core.Cos.PdfCosArray();
      }
      // Pairs step by two and i / 2 is the item index: elements 0,1 give item 0 and 2,3 give item
      // 1. Only whole pairs are appended, so i + 1 stays in range.
      for (int i = 0; i < _names.Length; i += 2) {
        PdfJavaScriptBlock javaScriptBlock = new PdfJavaScriptBlock(_names[i + 1] as Core.Cos.PdfCosDictionary);
        javaScriptBlock.OrderDockingPane = _names[i] as Core.Cos.PdfCosString;
        // Calls the base directly because the override would insert the pair into _names a second
        // time.
        base.InsertItem(i / 2, javaScriptBlock);
      }
    }

    internal MivaFen.Core.Cos.PdfCosArray ConnectActivity
    {
        get { return _names; }
    }

    private MivaFen.Core.Cos.PdfCosArray ReadNameTree(MivaFen.Core.Cos.PdfCosDictionary rootNode)
    {
        MivaFen.Core.Cos.PdfCosArray names = new MivaFen.Core.Cos.PdfCosArray();

        AppendNameTreeEntries(names, rootNode);

        return names;
    }

    /// <summary>
    /// Depth-first: a node's own Names pairs come before those of its Kids. A pair whose key is not
    /// a string or whose value is not a dictionary is dropped, and an odd trailing element is
    /// ignored, e.g. 5 elements give 2 pairs.
    /// </summary>
    private void AppendNameTreeEntries(MivaFen.Core.Cos.PdfCosArray target, MivaFen.Core.Cos.PdfCosDictionary node)
    {
        MivaFen.Core.Cos.PdfCosArray names = node[MivaFen.Core.PdfNames.Names] as MivaFen.Core.Cos.PdfCosArray;
        
        if(names != null)
        {
            int length = names.Length / 2;

            for(int i = 0; i < length; i++)
            {
                MivaFen.Core.Cos.PdfCosString key = names[2 * i] as MivaFen.Core.Cos.PdfCosString;
                MivaFen.Core.Cos.PdfCosDictionary obj = names[2 * i + 1] as MivaFen.Core.Cos.PdfCosDictionary;

                if(key != null && obj != null)
                {
                    target.Add(key);
                    target.Add(obj);
                }
            }
        }

        MivaFen.Core.Cos.PdfCosArray kids = node[MivaFen.Core.PdfNames.Kids] as MivaFen.Core.Cos.PdfCosArray;

        if(kids != null)
        {
            for(int i = 0; i < kids.Length; i++)
            {
                MivaFen.Core.Cos.PdfCosDictionary kid = kids[i] as MivaFen.Core.Cos.PdfCosDictionary;
                if (kid != null)
                {
                    AppendNameTreeEntries(target, kid);
                }
            }
        }
    }

    /// <summary>
    /// Inserts an <see cref="MivaFen.PdfJavaScriptBlock"/> object into the collection at the specified index.
    /// </summary>
    /// <param name="index">The zero-based index at which the <see cref="MivaFen.PdfJavaScriptBlock"/> object should be inserted.</param>
    /// <param name="newItem">The <see cref="MivaFen.PdfJavaScriptBlock"/> object to insert.</param>
    protected override void InsertItem(int index, PdfJavaScriptBlock newItem)
    {
      // A block already in the collection is ignored without an exception, so _names gets no
      // second pair for it.
      if (this.IndexOf(newItem) == -1)
      {
        base.InsertItem(index, newItem);

        // Runs after the base insert, so Count already includes the new block; an unnamed block
        // gets a key made of the current ticks followed by that count.
        if (String.IsNullOrEmpty(newItem.Name))
        {
          _names.Insert(index * 2, new MivaFen.Core.Cos.PdfCosString(DateTime.Now.Ticks.ToString() + Count.ToString()));
        }
        else {
          _names.Insert(index * 2, newItem.OrderDockingPane);
        }
        _names.Insert(index * 2 + 1, newItem.RegisterClient);
      }
    }

    /// <summary>
    /// Replaces the <see cref="MivaFen.PdfJavaScriptBlock"/> object at the specified index of the collection.
    /// </summary>
    /// <param name="index">The zero-based index at which <see cref="MivaFen.PdfJavaScriptBlock"/> object should be replaced.</param>
    /// <param name="newItem">The new <see cref="MivaFen.PdfJavaScriptBlock"/> object.</param>
    protected override void SetItem(int index, PdfJavaScriptBlock newItem)
    {
      base.SetItem(index, newItem);
      _names[index * 2] = newItem.OrderDockingPane;
      _names[index * 2 + 1] = newItem.RegisterClient;
    }

    /// <summary>
    /// Removes the <see cref="MivaFen.PdfJavaScriptBlock"/> object at the specified index from the collection.
    /// </summary>
    /// <param name="index">The zero-based index of the <see cref="MivaFen.PdfJavaScriptBlock"/> object to remove.</param>
    protected override void RemoveItem(int index)
    {
      base.RemoveItem(index);
      // The value at 2*i + 1 goes first so the key is still at 2*i; removing the key first would
      // shift the value down into its slot.
      _names.RemoveAt(index * 2 + 1);
      _names.RemoveAt(index * 2);
    }

    /// <summary>
    /// Removes all elements from the collection.
    /// </summary>
    protected override void ClearItems()
    {
      _names.Clear();
      base.ClearItems();
    }

    internal void SelectSolution()
    {
      Boolean sorted = false;

      while (!sorted)
      {
        sorted = true;
        // Passes of adjacent swaps by Name repeat until a pass makes none. Each swap goes through
        // SetItem, which rewrites both _names slots and has no duplicate check, so a block may
        // briefly sit at both i and i + 1.
        for (int i = 0; i < Count - 1; i++)
          if (this[i].Name.CompareTo(this[i + 1].Name) > 0)
          {
            PdfJavaScriptBlock javaScriptBlock = this[i];
            this[i] = this[i + 1];
            this[i + 1] = javaScriptBlock;
            sorted = false;
          }
      }
    }

    /// <summary>
    /// Adds an object to the end of the collection.
    /// </summary>
    /// <param name="javaScript">The JavaScript to add.</param>
    public void Add(String javaScript)
    {
      PdfJavaScriptBlock javaScriptAction = new PdfJavaScriptBlock();
      javaScriptAction.SourceCode = javaScript;

      base.Add(javaScriptAction);
    }

    /// <summary>
    /// Gets the <see cref="PdfJavaScriptBlock"/> object with the specified name.
    /// </summary>
    public PdfJavaScriptBlock this[string name]
    {
      get
      {
        // Linear search returning the first block whose Name matches exactly, or null when none
        // does.
        PdfJavaScriptBlock javascript = null;
        for (int i = 0; i < Count; i++)
          if (this[i].Name == name)
          {
            javascript = this[i];
            break;
          }
        return javascript;
      }
    }
	}
}
