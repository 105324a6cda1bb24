/*
 * Splits text into word, whitespace and glyph-cluster fragments, measures them and writes them to
 * a PDF content stream. BitmapList.OrderOptions picks shaped BitmapInfo when the font's
 * ProcessDockingPane flag is set, and otherwise picks FileResolver. Either one breaks itself into
 * fragments through ProcessResource; BitmapInfo yields one PageStream per glyph cluster.
 * SymbolService collects fragments into a line, measures it and spreads spare width over interior
 * spaces when drawing, while OptionsSet wraps one FileResolver for each line that
 * FileResolver.PublishDatabase produces. Widths are in font units scaled by Size over the font's
 * NavigateView.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Win
{
  /// <summary>
  /// Represents text whose characters are shaped into glyph runs and ordered by their writing direction
  /// </summary>
  internal class BitmapInfo : BitmapList
  {
    #region Private fields

    /// <summary>
    /// Parallel lists: glyphRuns[i] is the shaped output of runs[i]. ProcessResource and both trim
    /// methods index them together, so entries are always removed in pairs.
    /// </summary>
    private List<AddinTable> runs;
    private List<ToolbarService> glyphRuns;

    #endregion

    #region Internal constructors

    /// <summary>
    /// Casts font to PdfUnicodeTrueTypeFont, so passing any other font type throws
    /// InvalidCastException.
    /// </summary>
    internal BitmapInfo(string text, PdfFont font, PdfTextDirection direction)
      : base(text, font)
    {
      valuesSet = direction;

      // The three replacements run in sequence, so each later one sees the output of the earlier
      // ones; the second removes its match entirely.
      string normalizedText = text.Replace(ProcessAttribute.JoinLine(81807), ProcessAttribute.JoinLine(23853)).Replace(ProcessAttribute.JoinLine(72035), "").Replace(ProcessAttribute.JoinLine(26514), ProcessAttribute.JoinLine(81812));

      List<MenuItemSettings> directionalRuns = null;
      int[] codePoints = CommandEditor.SortTeltanex(normalizedText);

      // Bidirectional analysis runs only when LineDesigner.JoinLine reports it is needed, with
      // base level 1 for RightToLeft and 0 otherwise. Without it, one LeftToRight run holds every
      // code point, whatever direction was requested.
      if (LineDesigner.JoinLine(codePoints))
      {
        TemplateContext paragraph = TemplateContext.AddVector(codePoints, (EditorDictionary)(direction == PdfTextDirection.RightToLeft ? 1 : 0));
        LineDesigner.CloneStore(paragraph);
        directionalRuns = LineDesigner.SortTeltanex(paragraph, direction);
      }
      else
      {
        var run = new MenuItemSettings();
        run.queryID = PdfTextDirection.LeftToRight;
        run.containerHeader = codePoints;

        directionalRuns = new List<MenuItemSettings>();
        directionalRuns.Add(run);
      }

      var fontInfo = (PdfUnicodeTrueTypeFont)font;
      glyphRuns = new List<ToolbarService>();
      var shaper = new ViewStream();
      // Regroups the directional runs, then shapes each resulting run on its own with the font,
      // using the run's CloneStore values.
      runs = GroupSettings.AttachEditor(directionalRuns);

      for (int idx = 0; idx < runs.Count; idx++)
      {
        ToolbarService glyphRun = shaper.AttachEditor(runs[idx].SortTeltanex, fontInfo, runs[idx].CloneStore.wrapperSet, runs[idx].CloneStore.SearchQueue);
        glyphRuns.Add(glyphRun);
      }

      containerHeader = TreeNodeDictionary.containerHeader;
    }

    #endregion

    #region Internal methods

    /// <summary>
    /// Yields one PageStream per glyph cluster, run after run. The words from run.SearchQueue are
    /// paired in order with the non-whitespace clusters, so a run with more such clusters than
    /// words throws IndexOutOfRangeException.
    /// </summary>
    internal override List<BitmapList> ProcessResource()
    {
      var result = new List<BitmapList>();

      for (int runIdx = 0; runIdx < runs.Count; runIdx++)
      {
        List<ToolbarService> clusters = glyphRuns[runIdx].DisconnectView();
        AddinTable run = runs[runIdx];
        string[] words = run.SearchQueue();

        // For these runs the word order is reversed so that it matches the cluster order; for
        // example, [a, b, c] becomes [c, b, a].
        if (run.CloneStore.wrapperSet == AddinSite.queryID)
        {
          var reversedWords = new string[words.Length];

          for (int idx = words.Length - 1; idx >= 0; idx--)
            reversedWords[words.Length - idx - 1] = words[idx];

          words = reversedWords;
        }

        int wordIdx = 0;

        for (int idx = 0; idx < clusters.Count; idx++)
        {
          PageStream fragment;

          // A whitespace cluster starting with a space gets the default kind, which justification
          // counts as a space. Any other whitespace cluster gets wrapperSet, which SymbolService
          // skips when drawing.
          if (clusters[idx].SaveTreeNode)
          {
            bool isSpace = clusters[idx].ProcessResource[0] == ' ';

            fragment = new PageStream(isSpace ? ProcessAttribute.JoinLine(18305) : ProcessAttribute.JoinLine(23853), clusters[idx], messageMap);
            fragment.DisconnectView = isSpace ? default(TreeNodeDictionary) : TreeNodeDictionary.wrapperSet;
          }
          else
          {
            fragment = new PageStream(words[wordIdx], clusters[idx], messageMap);
            wordIdx++;
          }

          // Replaces the direction that the PageStream constructor derived from the glyph run with
          // the direction of the run itself.
          fragment.ExtractConfig = run.CloneStore.wrapperSet == AddinSite.wrapperSet ? PdfTextDirection.LeftToRight : PdfTextDirection.RightToLeft;
          result.Add(fragment);
        }
      }

      return result;
    }

    /// <summary>
    /// Drops leading runs whose glyph run has exactly one ProcessResource entry and that entry is
    /// nonzero. It stops at the first run that fails this test or when no runs remain.
    /// </summary>
    internal override void DetachPane(char[] trimChars)
    {
      while (glyphRuns.Count > 0)
      {
        if (glyphRuns[0].ProcessResource.Length != 1 || glyphRuns[0].ProcessResource[0] == 0)
          break;

        glyphRuns.RemoveAt(0);
        runs.RemoveAt(0);
      }
    }

    /// <summary>
    /// Mirror of DetachPane that works from the end of the lists.
    /// </summary>
    internal override void ReplaceEmulator(char[] trimChars)
    {
      while (glyphRuns.Count > 0)
      {
        int last = glyphRuns.Count - 1;

        if (glyphRuns[last].ProcessResource.Length != 1 || glyphRuns[last].ProcessResource[0] == 0)
          break;

        glyphRuns.RemoveAt(last);
        runs.RemoveAt(last);
      }
    }

    /// <summary>
    /// Sums the glyph-run advances in font units and converts them to points, then applies
    /// horizontal scaling. Example: an advance of 2048 with NavigateView 2048, Size 12 and scaling
    /// 100 gives 2048 × 1000/2048 × 12/1000 × 100/100 = 12.
    /// </summary>
    internal override double ReplaceMenuItem(bool withSpacing)
    {
      double width = 0;

      var fontInfo = (PdfUnicodeTrueTypeFont)messageMap;
      double factor = 1000d / fontInfo.NavigateView;

      for (int idx = 0; idx < glyphRuns.Count; idx++)
        width += glyphRuns[idx].PublishDatabase;

      return width * factor * messageMap.Size / 1000d * messageMap.HorizontalScaling / 100d;
    }

    #endregion
  }

  /// <summary>
  /// Represents a text line that is made of text fragments.
  /// </summary>
  internal class SymbolService : PdfTextLine
  {
    #region Protected

    /// <summary>
    /// Fragments in the order they were added; every width and drawing loop indexes this list.
    /// </summary>
    protected List<BitmapList> reasonSet;
    protected BitmapList wrapperSet;
    protected int queryID;

    #endregion

    #region Internal constructors

    internal SymbolService()
      : base(null)
    {
      reasonSet = new List<BitmapList>();
      wrapperSet = null;
      queryID = -1;
    }

    #endregion

    #region Internal properties

    internal override double PublishDatabase
    {
      get
      {
        double width = 0;

        for (int idx = 0; idx < reasonSet.Count; idx++)
          width += reasonSet[idx].ReplaceMenuItem(false);

        return width;
      }
    }

    /// <summary>
    /// True when a whitespace-like fragment lies between DetachPane and the last non-whitespace
    /// fragment, meaning the line has an interior break point. Trailing whitespace does not count,
    /// and an empty line gives false.
    /// </summary>
    internal override bool SaveTreeNode
    {
      get
      {
        int last = ReplaceEmulator;

        for (int idx = DetachPane; idx <= last; idx++)
        {
          if (reasonSet[idx].DisconnectClient)
            return true;
        }

        return false;
      }
    }

    internal virtual int DetachPane
    {
      get
      {
        return 0;
      }
    }

    /// <summary>
    /// Index of the last fragment that is not whitespace-like. For [a, space, b, space] it is 2;
    /// for an empty or all-whitespace line it is -1.
    /// </summary>
    internal virtual int ReplaceEmulator
    {
      get
      {
        int idx = reasonSet.Count - 1;

        while (idx >= 0 && reasonSet[idx].DisconnectClient)
          idx--;

        return idx;
      }
    }

    /// <summary>
    /// Width of the line without its trailing whitespace, with each fragment measured without
    /// spacing.
    /// </summary>
    internal override double ReplaceMenuItem
    {
      get
      {
        int last = ReplaceEmulator;

        while (last >= 0 && reasonSet[last].DisconnectClient)
          last--;

        double width = 0;

        for (int idx = 0; idx <= last; idx++)
          width += reasonSet[idx].ReplaceMenuItem(false);

        return width;
      }
    }

    #endregion

    #region Internal methods

    /// <summary>
    /// Base version returns null.
    /// </summary>
    internal virtual SymbolService IncreaseStream()
    {
      return null;
    }

    /// <summary>
    /// Appends the fragment; nothing is merged or checked.
    /// </summary>
    internal virtual void ProcessResource(BitmapList fragment)
    {
      reasonSet.Add(fragment);
    }

    /// <summary>
    /// Draws fragments DetachPane through ReplaceEmulator. A positive width means justification:
    /// any spare width is split evenly across the whitespace-like fragments in that range that are
    /// not line breaks. The origin is restored at the end.
    /// </summary>
    internal override void ShowStore(Stream stream, byte[] buffer, byte[] scratch, double width)
    {
      double offset = 0;

      int first = DetachPane;
      int last = ReplaceEmulator;

      if (width > 0)
      {
        var spaceCount = 0;
        var textWidth = 0d;

        for (int idx = first; idx <= last; idx++)
        {
          // Line-break fragments (kind wrapperSet) are neither counted nor drawn.
          if (reasonSet[idx].DisconnectView != TreeNodeDictionary.wrapperSet)
          {
            if (reasonSet[idx].DisconnectClient)
              spaceCount++;

            textWidth += reasonSet[idx].ReplaceMenuItem(true);
          }
        }

        if (spaceCount > 0)
        {
          // Example: width 200, textWidth 180 and 4 spaces give an offset of 5 after each space.
          // When the text is wider than the target, the offset is negative and no extra move is
          // written.
          offset = (width - textWidth) / spaceCount;
          // Zeroed so that fragments draw at their natural width. When there are no spaces, the
          // width is instead passed on to each fragment.
          width = 0;
        }
      }

      var total = 0d;

      for (int idx = first; idx <= last; idx++)
      {
        if (reasonSet[idx].DisconnectView != TreeNodeDictionary.wrapperSet)
        {
          reasonSet[idx].SaveTreeNode(stream, buffer, scratch, width);

          total += reasonSet[idx].ReplaceMenuItem(true);

          if (reasonSet[idx].DisconnectClient && offset > 0)
          {
            DockingPaneResolver.RebuildImage(stream, offset, 0d);
            total += offset;
          }
        }
      }

      // Moves back by everything advanced so that the origin returns to the start of the line.
      DockingPaneResolver.RebuildImage(stream, -total, 0d);
    }

    #endregion

  }

  /// <summary>
  /// One shaped glyph cluster, paired with the source text it came from.
  /// </summary>
  internal class PageStream : BitmapList
  {
    #region Private fields

    private ToolbarService glyphRun;

    #endregion

    #region Internal constructors

    internal PageStream(string text, ToolbarService glyphRun, PdfFont font)
        : base(text, font)
    {
      this.glyphRun = glyphRun;
      // RightToLeft unless the glyph run's IncreaseStream equals AddinSite.wrapperSet.
      valuesSet = glyphRun.IncreaseStream != AddinSite.wrapperSet ? PdfTextDirection.RightToLeft : PdfTextDirection.LeftToRight;
      containerHeader = TreeNodeDictionary.valuesSet;
    }

    #endregion

    #region Internal properties

    internal ToolbarService ShowStore
    {
      get { return glyphRun; }
    }

    #endregion

    #region Internal methods

    /// <summary>
    /// Sums the DetachPane advances of the cluster's glyph positions. Without spacing, it subtracts
    /// the ReplaceMenuItem values of positions with a nonzero DetachPane. The factor chain reduces
    /// to Size / NavigateView, and horizontal scaling is not applied.
    /// </summary>
    internal override double ReplaceMenuItem(bool withSpacing)
    {
      double width = 0;
      double spaceWidth = 0;

      var fontInfo = (PdfUnicodeTrueTypeFont)messageMap;
      var factor = 1000d / fontInfo.NavigateView;

      for (int idx = 0; idx < glyphRun.ReplaceEmulator.Length; idx++)
      {
        width += glyphRun.ReplaceMenuItem[idx].DetachPane;

        if (glyphRun.ReplaceMenuItem[idx].DetachPane != 0)
          spaceWidth += glyphRun.ReplaceMenuItem[idx].ReplaceMenuItem;
      }

      if (!withSpacing)
        width -= spaceWidth;

      return width * factor * messageMap.Size / 1000d;
    }

    /// <summary>
    /// Writes the cluster as PDF string bytes, using buffer as a work area that must hold every
    /// byte of the cluster, and scratch for number formatting. The method always returns true.
    /// </summary>
    internal override bool SaveTreeNode(Stream stream, byte[] buffer, byte[] scratch, double width)
    {
      var fontInfo = (PdfUnicodeTrueTypeFont)messageMap;
      double factor = messageMap.Size / fontInfo.NavigateView;

      var total = 0d;
      var wrap = 0d;

      int offset = 0;

      #region Unicode Mapping Support

      // Wraps the glyphs in marked content whose ActualText is the fragment's text, so extraction
      // yields those characters. It is closed at the end on both exit paths.
      if (glyphRun.ShowStore)
      {
        var additionalData = new PdfCosDictionary();
        additionalData[PdfNames.ActualText] = new PdfCosString(dataPosition);

        DockingPaneResolver.DeletePane(stream, ProcessAttribute.JoinLine(81821), additionalData);
      }
      #endregion

      for (int idx = 0; idx < glyphRun.ReplaceEmulator.Length; idx++)
      {
        int codePoint = glyphRun.DetachPane[idx];

        // Unicode format controls (ZWNJ, ZWJ, LRM, RLM, embeddings and overrides, and isolates)
        // are skipped. They write no glyph and add no advance.
        switch (codePoint)
        {
          case 0x200C:
          case 0x200D:
          case 0x200E:
          case 0x200F:

          case 0x202A:
          case 0x202B:
          case 0x202C:
          case 0x202D:
          case 0x202E:

          case 0x2066:
          case 0x2067:
          case 0x2068:
          case 0x2069:
            continue;
        }

        // Passes the glyph and its code point to the font's DetachCondition before the glyph is
        // written.
        fontInfo.DetachCondition(glyphRun.ReplaceEmulator[idx], new int[] { codePoint });

        var position = glyphRun.ReplaceMenuItem[idx];

        // A glyph with a nonzero PublishDatabase offset is drawn alone. The pending string is
        // flushed, the origin is moved to the glyph's offset, a six-byte string is written, the
        // origin is moved back, and any positive advance is applied by an explicit move.
        if (position.PublishDatabase != 0)
        {
          if (offset > 0)
          {
            buffer[offset++] = (byte)'>';

            DockingPaneResolver.AddAction(stream, buffer, offset);

            DockingPaneResolver.RebuildImage(stream, total * factor, wrap * factor);

            offset = 0;
            total = 0;
          }

          DockingPaneResolver.RebuildImage(stream, position.ReplaceMenuItem * factor, position.PublishDatabase * factor);

          // Bytes 1 to 4 receive the glyph from CommandEditor.JoinLine, between the delimiters.
          buffer[0] = (byte)'<';
          buffer[5] = (byte)'>';

          CommandEditor.JoinLine(glyphRun.ReplaceEmulator[idx], buffer, 1);

          DockingPaneResolver.AddAction(stream, buffer, 6);
          DockingPaneResolver.RebuildImage(stream, -position.ReplaceMenuItem * factor, -position.PublishDatabase * factor);

          if (position.DetachPane > 0)
          {
            DockingPaneResolver.RebuildImage(stream, position.DetachPane * factor, position.ReplaceEmulator * factor);
          }
        }
        else
        {
          // Glyphs without a vertical offset are appended to one bracketed run, with numbers
          // written between '>' and '<' for adjustments.
          if (offset == 0)
            buffer[offset++] = (byte)'<';

          // Horizontal offset in thousandths of the font unit base, rounded by adding 0.5 before
          // truncating. Example: an offset of 100 with NavigateView 2048 gives 48.83 + 0.5, which
          // truncates to 49.
          int iw = (int)(position.ReplaceMenuItem * 1000 / fontInfo.NavigateView + 0.5);

          if (position.ReplaceMenuItem != 0)
          {
            // Writing -iw shifts the glyph forward by iw, because a PDF TJ number is subtracted
            // from the current position.
            buffer[offset++] = (byte)'>';
            offset = CommandEditor.DetachPane(-iw, buffer, offset, scratch);
            buffer[offset++] = (byte)'<';
          }

          CommandEditor.JoinLine(glyphRun.ReplaceEmulator[idx], buffer, offset);

          offset += 4;

          // Adds back iw and moves by the difference between DetachPane and ProcessResource, so
          // the net advance equals DetachPane. Example: 1100 against 1000 at 2048 units gives iqd
          // 49, and with iw 0 the written number is -49.
          if (iw != 0 || position.DetachPane != position.ProcessResource)
          {
            int iqd = (int)((position.DetachPane - position.ProcessResource) * 1000 / fontInfo.NavigateView + 0.5);

            buffer[offset++] = (byte)'>';
            offset = CommandEditor.DetachPane(-iqd + iw, buffer, offset, scratch);
            buffer[offset++] = (byte)'<';
          }

          // Advance in font units, used later to move the origin past the glyphs just written.
          total += position.DetachPane;
        }
      }

      // Closes the open string and writes it, then moves the origin past the accumulated advance.
      if (offset > 0)
      {
        buffer[offset++] = (byte)'>';
        DockingPaneResolver.AddAction(stream, buffer, offset);

        #region Unicode Mapping Support

        if (glyphRun.ShowStore)
        {
          DockingPaneResolver.OpenTextFile(stream);
        }

        #endregion

        DockingPaneResolver.RebuildImage(stream, total * factor, wrap * factor);
      }
      #region Unicode Mapping Support
      else if (glyphRun.ShowStore)
      {
        DockingPaneResolver.OpenTextFile(stream);
      }
      #endregion

      return true;
    }

    #endregion
  }

  /// <summary>
  /// Represents a text fragment that is written without glyph shaping
  /// </summary>
  internal class FileResolver : BitmapList
  {
    #region Internal constructors

    /// <summary>
    /// Marks the fragment as a word kind, which DisconnectClient does not treat as whitespace.
    /// </summary>
    internal FileResolver(string text, PdfFont font)
            : base(text, font)
    {
      containerHeader = TreeNodeDictionary.queryID;
    }

    #endregion

    #region Internal methods

    internal override void DetachPane(char[] trimChars)
    {
      dataPosition = dataPosition.TrimStart(trimChars);
    }

    internal override void ReplaceEmulator(char[] trimChars)
    {
      dataPosition = dataPosition.TrimEnd(trimChars);
    }

    /// <summary>
    /// Width as measured by the font over the whole text, including any whitespace.
    /// </summary>
    internal override double ReplaceMenuItem(bool withSpacing)
    {
      return messageMap.ResolveTeltanex(dataPosition);
    }

    /// <summary>
    /// Throws when the options are null or their width is zero or negative.
    /// ActivatorDesigner.SearchQueue splits the text into strings, and each string becomes a
    /// single-fragment line.
    /// </summary>
    internal override PdfTextLineCollection PublishDatabase(PdfStringLayoutOptions results)
    {
      if (results == null)
        throw new ArgumentNullException(ProcessAttribute.JoinLine(81832));

      if (results.Width <= 0)
        throw new ArgumentOutOfRangeException(ProcessAttribute.JoinLine(81891));

      var lines = new List<PdfTextLine>();
      var strings = ActivatorDesigner.SearchQueue(dataPosition, messageMap, results);

      for (int idx = 0; idx < strings.Count; idx++)
      {
        // Bounds start at the origin, with the string's measured width and the font's OrderOptions
        // as height.
        var line = new OptionsSet(strings[idx], messageMap, new PdfVisualRectangle(0, 0, messageMap.ResolveTeltanex(strings[idx]), messageMap.OrderOptions));
        lines.Add(line);
      }

      return new PdfTextLineCollection(lines);
    }

    /// <summary>
    /// Trailing whitespace is trimmed first. A positive width goes to FormatDisk for fitting, and
    /// otherwise ResolveConfig encodes the text as is. The method returns false.
    /// </summary>
    internal override bool SaveTreeNode(Stream stream, byte[] buffer, byte[] scratch, double width)
    {
      byte[] write = null;

      var text = dataPosition.TrimEnd();

      if (width > 0)
      {
        write = messageMap.FormatDisk(text, width, messageMap.ListClient);
      }
      else
      {
        write = messageMap.ResolveConfig(text, messageMap.ListClient);
      }

      DockingPaneResolver.AddAction(stream, write);

      return false;
    }

    /// <summary>
    /// Splits on space and '\n' only. Each run of other characters becomes a word, and each
    /// separator becomes its own one-character fragment. Example: "ab  c\n" gives "ab", " ", " ",
    /// "c", "\n"; tabs and '\r' stay inside words.
    /// </summary>
    internal override List<BitmapList> ProcessResource()
    {
      var result = new List<BitmapList>();

      var lastSignificantIndex = 0;
      var newLexemeLength = 0;

      for (int idx = 0; idx < dataPosition.Length; idx++)
      {
        if (dataPosition[idx] == ' ' || dataPosition[idx] == '\n')
        {
          if (newLexemeLength > 0)
          {
            var lexeme = new FileResolver(dataPosition.Substring(lastSignificantIndex, newLexemeLength), messageMap);
            lexeme.DisconnectView = TreeNodeDictionary.queryID;
            result.Add(lexeme);

            newLexemeLength = 0;
          }

          var whitespaceLexeme = new FileResolver(dataPosition.Substring(idx, 1), messageMap);
          // A space keeps the default kind, which is counted for justification. A line break gets
          // wrapperSet, which lines skip when drawing.
          whitespaceLexeme.DisconnectView = dataPosition[idx] == ' ' ? default(TreeNodeDictionary) : TreeNodeDictionary.wrapperSet;
          result.Add(whitespaceLexeme);
        }
        else
        {
          if (newLexemeLength == 0)
            lastSignificantIndex = idx;

          newLexemeLength++;
        }
      }

      // Flushes a word at the end of the text that no separator followed.
      if (newLexemeLength > 0)
      {
        var lexeme = new FileResolver(dataPosition.Substring(lastSignificantIndex, newLexemeLength), messageMap);
        lexeme.DisconnectView = TreeNodeDictionary.queryID;
        result.Add(lexeme);
      }

      return result;
    }

    #endregion
  }

  /// <summary>
  /// Represents a text line that holds a single text fragment.
  /// </summary>
  internal class OptionsSet : PdfTextLine
  {
    // public properties

    #region Public properties

    public override string Text
    {
      get
      {
        return fragment.NavigateMemory;
      }
    }

    #endregion

    #region Private fields

    private FileResolver fragment;

    #endregion

    #region Internal constructors

    internal OptionsSet(string text, PdfFont font, PdfVisualRectangle bounds)
        : base(bounds)
    {
      fragment = new FileResolver(text, font);
    }

    #endregion

    #region Internal properties

    /// <summary>
    /// Measures the text with trailing whitespace removed.
    /// </summary>
    internal override double ReplaceMenuItem
    {
      get
      {
        return fragment.IncreaseControl.ResolveTeltanex(fragment.NavigateMemory.TrimEnd());
      }
    }

    /// <summary>
    /// True when the text ends with either of the two strings.
    /// </summary>
    internal override bool InsertOutline
    {
      get
      {
        return Text.EndsWith(ProcessAttribute.JoinLine(72035)) || Text.EndsWith(ProcessAttribute.JoinLine(23853));
      }
    }

    #endregion

    #region Internal methods

    /// <summary>
    /// Delegates drawing, including the target width, to the single fragment.
    /// </summary>
    internal override void ShowStore(Stream stream, byte[] buffer, byte[] scratch, double width)
    {
      fragment.SaveTreeNode(stream, buffer, scratch, width);
    }

    #endregion
  }

  /// <summary>
  /// Defines a base class that holds a single word, symbol, character, end of line or whitespace, inside <see cref="PdfTextLine"/>
  /// </summary>
  internal class BitmapList
  {
    #region Protected fields

    /// <summary>
    /// Fragment kind, direction, text and font. Subclasses set these directly, and the properties
    /// below expose them.
    /// </summary>
    protected TreeNodeDictionary containerHeader;
    protected PdfTextDirection valuesSet;
    protected string dataPosition;
    protected PdfFont messageMap;

    #endregion

    #region Internal constructors

    /// <summary>
    /// Every fragment starts as LeftToRight; subclasses may override this.
    /// </summary>
    protected BitmapList(string text, PdfFont font)
    {
      dataPosition = text;
      messageMap = font;

      valuesSet = PdfTextDirection.LeftToRight;
    }

    #endregion

    #region Internal properties

    internal TreeNodeDictionary DisconnectView
    {
      get
      {
        return containerHeader;
      }
      set
      {
        containerHeader = value;
      }
    }

    /// <summary>
    /// True for kind 0, the default used for spaces, and for wrapperSet, used for line breaks.
    /// </summary>
    internal bool DisconnectClient
    {
      get
      {
        return containerHeader == 0 || containerHeader == TreeNodeDictionary.wrapperSet;
      }
    }

    internal PdfTextDirection ExtractConfig
    {
      get
      {
        return valuesSet;
      }
      set
      {
        valuesSet = value;
      }
    }

    internal string NavigateMemory
    {
      get
      {
        return dataPosition;
      }
    }

    internal PdfFont IncreaseControl
    {
      get
      {
        return messageMap;
      }
    }

    #endregion

    #region Internal methods

    internal virtual void DetachPane(char[] trimChars)
    {
    }

    internal virtual void ReplaceEmulator(char[] trimChars)
    {
    }

    internal virtual double ReplaceMenuItem(bool withSpacing)
    {
      return 0;
    }

    internal virtual PdfTextLineCollection PublishDatabase(PdfStringLayoutOptions results)
    {
      return null;
    }

    internal virtual bool SaveTreeNode(Stream stream, byte[] buffer, byte[] scratch, double width)
    {
      return false;
    }

    internal virtual List<BitmapList> ProcessResource()
    {
      return null;
    }

    /// <summary>
    /// Throws when font is null, then builds a shaped or a plain fragment for the text.
    /// </summary>
    internal static BitmapList OrderOptions(string text, PdfFont font, PdfTextDirection direction)
    {
      if (font == null)
        throw new ArgumentNullException(ProcessAttribute.JoinLine(81766));

      if (ListFile(text, font))
      {
        return new BitmapInfo(text, font, direction);
      }

      return new FileResolver(text, font);
    }

    /// <summary>
    /// Only the font's flag decides; the text is not examined.
    /// </summary>
    internal static bool ListFile(string text, PdfFont font)
    {
      return font.ProcessDockingPane;
    }

    #endregion

    #region Public methods

    public override string ToString()
    {
      return this.NavigateMemory;
    }

    #endregion
  }

  /// <summary>
  /// Bit-flag values, each a distinct power of two; messageMap combines 16, 32 and 64 into 112.
  /// </summary>
  internal class ComponentSettings
  {
    internal const int reasonSet = 2;
    internal const int wrapperSet = 4;
    internal const int queryID = 8;
    internal const int containerHeader = 16;
    internal const int valuesSet = 32;
    internal const int dataPosition = 64;
    internal const int messageMap = containerHeader | valuesSet | dataPosition;
  }

  internal class BookmarkService
  {
    internal const int reasonSet = 1;
    internal const int wrapperSet = 2;
    internal const int queryID = 4;
    /// <summary>
    /// Combines all three flags: 1 | 2 | 4 = 7.
    /// </summary>
    internal const int containerHeader = reasonSet | wrapperSet | queryID;
  }
}
