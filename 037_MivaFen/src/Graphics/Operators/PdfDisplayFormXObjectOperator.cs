/*
 * Represents a Do operator that draws a form XObject by name, writing the name followed by the
 * code. The FormXObject getter resolves the name on first use by searching resource dictionaries
 * from the operator's container upward through Parent links, and it caches the result.
 */
using System;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Wpf;

namespace MivaFen.Graphics.Operators
{
  /// <summary>
  /// Specifies external object invokation operator (Do).
  /// </summary>
  public class PdfDisplayFormXObjectOperator : PdfContentStreamOperator
  {
    /// <summary>
    /// Resource name written as the operand and used as the key into the XObject dictionary.
    /// </summary>
    private PdfCosName formXObjectID;
    /// <summary>
    /// Cache filled by the first successful lookup or by the setter; it is not cleared when the ID
    /// changes.
    /// </summary>
    private PdfFormXObject formXObject;

    /// <summary>
    /// Initializes a new instance of the PdfDisplayFormXObjectOperator class.
    /// </summary>
    public PdfDisplayFormXObjectOperator()
      : base(PdfContentStreamOperatorType.DisplayXObject)
    {
    }

    /// <summary>
    /// Initializes a new instance of the PdfDisplayFormXObjectOperator class.
    /// </summary>
    /// <param name="formXObjectID">Form XObject ID.</param>
    public PdfDisplayFormXObjectOperator(PdfCosName formXObjectID)
      : base(PdfContentStreamOperatorType.DisplayXObject)
    {
      this.formXObjectID = formXObjectID;
    }

    /// <summary>
    /// Gets or sets form XObject ID.
    /// </summary>
    public PdfCosName FormXObjectID
    {
      get
      {
        return this.formXObjectID;
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException("FormXObjectID");
        }

        this.formXObjectID = value;
      }
    }

    /// <summary>
    /// Gets associated PDF form XObject.
    /// </summary>
    public PdfFormXObject FormXObject
    {
      get
      {
        // The search runs only while nothing is cached; a failed search leaves the field null, so
        // the next read searches again.
        if (this.formXObject == null)
        {
          bool searching = true;
          // Reading Context here needs it to be set, otherwise this throws NullReferenceException.
          PdfCosDictionary container = this.Context.ContentStreamContainer;
          while (searching)
          {
            PdfCosDictionary resources = container[PdfNames.Resources] as PdfCosDictionary;
            // Climbs Parent links until a dictionary with Resources turns up; for example, a page
            // without Resources whose parent has them continues the search at the parent.
            while (searching && resources == null)
            {
              container = container[PdfNames.Parent] as PdfCosDictionary;
              if (container == null)
              {
                searching = false;
                break;
              }

              resources = container[PdfNames.Resources] as PdfCosDictionary;
            }

            if (resources != null)
            {
              PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
              if (xObjects != null)
              {
                // An entry that is not a stream is treated as absent.
                PdfCosStream formStream = xObjects[this.formXObjectID] as PdfCosStream;
                if (formStream != null)
                {
                  this.formXObject = new PdfFormXObject(formStream);
                  searching = false;
                }
              }
            }

            // On a miss, continue from the parent of the dictionary whose resources were checked;
            // the null check covers the case where the inner climb already ran out of parents.
            if (this.formXObject == null && container != null)
            {
              container = container[PdfNames.Parent] as PdfCosDictionary;
              searching = container != null;
            }
          }
        }

        // Null when no dictionary on the chain holds a stream under the ID.
        return this.formXObject;
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException("FormXObject");
        }

        this.formXObject = value;
      }
    }

    /// <summary>
    /// Serializes operator into stream.
    /// </summary>
    /// <param name="stream">Stream.</param>
    internal override void Serialize(Stream stream)
    {
      // Without an ID nothing is written, not even the code.
      if (this.formXObjectID != null)
      {
        PackageInvoker.BatchBuildMethod(stream, this.formXObjectID.Value);
        stream.WriteByte((byte)' ');
        base.Serialize(stream);
      }
    }
  }
}
