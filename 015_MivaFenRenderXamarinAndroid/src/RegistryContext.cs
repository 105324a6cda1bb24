/*
 * Holds a 2-D point and the length of the last segment measured from it to another point.
 */
using UARadialGradient = Android.Graphics.RadialGradient;
using UARadialGradientDrawable = Android.Graphics.Drawables.GradientDrawable;
using UAShader = Android.Graphics.Shader;
using UAColor = Android.Graphics.Color;
using UAShaderTileMode = Android.Graphics.Shader.TileMode;

namespace MivaFen.Render.Xamarin.Android
{

  internal class RegistryContext
  {

    internal const double nextName = 9.9999998245167E-15;

    internal double firstOutput;
    internal double optionsHandle;
    internal double userDataDisposed;

    internal RegistryContext(double x, double y)
    {
      firstOutput = x;
      optionsHandle = y;
      userDataDisposed = 0;
    }

    /// <summary>
    /// Stores the Euclidean distance to other and reports whether it exceeds the tiny nextName
    /// threshold; (0, 0) to (3, 4) stores 5 and returns true, while identical points return false.
    /// </summary>
    internal bool UpdateFile(RegistryContext other)
    {
      double dx = other.firstOutput - firstOutput;
      double dy = other.optionsHandle - optionsHandle;
      userDataDisposed = System.Math.Sqrt(dx * dx + dy * dy);

      return userDataDisposed > RegistryContext.nextName;
    }
  };
}
