/*
 * Holds a set of lookup tables and settings, and turns an integer key into either a record of
 * numbers or a mapped integer. FreeDialog does a binary search over a flat int array made of
 * fixed-width records, where the first two entries of each record are an inclusive key range. It
 * copies the matching record, or a default record, into the caller's array. AllocateSelection uses
 * the three-wide table. ExitTextFile uses the five-wide table and, on a miss, patches one slot
 * from the three-wide lookup. CheckSolution passes a key through optional mappers and then an
 * optional ushort array.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MivaFen;
using MivaFen.Graphics;

namespace SeldaZo
{
  internal class OptionsList
  {
    private int nextValues;
    private double messageSet;
    private double lineCount;
    private double optionsToken;
    private double nameInstance;
    private double windowInstance;
    private double parentName;
    private AssemblyManager windowCache;
    private bool nextId;
    private bool lastValues;
    private XmlFileScope handlerSet;
    private XmlFileScope fontPosition;
    private XmlFileScope nextContainer;
    private ushort[] childUri;
    private ushort[] handlerMap;
    private int[] captionHeader;
    private int[] timerInitialized;
    private int[] variableCount;
    private int[] outputEnabled;

    internal OptionsList()
    {
      // Default record for the three-wide table: its first two entries span the whole ushort
      // range, and its length of 3 is the stride FreeDialog uses to read timerInitialized.
      this.captionHeader = new int[3]
      {
        0,
        ushort.MaxValue,
        1000
      };
      // Default record for the outputEnabled table; its length of 5 sets that table's stride, so
      // the array passed to ExitTextFile needs at least five slots.
      this.variableCount = new int[5]
      {
        0,
        (int) ushort.MaxValue,
        -1000,
        500,
        880
      };
      // timerInitialized and outputEnabled stay null until assigned, so until then both lookups
      // return only their defaults.
      this.handlerMap = new ushort[0];
      this.lastValues = true;
    }

    internal int AllocateAssembly
    {
      get
      {
        return this.nextValues;
      }
      set
      {
        this.nextValues = value;
      }
    }

    internal double DeployCommand
    {
      get
      {
        return this.messageSet;
      }
      set
      {
        this.messageSet = value;
      }
    }

    internal double UpdateClient
    {
      get
      {
        return this.lineCount;
      }
      set
      {
        this.lineCount = value;
      }
    }

    internal double NavigateFunction
    {
      get
      {
        return this.optionsToken;
      }
      set
      {
        this.optionsToken = value;
      }
    }

    internal double EnableCondition
    {
      get
      {
        return this.nameInstance;
      }
      set
      {
        this.nameInstance = value;
      }
    }

    internal double PrintIcon
    {
      get
      {
        return this.windowInstance;
      }
      set
      {
        this.windowInstance = value;
      }
    }

    internal double UpdateMethod
    {
      get
      {
        return this.parentName;
      }
      set
      {
        this.parentName = value;
      }
    }

    internal AssemblyManager SelectToolbar
    {
      get
      {
        return this.windowCache;
      }
      set
      {
        this.windowCache = value;
      }
    }

    internal bool CloneDrive
    {
      get
      {
        return this.nextId;
      }
      set
      {
        this.nextId = value;
      }
    }

    internal bool JoinPackage
    {
      get
      {
        return this.lastValues;
      }
      set
      {
        this.lastValues = value;
      }
    }

    internal XmlFileScope DeployWindow
    {
      get
      {
        return this.handlerSet;
      }
      set
      {
        this.handlerSet = value;
      }
    }

    internal XmlFileScope ReduceMenu
    {
      get
      {
        return this.fontPosition;
      }
      set
      {
        this.fontPosition = value;
      }
    }

    internal XmlFileScope CloseActivity
    {
      get
      {
        return this.nextContainer;
      }
      set
      {
        this.nextContainer = value;
      }
    }

    internal ushort[] TogglePage
    {
      get
      {
        return this.childUri;
      }
      set
      {
        this.childUri = value;
      }
    }

    internal ushort[] SplitStub
    {
      get
      {
        return this.handlerMap;
      }
      set
      {
        this.handlerMap = value;
      }
    }

    /// <summary>
    /// Replacing this array changes the record width FreeDialog uses to read PublishGroup, so the
    /// two must agree.
    /// </summary>
    internal int[] DisposeLine
    {
      get
      {
        return this.captionHeader;
      }
      set
      {
        this.captionHeader = value;
      }
    }

    internal int[] PublishGroup
    {
      get
      {
        return this.timerInitialized;
      }
      set
      {
        this.timerInitialized = value;
      }
    }

    /// <summary>
    /// Replacing this array changes the record width FreeDialog uses to read RemovePane, so the two
    /// must agree.
    /// </summary>
    internal int[] OpenPane
    {
      get
      {
        return this.variableCount;
      }
      set
      {
        this.variableCount = value;
      }
    }

    internal int[] RemovePane
    {
      get
      {
        return this.outputEnabled;
      }
      set
      {
        this.outputEnabled = value;
      }
    }

    internal bool AllocateSelection(int nextValues, double[] messageSet)
    {
      // Returns true only when the key falls inside some record's range; otherwise messageSet is
      // left holding the three defaults.
      return this.FreeDialog(nextValues, messageSet, this.timerInitialized, this.captionHeader);
    }

    internal void ExitTextFile(int nextValues, double[] messageSet)
    {
      // On a hit messageSet holds the five-wide record; on a miss FreeDialog has already copied
      // the five defaults into it, and only slot 3 is changed below.
      if (this.FreeDialog(nextValues, messageSet, this.outputEnabled, this.variableCount))
        return;
      double[] global = new double[3];
      bool flag = this.FreeDialog(nextValues, global, this.timerInitialized, this.captionHeader);
      // Slot 3 becomes half of the third entry from the three-wide lookup; with no table that
      // entry is 1000, giving 500, the same as the default.
      messageSet[3] = global[2] / 2.0;
    }

    internal bool FreeDialog(int nextValues, double[] messageSet, int[] lineCount, int[] optionsToken)
    {
      // The defaults' length is the record stride; lineCount is read as consecutive records of
      // that width, sorted by low key and with no overlapping ranges, or the search can miss.
      int length = optionsToken.Length;
      bool flag = false;
      if (lineCount == null)
      {
        Array.Copy((Array) optionsToken, (Array) messageSet, length);
      }
      else
      {
        int index1 = 0;
        // Last record index; integer division drops any trailing partial record.
        int index2 = lineCount.Length / length - 1;
        while (index1 <= index2)
        {
          // With records {0,127,500, 128,255,600} and key 200: mid 0 gives 200 > 127, so index1
          // becomes 1; mid 1 gives 128 ≤ 200 ≤ 255, so that record is copied.
          int index3 = index1 + index2 >> 1;
          if (nextValues < lineCount[length * index3])
          {
            index2 = index3 - 1;
          }
          else
          {
            if (nextValues <= lineCount[length * index3 + 1])
            {
              Array.Copy((Array) lineCount, length * index3, (Array) messageSet, 0, length);
              flag = true;
              break;
            }
            index1 = index3 + 1;
          }
        }
        // Reached for a key below the first range, above the last, or in a gap between ranges.
        if (!flag)
          Array.Copy((Array) optionsToken, (Array) messageSet, length);
      }
      return flag;
    }

    internal int CheckSolution(int nextValues)
    {
      // windowCache is read without a null check, so SelectToolbar must be set before this call;
      // with no ExtractFunction the key comes back unmapped.
      if (this.windowCache.ExtractFunction == null)
        return nextValues;
      if (this.nextContainer != null)
      {
        // The key is mapped by ClearView and then by DetachAspect, in that order, only when
        // CloseActivity is set.
        nextValues = this.nextContainer.ClearView(nextValues);
        nextValues = this.windowCache.ExtractFunction.DetachAspect(nextValues);
      }
      // Keys outside TogglePage's bounds, including negative ones, pass through unchanged instead
      // of throwing.
      if (this.childUri == null || nextValues >= this.childUri.Length || nextValues < 0)
        return nextValues;
      return (int) this.childUri[nextValues];
    }
  }
}
