using MivaFen.Core;
using MivaFen.Core.Cos;
namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents a lighting scheme dictionary.
	/// </summary>
	/// <remarks>Lighting scheme can assign lighting parameters to any light source with the same lighting type.</remarks>
	public class Pdf3DLightingScheme
	{
		private PdfCosDictionary cosDictionary;
		/// <overloads>
		/// Initializes a new instance of the Pdf3DLightingScheme class.
		/// </overloads>
		/// <summary>
		/// Initializes a new instance of the Pdf3DLightingScheme class.
		/// </summary>
		public Pdf3DLightingScheme()
		{
			// Unlike the other 3D types here, this uses a plain PdfCosDictionary rather than a
			// container.
			this.cosDictionary = new PdfCosDictionary();
			this.Style = Pdf3DLightingStyle.Artwork;
		}
		/// <summary>
		/// Initializes a new instance of the Pdf3DLightingScheme class.
		/// </summary>
		/// <param name="cosDictionary">The MivaFen.Core.Cos.PdfCosDictionary instance that represents a lighting scheme dictionary.</param>
		internal Pdf3DLightingScheme(PdfCosDictionary cosDictionary)
		{
			this.cosDictionary = cosDictionary;
		}

		/// <summary>
		/// Gets or sets the MivaFen.Core.Cos.PdfCosDictionary instance that represents a lighting scheme dictionary.
		/// </summary>
		internal PdfCosDictionary CosDictionary
		{
			get
			{
				return this.cosDictionary;
			}
			set
			{
				this.cosDictionary = value;
			}
		}
		/// <summary>
		/// Gets or sets the lighting scheme.
		/// </summary>
		public Pdf3DLightingStyle Style
		{
			get
			{
				Pdf3DLightingStyle style = Pdf3DLightingStyle.Artwork;
				// A missing subtype reads as Artwork, and so does any name the chain below does
				// not recognise.
				string name = this.cosDictionary.JoinForm("/Subtype", "/Artwork");

				if (name == "/Artwork")
				{
					style = Pdf3DLightingStyle.Artwork;
				}
				else if (name == "/None")
				{
					style = Pdf3DLightingStyle.None;
				}
				else if (name == "/White")
				{
					style = Pdf3DLightingStyle.White;
				}
				else if (name == "/Day")
				{
					style = Pdf3DLightingStyle.Day;
				}
				else if (name == "/Night")
				{
					style = Pdf3DLightingStyle.Night;
				}
				else if (name == "/Hard")
				{
					style = Pdf3DLightingStyle.Hard;
				}
				else if (name == "/Primary")
				{
					style = Pdf3DLightingStyle.Primary;
				}
				else if (name == "/Blue")
				{
					style = Pdf3DLightingStyle.Blue;
				}
				else if (name == "/Red")
				{
					style = Pdf3DLightingStyle.Red;
				}
				else if (name == "/Cube")
				{
					style = Pdf3DLightingStyle.Cube;
				}
				else if (name == "/CAD")
				{
					style = Pdf3DLightingStyle.CAD;
				}
				else if (name == "/Headlamp")
				{
					style = Pdf3DLightingStyle.Headlamp;
				}

				return style;
			}
			set
			{
				// The written name comes from the enum member name, so the member names must stay
				// the same as the names the getter expects.
				this.cosDictionary[PdfNames.Subtype] = new MivaFen.Core.Cos.PdfCosName("/" + value.ToString());
			}
		}
	}
}
