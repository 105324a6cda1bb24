/*
 * A right-to-left line of elements that overrides how PartitionTree inserts elements, reads back
 * its text and bounds the measured range. RemoveContext puts right-to-left elements at the front
 * while keeping runs of left-to-right elements in arrival order. Text reads the list backwards.
 */
namespace MivaFen.Win
{
  using System.Text;
  using MivaFen;
  using MivaFen.Graphics;
  using MivaFen.Graphics.Text;

  /// <summary>
  /// Represents right-to-left text line.
  /// </summary>
  class Package : PartitionTree
  {
    /// <summary>
    /// Initializes instance of Package class.
    /// </summary>
    internal Package()
      : base()
    { }

    /// <summary>
    /// Gets text of the text line.
    /// </summary>
    public override string Text
    {
      get
      {
        // construct text of the text line.
        StringBuilder textBuilder = new StringBuilder();
        for (int elementIndex = this.previousMessage.Count - 1; elementIndex >= 0; elementIndex--)
        {
          textBuilder.Append(this.previousMessage[elementIndex].GenerateDeployment);
        }

        return textBuilder.ToString();
      }
    }

    internal override bool UnregisterPartition
    {
      // True when the first stored element is of the kind the splitter uses to force a new line.
      get { return (this.previousMessage.Count > 0 && this.previousMessage[0].InsertDisk == WindowEventArgs.wrapperInitialized); }
    }

    internal override int BuildSelection
    {
      get
      {
        // Counts the leading whitespace elements: whitespace, word, whitespace gives 1.
        int i = 0;
        while (i < this.previousMessage.Count && this.previousMessage[i].ListMethod)
          ++i;
        return i;
      }
    }

    internal override int QuoteRegistry
    {
      get
      {
        // Index of the last non-whitespace element, or -1 when all are whitespace, so range loops
        // run zero times.
        int i = this.previousMessage.Count - 1;
        while (i >= 0 && this.previousMessage[i].ListMethod)
          --i;
        return i;
      }
    }

    internal override PartitionTree RebuildXmlFile()
    {
      return new Package();
    }

    internal override double UncheckConfig
    {
      get
      {
        double textLineWitdh = 0;
        for (int endIndex = this.QuoteRegistry, elementIndex = this.BuildSelection; elementIndex <= endIndex; elementIndex++)
        {
          textLineWitdh += this.previousMessage[elementIndex].UncheckConfig(false);
        }

        return textLineWitdh;
      }
    }

    /// <summary>
    /// Example: adding R yields R. Adding left-to-right x yields x, R with fontCollection 1. Adding
    /// y yields x, y, R with fontCollection 2, so the run keeps its order.
    /// </summary>
    internal override void RemoveContext(MenuAttribute previousMessage)
    {
      if (previousMessage.ViewVector == PdfTextDirection.RightToLeft)
      {
        // RTL element moved as left element
        this.previousMessage.Insert(0, previousMessage);
      }
      else
      {
        // LTR element moved as right element
        if (this.wrapperInitialized == null || this.wrapperInitialized.ViewVector == PdfTextDirection.RightToLeft)
        {
          this.previousMessage.Insert(0, previousMessage);
          this.fontCollection = 1;
        }
        else
        {
          this.previousMessage.Insert(this.fontCollection, previousMessage);
          ++this.fontCollection;
        }
      }

      this.wrapperInitialized = previousMessage;
    }
  }
}
