using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Wpf;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Defines a transparency group Pdf xobject.
	/// </summary>
	public class PdfTransparencyGroup : PdfGroupXObject
	{
		private PdfColorSpace colorSpace;

		/// <summary>
		/// Initializes a new instance of the <see cref="MivaFen.Graphics.PdfTransparencyGroup"/> class.
		/// </summary>
		public PdfTransparencyGroup()
		{
			// S = Transparency marks this group dictionary as a transparency group.
			cosGroup[PdfNames.S] = PdfNames.Transparency;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MivaFen.Graphics.PdfTransparencyGroup"/> class.
		/// </summary>
		/// <param name="container">
		/// The container.
		/// </param>
		internal PdfTransparencyGroup(PdfCosDictionary container) : base(container)
		{
			// When a group is read from an existing dictionary, the color space is rebuilt only if
			// a CS entry is present; otherwise it stays null.
			var csObj = container[PdfNames.CS];
			if (csObj != null)
			{
				colorSpace = PdfColorSpace.CreateFromCosColorSpace(csObj);
			}
		}

		/// <summary>
		/// Gets or sets the color space.
		/// </summary>
		/// <returns>
		/// The color space.
		/// </returns>
		public PdfColorSpace ColorSpace
		{
			get
			{
				return colorSpace;
			}

			set
			{
				colorSpace = value;
				// Setting null stores null under CS so the dictionary and the field stay in step.
				if (colorSpace != null)
				{
					cosGroup[PdfNames.CS] = colorSpace.ChangeEditor;
				}
				else
				{
					cosGroup[PdfNames.CS] = null;
				}
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="MivaFen.Graphics.PdfTransparencyGroup"/> is isolated.
		/// </summary>
		/// <returns>
		/// <c>true</c> if isolated; otherwise, <c>false</c>.
		/// </returns>
		public bool Isolated
		{
			get
			{
				return cosGroup.GetKeyValueAsBool(PdfNames.I, false);
			}

			set
			{
				// Assigning writes an explicit boolean entry, even when the value equals the false
				// default.
				cosGroup[PdfNames.I] = new PdfCosBoolean(value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="MivaFen.Graphics.PdfTransparencyGroup"/> is knockout.
		/// </summary>
		/// <returns>
		/// <c>true</c> if knockout; otherwise, <c>false</c>.
		/// </returns>
		public bool Knockout
		{
			get
			{
				return cosGroup.GetKeyValueAsBool(PdfNames.K, false);
			}

			set
			{
				cosGroup[PdfNames.K] = new PdfCosBoolean(value);
			}
		}
	}
}
