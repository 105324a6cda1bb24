/*
 * Holds the product, assembly and file version strings as constants.
 */
namespace Mivoza.Graphics.Wpf.Gdi;

internal class AssemblyVersionInfo
{
  private const string ProductVersion = "15.3.0";
  internal const string AssemblyVersion = "15.3.0.0";
  internal const string FileVersion = "15.3.0";
}
