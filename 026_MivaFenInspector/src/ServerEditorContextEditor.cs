/*
 * Gathers length-prefixed items spread over the byte buffers in rootUri into one contiguous
 * buffer, then offers a lookup that multiplies selected fields. lineAvailable makes two passes
 * over the same buffers: the first only sums item lengths and checks that headers are whole, the
 * second copies the bytes into logHeader and clears each source entry. An item may run on into the
 * next buffer, and templateQueue carries the count of bytes still owed across that boundary.
 * managerInitialized reads dataHeader and nextWrapper and writes a found index back into
 * nextWrapper.
 */
using System;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
  internal class ServerEditorContextEditor
  {
    public ushort headerKind;
    public uint headerValue;
    public uint activeMessage;
    public uint lastPropStore;
    public uint childVariable;
    public byte[] messageCollection;
    public uint activeManager;
    public uint addressAvailable;
    public uint lockMap;
    public SelectionHelperContextEditor[] rootUri;
    public byte[] currentName;
    public int categoryEnabled;
    public uint childAddress;
    public byte[] logHeader;
    public uint sessionEnabled;
    public IconStackContextEditor[] dataHeader;
    public uint managerEnabled;
    public uint idAvailable;
    public uint rootWindow;
    public BuilderServiceContextEditor categorySet = new BuilderServiceContextEditor();
    public DirectoryInvokerContextEditor nextWrapper = new DirectoryInvokerContextEditor();

    public ServerEditorContextEditor() { }

    public bool lineAvailable(VectorTypeContextEditor lineAvailable)
    {
      // With managerEnabled at 0 nothing is read or changed and the call reports failure.
      if (this.managerEnabled == 0)
        return false;

      uint lineHeader = 0;
      uint templateQueue = 0;
      // lockMap is the count of rootUri entries to visit, so rootUri must hold at least that many;
      // entries whose buffer is null are skipped.
      for (uint currentVariable = 0; currentVariable < this.lockMap; currentVariable++)
      {
        if (this.rootUri[currentVariable].lineAvailable != null)
        {
          // get current size
          uint popCategory = this.rootUri[currentVariable].managerInitialized;

          // start index
          uint requestQueue = 0;

          // Example: a 20-byte buffer holding a header for a 30-byte item leaves 16 bytes, so 14
          // are owed; a following 10-byte buffer is wholly consumed here, leaving 4 owed for the
          // next one.
          if (templateQueue >= popCategory)
          {
            templateQueue -= popCategory;
            popCategory = 0;
          }
          else
          {
            requestQueue += templateQueue;
            popCategory -= templateQueue;
            templateQueue = 0;
          }

          // Remaining counts of 1 to 4 end the loop quietly, 5 or 6 are reported and abort, and 7
          // or more are parsed as a header plus payload.
          while (popCategory > 4)
          {
            if (popCategory < 7)
            {
              // Passes a NavigateXmlFile string and an object array to the argument's
              // lastPropStore and fails; in this first pass no field has been changed yet.
              bool popPreference = lineAvailable.lastPropStore(IconConverterContextEditor.NavigateXmlFile(715233), new object[PaneManagerContextEditor.SaveLine(2702305)]);
              return false;
            }
            else
            {
              // The item length is read at requestQueue. The 4 added here and the 4 subtracted
              // below mean the header is 4 bytes wide and requestQueue lands on the payload.
              uint messageValue = AddinTreeContextEditor.lastPropStore(this.rootUri[currentVariable].lineAvailable, (int)requestQueue);

              // move to next item
              requestQueue += 4;
              popCategory -= (3 + 1);
              // The total counts each item's full length, including the part that lies in later
              // buffers.
              lineHeader += messageValue;

              if (popCategory >= messageValue)
              {
                popCategory -= messageValue;
                requestQueue += messageValue;
              }
              else
              {
                templateQueue = messageValue - popCategory;
                popCategory = 0;
              }
            }
          }
        }
      }

      // Bytes still owed after the last buffer mean the final item is cut short, so the call fails
      // before anything is allocated.
      if (templateQueue != 0)
      {
        bool replaceProxy = lineAvailable.lastPropStore(IconConverterContextEditor.NavigateXmlFile(715294), new object[PaneManagerContextEditor.SaveLine(2702333)]);
        return false;
      }

      // The buffer length is the total divided by a SaveLine value, while childAddress keeps the
      // undivided total.
      this.logHeader = new byte[lineHeader / (uint)PaneManagerContextEditor.SaveLine(2702341)];
      this.childAddress = lineHeader;

      // Both counters are reused for the copy pass; lineHeader now becomes the write position in
      // logHeader.
      lineHeader = 0;
      templateQueue = 0;
      for (uint currentVariable = 0; currentVariable < this.lockMap; currentVariable++)
      {
        if (this.rootUri[currentVariable].lineAvailable != null)
        {
          // get current size
          uint popCategory = this.rootUri[currentVariable].managerInitialized;

          // start index
          uint requestQueue = 0;
          byte[] currentCategory = this.rootUri[currentVariable].lineAvailable;

          // The bytes owed from an item begun in an earlier buffer are copied first, before any
          // new header is read at this buffer's start.
          if (templateQueue >= popCategory)
          {
            Buffer.BlockCopy(currentCategory, (int)requestQueue, this.logHeader, (int)lineHeader, (int)popCategory);
            lineHeader += popCategory;
            templateQueue -= popCategory;
            popCategory = 0;
          }
          else
          {
            Buffer.BlockCopy(currentCategory, (int)requestQueue, this.logHeader, (int)lineHeader, (int)templateQueue);
            lineHeader += templateQueue;
            requestQueue += templateQueue;
            popCategory -= templateQueue;
            templateQueue = 0;
          }

          while (popCategory > 4)
          {
            if (popCategory < 7)
            {
              // In this pass, failing here leaves entries already handled cleared and logHeader
              // only partly filled.
              lineAvailable.lastPropStore(IconConverterContextEditor.NavigateXmlFile(715233), new object[PaneManagerContextEditor.SaveLine(2702377)]);
              return false;
            }
            else
            {
              uint messageValue = AddinTreeContextEditor.lastPropStore(currentCategory, (int)requestQueue);
              // move to next item
              requestQueue += 4;
              popCategory -= (3 + 1);
              if (popCategory >= messageValue)
              {
                // Only payload bytes reach logHeader; the 4-byte header was stepped over above.
                Buffer.BlockCopy(currentCategory, (int)requestQueue, this.logHeader, (int)lineHeader, (int)messageValue);
                lineHeader += messageValue;
                popCategory -= messageValue;
                requestQueue += messageValue;
              }
              else
              {
                Buffer.BlockCopy(currentCategory, (int)requestQueue, this.logHeader, (int)lineHeader, (int)popCategory);
                lineHeader += popCategory;
                templateQueue = messageValue - popCategory;
                popCategory = 0;
              }
            }
          }
          // reset it after processing
          this.rootUri[currentVariable].lineAvailable = null;
          // Clearing each entry once it is copied drops the reference to its buffer, so the source
          // data is not kept alive by this object.
          this.rootUri[currentVariable].managerInitialized = 0;
        }
      }

      // currentName refers to the same array as logHeader, not a copy; the counters are reset and
      // the source list is dropped, so a later call visits no entries.
      this.currentName = this.logHeader;
      this.categoryEnabled = 0;
      this.sessionEnabled = this.childAddress;
      this.lockMap = 0;
      this.rootUri = null;
      return true;
    }

    /// <summary>
    /// Picks entry managerInitialized from dataHeader and element lineAvailable of its pr; an index
    /// outside dataHeader throws IndexOutOfRangeException.
    /// </summary>
    public uint managerInitialized(uint lineAvailable, uint managerInitialized)
    {
      var variableCategory = this.dataHeader[managerInitialized];
      var logDecision = variableCategory.pr[lineAvailable];
      string messageValue = ConfigScopeContextEditor.lineAvailable(variableCategory.pl);
      uint lastProp = (uint)PaneManagerContextEditor.SaveLine(2702421);
      // The scan runs only when nextWrapper.addressAvailable equals a SaveLine value; otherwise
      // the starting SaveLine value is returned unchanged.
      if (nextWrapper.addressAvailable == PaneManagerContextEditor.SaveLine(2702425))
      {
        // Loop start, bound and step all come from SaveLine, so the string must be long enough for
        // every index reached or indexing throws.
        for (int activeMessage = PaneManagerContextEditor.SaveLine(2702429); activeMessage < PaneManagerContextEditor.SaveLine(2702457); activeMessage += PaneManagerContextEditor.SaveLine(2702453))
        {
          char symbol = messageValue[activeMessage];
          // Each character is compared with four SaveLine values; a match multiplies the result by
          // one of four logDecision fields, any other character leaves it unchanged.
          if (symbol == PaneManagerContextEditor.SaveLine(2702437))
            lastProp *= logDecision.firstPath;
          else if (symbol == PaneManagerContextEditor.SaveLine(2702441))
            lastProp *= logDecision.rootWindow;
          else if (symbol == PaneManagerContextEditor.SaveLine(2702445))
            lastProp *= logDecision.lineHeader;
          else if (symbol == PaneManagerContextEditor.SaveLine(2702449))
            lastProp *= logDecision.sessionDisposed;

          // The stop check comes after the multiplication, so the matching character's own factor
          // is already applied when its index is stored and the scan ends.
          if (nextWrapper.lastPropStore == messageValue[activeMessage])
          {
            nextWrapper.managerInitialized = activeMessage;
            break;
          }
        }
      }

      return lastProp;
    }
  }
}
