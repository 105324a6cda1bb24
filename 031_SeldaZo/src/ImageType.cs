/*
 * Holds a string, PackageSettings and a blend mode defaulting to Normal; the copy constructor
 * copies settings and blend mode but leaves the string null.
 */
using MivaFen.Rendering.Core;
using MivaFen.Core.Cos;

namespace SeldaZo
{
	internal class ImageType
	{
		internal string logPosition;
		internal PackageSettings managerInitialized;
		internal MivaFen.Graphics.PdfBlendMode pathHeader;

		internal ImageType()
		{
			this.pathHeader = MivaFen.Graphics.PdfBlendMode.Normal;
		}
		internal ImageType(ImageType value)
		{
			this.managerInitialized = new PackageSettings(value.managerInitialized);
			this.pathHeader = value.pathHeader;
		}
	}
}
