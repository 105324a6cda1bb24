using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.PdfFunctions
{
  [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
  public class PdfExponentialFunction : PdfFunction
  {
    internal PdfExponentialFunction(PdfCosDictionary dictionaryObject) : base(dictionaryObject)
    {
    }

    /// <summary>Initializes a new instance of the PdfExponentialFunction class.</summary>
    public PdfExponentialFunction() : base()
    {
      // FunctionType 2 marks an exponential function, and CreateFromCosFunction dispatches on this
      // value.
      BuildPage[PdfNames.FunctionType] = new PdfCosNumber(2d);
    }

    /// <summary>Initializes a new instance of the PdfExponentialFunction class.</summary>
    internal PdfExponentialFunction(bool withDefaults)
      : this()
    {
      // Default values: one input in [0,1], four outputs each in [0,1], and a linear exponent. C1
      // is left unset, so Calculate treats it as all zeros.
      this.Domain = new double[2] { 0, 1 };
      this.Range = new double[8] { 0, 1, 0, 1, 0, 1, 0, 1 };
      this.Exponent = 1;
      this.C0 = new double[4];
      BuildPage[PdfNames.FunctionType] = new PdfCosNumber(2d);
    }

    /// <summary>Initializes a new instance of the PdfExponentialFunction class.</summary>
    /// <param name="c0">Value of the color component intensity.</param>
    /// <param name="c1">Value of the color component intensity.</param>
    /// <param name="exponent">Exponent of calculation equation.</param>
    public PdfExponentialFunction(double[] c0, double[] c1, int exponent)
    {
      this.C0 = c0;
      this.C1 = c1;
      this.Exponent = exponent;

      BuildPage[PdfNames.FunctionType] = new PdfCosNumber(2d);
    }

    #region Properties

    /// <summary>Represents the output values corresponding to an input value of 0.</summary>
    public double[] C0
    {
      get
      {
        // Returns null when the entry is missing or is not an array.
        double[] c0 = null;
        PdfCosArray cosArray = BuildPage[PdfNames.C0] as PdfCosArray;

        if (cosArray != null)
        {
          c0 = cosArray.PublishToolbox();
        }

        return c0;
      }

      set
      {
        if (value != null)
        {
          BuildPage[PdfNames.C0] = new PdfCosArray(value);
        }
        else
        {
          BuildPage[PdfNames.C0] = null;
        }
      }
    }

    /// <summary>Represents the output values corresponding to an input value of 1.</summary>
    public double[] C1
    {
      get
      {
        double[] c1 = null;
        PdfCosArray cosArray = BuildPage[PdfNames.C1] as PdfCosArray;

        if (cosArray != null)
        {
          c1 = cosArray.PublishToolbox();
        }

        return c1;
      }

      set
      {
        if (value != null)
        {
          BuildPage[PdfNames.C1] = new PdfCosArray(value);
        }
        else
        {
          BuildPage[PdfNames.C1] = null;
        }
      }
    }

    /// <summary>Represents the interpolation exponent. Each input value x will return n result values, y^0, ...y^n-1, where [y^j = C0^j + x^N x (C1^j - C0^j), 0 <= j < n].</summary>
    public double Exponent
    {
      get
      {
        // A missing N reads as 0, which makes x^N equal to 1, so the output is C1 for every input.
        return BuildPage.UpdateAssistant(PdfNames.N, (double)0);
      }

      set
      {
        BuildPage[PdfNames.N] = new PdfCosNumber(value);
      }
    }

    #endregion Properties

    #region Methods

    #region internalMethods

    /// <summary>Gets actual number of color space components.</summary>
    internal override int EditAspect
    {
      get
      {
        // The count is taken from Range first, then from C0, then from C1, and finally falls back
        // to 1.
        int count = base.EditAspect;

        if (count == 0)
        {
          double[] c0 = this.C0;
          if (c0 != null)
          {
            count = c0.Length;
          }
          else
          {
            double[] c1 = this.C1;

            if (c1 != null)
            {
              count = c1.Length;
            }
            else
            {
              count = 1;
            }
          }
        }

        return count;
      }
    }

    #endregion internalMethods

    #region PublicOverrides

    /// <summary>Calculates output value/values for the function, and using function input, function C0, function C1 and function Exponent.</summary>
    /// <param name="input">Function input value.</param>
    /// <returns>Function output value.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override double[] Calculate(double[] input)
    {
      int n = this.EditAspect;

      double[] c0 = this.C0;
      if (c0 == null)
      {
        // A missing C0 or C1 becomes zeros of length n. Shorter arrays are also padded with zeros
        // in the loop below.
        c0 = new double[n];
      }

      double[] c1 = this.C1;

      if (c1 == null)
      {
        c1 = new double[n];
      }

      double[] range = this.Range;
      double[] domain = this.Domain;
      double exponent = this.Exponent;

      // Only the first input is used. An empty input array throws.
      double x = input[0];
      if (domain != null && domain.Length >= 2)
      {
        // Clamps x into the domain. For example, with Domain [0,1], an input of 1.5 becomes 1.
        x = x > domain[1] ? domain[1] : x < domain[0] ? domain[0] : x;
      }

      // Math.Pow returns NaN for a negative x with a fractional exponent. That NaN passes through
      // both clamps unchanged.
      double xN = Math.Pow(x, exponent);

      double[] r = new double[n];
      for (int j = 0; j < n; j++)
      {
        double c0j = j < c0.Length ? c0[j] : 0d;
        double c1j = j < c1.Length ? c1[j] : 0d;
        // Linear interpolation by x^N. For example, with C0 0, C1 1, N 2 and x 0.5, the result is
        // 0.25.
        r[j] = c0j + xN * (c1j - c0j);
      }

      if (range != null)
      {
        // Output j is clamped to the pair Range[2j] and Range[2j+1]. Outputs without a full pair
        // are left unclamped.
        for (int j = 0; j < n && 2 * j + 1 < range.Length; j++)
        {
          r[j] = r[j] > range[2 * j + 1] ? range[2 * j + 1] : r[j] < range[2 * j] ? range[2 * j] : r[j];
        }
      }

      return r;
    }

    #endregion PublicOverrides

    #endregion Methods
  }
}
