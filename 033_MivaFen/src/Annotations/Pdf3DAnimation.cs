using MivaFen.Core;
using MivaFen.Core.Cos;
namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents optional 3D animation style dictionary which allows (through the associated View objects) animating of JavaScripts and animation of objects in 3D artwork.
	/// </summary>
	public class Pdf3DAnimation
	{
		private PdfCosDictionary cosDictionary;

		/// <overloads>
		/// Initializes a new instance of the Pdf3DAnimation class.
		/// </overloads>
		/// <summary>
		/// Initializes a new instance of the Pdf3DAnimation class.
		/// </summary>
		public Pdf3DAnimation()
		{
			// The defaults are stored as explicit keys: Subtype None and a time multiplier of 1.
			this.cosDictionary = new MivaFen.Core.Cos.PdfCosDictionaryContainer();

			this.cosDictionary[PdfNames.Type] = PdfNames._3DAnimationStyle;
			this.cosDictionary[PdfNames.Subtype] = PdfNames.None;
			this.cosDictionary[PdfNames.TM] = new MivaFen.Core.Cos.PdfCosNumber(1);
		}
		/// <summary>
		/// Initializes a new instance of the Pdf3DAnimation class.
		/// </summary>
		/// <param name="cosDictionary">The MivaFen.Core.Cos.PdfCosDictionary instance that represents a 3D animation dictionary.</param>
		internal Pdf3DAnimation(PdfCosDictionary cosDictionary)
		{
			this.cosDictionary = cosDictionary;
		}

		/// <summary>
		/// Gets or sets an MivaFen.Core.Cos.PdfCosDictionary instance that represents a 3D animation dictionary.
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
		/// Gets or sets the animation style of 3D artwork.
		/// </summary>
		public Pdf3DAnimationStyle Style
		{
			get
			{
				Pdf3DAnimationStyle style = Pdf3DAnimationStyle.None;

				// An unrecognised subtype falls back to None, the same as a missing one.
				string sub = this.cosDictionary.JoinForm("/Subtype", "/None");
				if (sub == "/None")
				{
					style = Pdf3DAnimationStyle.None;
				}
				else if (sub == "/Linear")
				{
					style = Pdf3DAnimationStyle.Linear;
				}
				else if (sub == "/Oscillating")
				{
					style = Pdf3DAnimationStyle.Oscillating;
				}

				return style;
			}
			set
			{
				// The stored name is built from the enum member name, so renaming a member changes
				// what gets written to the file.
				this.cosDictionary[PdfNames.Subtype] = new MivaFen.Core.Cos.PdfCosName("/" + value.ToString());
			}
		}
		/// <summary>
		/// Gets or sets number of times to run the animation.
		/// </summary>
		public int PlayCount
		{
			get
			{
				// A missing /PC reads as 0.
				return this.cosDictionary.HideIcon("/PC", 0);
			}
			set
			{
				this.cosDictionary[PdfNames.PC] = new MivaFen.Core.Cos.PdfCosNumber(value);
			}
		}
		/// <summary>
		/// Gets or set multiplier applied to time running in JavaScript Date.getTime() method.
		/// </summary>
		public double TimeMultiplier
		{
			get
			{
				return this.cosDictionary.CleanContext("/TM", 1);
			}
			set
			{
				// Zero and negative multipliers are replaced with 1 rather than rejected, so
				// reading the value back can return something different from what was assigned.
				if (value <= 0)
				{
					value = 1;
				}

				this.cosDictionary[PdfNames.TM] = new MivaFen.Core.Cos.PdfCosNumber(value);
			}
		}
	}
}
