using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Content;
using MivaFen.Graphics.Operators;

namespace MivaFen.Win
{
  /// <summary>
  /// Parses graphics content stream objects and finds design time content across all content and
  /// across all form XObjects.
  /// </summary>
  internal class NetworkListAddinService : PdfContentParser
  {
    #region fields

    /// <summary>
    /// Nesting level of place holder marked content.
    /// </summary>
    private int placeHolderLevel;
    /// <summary>
    /// Used to save real start index for design time content in order to support removing empty marked content blocks after design time content was removed.
    /// </summary>
    private long placeHolderStartIndex;
    /// <summary>
    /// Collected place holder names.
    /// </summary>
    private List<string> placeHolderNames;
    /// <summary>
    /// Determines whether headings should be removed or collected.
    /// </summary>
    private bool removePlaceHolders;
    /// <summary>
    /// Used only for removing headings.
    /// </summary>
    private TreeNodeLoaderAddinService outputStream;
    /// <summary>
    /// Used only for removing headings.
    /// </summary>
    private byte[] copyBuffer;

    #endregion fields

    #region properties

    /// <summary>
    /// Determines whether headings should be removed or collected.
    /// </summary>
    internal bool DeleteProject
    {
      // True selects copy-without-placeholders mode; false selects name collection.
      get
      {
        return removePlaceHolders;
      }
      set
      {
        removePlaceHolders = value;
      }
    }

    /// <summary>
    /// Used only for removing headings.
    /// </summary>
    internal TreeNodeLoaderAddinService OpenPackage
    {
      get
      {
        return outputStream;
      }
      set
      {
        outputStream = value;
      }
    }

    /// <summary>
    /// Placeholder display names collected so far, in content order, including those from nested
    /// form XObjects.
    /// </summary>
    internal List<string> PublishLine
    {
      get
      {
        return placeHolderNames;
      }
    }

    #endregion properties

    #region constructor

    /// <summary>
    /// Creates new instance of the parser.
    /// </summary>
    internal NetworkListAddinService()
      : base()
    {
      placeHolderNames = new List<string>();
      outputStream = new TreeNodeLoaderAddinService();
      copyBuffer = new byte[16384];
      placeHolderLevel = 0;
      placeHolderStartIndex = -1;
    }

    #endregion constructor

    /// <summary>
    /// Parses graphics content stream objects and finds design time content across all content and
    /// across all form XObjects.
    /// </summary>
    /// <param name="op">Operator</param>
    /// <param name="doubleOperands">Double operands.</param>
    /// <param name="objectOperands">Object operands.</param>
    public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
    {
      // One parser works in a single mode at a time. The mode is passed on to the parsers created
      // for form XObjects.
      if (removePlaceHolders)
      {
        UnregisterStore(op, doubleOperands, objectOperands);
      }
      else
      {
        DeleteDatabase(op, doubleOperands, objectOperands);
      }
    }

    /// <summary>
    /// Parses graphics content stream objects and finds design time content across all content and
    /// across all form XObjects.
    /// </summary>
    /// <param name="op">Operator</param>
    /// <param name="doubleOperands">Double operands.</param>
    /// <param name="objectOperands">Object operands.</param>
    internal void DeleteDatabase(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
    {
      if (op == PdfContentStreamOperatorType.DisplayXObject)
      {
        PdfCosName xObjectName = objectOperands[0] as PdfCosName;

        // The resources are searched from the current context.
        PdfCosStream xObject = this.FindXObjectInResources(this.context as PdfCosDictionary, xObjectName);
        if (xObject != null)
        {
          // Only form XObjects are parsed. Other kinds, such as images, are ignored.
          string subType = xObject.OpenDrive(VectorSiteAddinService.EditPlugin(775), "");
          if (subType == VectorSiteAddinService.EditPlugin(1206))
          {
            // this is form XObject
            // should handle recursion manually, as form XObject may reference itself or indirectly through other form XObject.
            PdfCosStream ancestor = this.context as PdfCosStream;
            while (ancestor != null)
            {
              if (object.ReferenceEquals(ancestor, xObject))
              {
                return;
              }
              ancestor = ancestor[PdfNames.Parent] as PdfCosStream;
            }
            NetworkListAddinService pdfHeadingContentParser = new NetworkListAddinService();

            // need to set parent pointer of the form XObject for searching resources.
            xObject[PdfNames.Parent] = this.context as PdfCosDictionary;
            // A fresh parser per form keeps its collected names separate until they are appended
            // below.
            pdfHeadingContentParser.Context = xObject;
            pdfHeadingContentParser.DeleteProject = this.removePlaceHolders;
            pdfHeadingContentParser.ParseContent(xObject.DecodedStream, false, true);
            // need to set back to null as parent pointer is not needed after parsing form XObject. 
            // also it is used by other logic.
            xObject[PdfNames.Parent] = null;
            for (int headingIndex = 0; headingIndex < pdfHeadingContentParser.PublishLine.Count; headingIndex++)
            {
              this.placeHolderNames.Add(pdfHeadingContentParser.PublishLine[headingIndex]);
            }
          }
        }
      }
      else
        if (op == PdfContentStreamOperatorType.BeginImage)
        {
          // Inline image data is binary, so it is skipped byte by byte rather than parsed as
          // operators.
          timerCount.EditNetwork(workBuffer, 0, 0);
          int currentByte = timerCount.DisconnectForm.ReadByte();
          // A CR LF after ID counts as one separator.
          if (currentByte == '\r')
          {
            if (timerCount.DisconnectForm.Peek() == '\n')
            {
              currentByte = timerCount.DisconnectForm.ReadByte();
            }
          }

          int previousChar = 0;

          while (currentByte != -1)
          {
            if (currentByte == 'E')
            {
              currentByte = timerCount.DisconnectForm.ReadByte();
              if (currentByte == 'I')
              {
                // EI ends the image only when whitespace follows it and whitespace, '>' or '~'
                // precedes it. Otherwise the letters may be part of the image bytes.
                if (ActivatorDictionaryAddinService.EditPlugin(timerCount.DisconnectForm.Peek()))
                {
                  if (ActivatorDictionaryAddinService.EditPlugin(previousChar) || previousChar == '>')
                  {
                    return;
                  }
                  else
                    if (previousChar == '~')
                    {
                      return;
                    }
                }
              }
            }

            previousChar = currentByte;

            currentByte = timerCount.DisconnectForm.ReadByte();
          }
        }
        else
          if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
          {
            // marked content types that may contain desing time content: Place Holder and Optional Content.
            if (objectOperands.Count > 1 && objectOperands[1] is PdfCosDictionary)
            {
              PdfCosDictionary mcProperties = objectOperands[1] as PdfCosDictionary;
              string subType = mcProperties.OpenDrive(VectorSiteAddinService.EditPlugin(775), "");
              if (subType == VectorSiteAddinService.EditPlugin(3419))
              {
                // Place Holder
                string displayName = mcProperties.OpenDrive(VectorSiteAddinService.EditPlugin(548), "");
                // Placeholders without a display name are not collected.
                if (displayName != "")
                {
                  this.placeHolderNames.Add(displayName);
                }
              }
            }
          }
    }

    /// <summary>
    /// Copies each operator's source bytes to the output, except those inside a placeholder
    /// marked-content block. Nesting is tracked so the matching EMC is recognized.
    /// </summary>
    internal void UnregisterStore(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
    {
      // This is the byte length of the current operator in the source stream.
      long remaining = operatorEndIndex - operatorStartIndex;
      if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
      {
        // Inside a placeholder, every BDC raises the level so that its EMC balances it.
        if (placeHolderLevel > 0)
        {
          ++placeHolderLevel;
        }
        else if (objectOperands.Count > 1 && objectOperands[1] is PdfCosDictionary)
        {
          PdfCosDictionary mcProperties = objectOperands[1] as PdfCosDictionary;
          string subType = mcProperties.OpenDrive(VectorSiteAddinService.EditPlugin(775), "");
          if (subType == VectorSiteAddinService.EditPlugin(3419))
          {
            // Place Holder
            ++placeHolderLevel;
            // Remembers that a placeholder opened, so the EMC that closes it is dropped too.
            placeHolderStartIndex = operatorStartIndex;
          }
        }
      }
      else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
      {
        if (placeHolderLevel > 0)
        {
          ++placeHolderLevel;
        }
      }
      else if (op == PdfContentStreamOperatorType.EndMarkedContent)
      {
        if (placeHolderLevel > 0)
        {
          --placeHolderLevel;
        }
      }

      if (placeHolderLevel == 0)
      {
        // The closing EMC of a placeholder reaches level 0 but is not copied.
        if (op != PdfContentStreamOperatorType.EndMarkedContent || (op == PdfContentStreamOperatorType.EndMarkedContent && placeHolderStartIndex < 0))
        {
          base.HandleOperator(op, doubleOperands, objectOperands);
          // Parsing has moved the stream past the operator, so it is rewound to copy the
          // operator's exact bytes.
          timerCount.DisconnectForm.Position = operatorStartIndex;
          while (remaining > 0)
          {
            int bytesRead = (int)Math.Min(remaining, copyBuffer.Length);
            // Read may return fewer bytes than requested, so the count written uses what was
            // actually read.
            bytesRead = timerCount.DisconnectForm.Read(copyBuffer, 0, bytesRead);
            outputStream.Write(copyBuffer, 0, bytesRead);
            remaining = remaining - bytesRead;
          }
        }

        if (op == PdfContentStreamOperatorType.EndMarkedContent && placeHolderStartIndex >= 0)
        {
          // Resetting the start index lets later EMCs outside placeholders be copied again.
          placeHolderStartIndex = -1;
        }
      }
    }
  }
}
