using System;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.OptionalContent;
using MivaFen.LogicalStructure;
using MivaFen.Wpf;


namespace MivaFen.Content
{
  /// <summary>
  /// PdfVisualObject
  /// </summary>
  public abstract class PdfVisualObject
  {
    #region Fields

    /// <summary>
    /// Used to find the page and the struct-parent key when resolving StructureElement.
    /// </summary>
    protected PdfContentStreamContainer owner;
    protected PdfVisualObjectType type;

    protected PdfMatrix ctm;

    private PdfVisualObjectGraphicsState graphicsState;
    private PdfOptionalContentBase optionalContentGroup;

    private int markedContentIdentifier;
    private PdfStructureElement srtuctureElement;

    #endregion

    internal PdfVisualObject(PdfContentStreamContainer owner)
    {
      this.owner = owner;
      // -1 marks no marked-content identifier; StructureElement then skips indexing into a
      // per-page array.
      markedContentIdentifier = -1;
    }

    /// <summary>
    /// Gets the visual object type.
    /// </summary>
    public PdfVisualObjectType Type
    {
      get
      {
        return type;
      }
    }

    /// <summary>
    /// Gets the CTM at the time the visual content was added to the content stream container.
    /// </summary>
    public PdfMatrix CTM
    {
      get
      {
        return ctm;
      }
      internal set
      {
        ctm = value;
      }
    }

    /// <summary>
    /// Gets object visual coordinates.
    /// </summary>
    public virtual PdfVisualRectangle VisualBounds
    {
      get
      {
        return new PdfVisualRectangle();
      }
    }

    /// <summary>
    /// Gets the graphics state.
    /// </summary>
    public PdfVisualObjectGraphicsState GraphicsState
    {
      get
      {
        return graphicsState;
      }
      internal set
      {
        graphicsState = value;
      }
    }

    /// <summary>
    /// Gets the marked content identifier.
    /// </summary>
    public int MarkedContentIdentifier
    {
      get
      {
        return markedContentIdentifier;
      }
      internal set
      {
        markedContentIdentifier = value;
      }
    }

    /// <summary>
    /// Gets the structure element.
    /// </summary>
    public PdfStructureElement StructureElement
    {
      get
      {
        // Resolved lazily and cached. A null result is not cached, so each call retries the
        // lookup.
        if (srtuctureElement == null)
        {
          PdfContentStreamContainer container = owner;

          // Climb to the root container; any root other than a PdfPage gives a null page and no
          // structure element.
          while (container.ChangeServer != null)
          {
            container = container.ChangeServer;
          }

          PdfPage page = container as PdfPage;
          PdfStructureTree structureTree = (page != null) ? page.Document.StructureTree : null;

          if (structureTree != null)
          {
            // -1 means the owner has no key, and no lookup is made.
            int structPageRef = owner.BuildRegistry;
            FunctionManager readStreamManager = structureTree.ReplaceFile;
            if ((readStreamManager != null) && (structPageRef != -1))
            {
              PdfCosObject structPageObject = readStreamManager.LoadDisk(structPageRef);

              PdfCosDictionary structPageDict = structPageObject as PdfCosDictionary;
              // The looked-up value can be a single dictionary or an array indexed by the
              // marked-content identifier.
              PdfCosArray structPagesArray = structPageObject as PdfCosArray;

              if ((structPagesArray != null) && (markedContentIdentifier >= 0))
              {
                // An out-of-range identifier leaves structPageDict null, since the array cast
                // already set it to null.
                if (markedContentIdentifier < structPagesArray.Length)
                {
                  structPageDict = structPagesArray[markedContentIdentifier] as PdfCosDictionary;
                }
              }

              if (structPageDict != null)
              {
                // TryGetValue leaves the field null when the dictionary has no entry.
                page.Document.SavePackage.TryGetValue(structPageDict, out srtuctureElement);
              }
            }
          }
        }

        return srtuctureElement;
      }
    }

    /// <summary>
    /// Gets the optional content group.
    /// </summary>
    public PdfOptionalContentBase OptionalContentGroup
    {
      get
      {
        return optionalContentGroup;
      }
      internal set
      {
        optionalContentGroup = value;
      }
    }
  }
}
