/*
 * Plain text segment that measures, wraps, draws and splits its string managerCollection with the
 * font in cancelHandle. UncheckPlugin wraps the string into PlainTextLine objects, AddDatabase
 * encodes the trimmed string and writes it to a stream, and SortQueue breaks it into word, space
 * and newline segments tagged through SaveAspect. FindView measures the current string, so
 * trimming it first with AddConnection or PrintCondition changes the reported width.
 */
using System.IO;

namespace MivaFen.Xamarin.iOS
{
  /// <summary>
  /// Class for holding information about segment.
  /// </summary>
  internal class PlainTextSegment : ResourceResolver
  {
    /// <summary>
    /// Class constructor.
    /// </summary>
    /// <param name="text">Text to process.</param>
    /// <param name="font">Font to use for segment.</param>
    internal PlainTextSegment(string text, MivaFen.Graphics.PdfFont font) : base(text, font)
    {
      queryInstance = ToolboxSite.generatorList;
    }
    internal override void AddConnection(char[] trimChars)
    {
      managerCollection = managerCollection.TrimStart(trimChars);
    }
    internal override void PrintCondition(char[] trimChars)
    {
      managerCollection = managerCollection.TrimEnd(trimChars);
    }
    /// <summary>
    /// forDrawing is ignored; the width is the font's TestIcon of the string, including any
    /// whitespace not yet trimmed.
    /// </summary>
    internal override double FindView(bool forDrawing)
    {
      return cancelHandle.TestIcon(managerCollection);
    }
    internal override MivaFen.Graphics.Text.PdfTextLineCollection UncheckPlugin(MivaFen.Graphics.PdfStringLayoutOptions layoutOptions)
    {
      if (layoutOptions == null)
        throw new System.ArgumentNullException(DiskService.ShowVector(82350));
      if (layoutOptions.Width <= 0)
        throw new System.ArgumentOutOfRangeException(DiskService.ShowVector(82409));

      var lines = new System.Collections.Generic.List<MivaFen.Graphics.Text.PdfTextLine>();
      // Each part from NodeScope.SearchClient becomes one line whose rectangle starts at 0,0, is
      // as wide as TestIcon measures the part and as tall as cancelHandle.DisconnectDialog.
      var parts = NodeScope.SearchClient(managerCollection, cancelHandle, layoutOptions);
      for (int i = 0;i < parts.Count; i++)
      {
        var line = new PlainTextLine(parts[i], cancelHandle, new MivaFen.Graphics.PdfVisualRectangle(0,0,cancelHandle.TestIcon(parts[i]), cancelHandle.DisconnectDialog));
        lines.Add(line);
      }
      return new MivaFen.Graphics.Text.PdfTextLineCollection(lines);
    }
    internal override bool AddDatabase(System.IO.Stream stream, byte[] firstBytes, byte[] secondBytes, double extraWidth)
    {
		        byte[] colorCode = null;
      // Trailing whitespace, newlines included, is removed before encoding, so it is neither
      // written nor widened when justified.
      string text = managerCollection.TrimEnd();
			if (extraWidth > 0) //Justified
			{
				colorCode = cancelHandle.RebuildContext(text, extraWidth, cancelHandle.ExitOutline);
			}
			else
			{
				colorCode = cancelHandle.DisposePane(text, cancelHandle.ExitOutline);
			}
			ViewQueue.RebuildSelection(stream, colorCode);
	  // The result is false on every path.
	  return false;
    }
    internal override System.Collections.Generic.List<ResourceResolver> SortQueue()
    {
      var result = new System.Collections.Generic.List<ResourceResolver>();
		    PlainTextSegment textSegment = null;
			    int start = 0, length = 0;
      // Example: "ab c\n" yields "ab" (generatorList), " " (previousMessage), "c" (generatorList)
      // and "\n" (firstColor); each space or newline becomes its own one-character segment, and an
      // empty string gives an empty list.
      for (int i = 0; i < managerCollection.Length; ++i)
      {
        if (managerCollection[i] == ' ' || managerCollection[i] == '\n')
        {
          // The pending word is flushed before its separator so the result keeps the original
          // order.
          if (length > 0)
          {
            textSegment = new PlainTextSegment(managerCollection.Substring(start, length), cancelHandle);
            textSegment.SaveAspect = ToolboxSite.generatorList;
            result.Add(textSegment);
            length = 0;
          }
          textSegment = new PlainTextSegment(managerCollection.Substring(i, 1), cancelHandle);
          textSegment.SaveAspect = (managerCollection[i] == ' ' ? ToolboxSite.previousMessage : ToolboxSite.firstColor);
          result.Add(textSegment);
        }
        else
        {
          if (length == 0)
            start = i;
          length += 1;
        }
      }
      // A word at the end of the string has no separator after it and is flushed here.
      if (length > 0)
      {
        textSegment = new PlainTextSegment(managerCollection.Substring(start, length), cancelHandle);
        textSegment.SaveAspect = ToolboxSite.generatorList;
        result.Add(textSegment);
      }
		  return result;
    }
  }
}
