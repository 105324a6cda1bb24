/*
 * Wraps a TrueType/OpenType font for PDF output, built either from an existing font dictionary
 * (parsing an embedded FontFile2 only when asked) or from a file or stream through
 * OtfStreamParser, which yields the OtfFont and its COS dictionary. After cosFont is set,
 * LoadFontMetrics reads the character widths and descriptor values back out of that dictionary.
 * Text is measured and encoded through the loaded font program when there is one, as two-byte
 * big-endian glyph indices. Without it, the font's PdfEncoding and the width ranges are used
 * instead. Glyphs that get used are registered with the font program and added to the W array, and
 * the subset flag rewrites the BaseFont names. The fields otfFont, cosFont and rootUserData are
 * shared by nearly every member.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Wpf;

namespace MivaFen.Graphics
{
  /// <summary>
  /// Represents TrueType font.
  /// </summary>
  public class PdfTrueTypeFont : PdfFont
  {
    /// <summary>
    /// Parsed font program; stays null when the dictionary constructor is told not to load it or
    /// finds no FontFile2. EnableFontSubset, SortConnection, ChangeServer, BuildRegistry and
    /// GetGlyphOutline use it without a check and so need it loaded.
    /// </summary>
    protected OtfFont otfFont;
    /// <summary>
    /// Feature settings handed to every glyph lookup and shaping call on otfFont.
    /// </summary>
    internal PdfTrueTypeFontFeatures rootUserData;
    /// <summary>
    /// Flat list of triples (first code, last code, width) built by LoadCharWidths; GetCharWidth
    /// searches it only when no font program is loaded.
    /// </summary>
    private ushort[] charWidthRanges;
    protected bool enableTextCopy;
    private bool enableFontSubset;
    private string fontName;

    /// <summary>
    /// Builds the wrapper around an already existing font dictionary; the encoding and metrics
    /// always come from that dictionary, whether or not the font program is parsed.
    /// </summary>
    internal PdfTrueTypeFont(PdfCosDictionary fontDictionary, bool loadFontProgram)
    {
      rootUserData = new PdfTrueTypeFontFeatures();

      cosFont = fontDictionary;

      PdfCosDictionary fontDescriptor = CosFont[PdfNames.FontDescriptor] as PdfCosDictionary;

      if (fontDescriptor != null)
      {
        PdfCosStream stream = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;

        if (stream != null && loadFontProgram)
        {
          OtfStreamParser streamParser = new OtfStreamParser((Stream)stream.DecodedStream, 0, null);

          otfFont = streamParser.LoadFont();

          fontName = otfFont.UnregisterTreeNode;
        }
        else
        {
          // Without a parsed program, the name comes from the dictionary with its first character
          // dropped; if the separator string is found, only the text after it is kept.
          fontName = fontDictionary.DetachIcon(MemoryInfo.BatchBuildMethod(71659), MemoryInfo.BatchBuildMethod(202)).Substring(1);

          int index = fontName.IndexOf(MemoryInfo.BatchBuildMethod(24914));

          if (index != -1)
          {
            fontName = fontName.Substring(index + 1);
          }
        }
      }

      // The Encoding entry may be a name or a dictionary carrying a BaseEncoding name; when
      // neither is present, an empty string is passed to SelectStore.
      PdfCosName encodingName = fontDictionary[PdfNames.Encoding] as PdfCosName;

      if (encodingName == null)
      {
        PdfCosDictionary encodingDictionary = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;

        if (encodingDictionary != null)
        {
          encodingName = encodingDictionary[PdfNames.BaseEncoding] as PdfCosName;
        }
      }

      string encodingNameStr = encodingName != null ? encodingName.Value : "";

      encoding = PdfEncoding.SelectStore(encodingNameStr);

      enableTextCopy = true;

      // Must run last because it reads widths and the descriptor from cosFont, which was assigned
      // above.
      LoadFontMetrics();
    }

    internal PdfTrueTypeFont(string fileName, int fontIndex, double size,
      bool buildOption, bool loadOption, PdfTrueTypeFontFeatures features)
    {
      // The stream is opened read-only with shared read access and disposed right after
      // LoadFromStream returns, so all parsing has to finish inside that call.
      using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
      {
        LoadFromStream(stream, fontIndex, size, buildOption, loadOption, features);
      }
    }

    internal PdfTrueTypeFont(Stream stream, int fontIndex, double size,
      bool buildOption, bool loadOption, PdfTrueTypeFontFeatures features)
    {
      LoadFromStream(stream, fontIndex, size, buildOption, loadOption, features);
    }

    /// <summary>
    /// Copies the source's state field by field; the charWidthRanges array is shared, not
    /// duplicated, while the feature settings start fresh instead of being taken from the source.
    /// </summary>
    internal PdfTrueTypeFont(PdfTrueTypeFont source)
    {
      Size = source.Size;

      otfFont = source.DetachDeployment;
      cosFont = source.CosFont;
      fontMetrics = source.fontMetrics;
      encoding = source.SelectFunction;
      enableTextCopy = source.enableTextCopy;
      enableFontSubset = source.enableFontSubset;
      fontName = source.fontName;
      charWidthRanges = source.charWidthRanges;
      bold = source.bold;
      italic = source.italic;
      rootUserData = new PdfTrueTypeFontFeatures();
    }

    internal OtfFont DetachDeployment
    {
      get
      {
        return otfFont;
      }
      set
      {
        otfFont = value;
      }
    }

    /// <summary>
    /// ChangeEditor checks this to choose between its own kerned width sum and the base class
    /// computation.
    /// </summary>
    internal override bool BuildPartition
    {
      get
      {
        return false;
      }
    }

    public override bool Bold
    {
      get
      {
        return bold;
      }
      set
      {
        bold = value;

        // Changing the style rewrites the BaseFont and FontName entries so they carry the style
        // suffix.
        RebuildOptions();
      }
    }

    public override bool Italic
    {
      get
      {
        return italic;
      }
      set
      {
        italic = value;

        RebuildOptions();
      }
    }

    public bool EnableFontSubset
    {
      get
      {
        return enableFontSubset;
      }
      set
      {
        enableFontSubset = value;

        // The flag is pushed into the font program first, then AttachAssembly adds or strips the
        // subset prefix in the dictionary names.
        otfFont.SelectFunction = enableFontSubset;

        AttachAssembly(enableFontSubset);
      }
    }

    /// <summary>
    /// Ascent in user space for the current Size: reads a descriptor value with -1 meaning missing,
    /// falls back to a second key, and then to 750 units. Example: Size 12 and a value of 800 give
    /// 12 * 800 / 1000 = 9.6.
    /// </summary>
    internal override double ToggleAspect
    {
      get
      {
        const double defaultAscent = 750;

        double ascent = defaultAscent;

        PdfCosDictionary fontDescriptor = null;

        // When true, the descriptor hangs directly off the font dictionary; otherwise it is taken
        // from the first DescendantFonts entry, which must then exist.
        if (CopyDevice)
        {
          fontDescriptor = CosFont[PdfNames.FontDescriptor] as PdfCosDictionary;
        }
        else
        {
          PdfCosArray descendantFonts = (CosFont[PdfNames.DescendantFonts] as PdfCosArray);

          fontDescriptor = ((descendantFonts[0] as PdfCosDictionary))[PdfNames.FontDescriptor] as PdfCosDictionary;
        }

        ascent = fontDescriptor.OrderView(MemoryInfo.BatchBuildMethod(69242), -1);

        if (ascent < 0)
        {
          ascent = fontDescriptor.OrderView(MemoryInfo.BatchBuildMethod(69291), -1);

          if (ascent < 0)
          {
            ascent = defaultAscent;
          }
        }

        return Size * ascent / 1000;
      }
    }

    /// <summary>
    /// Line height: Size itself unless ascent plus the magnitude of descent exceeds 1000 units.
    /// Example: ascent 900, descent -250 gives 1150, so Size 10 yields 1.15 * 10 = 11.5.
    /// </summary>
    internal override double HideDialog
    {
      get
      {
        double retval = Size;

        double ascent = fontMetrics.Ascent + Math.Abs(fontMetrics.Descent);

        if (ascent > 1000)
        {
          retval = ascent / 1000 * Size;
        }

        return retval;
      }
    }

    /// <summary>
    /// Compares one string entry of the font dictionary with a fixed value; the result chooses
    /// between the top-level descriptor layout and the DescendantFonts layout throughout this
    /// class.
    /// </summary>
    internal override bool CopyDevice
    {
      get
      {
        return CosFont.DetachIcon(MemoryInfo.BatchBuildMethod(510), "") == MemoryInfo.BatchBuildMethod(20241);
      }
    }

    internal int SortConnection
    {
      get
      {
        // Font design units per em from the head table; needs a loaded font program.
        return otfFont.HeadTable.UnitsPerEm;
      }
    }

    public string Name
    {
      get
      {
        return fontName;
      }
    }

    private void LoadFromStream(Stream stream, int fontIndex, double size,
      bool buildOption, bool loadOption, PdfTrueTypeFontFeatures features)
    {
      Size = size;

      if (features == null)
      {
        features = new PdfTrueTypeFontFeatures();
      }

      // Features are never null from here on, because a default set replaces a missing one.
      rootUserData = features;

      // The feature values are appended to the parser's default list in a new array, so the shared
      // handlerHeader array is left unchanged. Example: 3 defaults plus 2 feature values give a
      // 5-element array.
      int[] initialItems = OtfParser.handlerHeader;

      if (rootUserData != null)
      {
        int[] values = rootUserData.CloseConnection();

        if (values.Length != 0)
        {
          int[] storedItems = new int[initialItems.Length + values.Length];

          Array.Copy(initialItems, storedItems, initialItems.Length);
          Array.Copy(values, 0, storedItems, initialItems.Length, values.Length);

          initialItems = storedItems;
        }
      }

      OtfStreamParser streamParser = new OtfStreamParser(stream, fontIndex, initialItems);

      // LoadDisk receives the features and the load flag; InitializeFromOtf then builds the PDF
      // side from the parsed result.
      otfFont = streamParser.LoadDisk(rootUserData, loadOption);

      InitializeFromOtf(buildOption, loadOption);
    }

    private void InitializeFromOtf(bool buildOption, bool loadOption)
    {
      // Fonts loaded from files start with subsetting and text copy enabled.
      enableFontSubset = true;

      enableTextCopy = true;

      encoding = DirectoryTable.ToggleSelection;

      fontName = otfFont.UnregisterTreeNode;

      // The COS dictionary is produced by the font program, so it has to exist before
      // LoadFontMetrics reads from it.
      cosFont = otfFont.ShowNode(buildOption, loadOption);

      LoadFontMetrics();
    }

    /// <summary>
    /// Rebuilds the style suffix of the BaseFont name. Any existing suffix after the last comma is
    /// cut off first, so toggling Bold or Italic repeatedly never stacks suffixes. The new name is
    /// written to the font, its first descendant and the descriptor's FontName.
    /// </summary>
    private void RebuildOptions()
    {
      string name = cosFont.GetKeyValueAsString(PdfNames.BaseFont, "");

      int index = name.LastIndexOf(',');

      if (index != -1)
      {
        name = name.Substring(0, index);
      }

      // The leading separator is added only when at least one style is on; with neither, the bare
      // name is stored.
      if (bold || italic)
      {
        name += MemoryInfo.BatchBuildMethod(73244);

        if (bold)
        {
          name += MemoryInfo.BatchBuildMethod(73247);
        }

        if (italic)
        {
          name += MemoryInfo.BatchBuildMethod(73256);
        }
      }

      cosFont[PdfNames.BaseFont] = new PdfCosName(name);

      PdfCosDictionary fontDescriptor = cosFont[PdfNames.FontDescriptor] as PdfCosDictionary;

      if (fontDescriptor == null)
      {
        PdfCosArray descendantFonts = cosFont[PdfNames.DescendantFonts] as PdfCosArray;

        if (descendantFonts != null)
        {
          // Only the first descendant is updated, and only when the array is non-empty.
          if (descendantFonts.Length > 0)
          {
            PdfCosDictionary descendant = descendantFonts[0] as PdfCosDictionary;

            descendant[PdfNames.BaseFont] = new PdfCosName(name);

            fontDescriptor = descendant[PdfNames.FontDescriptor] as PdfCosDictionary;
          }
        }
      }

      if (fontDescriptor != null)
      {
        fontDescriptor[PdfNames.FontName] = new PdfCosName(name);
      }
    }

    private void LoadFontMetrics()
    {
      // Widths are loaded first and independently, so they are set even when no descriptor is
      // found.
      LoadCharWidths();

      PdfCosDictionary fontDescriptor = CosFont[PdfNames.FontDescriptor] as PdfCosDictionary;

      // Descriptor lookup order: the font dictionary itself, then the first descendant. If neither
      // has one, fontMetrics keeps whatever value it already had.
      if (fontDescriptor == null)
      {
        PdfCosArray descendantFonts = CosFont[PdfNames.DescendantFonts] as PdfCosArray;

        if (descendantFonts != null)
        {
          PdfCosDictionary descendant = descendantFonts[0] as PdfCosDictionary;

          if (descendant != null)
          {
            fontDescriptor = descendant[PdfNames.FontDescriptor] as PdfCosDictionary;
          }
        }
      }

      if (fontDescriptor != null)
      {
        // This local shadows the field, so the Name property is not changed here; the first
        // character is dropped and the rest normalised through PathSite.
        string fontName = fontDescriptor.DetachIcon(MemoryInfo.BatchBuildMethod(69223), MemoryInfo.BatchBuildMethod(202)).Substring(1);

        fontName = PathSite.SelectActivator(fontName);

        PdfCosArray boundingBoxArray = fontDescriptor[PdfNames.FontBBox] as PdfCosArray;

        if (boundingBoxArray == null)
        {
          // A missing FontBBox becomes an all-zero box so PdfFontMetrics always receives an array.
          boundingBoxArray = new PdfCosArray(new double[] { 0, 0, 0, 0 });
        }

        // Each metric falls back to 0 when its key is absent from the descriptor.
        double ascent = fontDescriptor.OrderView(MemoryInfo.BatchBuildMethod(69242), 0);
        double capHeight = fontDescriptor.OrderView(MemoryInfo.BatchBuildMethod(69257), 0);
        double descent = fontDescriptor.OrderView(MemoryInfo.BatchBuildMethod(69274), 0);
        double leading = fontDescriptor.OrderView(MemoryInfo.BatchBuildMethod(69291), 0);
        double xHeight = fontDescriptor.OrderView(MemoryInfo.BatchBuildMethod(69312), 0);
        double stemH = fontDescriptor.OrderView(MemoryInfo.BatchBuildMethod(69329), 0);
        double stemV = fontDescriptor.OrderView(MemoryInfo.BatchBuildMethod(69342), 0);
        double avgWidth = fontDescriptor.OrderView(MemoryInfo.BatchBuildMethod(69355), 0);
        double missingWidth = fontDescriptor.OrderView(MemoryInfo.BatchBuildMethod(69374), 0);

        fontMetrics = new PdfFontMetrics(fontName, ascent, capHeight, descent, leading, xHeight,
          stemH, stemV, avgWidth, missingWidth, boundingBoxArray.CloneView());
      }
    }

    /// <summary>
    /// Fills charWidthRanges from whichever width data the dictionary has, in priority order:
    /// Widths, then the descendant's W, then its DW. With none of them, the list stays empty.
    /// </summary>
    private void LoadCharWidths()
    {
      List<ushort> widh = new List<ushort>();

      PdfCosArray w = null;
      PdfCosNumber dw = null;

      PdfCosArray widths = CosFont[PdfNames.Widths] as PdfCosArray;

      if (widths == null)
      {
        PdfCosArray descendantFonts = CosFont[PdfNames.DescendantFonts] as PdfCosArray;

        if (descendantFonts != null)
        {
          PdfCosDictionary descendant = descendantFonts[0] as PdfCosDictionary;

          if (descendant != null)
          {
            w = descendant[PdfNames.W] as PdfCosArray;
            dw = descendant[PdfNames.DW] as PdfCosNumber;
          }
        }
      }

      if (widths != null)
      {
        // Start code for the Widths array, read from the font dictionary with 0 as default; each
        // entry covers exactly one code. Example: start 32 and widths [250 333] give (32,32,250)
        // and (33,33,333).
        int firstChar = CosFont.AddQueue(MemoryInfo.BatchBuildMethod(72686), 0);

        for (int i = 0; i < widths.Length; i++)
        {
          double width = widths.GetElementAsNumber(i);

          // Each entry becomes a one-code range. The ushort casts drop any fractional width.
          widh.Add((ushort)firstChar);
          widh.Add((ushort)firstChar);
          widh.Add((ushort)width);

          firstChar++;
        }
      }
      else
      {
        if (w != null)
        {
          PdfCosArray arraySubElement = null;

          int length = w.Length;

          // W mixes two forms, "c [w1 w2 ...]" and "cFirst cLast w". The type of the element after
          // the start code decides which form applies and how far i advances. Example: [1 [500
          // 600] 10 20 700] gives (1,1,500), (2,2,600), (10,20,700).
          for (int i = 0; i < length; )
          {
            ushort startCode = (ushort)w.GetElementAsNumber(i);

            arraySubElement = w[i + 1] as PdfCosArray;

            if (arraySubElement != null)
            {
              int length2 = arraySubElement.Length;

              for (ushort j = 0; j < length2; j++)
              {
                ushort width = (ushort)arraySubElement.GetElementAsNumber(j);

                widh.Add((ushort)(startCode + j));
                widh.Add((ushort)(startCode + j));
                widh.Add(width);
              }

              i += 2;
            }
            else
            {
              ushort endCode = (ushort)w.GetElementAsNumber(i + 1);
              ushort width = (ushort)w.GetElementAsNumber(i + 2);

              widh.Add(startCode);
              widh.Add(endCode);
              widh.Add(width);

              i += 3;
            }
          }
        }
        else
        {
          if (dw != null)
          {
            // DW alone becomes a single range that covers every 16-bit code.
            widh.Add(0);
            widh.Add(65535);
            widh.Add((ushort)dw.Value);
          }
        }
      }

      charWidthRanges = widh.ToArray();
    }

    /// <summary>
    /// Returns a font with a loaded program. The program is taken from FontFile2 or else from a
    /// stream OtfParser finds for SelectStore. If nothing can be loaded, this same instance is
    /// returned.
    /// </summary>
    internal PdfTrueTypeFont ViewTeltanex()
    {
      PdfTrueTypeFont retval = this;

      if (otfFont == null)
      {
        PdfCosDictionary fontDescriptor = CosFont[PdfNames.FontDescriptor] as PdfCosDictionary;

        if (fontDescriptor != null)
        {
          PdfCosStream stream = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;

          if (stream != null)
          {
            OtfStreamParser streamParser = new OtfStreamParser((Stream)stream.DecodedStream, 0, null);

            otfFont = streamParser.LoadFont();
          }
          else
          {
            Stream fontStream = OtfParser.SelectActivator(SelectStore, 0);

            if (fontStream != null)
            {
              OtfStreamParser streamParser = new OtfStreamParser(fontStream);

              otfFont = streamParser.LoadFont();

              fontStream = null;
            }
          }
        }
      }

      if (otfFont != null)
      {
        // Created with loadFontProgram false so the program is not parsed twice. The loaded
        // program is then attached and a fresh dictionary is taken from ShowNode, with the metrics
        // reloaded from it.
        retval = new PdfTrueTypeFont(CosFont, false);

        retval.otfFont = otfFont;

        retval.cosFont = otfFont.ShowNode(true, true);

        retval.Size = Size;

        retval.LoadFontMetrics();
      }

      return retval;
    }

    /// <summary>
    /// When BuildPartition is true, sums glyph advances in font units and adds pair kerning between
    /// neighbours, then scales by Size / 1000. A single character goes through GetCharWidth,
    /// without kerning. Example: Size 10, advances 500 and 600, kern -50 give 1050 * 10 / 1000 =
    /// 10.5.
    /// </summary>
    internal override double ChangeEditor(string text)
    {
      if (BuildPartition)
      {
        double retval = 0;

        if (text != null)
        {
          if (text.Length == 1)
          {
            retval = GetCharWidth(text[0]);
          }
          else
          {
            int currentGlyph = otfFont.LoadGroup(text[0], rootUserData);

            retval = otfFont.OrderTeltanex(currentGlyph);

            for (int i = 1; i < text.Length; i++)
            {
              int nextGlyph = otfFont.LoadGroup(text[i], rootUserData);

              int nextWidth = otfFont.OrderTeltanex(nextGlyph);

              retval += nextWidth;

              short kernValue = otfFont.SortCommand(currentGlyph, nextGlyph);

              retval += kernValue;

              currentGlyph = nextGlyph;
            }
          }
        }

        double additionalSpaceWidth = 0;

        // Bold together with italic adds Size * 0.039. Example: Size 10 adds 0.39.
        if (Bold)
        {
          if (Italic)
          {
            additionalSpaceWidth = Size / 10 * 0.39;
          }
        }

        return (retval) * Size / 1000.0 + additionalSpaceWidth;
      }
      else
      {
        return base.ChangeEditor(text);
      }
    }

    public override byte[] EncodeString(string text)
    {
      if (text == null)
      {
        throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(71678));
      }

      byte[] retval = null;

      // In the top-level descriptor layout the text is first transformed by DisconnectNetwork and
      // then encoded through the fixed DirectoryTable encoding.
      if (CopyDevice)
      {
        text = DisconnectNetwork(text);

        retval = DirectoryTable.ToggleSelection.SaveQueue(text);
      }
      else
      {
        if (otfFont != null)
        {
          // Two bytes per character, high byte first. Example: glyph 0x0123 gives 0x01, 0x23. A
          // negative glyph index leaves both bytes at zero.
          retval = new byte[text.Length * 2];

          for (int i = 0; i < text.Length; i++)
          {
            int glyphIndex = otfFont.LoadGroup(text[i], rootUserData);

            if (glyphIndex >= 0)
            {
              retval[2 * i] = (byte)((glyphIndex >> 8) & 0xFF);
              retval[2 * i + 1] = (byte)(glyphIndex & 0xFF);
            }
          }
        }
        else
        {
          // Without a font program, the dictionary's own encoding is used.
          retval = encoding.SaveQueue(text);
        }
      }

      return retval;
    }

    internal override byte[] ToggleQueue(PdfEncoding textEncoding, string text, 
      double[] positions, bool option)
    {
      byte[] retval = null;

      if (CopyDevice)
      {
        // The base path gets this font's encoding, not the textEncoding argument.
        return base.ToggleQueue(encoding, text, positions, option);
      }

      StringBuilder builder = new StringBuilder(MemoryInfo.BatchBuildMethod(25685));

      if (otfFont != null)
      {
        // Characters are turned into indices and shaped by the font program, so positionedIndices
        // can differ in count and order from the characters.
        int[] glyphIndices = TextFileCollection.GenerateIcon(text);

        int[] positionedIndices = otfFont.ShowProcess(glyphIndices, rootUserData);

        // Without positions, every non-negative glyph is formatted as two bytes and negative ones
        // are skipped.
        if (positions == null || positions.Length == 0)
        {
          for (int i = 0; i < positionedIndices.Length; i++)
          {
            if (positionedIndices[i] >= 0)
            {
              builder.AppendFormat(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(69393),
                (positionedIndices[i] >> 8) & 0xFF, positionedIndices[i] & 0xFF);
            }
          }
        }
        else
        {
          double previousPosition = positions[0];

          for (int i = 0; i < positionedIndices.Length; i++)
          {
            // Positions adjust glyphs from index 1 up to the end of the positions array; later
            // glyphs are written without adjustment.
            if (i > 0 && i < positions.Length)
            {
              double glyphWidth = Size * FindNetwork(positionedIndices[i - 1]) / 1000;

              double currentPosition = positions[i];

              // NaN means "use the natural advance": nothing is inserted and the expected position
              // becomes the new reference.
              if (double.IsNaN(currentPosition))
              {
                currentPosition = previousPosition + glyphWidth;
              }
              else
              {
                builder.Append(MemoryInfo.BatchBuildMethod(25688));

                // The gap between the wanted position and the natural advance is turned into
                // thousandths of text space and negated. Example: Size 10, previous 0, previous
                // advance 500 (5 units), wanted 6 gives -(6 - 0 - 5) * 1000 / 10 = -100.
                double space = -(currentPosition - previousPosition - glyphWidth) * 1000 / Size;

                builder.AppendFormat(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(69422), space);

                builder.Append(MemoryInfo.BatchBuildMethod(25685));
              }

              previousPosition = currentPosition;
            }

            int positionedIndex = positionedIndices[i];

            builder.AppendFormat(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(69393),
              (positionedIndex >> 8) & 0xFF, positionedIndex & 0xFF);
          }
        }
      }
      else
      {
        // Without a font program, each encoded byte is written through a single-byte format
        // string.
        retval = encoding.SaveQueue(text);

        for (int i = 0; i < retval.Length; i++)
        {
          builder.AppendFormat(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(73269), retval[i]);
        }
      }

      builder.Append(MemoryInfo.BatchBuildMethod(25688));

      // The finished operator string is turned into bytes with the fixed DirectoryTable encoding,
      // whatever the font's own encoding is.
      retval = DirectoryTable.ToggleSelection.SaveQueue(builder.ToString());

      return retval;
    }

    /// <summary>
    /// Writes text stretched to the given width by spreading the missing width over the space
    /// characters.
    /// </summary>
    internal override byte[] CloneDevice(string text, double width, bool kerning)
    {
      byte[] retval = null;

      if (CopyDevice)
      {
        retval = base.CloneDevice(text, width, false);
      }
      else
      {
        int spaceCount = 0;

        for (int i = 0; i < text.Length; i++)
        {
          if (text[i] == ' ')
          {
            spaceCount++;
          }
        }

        string wordSpacing = "";

        if (spaceCount > 0)
        {
          // Per-space adjustment in thousandths of text space, using ChangeEditor for the natural
          // width. Example: width 100, natural 90, 2 spaces, Size 10 give 1000 * 10 / 2 / 10 =
          // 500.
          double spacing = 1000.0 * (width - ChangeEditor(text)) / spaceCount / Size;

          wordSpacing = string.Format(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(69445), spacing);
        }

        StringBuilder builder = new StringBuilder(MemoryInfo.BatchBuildMethod(25685));

        // The kerning path handles the first glyph on its own so every later glyph can be paired
        // with its predecessor. A nonzero kern is written negated before the glyph.
        if (kerning && text.Length > 1)
        {
          int prevGlyphIndex = otfFont.LoadGroup(text[0], rootUserData);

          builder.AppendFormat(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(69393),
            (prevGlyphIndex >> 8) & 0xFF, prevGlyphIndex & 0xFF);

          for (int i = 1; i < text.Length; i++)
          {
            int currGlyphIndex = otfFont.LoadGroup(text[i], rootUserData);

            short kernValue = otfFont.SortCommand(prevGlyphIndex, currGlyphIndex);

            if (kernValue != 0)
            {
              builder.AppendFormat(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(73284), -kernValue);
            }

            if (text[i] == ' ')
            {
              builder.Append(wordSpacing);
            }

            builder.AppendFormat(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(69393),
              (currGlyphIndex >> 8) & 0xFF, currGlyphIndex & 0xFF);

            prevGlyphIndex = currGlyphIndex;
          }
        }
        else
        {
          for (int i = 0; i < text.Length; i++)
          {
            if (text[i] == ' ')
            {
              builder.Append(wordSpacing);
            }

            int currGlyphIndex = otfFont.LoadGroup(text[i], rootUserData);

            // In the plain path, an unmapped character is written as glyph 0.
            if (currGlyphIndex == -1)
            {
              currGlyphIndex = 0;
            }

            builder.AppendFormat(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(69393),
              (currGlyphIndex >> 8) & 0xFF, currGlyphIndex & 0xFF);
          }
        }

        builder.Append(MemoryInfo.BatchBuildMethod(25688));

        retval = DirectoryTable.ToggleSelection.SaveQueue(builder.ToString());
      }

      return retval;
    }

    /// <summary>
    /// Marks one glyph as used in the font program. In the DescendantFonts layout it also makes
    /// sure the first descendant's W array has a width for it; that W array must exist.
    /// </summary>
    internal void ChangeServer(int glyphIndex)
    {
      otfFont.ViewCommand(glyphIndex);

      if (!CopyDevice)
      {
        PdfCosArray w = (
          ((CosFont[PdfNames.DescendantFonts] as PdfCosArray)[0] as PdfCosDictionary))[PdfNames.W] as PdfCosArray;

        UpdateWidthsForGlyph(glyphIndex, w);
      }
    }

    internal void BuildRegistry(int[] glyphIndices)
    {
      // Same as ChangeServer, for a batch: the program is updated once, then each index is checked
      // against W.
      otfFont.ViewCommand(glyphIndices);

      if (!CopyDevice)
      {
        PdfCosArray w = (
          ((CosFont[PdfNames.DescendantFonts] as PdfCosArray)[0] as PdfCosDictionary))[PdfNames.W] as PdfCosArray;

        for (int i = 0; i < glyphIndices.Length; i++)
        {
          UpdateWidthsForGlyph(glyphIndices[i], w);
        }
      }
    }

    /// <summary>
    /// Searches W for a range covering the glyph and appends "glyph [width]" when none does.
    /// Negative indices are ignored. Example: with W = [10 20 500], glyph 15 is found; glyph 25
    /// appends 25 [advance].
    /// </summary>
    protected void UpdateWidthsForGlyph(int glyphIndex, PdfCosArray wArray)
    {
      bool canAddWidth = false;

      if (glyphIndex >= 0)
      {
        for (int i = 0; i < wArray.Length; i++)
        {
          double firstRange = wArray.GetElementAsNumber(i);

          PdfCosNumber rangeEnd = wArray.OrderTeltanex(i + 1) as PdfCosNumber;

          if (rangeEnd != null)
          {
            double secondRange = rangeEnd.Value;

            if (firstRange <= glyphIndex && glyphIndex <= secondRange)
            {
              canAddWidth = true;
              break;
            }

            // Together with the loop's own increment, this skips the three-element "first last
            // width" form.
            i += 2;
          }
          else
          {
            PdfCosArray rangeWidths = wArray[i + 1] as PdfCosArray;

            if (rangeWidths != null)
            {
              if (firstRange <= glyphIndex)
              {
                if (glyphIndex < (firstRange + rangeWidths.Length))
                {
                  canAddWidth = true;
                  break;
                }
              }

              // Together with the loop's increment, this skips the two-element "first [widths]"
              // form.
              i += 1;
            }
          }
        }

        if (!canAddWidth)
        {
          double glyphWidth = otfFont.OrderTeltanex(glyphIndex);

          PdfCosArray glyphWidths = new PdfCosArray(new double[] { glyphWidth });

          // The appended width is the glyph's advance from the font program in font units.
          wArray.Add(new PdfCosNumber(glyphIndex));
          wArray.Add(glyphWidths);
        }
      }
    }

    /// <summary>
    /// Registers the glyphs of the shaped text for subsetting, the same way ToggleQueue shapes it.
    /// When text copy is enabled, it also hands the text itself to the font program. It does
    /// nothing without a loaded program.
    /// </summary>
    internal override void BatchBuildXmlFile(string text)
    {
      if (otfFont != null)
      {
        int[] glyphIndices = TextFileCollection.GenerateIcon(text);

        int[] positionedIndices = otfFont.ShowProcess(glyphIndices, rootUserData);

        BuildRegistry(positionedIndices);

        if (enableTextCopy)
        {
          otfFont.ViewCommand(text, rootUserData);
        }
      }
    }

    internal ushort FindNetwork(int glyphIndex)
    {
      ushort retval = 0;

      if (otfFont != null)
      {
        // Advance width truncated to ushort; 0 when no program is loaded.
        retval = (ushort)otfFont.OrderTeltanex(glyphIndex);
      }

      return retval;
    }

    /// <summary>
    /// Total advance of a glyph run in font units, without kerning.
    /// </summary>
    internal int TestDisk(int[] glyphIndices)
    {
      int retval = 0;

      for (int i = 0; i < glyphIndices.Length; i++)
      {
        retval += FindNetwork(glyphIndices[i]);
      }

      return retval;
    }

    /// <summary>
    /// Adds or removes the subset tag in BaseFont. Turning subsetting on, with no '+' yet, builds
    /// the fixed prefix, the program's tag and the name minus its first character. Turning it off,
    /// with a '+' present, keeps the fixed prefix and the text after '+'. In every case the name is
    /// written back.
    /// </summary>
    internal void AttachAssembly(bool subset)
    {
      string name = cosFont.GetKeyValueAsString(PdfNames.BaseFont, "");

      int index = name.IndexOf('+');

      if (subset)
      {
        if (index < 0)
        {
          name = MemoryInfo.BatchBuildMethod(202) + otfFont.DetachIcon() + name.Substring(1);
        }
      }
      else
      {
        if (index >= 0)
        {
          name = MemoryInfo.BatchBuildMethod(202) + name.Substring(index + 1);
        }
      }

      SetBaseFontName(new PdfCosName(name));
    }

    /// <summary>
    /// The BaseFont is set on the font and, if present, its first descendant. FontName goes into
    /// the descriptor of the descendant when there is one, otherwise into the top-level descriptor.
    /// </summary>
    private void SetBaseFontName(PdfCosName name)
    {
      PdfCosDictionary selection = cosFont;

      selection[PdfNames.BaseFont] = name;

      PdfCosArray descendants = selection[PdfNames.DescendantFonts] as PdfCosArray;

      if (descendants != null)
      {
        selection = descendants[0] as PdfCosDictionary;

        selection[PdfNames.BaseFont] = name;
      }

      PdfCosDictionary fontDescriptor = selection[PdfNames.FontDescriptor] as PdfCosDictionary;

      if (fontDescriptor != null)
      {
        fontDescriptor[PdfNames.FontName] = name;
      }
    }

    /// <summary>
    /// Gets glyph width by glyph index in EM units.
    /// </summary>
    /// <param name="glyph">Glyph index.</param>
    public int GetGlyphEmWidth(int glyph)
    {
      // Returns 0 when no font program is loaded.
      int retval = 0;

      if (otfFont != null)
      {
        retval = otfFont.SavePackage(glyph);
      }

      return retval;
    }

    /// <summary>
    /// Updates true type font subset for specific characters.
    /// </summary>
    public void UpdateCharsSubset(char[] chars)
    {
      string txt = new string(chars);

      // Goes through BatchBuildXmlFile, so the characters are shaped first and the text is
      // recorded when text copy is enabled.
      BatchBuildXmlFile(txt);
    }

    /// <summary>
    /// Updates true type font subset for specific glyph indices.
    /// </summary>
    public void UpdateGlyphsSubset(int[] glyphs)
    {
      // Registers the indices as given, with no shaping and no text recording.
      BuildRegistry(glyphs);
    }

    /// <summary>
    /// Gets character em width.
    /// </summary>
    /// <param name="charCode">Character code.</param>
    /// <returns>Character em width.</returns>
    public override double GetCharWidth(char charCode)
    {
      double retval = 0;

      // With a font program, this is the glyph's advance in font units from the character's mapped
      // glyph.
      if (otfFont != null)
      {
        int glyphIndex = otfFont.LoadGroup(charCode, rootUserData);

        retval = otfFont.OrderTeltanex(glyphIndex);
      }
      else
      {
        if (charWidthRanges != null)
        {
          // Without a program, the first range containing the code wins. A width of 0, or no
          // match, falls back to 1000. Example: with range (32,126,600), 'A' (65) gives 600 and
          // code 200 gives 1000.
          for (int i = 0; i < charWidthRanges.Length; i += 3)
          {
            if (charCode >= charWidthRanges[i] && charCode <= charWidthRanges[i + 1])
            {
              retval = charWidthRanges[i + 2];

              break;
            }
          }
        }

        if (retval == 0)
        {
          retval = 1000;
        }
      }

      return retval;
    }

    /// <summary>
    /// Gets outline of passed glyph.
    /// </summary>
    /// <param name="codePoint">Unicode codepoint.</param>
    public PdfPath GetGlyphOutline(int codePoint)
    {
      PdfPath retval = null;

      // Looks up the glyph by full code point, so values beyond a single char are accepted; an
      // unmapped code point returns null.
      int glyphIndex = otfFont.QuoteSymbol(codePoint, rootUserData);

      if (glyphIndex != -1)
      {
        retval = otfFont.EditAssistant(glyphIndex);
      }

      return retval;
    }
  }
}
