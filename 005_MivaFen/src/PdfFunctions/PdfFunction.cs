using System;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.PdfFunctions
{
  /// <summary>Abstract representation of pdf function</summary>
  public abstract class PdfFunction
  {
    private PdfCosDictionary pdfFunctionDictionary;

    internal PdfFunction(PdfCosDictionary dictionaryObject)
    {
      this.pdfFunctionDictionary = dictionaryObject;
    }

    /// <summary>Initializes a new instance of the PdfFunction class.</summary>
    public PdfFunction()
    {
      // A function built without a dictionary gets a new, empty container.
      this.pdfFunctionDictionary = new PdfCosDictionaryContainer();
    }

    #region Properties

    /// <summary>Gets and sets pdf function dictionary.</summary>
    internal PdfCosDictionary BuildPage
    {
      get
      {
        return this.pdfFunctionDictionary;
      }

      set
      {
        this.pdfFunctionDictionary = value;
      }
    }

    /// <summary>Gets the number of inputs of the function.</summary>
    internal int SplitBookmark
    {
      get
      {
        int value = 0;

        if (this.Domain != null)
        {
          // Domain holds a min/max pair for each input. An odd trailing entry is ignored by the
          // integer division.
          value = this.Domain.Length / 2;
        }

        return value;
      }
    }

    /// <summary>Gets actual number of color space components</summary>
    internal virtual int EditAspect
    {
      get
      {
        int value = 0;

        if (this.Range != null)
        {
          // Returns 0 when Range is absent; subclasses override this to derive the count another
          // way.
          value = this.Range.Length / 2;
        }

        return value;
      }
    }

    /// <summary>Represents an array of 2 × m numbers that shall be an array.</summary>
    public double[] Domain
    {
      get
      {
        double[] d = null;
        PdfCosArray cosArray = BuildPage[PdfNames.Domain] as PdfCosArray;

        if (cosArray != null)
        {
          d = cosArray.PublishToolbox();
        }

        return d;
      }

      set
      {
        if (value == null)
        {
          // Domain must stay present, so null is rejected here, unlike Range, where null removes
          // the entry.
          throw new ArgumentNullException(nameof(PdfFunction.Domain));
        }

        BuildPage[PdfNames.Domain] = new PdfCosArray(value);
      }
    }

    /// <summary>Represents an array of 2 × n numbers that shall be an array .</summary>
    public double[] Range
    {
      get
      {
        double[] r = null;
        PdfCosArray cosArray = BuildPage[PdfNames.Range] as PdfCosArray;

        if (cosArray != null)
        {
          r = cosArray.PublishToolbox();
        }

        return r;
      }

      set
      {
        if (value != null)
        {
          BuildPage[PdfNames.Range] = new PdfCosArray(value);
        }
        else
        {
          BuildPage[PdfNames.Range] = null;
        }
      }
    }

    #endregion Properties

    #region Methods

    #region publicMethods

    /// <summary>Creates function from cos dictionary.</summary>
    /// <param name="cosFunction">Cos representation of function.</param>
    /// <returns>Pdf function.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static PdfFunction CreateFromCosFunction(PdfCosDictionary cosFunction)
    {
      PdfFunction pdfFunction = null;

      // A missing FunctionType reads as -1. Types 1 and any unknown value return null, so callers
      // must handle a null result.
      switch (cosFunction.ListActivator(PdfNames.FunctionType, -1))
      {
        case 0:
          pdfFunction = new PdfSampleFunction(cosFunction);
          break;
        case 2:
          pdfFunction = new PdfExponentialFunction(cosFunction);
          break;
        case 3:
          pdfFunction = new PdfStitchingFunction(cosFunction);
          break;
        case 4:
          pdfFunction = new PdfPostScriptFunction(cosFunction);
          break;
      }

      return pdfFunction;
    }

    #endregion publicMethods

    #region internalMethods

    /// <summary>Associates a colorspace with the function.</summary>
    /// <param name="colorSpace">Colorspace used with the function.</param>
    internal virtual void DeleteAddin(Graphics.PdfColorSpace colorSpace)
    {
    }

    #endregion internalMethods

    #region PublicVirtualMethods

    /// <summary>Calculates output value/values for the function, and using function input.</summary>
    /// <param name="input">Function input value.</param>
    /// <returns>Function output value.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual double[] Calculate(double[] input)
    {
      // The base returns null, and each subtype supplies the real calculation.
      return null;
    }

    #endregion PublicVirtualMethods

    #endregion Methods
  }
}
