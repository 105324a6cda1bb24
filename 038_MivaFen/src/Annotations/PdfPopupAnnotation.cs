using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;
using XmlWriter = System.Xml.XmlWriter;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents the common popup annotation properties and methods.
	/// </summary>
	public class PdfPopupAnnotation : PdfAnnotation
	{
		#region Construction / Destruction

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfPopupAnnotation"/> class.
		/// </summary>
		public PdfPopupAnnotation()
		{
			Dictionary[PdfNames.Subtype] = PdfNames.Popup;
			// A new popup gets a 20x20 rectangle at the origin until positioned.
			Dictionary[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 20, 20 });

			annotationType = PdfAnnotationType.Popup;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfPopupAnnotation"/> class.
		/// </summary>
		/// <param name="dictionary"> Pdf annotation dictionary. </param>
		internal PdfPopupAnnotation(PdfCosDictionary dictionary)
			: base(dictionary, true)
		{
			annotationType = PdfAnnotationType.Popup;
		}

		/// <summary>
		/// Gets or sets the parent of this annotation.
		/// </summary>
		public PdfAnnotation Parent
		{
			get { return parent; }
			set
			{
				// The previous parent's link back to this popup is cleared first so no two parents
				// refer to it.
				if (parent != null)
				{
					parent.Popup = null;
				}

				parent = value;

				if (parent != null)
				{
					// Setting the parent's Popup keeps both sides of the link in step.
					parent.Popup = this;
				}
			}
		}

		/// <summary>
		/// A flag specifying whether the annotation should initially be displayed open.
		/// </summary>
		public bool Open
		{
			get { return Dictionary.GetKeyValueAsBool(PdfNames.Open, false); }
			set { Dictionary[PdfNames.Open] = new PdfCosBoolean(value); }
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// Clears the link on this popup only, leaving the former parent's Popup untouched.
		/// </summary>
		internal void DetachParent()
		{
			Dictionary[PdfNames.Parent] = null;
			parent = null;
		}

		internal void AttachParent(PdfAnnotation annotation)
		{
			// Records the parent in the dictionary too, so the link is saved with the document.
			Dictionary[PdfNames.Parent] = annotation.Dictionary;
			parent = annotation;
		}

		#region XFDF

		protected override bool WriteXFDFStartElement(XmlWriter xtw)
		{
			xtw.WriteStartElement("popup");

			return true;
		}

		protected override void WriteXFDFAttributes(XmlWriter xtw)
		{
			base.WriteXFDFAttributes(xtw);

			xtw.WriteAttributeString("open", Open ? "yes" : "no");
		}

		internal override void ReadXFDF(XmlNode node, XmlNameCache xmlNameCache)
		{
			base.ReadXFDF(node, xmlNameCache);

			string open;
			if (node.Attributes.TryGetValue(xmlNameCache.GetName("open"), out open))
			{
                // Any value other than "yes" closes the popup; a missing attribute keeps the
                // current setting.
                Open = open == "yes";
			}
		}

		#endregion

		#region Variables

		private PdfAnnotation parent;

		#endregion

		#endregion
	}
}
