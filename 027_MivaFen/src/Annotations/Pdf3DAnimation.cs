using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents PDF 3D stream animation settings.
	/// </summary>
	public class Pdf3DAnimation
	{
		#region Data Members

		/// <summary>
		/// This dictionary is the only state. Every property reads from it and writes to it
		/// directly.
		/// </summary>
		private PdfCosDictionary cosDictionary = null;

		#endregion Data Members

		#region Constructors and Destructor

		/// <summary>
		/// Constructs default instance of Pdf3DAnimation class.
		/// </summary>
		public Pdf3DAnimation()
		{
			cosDictionary = new PdfCosDictionaryContainer();

			cosDictionary[PdfNames.Type] = PdfNames._3DAnimationStyle;
			cosDictionary[PdfNames.Subtype] = PdfNames.None;
			// A time multiplier of 1 plays the animation at its normal speed. The setter never
			// stores a value of zero or less.
			cosDictionary[PdfNames.TM] = new PdfCosNumber(1);
		}

		internal Pdf3DAnimation(PdfCosDictionary cosDictionary)
		{
			this.cosDictionary = cosDictionary;
		}

		#endregion Constructors and Destructor

		#region Properties

		internal PdfCosDictionary CloneDirectory
		{
			get
			{
				return cosDictionary;
			}
			set
			{
				cosDictionary = value;
			}
		}

		/// <summary>
		/// Gets or sets the animation style for this stream. Default: None.
		/// </summary>
		public Pdf3DAnimationStyle Style
		{
			get
			{
				Pdf3DAnimationStyle animStyle = Pdf3DAnimationStyle.None;
				// A missing Subtype reads as None. An unrecognised name also falls back to None.
				string asKey = cosDictionary.ViewCommand(PdfNames.Subtype, PdfNames.NoneKey);

				if (asKey == PdfNames.NoneKey)
				{
					animStyle = Pdf3DAnimationStyle.None;
				}

				else if (asKey == PdfNames.LinearKey)
				{
					animStyle = Pdf3DAnimationStyle.Linear;
				}
				else if (asKey == PdfNames.OscillatingKey)
				{
					animStyle = Pdf3DAnimationStyle.Oscillating;
				}

				return animStyle;
			}
			set
			{
				// The stored name is the key that the getter recognises for the enum member.
				string asKey = value == Pdf3DAnimationStyle.Linear ? PdfNames.LinearKey
					: value == Pdf3DAnimationStyle.Oscillating ? PdfNames.OscillatingKey : PdfNames.NoneKey;
				cosDictionary[PdfNames.Subtype] = new PdfCosName(asKey);
			}
		}
		
		/// <summary>
		/// Gets or sets the number of times to play the animation. If value is 0, animation will be played time-after-time.
		/// </summary>
		public int PlayCount
		{
			get
			{
				// If the PC entry is absent, this reads as 0.
				return cosDictionary.ChangeConnection(PdfNames.PC, 0);
			}
			set
			{
				cosDictionary[PdfNames.PC] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates the speed at which the animation of the artwork in the associated 3D stream is to proceed.
		/// </summary>
		public double TimeMultiplier
		{
			get
			{
				return cosDictionary.ToggleAssembly(PdfNames.TM, 1.0);
			}
			set
			{
				// Zero or negative multipliers are replaced with 1. For example, -2 is stored as
				// 1.
				if (value <= 0)
				{
					value = 1;
				}
				cosDictionary[PdfNames.TM] = new PdfCosNumber(value);
			}
		}

		#endregion Properties
	}
}
