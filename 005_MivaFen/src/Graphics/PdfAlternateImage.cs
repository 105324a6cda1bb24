using System;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents an alternate image.
	/// </summary>
	public class PdfAlternateImage
	{
		private PdfCosDictionary cosObject;
		private PdfImage image;

		/// <summary>
		/// Initializes a new intance of the PdfAlternateImage class.
		/// </summary>
		/// <param name="image">An image.</param>
		public PdfAlternateImage(PdfImage image)
		{
			// The dictionary is created before Image is set because the setter writes into it.
			this.cosObject = new PdfCosDictionary();
			this.Image = image;
		}

		internal PdfCosDictionary DisconnectForm
		{
			get { return cosObject; }
		}

		/// <summary>
		/// Gets or sets reference to PdfImage of the PdfAlternateImage element.
		/// </summary>
		public PdfImage Image
		{
			get { return image; }
			set
			{
				// Image may never be null, since its COS object is stored in the dictionary right
				// away.
				if (value == null)
				{
					throw new ArgumentNullException(SelectionResolver.NavigateProcess(79253));
				}
				this.image = value;
				this.cosObject[PdfNames.Image] = this.image.ConnectDeployment;
			}
		}

		/// <summary>
		/// Specifies whether image should be used as a printer's default rendering of the parent image.
		/// </summary>
		public bool DefaultForPrinting
		{
			// Reads false when the entry was never set.
			get { return cosObject.ResolveAssistant(SelectionResolver.NavigateProcess(79264), false); }
			set { cosObject[PdfNames.DefaultForPrinting] = new PdfCosBoolean(value); }
		}
	}
}
