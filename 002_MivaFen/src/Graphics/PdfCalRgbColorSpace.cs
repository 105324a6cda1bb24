using System;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
namespace MivaFen.Graphics
{
  /// <summary>Represents a CalRGB color space.</summary>
  public class PdfCalRgbColorSpace : PdfColorSpace
  {
    /// <summary>
    /// Scratch buffer reused by every conversion call, so concurrent conversions on one instance
    /// overwrite each other's values.
    /// </summary>
    private double[] workValues;

    /// <param name="cosArray">The Cos object to initialize from.</param>
    internal PdfCalRgbColorSpace(PdfCosArray cosArray) : base(cosArray)
    {
      // The array is read as [/CalRGB dictionary]; CosArray[1] is cast to a dictionary by
      // every property, so a shorter array or non-dictionary second element fails there.
      type = PdfColorSpaceType.CalRgb;
      workValues = new double[32];
    }

    /// <summary>Initializes a new instance of the PdfCalRgbColorSpace class.</summary>
    public PdfCalRgbColorSpace() : base(new PdfCosArray())
    {
      // Order matters: the name must sit at index 0 and the dictionary at index 1 before
      // WhitePoint is set, because its setter writes into CosArray[1].
      CosArray.Add(PdfNames.CalRGB);
      CosArray.Add(new PdfCosDictionary());
      // default white point D65 1931 2 degree
      WhitePoint = (new double[]
      {
        0.9505,
        1.0,
        1.089
      });
      type = PdfColorSpaceType.CalRgb;
      workValues = new double[32];
    }

    /// <summary>
    /// Gets the array [/CalRGB dictionary]. For internal use only.
    /// </summary>
    internal PdfCosArray CosArray
    {
      get 
      {
        // Returns null when the underlying Cos object is not an array, and every property accessor
        // then throws.
        return InternalCosObject as PdfCosArray;
      }
    }

    /// <summary>
    /// Gets or sets the Calibrated White Point array. Three numbers [Xw Yw Zw], required.
    /// </summary>
    public double[] WhitePoint
    {
      get
      {
        double[] array = null;
        // Returns null when the key is absent, so callers must handle a missing white point even
        // though it is required.
        PdfCosArray pdfCosArray = (CosArray[1] as PdfCosDictionary)[PdfNames.WhitePoint] as PdfCosArray;
        if (pdfCosArray != null)
        {
          // The returned array is built from the Cos array on each call, so changing it does not
          // write back; assign the property to update the dictionary.
          array = pdfCosArray.ToDoubleArray();
        }
        return array;
      }
      set
      {
        // Null is rejected here, unlike BlackPoint, Gamma and Matrix, because the white point is
        // required.
        if (value == null || value.Length != 3)
        {
          throw new ArgumentOutOfRangeException("WhitePoint", "WhitePoint array must have 3 elements.");
        }
        PdfCosArray whitePoint = new PdfCosArray(value);
        (CosArray[1] as PdfCosDictionary)[PdfNames.WhitePoint] = whitePoint;
      }
    }

    /// <summary>
    /// Gets or sets the Calibrated Black Point array. Three numbers [Xb Yb Zb].
    /// </summary>
    public double[] BlackPoint
    {
      get
      {
        double[] array = null;
        PdfCosArray pdfCosArray = (CosArray[1] as PdfCosDictionary)[PdfNames.BlackPoint] as PdfCosArray;
        if (pdfCosArray != null)
        {
          array = pdfCosArray.ToDoubleArray();
        }
        return array;
      }
      set
      {
        if (value != null)
        {
          // may be null, not required
          if (value.Length != 3)
          {
            throw new ArgumentOutOfRangeException("BlackPoint", "BlackPoint array must have 3 elements.");
          }
        }
        // Assigning null writes a null entry for the key, which is how the optional black point is
        // cleared.
        PdfCosDictionary pdfCosDictionary = CosArray[1] as PdfCosDictionary;
        if (value != null)
        {
          PdfCosArray blackPoint = new PdfCosArray(value);
          pdfCosDictionary[PdfNames.BlackPoint] = blackPoint;
        }
        else
        {
          pdfCosDictionary[PdfNames.BlackPoint] = null;
        }
      }
    }

    /// <summary>
    /// Gets or sets the Gamma array. Three numbers [Gr Gg Gb] each in the range G(a) = a ^ {gamma}, in the range 0 - 1.
    /// </summary>
    public double[] Gamma
    {
      get
      {
        double[] array = null;
        PdfCosArray pdfCosArray = (CosArray[1] as PdfCosDictionary)[PdfNames.Gamma] as PdfCosArray;
        if (pdfCosArray != null)
        {
          array = pdfCosArray.ToDoubleArray();
        }
        return array;
      }
      set
      {
        if (value != null)
        {
          // may be null, not required
          if (value.Length != 3)
          {
            throw new ArgumentOutOfRangeException("Gamma", "Gamma array must have 3 elements.");
          }
        }
        // As with BlackPoint, a null value clears the entry and ConvertToRgb then falls back to
        // gamma 1.
        PdfCosDictionary pdfCosDictionary = CosArray[1] as PdfCosDictionary;
        if (value != null)
        {
          PdfCosArray gamma = new PdfCosArray(value);
          pdfCosDictionary[PdfNames.Gamma] = gamma;
        }
        else
        {
          pdfCosDictionary[PdfNames.Gamma] = null;
        }
      }
    }

    /// <summary>
    /// Gets or sets the Matrix array. Nine numbers (L, M, N) [X1 Y1 Z1, X2 Y2 Z2, X3 Y3 Z3] defining the linear interpretation of the decoded LMN transformation matrix.
    /// </summary>
    public double[] Matrix
    {
      get
      {
        double[] array = null;
        PdfCosArray pdfCosArray = (CosArray[1] as PdfCosDictionary)[PdfNames.Matrix] as PdfCosArray;
        if (pdfCosArray != null)
        {
          array = pdfCosArray.ToDoubleArray();
        }
        return array;
      }
      set
      {
        // Nine values are required because the conversion reads matrix[0] through matrix[8].
        if (value != null && value.Length != 9)
        {
          // may be null, not required
          throw new ArgumentOutOfRangeException("Matrix", "Matrix array must have 9 elements.");
        }
        PdfCosDictionary pdfCosDictionary = CosArray[1] as PdfCosDictionary;
        if (value != null)
        {
          PdfCosArray matrix = new PdfCosArray(value);
          pdfCosDictionary[PdfNames.Matrix] = matrix;
        }
        else
        {
          pdfCosDictionary[PdfNames.Matrix] = null;
        }
      }
    }

    public override int ColorComponentCount
    {
      get
      {
        return 3;
      }
    }

    /// <summary>
    /// The working space used for conversion is RGB, not CalRGB.
    /// </summary>
    internal override PdfColorSpaceType InternalType
    {
      get
      {
        return PdfColorSpaceType.Rgb;
      }
    }

    /// <summary>
    /// Implementation of the color conversion algorithm. Convert to RGB.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset)
    {
      // Gamma and Matrix are read from the dictionary on every call, so each conversion builds
      // fresh arrays.
      double[] gamma = Gamma;
      if (gamma == null)
      {
        // default gamma
        gamma = (new double[]
        {
          1.0,
          1.0,
          1.0
        });
      }
      // Expects at least three values starting at colorOffset; only the first three are used.
      Array.Copy(color, colorOffset, workValues, 0, 3);
      int component;
      for (component = 0; component < 3; ++component)
      {
        // Quantizes each component to an 8-bit level before applying gamma, so the result matches
        // an 8-bit lookup. Example: 0.5 becomes 128, then with gamma 2.2 becomes 56, which is
        // about 0.2196.
        workValues[component] = (int)((255.0 * workValues[component] + 0.5));
        workValues[component] = (int)((255.0 * Math.Pow(workValues[component] / 255.0, gamma[component]) + 0.5));
        workValues[component] = workValues[component] / 255.0;
      }
      double[] matrix = Matrix;
      if (matrix == null)
      {
        // default matrix
        matrix = (new double[]
        {
          1.0,
          0.0,
          0.0,
          0.0,
          1.0,
          0.0,
          0.0,
          0.0,
          1.0
        });
      }
      // The matrix is read column-wise: x uses elements 0, 3 and 6, so [X1 Y1 Z1] in the array is
      // the first column's contribution to X, Y and Z.
      double x = matrix[0] * workValues[0] + matrix[3] * workValues[1] + matrix[6] * workValues[2];
      double y = matrix[1] * workValues[0] + matrix[4] * workValues[1] + matrix[7] * workValues[2];
      double z = matrix[2] * workValues[0] + matrix[5] * workValues[1] + matrix[8] * workValues[2];
      double[] srgb = new double[3];
      // The resulting XYZ is converted to linear sRGB with fixed coefficients, with no adaptation
      // to the stored white point.
      srgb[0] = x * 3.240479 - y * 1.53715 - z * 0.498535;
      srgb[1] = -x * 0.969256 + y * 1.875992 + z * 0.041556;
      srgb[2] = x * 0.055648 - y * 0.204043 + z * 1.057311;
      for (int index = 0; index < 3; ++index)
      {
        // sRGB transfer curve: linear below 0.0031308, otherwise 1.055·v^(1/2.4) − 0.055.
        // Out-of-range values are clamped only afterwards, so a negative value stays on the linear
        // branch before being clamped to 0.
        srgb[index] = srgb[index] <= 0.0031308 ? 12.92 * srgb[index] : 1.055 * Math.Pow(srgb[index], 0.4166666666666667) - 0.055;
        srgb[index] = srgb[index] > 1.0 ? 1.0 : (srgb[index] < 0.0 ? 0.0 : srgb[index]);
      }
      // Adding 0.5 rounds to the nearest byte; clamping first keeps the cast within 0..255.
      rgb[rgbOffset] = (byte)((srgb[0] * 255.0 + 0.5));
      rgb[rgbOffset + 1] = (byte)((srgb[1] * 255.0 + 0.5));
      rgb[rgbOffset + 2] = (byte)((srgb[2] * 255.0 + 0.5));
    }

    /// <summary>
    /// Implementation of the color conversion algorithm. Convert to RGB.
    /// </summary>
    internal override void ConvertComponents(double[] source, int sourceOffset, double[] destination, int destinationOffset)
    {
      double[] gamma = Gamma;
      if (gamma == null)
      {
        // default gamma
        gamma = (new double[]
        {
          1.0,
          1.0,
          1.0
        });
      }
      // This shares workValues with ConvertToRgb, so the same single-thread rule applies.
      Array.Copy(source, sourceOffset, workValues, 0, 3);
      int component;
      for (component = 0; component < 3; ++component)
      {
        workValues[component] = (int)((255.0 * workValues[component] + 0.5));
        workValues[component] = (int)((255.0 * Math.Pow(workValues[component] / 255.0, gamma[component]) + 0.5));
        workValues[component] = workValues[component] / 255.0;
      }
      double[] matrix = Matrix;
      if (matrix == null)
      {
        // default matrix
        matrix = (new double[]
        {
          1.0,
          0.0,
          0.0,
          0.0,
          1.0,
          0.0,
          0.0,
          0.0,
          1.0
        });
      }
      double x = matrix[0] * workValues[0] + matrix[3] * workValues[1] + matrix[6] * workValues[2];
      double y = matrix[1] * workValues[0] + matrix[4] * workValues[1] + matrix[7] * workValues[2];
      double z = matrix[2] * workValues[0] + matrix[5] * workValues[1] + matrix[8] * workValues[2];
      destination[destinationOffset] = x * 3.240479 - y * 1.53715 - z * 0.498535;
      destination[destinationOffset + 1] = -x * 0.969256 + y * 1.875992 + z * 0.041556;
      destination[destinationOffset + 2] = x * 0.055648 - y * 0.204043 + z * 1.057311;
      for (int index = 0; index < 3; ++index)
      {
        destination[destinationOffset + index] = destination[destinationOffset + index] <= 0.0031308 ? 12.92 * destination[destinationOffset + index] : 1.055 * Math.Pow(destination[destinationOffset + index], 0.4166666666666667) - 0.055;
        destination[destinationOffset + index] = destination[destinationOffset + index] > 1.0 ? 1.0 : (destination[destinationOffset + index] < 0.0 ? 0.0 : destination[destinationOffset + index]);
      }
    }

    /// <summary>
    /// Expects at least three values in Red, Green, Blue order.
    /// </summary>
    internal override PdfColor CreateColor(double[] values)
    {
      return new PdfCalRgbColor(this)
      {
        Red = values[0],
        Green = values[1],
        Blue = values[2]
      };
    }
  }
}
