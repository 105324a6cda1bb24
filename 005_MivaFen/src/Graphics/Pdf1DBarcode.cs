/*
 * Models a one-dimensional barcode as a string of symbols, each looked up in symbolBars, whose
 * BuildPage array alternates widths that are passed on and widths that are only skipped, in module
 * units. GetBarcodeSymbols builds the symbol string in order: start symbol, encoded data,
 * checksum, stop symbol. GetBarcodeWidth adds up the module widths of that string. GetActualWidth
 * and Render multiply module counts by xDimension. Render places the symbols left to right through
 * TestPackage, then passes the text from GetBarcodeText to rootWrapper.EditAspect.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.ContentStream;


namespace MivaFen.Graphics
{
  public abstract class Pdf1DBarcode : PdfBarcode
  {

    protected double barWidthReduction;

    protected bool enableCheckSum;

    protected PdfFont font;

    protected PdfBarcodeTextPosition barcodeTextPosition;

    protected bool showCheckSum;

    protected bool showStartStopCharacters;

    protected int[] requiredLength;

    protected char startSymbol;

    protected char stopSymbol;

    protected double intercharacterGapSize;

    protected string allowedSymbols;

    internal Dictionary<char, MivaFen.Xamarin.iOS.QueueType> symbolBars;



    public Pdf1DBarcode()
      : base()
    {
      this.enableCheckSum = false;
      this.xDimension = 0.8640000224113464;

      font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10.0);

      barcodeTextPosition = PdfBarcodeTextPosition.Bottom;
      showCheckSum = false;
      showStartStopCharacters = true;

      intercharacterGapSize = 1.0;

      QuietZones.Left = QuietZones.Right = 2.0;

      requiredLength = null;

      startSymbol = '\0';

      stopSymbol = '\0';

      allowedSymbols = "";

      symbolBars = new Dictionary<char, MivaFen.Xamarin.iOS.QueueType>();

      barWidthReduction = 0.0;

      // Called last, so an override can replace these defaults: symbolBars, allowedSymbols and the
      // start and stop symbols. It runs from the base constructor, before any derived constructor
      // body.
      Initialize();


    }



    public Pdf1DBarcode(string data)
      : this()
    {
      this.Data = data;
    }

    public double BarWidthReduction
    {
      get { return barWidthReduction; }
      set
      {
        barWidthReduction = value;
      }
    }

    public bool EnableCheckSum
    {
      get { return enableCheckSum; }
      set { enableCheckSum = value; }
    }

    public PdfFont Font
    {
      get { return font; }
      set { font = value; }
    }

    public PdfBarcodeTextPosition BarcodeTextPosition
    {
      get { return barcodeTextPosition; }
      set { barcodeTextPosition = value; }
    }

    public bool ShowCheckSum
    {
      get { return showCheckSum; }
      set { showCheckSum = value; }
    }

    internal int[] RequiredLength
    {
      get { return requiredLength; }
      set { requiredLength = value; }
    }

    internal char StartSymbol
    {
      get { return startSymbol; }
      set { startSymbol = value; }
    }

    internal char StopSymbol
    {
      get { return stopSymbol; }
      set { stopSymbol = value; }
    }



    internal double IntercharacterGapSize
    {
      get { return intercharacterGapSize; }
      set { intercharacterGapSize = value; }
    }

    internal string AllowedSymbols
    {
      get { return allowedSymbols; }
      set { allowedSymbols = value; }
    }

    internal Dictionary<char, MivaFen.Xamarin.iOS.QueueType> SymbolBars
    {
      get { return symbolBars; }
      set { symbolBars = value; }
    }



    protected override void Initialize()
    {
      // do nothing here.

    }


    protected override double GetActualWidth()
    {
      return GetBarcodeWidth() * xDimension;
    }

    protected override double GetActualHeight()
    {
      // Adds (FindComponent + SearchToolbar) modules to yDimension. With yDimension 50, both
      // values 2 and xDimension 1, the result is 54; a size-10 font at Top or Bottom makes it 64.
      // Embedded positions and None add no text height.
      double barHeight = yDimension + (FindComponent + SearchToolbar) * xDimension;

      if (barcodeTextPosition == PdfBarcodeTextPosition.Top || barcodeTextPosition == PdfBarcodeTextPosition.Bottom)
      {

        if (font != null)
        {
          barHeight += font.Size;
        }
      }

      return barHeight;
    }


    /// <summary>
    /// Null or empty data passes. Otherwise each character must occur in allowedSymbols, so with
    /// the default empty allowedSymbols any non-empty data fails. When requiredLength is set, the
    /// length must equal one of its entries: with {8, 13}, 13 passes and 12 fails.
    /// </summary>
    protected internal override bool ValidateData(string rawData)
    {

      if (rawData == null || rawData.Length == 0)
      {
        return true;
      }

      for (int i = 0; i < rawData.Length; i++)
      {
        if (allowedSymbols.IndexOf(rawData[i]) == -1)
        {
          return false;
        }
      }

      if (requiredLength != null)
      {
        for (int i = 0; i < requiredLength.Length; i++)
        {
          if (rawData.Length == requiredLength[i])
          {
            return true;
          }
        }
        return false;
      }
      else
      {
        return true;
      }

    }


    protected internal override void Render()
    {

      string barcodeSymbols = GetBarcodeSymbols();

      double barcodeWidth = GetBarcodeWidth() * xDimension;

      if (barcodeWidth == 0.0)
      {
        return;
      }

      double textHeight = 0.0;

      double barcodeTextWidth = 0.0;

      double actualHeight = Height;

      double actualWidth = Width;


      double y = optionsHandle + FindComponent * xDimension;


      var barcodeText = GetBarcodeText();

      if (barcodeTextPosition != PdfBarcodeTextPosition.None)
      {

        // Text is measured only when it will be shown, so font must be non-null unless the
        // position is None.
        barcodeTextWidth = font.CopyPartition(barcodeText);

        textHeight = font.Size;

      }


      if (this.backgroundColor != null)
      {

        rootWrapper.ResolveServer(this.left, this.optionsHandle, actualWidth, actualHeight, backgroundColor);

      }

      actualHeight -= (FindComponent + SearchToolbar) * xDimension;

      var barHeight = actualHeight;

      if (barcodeTextPosition != PdfBarcodeTextPosition.None)
      {

        if (barcodeTextPosition == PdfBarcodeTextPosition.Top || barcodeTextPosition == PdfBarcodeTextPosition.Bottom)
        {
          // Top and Bottom text takes its own height plus one unit from the bars, and for Top the
          // bars also move past the text. Embedded positions keep the full bar height.
          barHeight = actualHeight - textHeight - 1;

          if (barcodeTextPosition == PdfBarcodeTextPosition.Top)
          {
            y += textHeight + 1;
          }
        }
      }

      double x = DeployControl * xDimension;

      for (int i = 0; i < barcodeSymbols.Length; i++)
      {

        double barWidth = TestPackage(barcodeSymbols[i], x, y, barHeight, xDimension);

        x += barWidth + intercharacterGapSize * xDimension;
      }



      if (barcodeTextPosition != PdfBarcodeTextPosition.None)
      {

        var textAlign = BarcodeTextPosition == PdfBarcodeTextPosition.Top || BarcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded ? PdfStringVerticalAlign.Top : PdfStringVerticalAlign.Bottom;


        rootWrapper.EditAspect(barcodeText,
          font,
          left,
          this.optionsHandle + FindComponent * xDimension,
          barcodeWidth,
          actualHeight,
          barcodeTextWidth,
          textAlign,
          textColor,
          backgroundColor);
      }

    }

    /// <summary>
    /// Handles one symbol at offset x from left. Even BuildPage entries go to
    /// rootWrapper.ResolveServer with barColor; odd entries only advance x. Each passed piece is
    /// narrowed by barWidthReduction and shifted by half of it to stay centred, and pieces that
    /// would be zero or less wide are skipped. With BuildPage {2, 1, 1}, unit 1 and reduction 0.2,
    /// pieces of 1.8 at x+0.1 and 0.8 at x+3.1 are passed, and 4 is returned.
    /// </summary>
    internal override double TestPackage(char symbol, double x, double y, double height, double barWidthUnit)
    {

      // The dictionary indexer throws KeyNotFoundException for a symbol with no entry, while
      // GetSymbolWidth counts such a symbol as zero width.
      var barInfo = symbolBars[symbol];

      var drawingX = x;

      x = left + x;

      if (barInfo != null)
      {

        for (int i = 0; i < barInfo.BuildPage.Length; i++)
        {

          if (i % 2 == 0)
          {
            if (barInfo.BuildPage[i] * barWidthUnit - barWidthReduction > 0)
              rootWrapper.ResolveServer(x + barWidthReduction / 2, y, barInfo.BuildPage[i] * barWidthUnit - barWidthReduction, height, barColor);

          }

          x += barInfo.BuildPage[i] * barWidthUnit;
        }

      }

      return x - left - drawingX;
    }





    internal virtual double GetSymbolWidth(char symbol)
    {
      double result = 0.0;

      if (symbolBars.ContainsKey(symbol))
      {
        result = symbolBars[symbol].ResolveServer(1);
      }

      return result;
    }





    /// <summary>
    /// Returns the total width in modules: DeployControl, each symbol's width, one gap between
    /// neighbours (none after the last), and TestBookmark. With DeployControl 10, three symbols of
    /// 11, gap 1 and TestBookmark 10, the total is 10 + 33 + 2 + 10 = 55.
    /// </summary>
    protected internal virtual double GetBarcodeWidth()
    {
      double width = DeployControl; ;

      string symbols = GetBarcodeSymbols();

      for (int i = 0; i < symbols.Length; i++)
      {
        width += GetSymbolWidth(symbols[i]);

        if (i != symbols.Length - 1)
        {
          width += intercharacterGapSize;
        }
      }

      width += TestBookmark;

      return width;
    }

    /// <summary>
    /// Scans symbolBars for the first entry whose DeleteAddin equals checkValue and returns its
    /// EditAspect, or '\0' when nothing matches.
    /// </summary>
    protected char GetSymbolByValue(int checkValue)
    {
      foreach (var si in symbolBars)
      {
        if (si.Value.DeleteAddin == checkValue)
        {
          return si.Value.EditAspect;
        }
      }

      return '\0';
    }

    protected internal virtual char[] GetCheckSumSymbols()
    {
      return null;
    }

    /// <summary>
    /// The checksum is included whenever GetCheckSumSymbols returns non-null. Start or stop is left
    /// out when it is '\0' or showStartStopCharacters is false. With start and stop '*', data "AB"
    /// and checksum {'C'}, the result is "*ABC*".
    /// </summary>
    protected virtual string GetBarcodeSymbols()
    {

      char[] checkSumSymbols = null;

      string checkSum = "";

      checkSumSymbols = GetCheckSumSymbols();


      if (checkSumSymbols != null)
      {
        for (int i = 0; i < checkSumSymbols.Length; i++)
        {
          checkSum += checkSumSymbols[i];
        }
      }

      string startSymbolString = startSymbol == '\0' || !showStartStopCharacters ? "" : new string(startSymbol, 1);

      string stopSymbolString = stopSymbol != '\0' && showStartStopCharacters ? new string(stopSymbol, 1) : "";

      return startSymbolString + GetDataToEncode(data) + checkSum + stopSymbolString;
    }


    /// <summary>
    /// Starts from the raw data rather than GetDataToEncode and never adds start or stop symbols.
    /// Checksum characters are appended only when showCheckSum is set.
    /// </summary>
    protected virtual string GetBarcodeText()
    {
      var barcodeText = data;

      char[] checkSumSymbols = GetCheckSumSymbols();

      if (showCheckSum)
      {
        if (checkSumSymbols != null)
        {
          for (int i = 0; i < checkSumSymbols.Length; i++)
          {
            barcodeText += checkSumSymbols[i];
          }
        }
      }

      return barcodeText;

    }

    protected virtual string GetDataToEncode(string originalData)
    {

      return originalData;
    }
  }
}
