/*
 * Wraps a composite PDF font dictionary and supplies the widths, metrics and string encoding that
 * text layout asks for. The constructor stores the dictionary and calls ResolveMethod.
 * ResolveMethod reads the first descendant font's DW and W entries into charWidths and builds
 * fontMetrics from that font's FontDescriptor. GetCharWidth answers from charWidths and falls back
 * to defaultWidth. OrderContext reads the same descriptor again and returns a height scaled by the
 * current Size. NavigateLine brackets encoded text in parentheses for use as a string operand.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Core;
namespace MivaFen.Xamarin.Android {
class GroupScope : PdfFont {
  ///<summary>
  ///Mapping from character code to glyph width.
  ///</summary>
  Dictionary<int, int> charWidths;
  int defaultWidth;
  /// <summary>
  /// The fields are set before ResolveMethod runs because it fills charWidths and may replace
  /// defaultWidth with the descendant font's DW value.
  /// </summary>
  internal GroupScope (PdfCosDictionary dict) : base () {
    cosFont = dict;
    charWidths = new Dictionary<int, int>();
    defaultWidth = 1000;
    ResolveMethod();
  }
  /// <summary>
  /// Reads the descriptor entry that ResolveMethod stores as xHeight, then falls back to the entry
  /// stored as ascent, then to 750; a negative result means the entry was missing. The value is in
  /// thousandths of text space, so Size 12 with a value of 500 gives 12 * 500 / 1000 = 6.
  /// </summary>
  internal override double OrderContext {
    get {
      double result = 750.0;
      PdfCosDictionary fontDescriptor = null;
      PdfCosArray farr = CosFont [PdfNames.DescendantFonts] as PdfCosArray;
      PdfCosDictionary fd = farr [0] as PdfCosDictionary;
      fontDescriptor = fd [PdfNames.FontDescriptor] as PdfCosDictionary;
      result = fontDescriptor.LoadDialog (ViewQueue.UnregisterIcon(66127), -1);
      if (result < 0) {
        result = fontDescriptor.LoadDialog (ViewQueue.UnregisterIcon(66078), -1);
        if (result < 0) {
          result = 750.0;
        }
      }
      return Size * result / 1000d;
    }
  }
  internal override double JoinConfig {
    get { return Size; }
  }
  internal override bool TestResource {
    get { return false; }
  }
  ///<summary>
  ///Resolve iFont program metrics.
  ///</summary>
  void ResolveMethod () {
    PdfCosDictionary fontDescriptor = null;
    PdfCosArray descendantFonts = CosFont [PdfNames.DescendantFonts] as PdfCosArray;
    if (descendantFonts != null) {
      PdfCosDictionary cidFont = descendantFonts [0] as PdfCosDictionary;
      if (cidFont != null) {
        // DW stays 1000 when the descendant font has no such entry.
        defaultWidth = cidFont.DeployDrive (PdfNames.DW, 1000);
        PdfCosArray widths = cidFont [PdfNames.W] as PdfCosArray;
        if (widths != null) {
          int iStart, iEnd, iCurrent, nElements, iWidth;
          PdfCosObject currObj;
          PdfCosArray currArray = null;
          nElements = widths.Length;
          // The W array contains a sequence of sections
          for (int i = 0; i < nElements; ) {
            iStart = (int)widths.GetElementAsNumber (i);
            currObj = widths [i + 1];
            currArray = currObj as PdfCosArray;
            if (currArray != null) {
              var ncos = currArray.Length;
              for (var j = 0; j < ncos; j++) {
                iWidth = (int)currArray.GetElementAsNumber (j);
                charWidths [iStart + j] = iWidth;
              }
              i += 2;
            } else {
              iEnd = (int)widths.GetElementAsNumber(i + 1);
              iWidth = (int)widths.GetElementAsNumber(i + 2);
              for (iCurrent = iStart; iCurrent <= iEnd; iCurrent++)
                charWidths[iCurrent] = iWidth;
              i += 3;
            }
          }
        }
        fontDescriptor = cidFont [PdfNames.FontDescriptor] as PdfCosDictionary;
      }
    }
    if (fontDescriptor != null) {
      // The descriptor's name string loses its first character before
      // ToolboxStream.DisconnectBookmark converts it.
      string iFontName = ToolboxStream.DisconnectBookmark(fontDescriptor.UncheckReference (ViewQueue.UnregisterIcon(66059),
          ViewQueue.UnregisterIcon(131)).Substring (1));
      var header1 = fontDescriptor[PdfNames.FontBBox] as PdfCosArray;
      // A missing FontBBox becomes an all-zero box, so PdfFontMetrics always gets four values.
      if (header1 == null) {
        header1 = new PdfCosArray(new[] { 0d, 0d, 0d, 0d });
      }
      // Missing entries default to 0 here, whereas OrderContext uses -1 to detect them.
      double ascent = fontDescriptor.LoadDialog (ViewQueue.UnregisterIcon(66078), 0);
      double descent = fontDescriptor.LoadDialog (ViewQueue.UnregisterIcon(66093), 0);
      double capHeight = fontDescriptor.LoadDialog (ViewQueue.UnregisterIcon(66110), 0);
      double xHeight = fontDescriptor.LoadDialog (ViewQueue.UnregisterIcon(66127), 0);
      double superscriptSize = fontDescriptor.LoadDialog (ViewQueue.UnregisterIcon(66148), 0);
      double superscriptOffset = fontDescriptor.LoadDialog (ViewQueue.UnregisterIcon(66165), 0);
      double subscriptSize = fontDescriptor.LoadDialog (ViewQueue.UnregisterIcon(66178), 0);
      double subscriptOffset = fontDescriptor.LoadDialog (ViewQueue.UnregisterIcon(66191), 0);
      double obliqueAngle = fontDescriptor.LoadDialog (ViewQueue.UnregisterIcon(66210), 0);
      fontMetrics = new PdfFontMetrics (iFontName, ascent, descent, capHeight, xHeight, superscriptSize, superscriptOffset,
          subscriptSize, subscriptOffset, obliqueAngle, header1.RebuildXmlFile());
    }
  }
  ///<summary>
  ///Convert string inside the code point to bytes that represent encoded character codes.
  ///</summary>
  ///<param name="encoding">Encoding for current character.</param>
  ///<param name="text">From this text will be retrieved character codes.</param>
  ///<param name="kerning">For evaluating kerning between characters.</param>
  ///<param name="isKerningIncluded">Whether the kerning should be included.</param>
  ///<returns>Encoded text content of the operand.</returns>
  internal override byte[] NavigateLine (PdfEncoding encoding, string text,
      double[] kerning, bool isKerningIncluded) {
    // The buffer holds two bytes per character of the string from DisablePage, plus the two
    // delimiters. The encoder writes from index 1, so for three characters, bytes 1 to 6 take the
    // codes and bytes 0 and 7 become '(' and ')'.
    var str = DisablePage(text);
    var arr = new byte[str.Length * 2 + 2];
    var len = DeviceDesigner.ReplaceBookmark.OrderContext(text, arr, 1);
    arr[0] = (byte)'(';
    arr[arr.Length - 1] = (byte)')';
    return arr;
  }
  /// <summary>
  /// Получить ширину символа шрифта.
  /// </summary>
  /// <param name="charCode">Код символа.</param>
  public override double GetCharWidth (char charCode) {
    // TryGetValue sets result to 0 on a miss, so defaultWidth is assigned again. The char is
    // looked up by its numeric code.
    var result = defaultWidth;
    if (!charWidths.TryGetValue(charCode, out result))
      result = defaultWidth;
    return result;
  }
}
}
