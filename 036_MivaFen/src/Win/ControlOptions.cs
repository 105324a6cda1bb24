/*
 * Walks a parsed content stream in one of two modes, chosen by the Get flag before parsing. With
 * the flag clear, ExtractText collects strings from marked-content property lists of one
 * particular subtype and recurses into form XObjects, merging each nested parser's TextList into
 * this one. With the flag set, StripTextVisibility copies each operator's raw bytes to the output
 * stream but drops every marked-content section opened by a property list of that same subtype,
 * including its closing EMC.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Imaging;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;

namespace MivaFen.Win
{
  internal class ControlOptions : PdfContentParser
  {
    /// <summary>
    /// Starts outside any removed section: depth zero and a marker of -1, which StripTextVisibility
    /// reads as no removal being open.
    /// </summary>
    internal ControlOptions(PdfContentStreamContainer contentStreamContainer, byte[] workBuffer)
      : base(contentStreamContainer, workBuffer)
    {
      textList = new List<string>();
      output = new PdfBlockStream();
      retBuffer = new byte[16 * 1024];
      markedContentDepth = 0;
      markedContentVisiblePropertiesMarkerOperatorIndex = -1;
    }

    /// <summary>
    /// When true, HandleOperator sends operators to StripTextVisibility; when false, it sends them
    /// to ExtractText. Nested form parsers inherit this value.
    /// </summary>
    internal bool Get
    {
      get
      {
        return extractText;
      }

      set
      {
        extractText = value;
      }
    }

    internal PdfBlockStream InputStream
    {
      get
      {
        return output;
      }

      set
      {
        output = value;
      }
    }

    internal List<string> TextList
    {
      get
      {
        return textList;
      }
    }

    public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
    {
      if (extractText)
      {
        StripTextVisibility(op, doubleOperands, objectOperands, ancestors);
        return;
      }

      ExtractText(op, doubleOperands, objectOperands, ancestors);
    }

    internal void ExtractText(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
    {
      if (op == PdfContentStreamOperatorType.DisplayXObject)
      {
        PdfCosName name = objectOperands[0] as PdfCosName;
        PdfCosStream xObject = PdfContentStreamContainer.FormatXmlFile(context as PdfCosDictionary, PdfNames.XObject, name) as PdfCosStream;

        if (xObject != null)
        {
          string subType = xObject.SaveClient(BitmapSet.OpenNode(1103), string.Empty);

          if (subType == BitmapSet.OpenNode(14486))
          {
            // A form that is already being parsed higher up the chain would recurse forever, so it
            // is skipped; ancestors holds the forms that are currently open.
            if (ancestors.Contains(xObject))
            {
              return;
            }

            bool addedForm = ancestors.Add(xObject);

            ControlOptions parser = new ControlOptions(this.contentStreamContainer, this.workBuffer);

            xObject[PdfNames.Parent] = context as PdfCosDictionary;
            parser.Context = xObject;
            parser.Get = this.extractText;
            parser.ParseContent(xObject.DecodedStream, false, true, ancestors);
            xObject[PdfNames.Parent] = null;

            for (int i = 0; i < parser.TextList.Count; i++)
            {
              textList.Add(parser.TextList[i]);
            }

            // Removing the form once it has been parsed lets the same form be drawn again later in
            // the stream, while still blocking self-reference during its own parse.
            ancestors.Remove(xObject);
          }
        }
      }
      else if (op == PdfContentStreamOperatorType.BeginImage)
      {
        // Skip the inline image data up to the EI operator.
        this.cancelInitialized.GenerateConfig(workBuffer, 0, 0);

        // A CR directly followed by an LF after the image header is consumed as one end-of-line
        // before the data is scanned.
        int nextByte = this.cancelInitialized.UpdatePage.ReadByte();
        if (nextByte == 13)
        {
          if (this.cancelInitialized.UpdatePage.Peek() == 10)
          {
            nextByte = this.cancelInitialized.UpdatePage.ReadByte();
          }
        }

        int prevByte = 0;

        while (nextByte != -1)
        {
          if (nextByte == 69)
          {
            nextByte = this.cancelInitialized.UpdatePage.ReadByte();
            if ((nextByte == 73) && NetworkDictionary.UpdatePage(this.cancelInitialized.UpdatePage.Peek()) &&
              (NetworkDictionary.UpdatePage(prevByte) || (prevByte == 62) || (prevByte == 126)))
            {
              break;
            }
          }

          prevByte = nextByte;
          nextByte = this.cancelInitialized.UpdatePage.ReadByte();
        }
      }
      else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
      {
        if (objectOperands.Count > 1)
        {
          PdfCosDictionary parameters = objectOperands[1] as PdfCosDictionary;
          if (parameters != null)
          {
            if (parameters.SaveClient(BitmapSet.OpenNode(1103), string.Empty) == BitmapSet.OpenNode(485113))
            {
              string sdText = parameters.SaveClient(BitmapSet.OpenNode(482929), string.Empty);
              if (sdText != string.Empty)
              {
                textList.Add(sdText);
              }
            }
          }
        }
      }
    }

    internal void StripTextVisibility(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
    {
      // This is the byte length of the current operator in the source stream, taken from the
      // inherited start and end offsets.
      long operatorLength = operatorEndIndex - operatorStartIndex;

      if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
      {
        if (markedContentDepth > 0)
        {
          // Nested inside a section that is being removed.
          markedContentDepth++;
        }
        else
        {
          if (objectOperands.Count > 1)
          {
            PdfCosDictionary parameters = objectOperands[1] as PdfCosDictionary;
            if (parameters != null)
            {
              if (parameters.SaveClient(BitmapSet.OpenNode(1103), string.Empty) == BitmapSet.OpenNode(485113))
              {
                // Entering a removed section sets depth 1, which suppresses copying from this BDC
                // onward; the start offset records that a removal is open.
                markedContentDepth++;
                markedContentVisiblePropertiesMarkerOperatorIndex = operatorStartIndex;
              }
            }
          }
        }
      }
      else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
      {
        // Nested inside a section that is being removed.
        if (markedContentDepth > 0)
        {
          markedContentDepth++;
        }
      }
      else if (op == PdfContentStreamOperatorType.EndMarkedContent)
      {
        if (markedContentDepth > 0)
        {
          markedContentDepth--;
        }
      }

      // Example: a BDC of the matching subtype sets depth 1, an inner BMC makes 2, its EMC makes
      // 1, and the final EMC makes 0. None of these is copied, because the last EMC finds the
      // marker set; the marker is then reset to -1.
      if (markedContentDepth == 0)
      {
        // Copy every operator except the EMC that closes a removed section.
        if (op != PdfContentStreamOperatorType.EndMarkedContent || op == PdfContentStreamOperatorType.EndMarkedContent && markedContentVisiblePropertiesMarkerOperatorIndex < 0)
        {
          base.HandleOperator(op, doubleOperands, objectOperands, ancestors);

          // Write the operator directly into the output stream, preserving the whitespace and formatting.
          this.cancelInitialized.UpdatePage.Position = operatorStartIndex;
          while (operatorLength > 0)
          {
            int operatorBytesToWrite = (int)Math.Min(operatorLength, (long)retBuffer.Length);
            operatorBytesToWrite = this.cancelInitialized.UpdatePage.Read(retBuffer, 0, operatorBytesToWrite);
            output.Write(retBuffer, 0, operatorBytesToWrite);
            operatorLength -= operatorBytesToWrite;
          }
        }

        // The removed section has been closed.
        if (op == PdfContentStreamOperatorType.EndMarkedContent && markedContentVisiblePropertiesMarkerOperatorIndex >= 0)
        {
          markedContentVisiblePropertiesMarkerOperatorIndex = -1;
        }
      }
    }

    bool extractText;
    byte[] retBuffer;
    PdfBlockStream output;
    /// <summary>
    /// Count of marked-content sections open inside a removed one; zero means operators are copied.
    /// </summary>
    int markedContentDepth;
    /// <summary>
    /// Start offset of the BDC that opened the current removed section, or -1 when none is open.
    /// </summary>
    long markedContentVisiblePropertiesMarkerOperatorIndex;
    List<string> textList;
  }
}
