/*
 * Two types live here: a separation colour space that turns one tint value into colour through a
 * tint function and an alternate colour space, and a font that builds its own Type0 font
 * dictionary and encodes text. The colour space keeps its state in a four-element COS array
 * (family name, colorant, alternate space, tint function) and mirrors the alternate space and
 * function in fields, so each setter updates both. Parsed colour spaces come from ResolveSolution,
 * which registers itself in a shared map before resolving its alternate. The font builds its
 * dictionary from static tables indexed by face and family, then reads metrics back from that
 * dictionary.
 */
namespace MivaFen.Graphics
{
      /// <summary>
      /// Separation colour space with one component, the tint, which is mapped through the tint
      /// function into the alternate space's components.
      /// </summary>
      public class PdfSeparationColorSpace : MivaFen.Graphics.PdfColorSpace
  {
    /// <summary>
    /// Maps a one-element tint array to the alternate space's components; mirrors element 3 of the
    /// backing array.
    /// </summary>
    private MivaFen.PdfFunctions.PdfFunction tintTransform;
    /// <summary>
    /// Colour space that receives the tint function's output; mirrors element 2 of the backing
    /// array.
    /// </summary>
    private MivaFen.Graphics.PdfColorSpace alternateColorSpace;
    /// <summary>
    /// One tint-to-RGB cache per thread index; the threadID given to ConvertToRgb picks the slot,
    /// so it must be below the array length.
    /// </summary>
    private System.Collections.Generic.Dictionary<double, byte[]>[] rgbCache;
    internal PdfSeparationColorSpace(MivaFen.Core.Cos.PdfCosArray cosArray, int threadCount) : base(cosArray)
    {
    }
    /// <summary>
    /// Builds a default separation over CMYK; the elements are added in array order so that indexes
    /// 1, 2 and 3 line up with Colorant, AlternateColorSpace and TintTransform.
    /// </summary>
    public PdfSeparationColorSpace() : base(new MivaFen.Core.Cos.PdfCosArray())
    {
      DisconnectNetwork.Add(MivaFen.Core.PdfNames.Separation);
      DisconnectNetwork.Add(MivaFen.Core.PdfNames.All);
      alternateColorSpace = MivaFen.Graphics.PdfCmykColorSpace.Instance;
      DisconnectNetwork.Add(alternateColorSpace.ChangeEditor);
      tintTransform = new MivaFen.PdfFunctions.PdfPostScriptFunction();
      // One input: the tint runs from 0 to 1.
      tintTransform.Domain = (new double[] {
        0, 
        1});
      // Four output ranges of 0 to 1, one for each component of the CMYK alternate set above.
      tintTransform.Range = (new double[] {
        0, 
        1, 
        0, 
        1, 
        0, 
        1, 
        0, 
        1});
      ((object)(tintTransform) as MivaFen.PdfFunctions.PdfPostScriptFunction).PostScript = MivaFen.Wpf.DirectoryTable.ToggleSelection.SaveQueue(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(69196));
      DisconnectNetwork.Add(tintTransform.SelectActivator);
      type = MivaFen.Graphics.PdfColorSpaceType.Separation;
      strokeOperator = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(35842);
      fillOperator = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(35849);
      // A single cache slot, so colour spaces built this way only accept threadID 0.
      rgbCache = new System.Collections.Generic.Dictionary<double, byte[]>[1];
      rgbCache[0] = new System.Collections.Generic.Dictionary<double, byte[]>();
    }
    /// <summary>
    /// The backing COS object viewed as an array; the as cast gives null if it holds another kind
    /// of object.
    /// </summary>
    internal MivaFen.Core.Cos.PdfCosArray DisconnectNetwork
    {
      get
      {
        return ((object)(ChangeEditor) as MivaFen.Core.Cos.PdfCosArray);
      }
    }
    public MivaFen.PdfFunctions.PdfFunction TintTransform
    {
      get
      {
        return (tintTransform);
      }
      set
      {
        if ((value == null))
        {
          throw new System.ArgumentNullException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(35567), MivaFen.Wpf.MemoryInfo.BatchBuildMethod(35594));
        }
        tintTransform = value;
        // Keeps the array's function entry in step with the field so the written object matches
        // what is used for conversion.
        DisconnectNetwork[3] = tintTransform.SelectActivator;
      }
    }
    public string Colorant
    {
      get
      {
        // Element 1 is a name; its string form is taken without its first character, the inverse
        // of the prefix the setter adds.
        return (DisconnectNetwork.GetElementAsString(1).Substring(1));
      }
      set
      {
        if (((value == null) 
                    || (value.Length == 0)))
        {
          throw new System.ArgumentNullException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(69112), MivaFen.Wpf.MemoryInfo.BatchBuildMethod(69129));
        }
        // The value is prefixed with the string from BatchBuildMethod(202) before it is stored as
        // a name.
        DisconnectNetwork[1] = new MivaFen.Core.Cos.PdfCosName((MivaFen.Wpf.MemoryInfo.BatchBuildMethod(202) + value));
      }
    }
    public MivaFen.Graphics.PdfColorSpace AlternateColorSpace
    {
      get
      {
        return (alternateColorSpace);
      }
      set
      {
        if ((value == null))
        {
          throw new System.ArgumentNullException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(35651), MivaFen.Wpf.MemoryInfo.BatchBuildMethod(35690));
        }
        alternateColorSpace = value;
        // Keeps the array's alternate entry in step with the field.
        DisconnectNetwork[2] = alternateColorSpace.ChangeEditor;
      }
    }
    public override int ColorComponentCount
    {
      get
      {
        return 1;
      }
    }
    internal override MivaFen.Graphics.PdfColorSpaceType SaveQueue
    {
      get
      {
        // Reports the alternate space's type, not Separation, so callers see the kind of colour
        // the tint is finally rendered in.
        return alternateColorSpace.SaveQueue;
      }
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
    {
      byte[] cached;
      // The cache is keyed only by the tint in color[0], which is valid because the space has one
      // component; equal tints reuse the stored three bytes.
      if (rgbCache[threadID].ContainsKey(color[0]))
      {
        cached = rgbCache[threadID][color[0]];
        rgb[rgbOffset] = cached[0];
        rgb[(rgbOffset + 1)] = cached[1];
        rgb[(rgbOffset + 2)] = cached[2];
        return;
      }
      // On a miss the tint goes through the function, the alternate space writes RGB straight into
      // the caller's buffer, and those three bytes are copied into a new array for the cache.
      byte[] converted = new byte[3];
      double[] alternateColor = tintTransform.Calculate(color);
      alternateColorSpace.ConvertToRgb(alternateColor, 0, rgb, rgbOffset);
      converted[0] = rgb[rgbOffset];
      converted[1] = rgb[(rgbOffset + 1)];
      converted[2] = rgb[(rgbOffset + 2)];
      // The stored array is a separate copy, so later writes to the caller's rgb buffer don't
      // change cached entries.
      rgbCache[threadID][color[0]] = converted;
    }
    /// <summary>
    /// Same two-step path as ConvertToRgb, without a cache: function output goes to the alternate
    /// space, which fills output at outputOffset.
    /// </summary>
    internal override void ToggleAspect(double[] color, int colorOffset, double[] output, int outputOffset)
    {
      double[] alternateColor = tintTransform.Calculate(color);
      alternateColorSpace.ToggleAspect(alternateColor, 0, output, outputOffset);
    }
    /// <summary>
    /// Wraps the first component as the tint of a new separation colour bound to this space.
    /// </summary>
    internal override MivaFen.Graphics.PdfColor HideDialog(double[] color)
    {
      return (new MivaFen.Graphics.PdfSeparationColor(this)
            {
                Tint = color[0]
            });
    }
    /// <summary>
    /// Builds a separation colour space from a parsed COS array, using colorSpaces as the map of
    /// already resolved arrays shared across the recursion.
    /// </summary>
    internal static MivaFen.Graphics.PdfSeparationColorSpace ResolveSolution(MivaFen.Core.Cos.PdfCosArray cosArray, int threadCount, System.Collections.Generic.Dictionary<MivaFen.Core.Cos.PdfCosObject, MivaFen.Graphics.PdfColorSpace> colorSpaces)
    {
      MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace(null, 0);
      colorSpace.ChangeEditor = cosArray;
      // Registering before the alternate is resolved means a chain that leads back to this array
      // finds this object instead of recursing again.
      colorSpaces[cosArray] = colorSpace;
      MivaFen.Core.Cos.PdfCosObject alternateCos = colorSpace.DisconnectNetwork.OrderTeltanex(2);
      if (colorSpaces.ContainsKey(alternateCos))
      {
        colorSpace.alternateColorSpace = colorSpaces[alternateCos];
        // An alternate that resolves to this very space would make conversion call itself, so
        // DeviceGray is used instead.
        if (((object)(colorSpace.alternateColorSpace) == (object)(colorSpace)))
        {
          colorSpace.alternateColorSpace = MivaFen.Graphics.PdfGrayColorSpace.Instance;
        }
      }
      else
      {
        colorSpace.alternateColorSpace = MivaFen.Graphics.PdfColorSpace.CreateFromCosColorSpaceRecursive(alternateCos, threadCount, colorSpaces);
      }
      // If the alternate could not be built, DeviceGray is used so conversion still has a target.
      if ((colorSpace.alternateColorSpace == null))
      {
        colorSpace.alternateColorSpace = MivaFen.Graphics.PdfGrayColorSpace.Instance;
      }
      // Only a dictionary entry is turned into a function; any other object in slot 3 is not
      // converted here.
      MivaFen.Core.Cos.PdfCosDictionary functionDictionary = (colorSpace.DisconnectNetwork[3] as MivaFen.Core.Cos.PdfCosDictionary);
      if ((functionDictionary != null))
      {
        colorSpace.tintTransform = MivaFen.PdfFunctions.PdfFunction.CreateFromCosFunction(functionDictionary);
      }
      colorSpace.type = MivaFen.Graphics.PdfColorSpaceType.Separation;
      colorSpace.strokeOperator = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(35842);
      colorSpace.fillOperator = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(35849);
      // One cache per thread; with threadCount 0 the array is empty and no threadID is valid for
      // ConvertToRgb.
      colorSpace.rgbCache = new System.Collections.Generic.Dictionary<double, byte[]>[threadCount];
      for (int index = 0; (index < threadCount); index++)
      {
        colorSpace.rgbCache[index] = new System.Collections.Generic.Dictionary<double, byte[]>();
      }
      return (colorSpace);
    }
  }
}
namespace MivaFen.Wpf
{
      /// <summary>
      /// Font whose dictionary is generated from static tables; every character is measured as 500
      /// units below code 256 and 1000 units otherwise.
      /// </summary>
      internal class ConfigResolver : MivaFen.Graphics.PdfFont
  {
    /// <summary>
    /// Face index; the family index used for most table lookups is this value divided by 4.
    /// </summary>
    private ProjectDictionary fontFace;
    internal ConfigResolver(MivaFen.Graphics.PdfStandardFontFace standardFace, double size)
    {
      // Maps a standard face onto this font's face enum by subtracting 100 from its numeric value.
      int faceValue = ((int)(standardFace));
      this.fontFace = ((ProjectDictionary)((faceValue - 100)));
      Size = size;
      cosFont = CreateCosFont();
      LoadFontMetrics();
    }
    internal ConfigResolver(ProjectDictionary fontFace, double size)
    {
      this.fontFace = fontFace;
      Size = size;
      cosFont = CreateCosFont();
      LoadFontMetrics();
    }
    /// <summary>
    /// Wraps an existing font dictionary instead of generating one, so LoadFontMetrics reads
    /// whatever descriptor that dictionary holds.
    /// </summary>
    internal ConfigResolver(MivaFen.Core.Cos.PdfCosDictionary cosDictionary)
    {
      cosFont = cosDictionary;
      LoadFontMetrics();
    }
    internal ProjectDictionary ToggleSelection
    {
      get
      {
        return (fontFace);
      }
      set
      {
        // The dictionary is rebuilt only when the face really changes; metrics already loaded are
        // not reloaded here.
        if ((value != fontFace))
        {
          fontFace = value;
          cosFont = CreateCosFont();
        }
      }
    }
    public override double GetCharWidth(char charCode)
    {
      return (ReduceDisk(charCode));
    }
    /// <summary>
    /// Width in thousandths of the font size: code 65 gives 500, code 0x4E00 gives 1000.
    /// </summary>
    internal double ReduceDisk(char charCode)
    {
      if ((charCode < 256))
      {
        return (500);
      }
      return (1000);
    }
    private MivaFen.Core.Cos.PdfCosDictionaryContainer CreateCosFont()
    {
      int faceIndex = ((int)(fontFace));
      // Four faces share one family row; face 6 reads family row 1, while names use the face row.
      int familyIndex = (faceIndex / 4);
      MivaFen.Core.Cos.PdfCosDictionary style = new MivaFen.Core.Cos.PdfCosDictionary();
      style[MivaFen.Core.PdfNames.Panose] = new MivaFen.Core.Cos.PdfCosString(NetworkTree.timerID[familyIndex][3]);
      MivaFen.Core.Cos.PdfCosDictionaryContainer descriptor = new MivaFen.Core.Cos.PdfCosDictionaryContainer();
      descriptor[MivaFen.Core.PdfNames.Type] = MivaFen.Core.PdfNames.FontDescriptor;
      descriptor[MivaFen.Core.PdfNames.FontName] = new MivaFen.Core.Cos.PdfCosName(NetworkTree.handlerHeader[faceIndex]);
      descriptor[MivaFen.Core.PdfNames.Flags] = new MivaFen.Core.Cos.PdfCosNumber(NetworkTree.messageToken[familyIndex]);
      descriptor[MivaFen.Core.PdfNames.FontBBox] = new MivaFen.Wpf.ResourceTree(NetworkTree.firstVersion[familyIndex]);
      descriptor[MivaFen.Core.PdfNames.ItalicAngle] = new MivaFen.Core.Cos.PdfCosNumber(NetworkTree.outputInstance[familyIndex][0]);
      descriptor[MivaFen.Core.PdfNames.Ascent] = new MivaFen.Core.Cos.PdfCosNumber(NetworkTree.outputInstance[familyIndex][1]);
      descriptor[MivaFen.Core.PdfNames.Descent] = new MivaFen.Core.Cos.PdfCosNumber(NetworkTree.outputInstance[familyIndex][2]);
      descriptor[MivaFen.Core.PdfNames.Leading] = new MivaFen.Core.Cos.PdfCosNumber(NetworkTree.outputInstance[familyIndex][3]);
      descriptor[MivaFen.Core.PdfNames.CapHeight] = new MivaFen.Core.Cos.PdfCosNumber(NetworkTree.outputInstance[familyIndex][4]);
      descriptor[MivaFen.Core.PdfNames.XHeight] = new MivaFen.Core.Cos.PdfCosNumber(NetworkTree.outputInstance[familyIndex][5]);
      descriptor[MivaFen.Core.PdfNames.StemV] = new MivaFen.Core.Cos.PdfCosNumber(NetworkTree.outputInstance[familyIndex][6]);
      descriptor[MivaFen.Core.PdfNames.StemH] = new MivaFen.Core.Cos.PdfCosNumber(NetworkTree.outputInstance[familyIndex][7]);
      descriptor[MivaFen.Core.PdfNames.AvgWidth] = new MivaFen.Core.Cos.PdfCosNumber(NetworkTree.outputInstance[familyIndex][8]);
      descriptor[MivaFen.Core.PdfNames.MaxWidth] = new MivaFen.Core.Cos.PdfCosNumber(NetworkTree.outputInstance[familyIndex][9]);
      descriptor[MivaFen.Core.PdfNames.MissingWidth] = new MivaFen.Core.Cos.PdfCosNumber(NetworkTree.outputInstance[familyIndex][10]);
      descriptor[MivaFen.Core.PdfNames.Style] = style;
      MivaFen.Core.Cos.PdfCosDictionary cidSystemInfo = new MivaFen.Core.Cos.PdfCosDictionary();
      cidSystemInfo[MivaFen.Core.PdfNames.Registry] = new MivaFen.Core.Cos.PdfCosString(NetworkTree.timerID[familyIndex][0]);
      cidSystemInfo[MivaFen.Core.PdfNames.Ordering] = new MivaFen.Core.Cos.PdfCosString(NetworkTree.timerID[familyIndex][1]);
      cidSystemInfo[MivaFen.Core.PdfNames.Supplement] = new MivaFen.Wpf.ResourceTree(NetworkTree.timerID[familyIndex][2]);
      MivaFen.Core.Cos.PdfCosDictionaryContainer cidFont = new MivaFen.Core.Cos.PdfCosDictionaryContainer();
      cidFont[MivaFen.Core.PdfNames.Type] = MivaFen.Core.PdfNames.Font;
      cidFont[MivaFen.Core.PdfNames.Subtype] = MivaFen.Core.PdfNames.CIDFontType2;
      cidFont[MivaFen.Core.PdfNames.BaseFont] = new MivaFen.Core.Cos.PdfCosName(NetworkTree.handlerHeader[faceIndex]);
      cidFont[MivaFen.Core.PdfNames.CIDSystemInfo] = cidSystemInfo;
      cidFont[MivaFen.Core.PdfNames.FontDescriptor] = descriptor;
      // Widths come from the family table, with 1000 as the default for any code not listed there.
      cidFont[MivaFen.Core.PdfNames.W] = new MivaFen.Wpf.ResourceTree(NetworkTree.reasonHeader[familyIndex]);
      cidFont[MivaFen.Core.PdfNames.DW] = new MivaFen.Core.Cos.PdfCosNumber(1000);
      MivaFen.Core.Cos.PdfCosDictionaryContainer font = new MivaFen.Core.Cos.PdfCosDictionaryContainer();
      font[MivaFen.Core.PdfNames.Type] = MivaFen.Core.PdfNames.Font;
      font[MivaFen.Core.PdfNames.Subtype] = MivaFen.Core.PdfNames.Type0;
      font[MivaFen.Core.PdfNames.Encoding] = new MivaFen.Core.Cos.PdfCosName(NetworkTree.uriMap[familyIndex]);
      font[MivaFen.Core.PdfNames.BaseFont] = new MivaFen.Core.Cos.PdfCosName(NetworkTree.handlerHeader[faceIndex]);
      // The Type0 font points to exactly one descendant, the CIDFontType2 dictionary built above.
      MivaFen.Core.Cos.PdfCosArray descendantFonts = new MivaFen.Core.Cos.PdfCosArray();
      descendantFonts.Add(cidFont);
      font[MivaFen.Core.PdfNames.DescendantFonts] = descendantFonts;
      return (font);
    }
    private void LoadFontMetrics()
    {
      // Expects DescendantFonts[0].FontDescriptor; if a level is of another type, an as cast gives
      // null and the chained indexing throws.
      MivaFen.Core.Cos.PdfCosDictionary descriptor = ((((CosFont[MivaFen.Core.PdfNames.DescendantFonts] as MivaFen.Core.Cos.PdfCosArray)[0] as MivaFen.Core.Cos.PdfCosDictionary)[MivaFen.Core.PdfNames.FontDescriptor]) as MivaFen.Core.Cos.PdfCosDictionary);
      string fontName = MivaFen.Wpf.PathSite.SelectActivator(descriptor.DetachIcon(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(69223), MivaFen.Wpf.MemoryInfo.BatchBuildMethod(202)).Substring(1));
      MivaFen.Core.Cos.PdfCosArray boundingBox = (descriptor[MivaFen.Core.PdfNames.FontBBox] as MivaFen.Core.Cos.PdfCosArray);
      if ((boundingBox == null))
      {
        // A bounding box that is not an array is read from its text form, split on spaces and
        // square brackets.
        MivaFen.Wpf.ResourceTree boundingBoxText = (descriptor[MivaFen.Core.PdfNames.FontBBox] as MivaFen.Wpf.ResourceTree);
        if ((boundingBoxText != null))
        {
          string[] parts = boundingBoxText.DetachPackage.Split(new char[] {
                    ' ', 
                    '[', 
                    ']'}, System.StringSplitOptions.RemoveEmptyEntries);
          // The text form is used only when it yields exactly four values.
          if ((parts.Length == 4))
          {
            boundingBox = new MivaFen.Core.Cos.PdfCosArray();
            double value = 0;
            for (int index = 0; (index < parts.Length); index++)
            {
              // A part that fails to parse leaves value at 0, as TryParse sets its out argument to
              // zero on failure, so the box still gets four entries.
              double.TryParse(parts[index], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);
              boundingBox.Add(new MivaFen.Core.Cos.PdfCosNumber(value));
            }
          }
        }
      }
      // Fallback box from 0,0 to 1000,1000 when neither form could be read.
      if ((boundingBox == null))
      {
        boundingBox = new MivaFen.Core.Cos.PdfCosArray(new double[] {
                    0, 
                    0, 
                    1000, 
                    1000});
      }
      // Each metric falls back to 0 when the descriptor does not supply it.
      double metric1 = descriptor.OrderView(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(69242), 0);
      double metric2 = descriptor.OrderView(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(69257), 0);
      double metric3 = descriptor.OrderView(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(69274), 0);
      double metric4 = descriptor.OrderView(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(69291), 0);
      double metric5 = descriptor.OrderView(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(69312), 0);
      double metric6 = descriptor.OrderView(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(69329), 0);
      double metric7 = descriptor.OrderView(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(69342), 0);
      double metric8 = descriptor.OrderView(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(69355), 0);
      double metric9 = descriptor.OrderView(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(69374), 0);
      fontMetrics = new MivaFen.Graphics.PdfFontMetrics(fontName, metric1, metric2, metric3, metric4, metric5, metric6, metric7, metric8, metric9, boundingBox.CloneView());
    }
    internal override double ToggleAspect
    {
      get
      {
        // Uses column 4 of the family row, the same value written as CapHeight, scaled to the
        // size: size 12 with 700 gives 8.4.
        int familyIndex = ((int)(fontFace) / 4);
        return ((Size * NetworkTree.outputInstance[familyIndex][4]) / 1000);
      }
    }
    internal override double HideDialog
    {
      get
      {
        return (Size);
      }
    }
    internal override bool CopyDevice
    {
      get
      {
        return (false);
      }
    }
    /// <summary>
    /// Counts how many leading characters fit within width, measuring each one as its width times
    /// Size over 1000.
    /// </summary>
    protected internal override int GetFittedTextLength(string text, double width, MivaFen.Graphics.PdfStringLayoutOptions slo)
    {
      int length = text.Length;
      int index = 0;
      int lastIndex = 0;
      int lastSpace = 0;
      int lineBreak = -1;
      double totalWidth = 0;
      int result = 0;
      char[] separators = new char[] {
                ' ', 
                '\r', 
                '\n'};
      // The loop stops at the end of the text, at the first carriage return or line feed, or at
      // the first character that would overflow width.
      while (true)
      {
        if ((index >= length))
        {
          break;
        }
        // Records the position being examined before any exit, so after an early break it equals
        // index.
        lastIndex = index;
        if ((text[index] == ' '))
        {
          lastSpace = index;
        }
        // A line break ends the fit even if more text would fit; its position is kept so it can be
        // counted.
        if (((text[index] == '\r') 
                    || (text[index] == '\n')))
        {
          lineBreak = index;
          break;
        }
        double charWidth = ((GetCharWidth(text[index]) * Size) 
                    / 1000);
        // Size 10 and width 12 with "abc": each character is 5 wide, the third would reach 15, so
        // the loop stops at index 2.
        if (((totalWidth + charWidth) 
                    > width))
        {
          break;
        }
        totalWidth = (totalWidth + charWidth);
        index++;
      }
      // A stop at a line break includes that character, so a caller resuming from the result
      // starts after it.
      if ((lineBreak == index))
      {
        result = (lineBreak + 1);
      }
      else
      {
        // After an overflow or reaching the end, the result is the count of characters that
        // fitted, 2 in the "abc" example.
        if (((lastIndex == index) 
                    || (index == length)))
        {
          result = index;
        }
        else
        {
          if ((lastIndex == 0))
          {
            if ((lastSpace == 0))
            {
              int nextSeparator = text.IndexOfAny(separators, lastSpace);
              if ((nextSeparator == -1))
              {
                result = text.Length;
              }
              else
              {
                result = (nextSeparator + 1);
              }
            }
            else
            {
              result = (lastSpace + 1);
            }
          }
          else
          {
            result = (lastIndex + 1);
          }
        }
      }
      return (result);
    }
    internal override byte[] ToggleQueue(MivaFen.Core.Encodings.PdfEncoding encoding, string text, double[] positions, bool flag)
    {
      System.Text.StringBuilder builder;
      int index;
      int code;
      byte[] result;
      // Without positions the text is written as one run; each character goes out as its high and
      // low byte through a format string.
      if (((positions == null) 
                        || (positions.Length == 0)))
      {
        builder = new System.Text.StringBuilder(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(25685));
        for (index = 0; (index < text.Length); index++)
        {
          code = text[index];
          builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, MivaFen.Wpf.MemoryInfo.BatchBuildMethod(69393), new object[] {
                            ((code >> 8) 
                                            & 255), 
                            (code & 255)});
        }
        builder.Append(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(25688));
        result = encoding.SaveQueue(builder.ToString());
      }
      else
      {
        System.Text.StringBuilder positionedBuilder = new System.Text.StringBuilder();
        positionedBuilder.Append(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(25685));
        // The first position is the reference point, so the first character never gets an
        // adjustment.
        double lastPosition = positions[0];
        double advance = 0;
        for (int i = 0; (i < text.Length); i++)
        {
          double position;
          double adjustment;
          if (((i > 0) 
                        && (i < positions.Length)))
          {
            // Advance of the previous character at this size; positions past the end of the array
            // get no adjustment and leave lastPosition unchanged.
            advance = ((Size * GetCharWidth(text[(i - 1)])) 
                        / 1000);
            position = positions[i];
            // A NaN position means the character sits at its natural place, so the run continues
            // and the expected position becomes the new reference.
            if (double.IsNaN(position))
            {
              position = (lastPosition + advance);
            }
            else
            {
              positionedBuilder.Append(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(25688));
              // The gap between the given and natural positions, in thousandths of the size with
              // the sign flipped: Size 10, advance 5, last 0 and position 7 give -200.
              adjustment = ((-((position - lastPosition - advance)) 
                        * 1000) 
                        / Size);
              positionedBuilder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, MivaFen.Wpf.MemoryInfo.BatchBuildMethod(69422), adjustment);
              positionedBuilder.Append(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(25685));
            }
            lastPosition = position;
          }
          int charCode = text[i];
          positionedBuilder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, MivaFen.Wpf.MemoryInfo.BatchBuildMethod(69393), new object[] {
                            ((charCode >> 8) 
                                            & 255), 
                            (charCode & 255)});
        }
        positionedBuilder.Append(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(25688));
        result = encoding.SaveQueue(positionedBuilder.ToString());
      }
      return (result);
    }
    /// <summary>
    /// Writes text with extra space after each space character so the line fills width.
    /// </summary>
    internal override byte[] CloneDevice(string text, double width, bool flag)
    {
      int spaceCount = 0;
      for (int index = 0; (index < text.Length); index++)
      {
        if ((text[index] == ' '))
        {
          spaceCount++;
        }
      }
      string spacing = "";
      if ((spaceCount > 0))
      {
        // The shortfall between width and ChangeEditor(text) is shared over the spaces: width 100,
        // result 80, 4 spaces, Size 10 give 500 per space.
        double wordSpacing = ((1000 
                        * (width - ChangeEditor(text))) 
                        / spaceCount / Size);
        spacing = string.Format(System.Globalization.CultureInfo.InvariantCulture, MivaFen.Wpf.MemoryInfo.BatchBuildMethod(69445), wordSpacing);
      }
      System.Text.StringBuilder builder = new System.Text.StringBuilder(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(25685));
      for (int index = 0; (index < text.Length); index++)
      {
        // The spacing string is inserted before each space character; with no spaces it stays
        // empty and the text is written as is.
        if ((text[index] == ' '))
        {
          builder.Append(spacing);
        }
        int code = text[index];
        builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, MivaFen.Wpf.MemoryInfo.BatchBuildMethod(69393), new object[] {
                        ((code >> 8) 
                                        & 255), 
                        (code & 255)});
      }
      builder.Append(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(25688));
      // The finished string is turned into bytes through DirectoryTable.ToggleSelection rather
      // than through an encoding argument.
      return (MivaFen.Wpf.DirectoryTable.ToggleSelection.SaveQueue(builder.ToString()));
    }
  }
}
