using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Class that represents the popup annotation.
	/// </summary>
	public class PdfPopupAnnotation : PdfAnnotation
	{
		private PdfAnnotation parent;

		/// <summary>
		/// Initializes a new instance of the PdfPopupAnnotation class.
		/// </summary>
		public PdfPopupAnnotation()
		{
			// Initialize the dictionary.
			CosAnnotation[PdfNames.Subtype] = PdfNames.Popup;
			// Default popup area is a 20 by 20 box at the origin.
			this.CosAnnotation[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 20, 20 });

			// Initialize the internal data.
			annotationType = PdfAnnotationType.Popup;
		}

		internal PdfPopupAnnotation(PdfCosDictionary dictionary)
			: base(dictionary)
		{
			annotationType = PdfAnnotationType.Popup;
		}

		/// <summary>
		/// Gets or sets the parent annotation.
		/// </summary>
		public PdfAnnotation Parent
		{
			get
			{
				return this.parent;
			}
			set
			{
				// The old parent is unlinked first so two annotations never point to the same
				// popup.
				if (this.parent != null)
				{
					this.parent.Popup = null;
				}
				this.parent = value;
				if (this.parent != null)
				{
					// The link runs both ways: the parent's Popup refers back to this popup.
					this.parent.Popup = this;
				}
			}
		}

		internal void ClearParent()
		{
			this.CosAnnotation[PdfNames.Parent] = null;
			this.parent = null;
		}

		/// <summary>
		/// Sets the Parent entry and the field without touching parent.Popup, unlike the Parent
		/// setter; parent must not be null.
		/// </summary>
		internal void SetParent(PdfAnnotation parent)
		{
			this.CosAnnotation[PdfNames.Parent] = parent.CosAnnotation;
			this.parent = parent;
		}
	}
}
