/*
 * Provides a composite PDF font whose dictionaries are built from fixed tables in
 * SelectionOptions, indexed by an IconFactory value. It also measures widths and writes
 * hex-encoded text for content streams. CopyOutline builds a Type0 font with one CIDFontType2
 * descendant and its descriptor, and FindSolution reads that dictionary back into fontMetrics;
 * every constructor and the BatchBuildProject setter call them in that order. Widths are fixed:
 * 500 units below code 256 and 1000 otherwise, scaled by Size/1000. GetFittedTextLength breaks
 * lines by those widths, while FreeDomain and RemoveFunction write each char as two hex bytes with
 * spacing adjustments between groups.
 */
using System;
using System.Text;
using System.Globalization;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Core;
using MivaFen.Graphics;
namespace MivaFen.Xamarin.Android {
  internal class SelectionLayout : PdfFont {
    private IconFactory handlerID;
    /// <summary>
    /// The face value is shifted down by 100 to reach the matching IconFactory value, so face value
    /// 104 becomes 4.
    /// </summary>
    internal SelectionLayout(PdfStandardFontFace handlerID, double wrapperHandle) {
      int padding = (int)handlerID;
      this.handlerID = (IconFactory)(padding - 100);
      this.Size = wrapperHandle;
      this.cosFont = this.CopyOutline();
      this.FindSolution();
    }
    internal SelectionLayout(IconFactory handlerID, double wrapperHandle) {
      this.handlerID = handlerID;
      this.Size = wrapperHandle;
      this.cosFont = this.CopyOutline();
      this.FindSolution();
    }
    /// <summary>
    /// Wraps an existing font dictionary without rebuilding it. handlerID keeps its default of 0,
    /// so RemoveDrive reads table row 0.
    /// </summary>
    internal SelectionLayout(PdfCosDictionary handlerID) {
      this.cosFont = handlerID;
      this.FindSolution();
    }
    internal IconFactory BatchBuildProject {
      get { return this.handlerID; }
      // A different value rebuilds the dictionary and metrics; assigning the current value does
      // nothing.
      set { if (value != this.handlerID) { this.handlerID = value; cosFont = CopyOutline(); this.FindSolution(); } }
    }
    public override double GetCharWidth(char charCode) {
      return EnableSymbol(charCode);
    }    
    /// <summary>
    /// Widths are in thousandths of the font size: a char below 256 is 500 wide and anything else
    /// 1000, so at Size 12 they measure 6 and 12.
    /// </summary>
    internal double EnableSymbol(Char handlerID) {
      if (handlerID < 256) {
        return 500;
      }
      return 1000;
    }
    /// <summary>
    /// The full enum value picks the font name, while value/4 picks the row for metrics, encoding,
    /// widths and system info. Four consecutive values therefore share one row: value 5 uses name 5
    /// and row 1.
    /// </summary>
    private PdfCosDictionaryContainer CopyOutline() {
      int padding = (int)(this.handlerID);
      int fontDataOffsetBegin = padding / 4;
      PdfCosDictionary style = new PdfCosDictionary();
      style[PdfNames.Panose] = new PdfCosString(SelectionOptions.wrapperHandle[fontDataOffsetBegin][3]);
      PdfCosDictionaryContainer fontDescriptor = new PdfCosDictionaryContainer();
      fontDescriptor[PdfNames.Type] = PdfNames.FontDescriptor;
      fontDescriptor[PdfNames.FontName] = new PdfCosName(SelectionOptions.handlerID[padding]);
      fontDescriptor[PdfNames.Flags] = new PdfCosNumber(SelectionOptions.pathCount[fontDataOffsetBegin]);
      fontDescriptor[PdfNames.FontBBox] = new MethodProvider(SelectionOptions.idPosition[fontDataOffsetBegin]);
      fontDescriptor[PdfNames.ItalicAngle] = new PdfCosNumber(SelectionOptions.activeOptions[fontDataOffsetBegin][0]);
      fontDescriptor[PdfNames.Ascent] = new PdfCosNumber(SelectionOptions.activeOptions[fontDataOffsetBegin][1]);
      fontDescriptor[PdfNames.Descent] = new PdfCosNumber(SelectionOptions.activeOptions[fontDataOffsetBegin][2]);
      fontDescriptor[PdfNames.Leading] = new PdfCosNumber(SelectionOptions.activeOptions[fontDataOffsetBegin][3]);
      fontDescriptor[PdfNames.CapHeight] = new PdfCosNumber(SelectionOptions.activeOptions[fontDataOffsetBegin][4]);
      fontDescriptor[PdfNames.XHeight] = new PdfCosNumber(SelectionOptions.activeOptions[fontDataOffsetBegin][5]);
      fontDescriptor[PdfNames.StemV] = new PdfCosNumber(SelectionOptions.activeOptions[fontDataOffsetBegin][6]);
      fontDescriptor[PdfNames.StemH] = new PdfCosNumber(SelectionOptions.activeOptions[fontDataOffsetBegin][7]);
      fontDescriptor[PdfNames.AvgWidth] = new PdfCosNumber(SelectionOptions.activeOptions[fontDataOffsetBegin][8]);
      fontDescriptor[PdfNames.MaxWidth] = new PdfCosNumber(SelectionOptions.activeOptions[fontDataOffsetBegin][9]);
      fontDescriptor[PdfNames.MissingWidth] = new PdfCosNumber(SelectionOptions.activeOptions[fontDataOffsetBegin][10]);
      fontDescriptor[PdfNames.Style] = style;
      PdfCosDictionary CIDSystemInfo = new PdfCosDictionary();
      CIDSystemInfo[PdfNames.Registry] = new PdfCosString(SelectionOptions.wrapperHandle[fontDataOffsetBegin][0]);
      CIDSystemInfo[PdfNames.Ordering] = new PdfCosString(SelectionOptions.wrapperHandle[fontDataOffsetBegin][1]);
      CIDSystemInfo[PdfNames.Supplement] = new MethodProvider(SelectionOptions.wrapperHandle[fontDataOffsetBegin][2]);
      PdfCosDictionaryContainer descendantFont = new PdfCosDictionaryContainer();
      descendantFont[PdfNames.Type] = PdfNames.Font;
      descendantFont[PdfNames.Subtype] = PdfNames.CIDFontType2;
      descendantFont[PdfNames.BaseFont] = new PdfCosName(SelectionOptions.handlerID[padding]);
      descendantFont[PdfNames.CIDSystemInfo] = CIDSystemInfo;
      descendantFont[PdfNames.FontDescriptor] = fontDescriptor;
      descendantFont[PdfNames.W] = new MethodProvider(SelectionOptions.fontHeader[fontDataOffsetBegin]);
      // DW 1000 is the width for any character not listed in W.
      descendantFont[PdfNames.DW] = new PdfCosNumber(1000);
      PdfCosDictionaryContainer dictionary = new PdfCosDictionaryContainer();
      dictionary[PdfNames.Type] = PdfNames.Font;
      dictionary[PdfNames.Subtype] = PdfNames.Type0;
      dictionary[PdfNames.Encoding] = new PdfCosName(SelectionOptions.previousReason[fontDataOffsetBegin]);
      dictionary[PdfNames.BaseFont] = new PdfCosName(SelectionOptions.handlerID[padding]);
      PdfCosArray descendantFonts = new PdfCosArray();
      descendantFonts.Add(descendantFont);
      dictionary[PdfNames.DescendantFonts] = descendantFonts;
      return dictionary;
    }
    /// <summary>
    /// Reads the descriptor back from the first descendant font, so it relies on the shape
    /// CopyOutline produces or on a supplied dictionary with the same shape. The first character of
    /// the looked-up name is dropped before it is passed on.
    /// </summary>
    private void FindSolution() {
      PdfCosArray descendantFonts = this.CosFont[PdfNames.DescendantFonts] as PdfCosArray;
      PdfCosDictionary composite = descendantFonts[0] as PdfCosDictionary;
      PdfCosDictionary descendantFont = composite[PdfNames.FontDescriptor] as PdfCosDictionary;
      string fontName = BookmarkAttribute.ViewServer(descendantFont.SearchSymbol(QueueTree.EditDockingPane(66375),QueueTree.EditDockingPane(131)).Substring(1));
      PdfCosArray BBox = descendantFont[PdfNames.FontBBox] as PdfCosArray;
      // When FontBBox is held as text rather than an array, brackets and spaces are stripped, and
      // the box is used only if exactly four parts remain. A part that fails to parse becomes 0,
      // because TryParse sets result to 0 on failure.
      if (BBox==null) {
        MethodProvider FontBBoxString = descendantFont[PdfNames.FontBBox] as MethodProvider;
        if (FontBBoxString!=null) {
          string[] stringvalues = FontBBoxString.ShowConfig.Split(new char[]{' ','[',']'},StringSplitOptions.RemoveEmptyEntries);
          if (stringvalues.Length==4) {
            BBox = new PdfCosArray();
            double result = 0;
            for (int i=0;i<stringvalues.Length;i++) {
              double.TryParse(stringvalues[i],System.Globalization.NumberStyles.Float,CultureInfo.InvariantCulture,out result);
              BBox.Add(new PdfCosNumber(result));
            }
          }
        }
      }
      // Falls back to a 0 0 1000 1000 box when neither form is present.
      if (BBox==null) {
        BBox = new PdfCosArray(new double[]{0,0,1000,1000});
      }
      // Each metric defaults to 0 when the descriptor lacks it.
      double italicAngleDescent = (descendantFont.CloseMethod(QueueTree.EditDockingPane(66394),0));
      double ascent = (descendantFont.CloseMethod(QueueTree.EditDockingPane(66409),0));
      double descent = (descendantFont.CloseMethod(QueueTree.EditDockingPane(66426),0));
      double leading = (descendantFont.CloseMethod(QueueTree.EditDockingPane(66443),0));
      double capHeight = (descendantFont.CloseMethod(QueueTree.EditDockingPane(66464),0));
      double xHeight = (descendantFont.CloseMethod(QueueTree.EditDockingPane(66481),0));
      double stemVertical = (descendantFont.CloseMethod(QueueTree.EditDockingPane(66494),0));
      double stemHorizontal = (descendantFont.CloseMethod(QueueTree.EditDockingPane(66507),0));
      double averageWidth = (descendantFont.CloseMethod(QueueTree.EditDockingPane(66526),0));
      this.fontMetrics = new PdfFontMetrics(fontName, italicAngleDescent, ascent, descent, leading, capHeight, xHeight, stemVertical, stemHorizontal, averageWidth, BBox.DeleteMenu());
    }
    internal override double RemoveDrive {
      get {
        int idx = (int)(this.handlerID);
        // Scales entry 4 of the metric row, the entry written as CapHeight, by Size/1000: Size 12
        // with 700 gives 8.4.
        return this.Size * SelectionOptions.activeOptions[idx / 4][4] / (double)(1000);
      }
    }
    internal override double GenerateDevice {
      get {
        return this.Size;
      }
    }
    internal override bool InsertStub {
      get { return false; }
    }
    /// <summary>
    /// Adds character widths until the next char would go past width or a CR or LF is met. The
    /// count includes a terminating line break, stops before a space the loop halted on, or else
    /// backs up to just after the last space. With no earlier space, the first word is returned
    /// whole through its first break character, even if it is wider than width.
    /// </summary>
    protected internal override int GetFittedTextLength(string text, double width, PdfStringLayoutOptions slo) {
      int length = text.Length;
      int i = 0;
      int wordbreakIndex = 0;
      int wordbreakWhitespaceIndex = 0;
      int fontDataOffsetEnd = 0;
      int crlfIndex = -1;
      double hspacing;
      double lastFitWidth = 0;
      int result = 0;
      char[] wordbreaks = new char[]{' ','\r','\n'};
      for (; i < length; i++) {
        if (text[i] == ' ') {
          wordbreakIndex = i;
          wordbreakWhitespaceIndex = i;
        }
        if (text[i] == '\r' || text[i] == '\n') {
          crlfIndex = i;
          break;
        }
        hspacing = this.GetCharWidth(text[i]) * this.Size / (double)(1000);
        if (lastFitWidth + hspacing > width) {
          break;
        }
        lastFitWidth += hspacing;
      }
      // Size 10, width 27, "ab cdef": each char is 5 wide, and 'e' at index 5 would reach 30, so
      // the loop stops there and the result is 3, just after the space. With width 12, "ab cd"
      // stops on the space at index 2 and returns 2.
      if (crlfIndex == i) {
        result = crlfIndex+1;
      }
      else if (wordbreakIndex == i || i == length) {
        result = i;
      }
      else if (wordbreakIndex == 0) {
        if (wordbreakWhitespaceIndex == 0) {
          fontDataOffsetEnd = text.IndexOfAny(wordbreaks, wordbreakWhitespaceIndex);
          if (fontDataOffsetEnd == -1) {
            result = text.Length;
          }
          else {
            result = fontDataOffsetEnd+1;
          }
        }
        else {
         result = wordbreakWhitespaceIndex+1;
        }
      }
      else {
        result = wordbreakIndex+1;
      }
      return result;
    }
    /// <summary>
    /// Writes each char as its high and low byte in hex between group delimiters, then encodes the
    /// text with the given encoding. With positions, each later char that has one compares it with
    /// where the previous char's width would place it. NaN just advances by that width; a real
    /// value closes the group, writes the gap as an adjustment in thousandths of Size, and reopens
    /// the group.
    /// </summary>
    internal override byte[] FreeDomain(PdfEncoding handlerID, string wrapperHandle, double[] previousReason, bool fontHeader) {
      byte[] result;
      if (previousReason==null || previousReason.Length==0) {
        StringBuilder hexAssistant = new StringBuilder(QueueTree.EditDockingPane(25674));
        for (int i=0;i<wrapperHandle.Length;i++) {
          int ch = wrapperHandle[i];
          hexAssistant.AppendFormat(CultureInfo.InvariantCulture,QueueTree.EditDockingPane(66545),ch>>8 & 255,ch & 255);
        }
        hexAssistant.Append(QueueTree.EditDockingPane(25677));
        result = handlerID.RemoveDrive(hexAssistant.ToString());
      }
      else {
        StringBuilder hexAssistant = new StringBuilder();
        hexAssistant.Append(QueueTree.EditDockingPane(25674));
        double prevPos = previousReason[0];
        double newPos;
        double charwidth = 0;
        for (int i=0;i<wrapperHandle.Length;i++) {
          // Chars past the end of the position array get no adjustment and do not move prevPos.
          if (i>0 && i<previousReason.Length) {
            charwidth = this.Size * this.GetCharWidth(wrapperHandle[i-1])/(double)(1000);
            newPos = previousReason[i];
            if (double.IsNaN(newPos)) {
              newPos = prevPos+charwidth;
            }
            else {
              hexAssistant.Append(QueueTree.EditDockingPane(25677));
              // Example: Size 10, previous position 0, previous char 5 wide and new position 7
              // give -(7-0-5)*1000/10 = -200.
              double adjustment = -((newPos - prevPos - charwidth) * 1000 / this.Size);
              hexAssistant.AppendFormat(CultureInfo.InvariantCulture,QueueTree.EditDockingPane(66574),(double)(adjustment));
              hexAssistant.Append(QueueTree.EditDockingPane(25674));
            }
            prevPos = newPos;
          }
          // A char such as 65 is split into high byte 0 and low byte 65.
          int ch = wrapperHandle[i];
          hexAssistant.AppendFormat(CultureInfo.InvariantCulture,QueueTree.EditDockingPane(66545),ch>>8 & 255,ch & 255);
        }
        hexAssistant.Append(QueueTree.EditDockingPane(25677));
        result = handlerID.RemoveDrive(hexAssistant.ToString());
      }
      return result;
    }
    /// <summary>
    /// Justifies a string to a target width by spreading the difference over its spaces. The gap
    /// between wrapperHandle and SplitActivator's value for the text is divided by the space count,
    /// scaled to thousandths of Size, and inserted before every space.
    /// </summary>
    internal override byte[] RemoveFunction(string handlerID, double wrapperHandle, bool previousReason) {
      byte[] result = null;
      int fontDataOffsetEnd = 0;
      int i = 0;
      while (i<handlerID.Length) {
        if (Char.Equals(handlerID[i],' ')) {
          fontDataOffsetEnd++;
        }
        i++;
      }
      string adjust = "";
      double adjVal;
      if (fontDataOffsetEnd>0) {
        // Example: target 100, measured 90, 2 spaces and Size 10 give 1000*10/2/10 = 500 per
        // space. With no spaces, adjust stays empty and nothing is inserted.
        adjVal = 1000.0 * (wrapperHandle - this.SplitActivator(handlerID)) / fontDataOffsetEnd / this.Size;
        adjust = string.Format(CultureInfo.InvariantCulture,QueueTree.EditDockingPane(66597),adjVal);
      }

      StringBuilder hexAssistant = new StringBuilder(QueueTree.EditDockingPane(25674));
      i = 0;
      while (i<handlerID.Length) {
        if(handlerID[i]==' '){
          hexAssistant.Append(adjust);
        }
        int ch = (int)(handlerID[i]);
        hexAssistant.AppendFormat(CultureInfo.InvariantCulture,QueueTree.EditDockingPane(66545),ch>>8 & 255,ch & 255);
        i++;
      }
      hexAssistant.Append(QueueTree.EditDockingPane(25677));

      // Encoding here always goes through BookmarkStack.EnableSymbol, not an encoding passed in by
      // the caller.
      result = BookmarkStack.EnableSymbol.RemoveDrive(hexAssistant.ToString());
      return result;
    }
  }
}
