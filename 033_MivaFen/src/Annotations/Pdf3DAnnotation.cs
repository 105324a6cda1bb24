using MivaFen.Core;
using MivaFen.Core.Cos;
namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents a 3D (U3D or PRC) annotation for 3D artwork.
	/// </summary>
	public class Pdf3DAnnotation : PdfAnnotation
	{
		private Pdf3DStream stream;
		private Pdf3DActivation activation;
		/// <overloads>
		/// Initializes a new instance of the Pdf3DAnnotation class.
		/// </overloads>
		/// <summary>
		/// Initializes a new instance of the Pdf3DAnnotation class.
		/// </summary>
		public Pdf3DAnnotation()
		{
			// The subtype goes into the annotation's own dictionary so that a new annotation is
			// recognised as 3D.
			this.UpdateQueue[PdfNames.Subtype] = PdfNames._3D;
			this.annotationType = PdfAnnotationType._3D;
		}
		/// <summary>
		/// Initializes a new instance of the Pdf3DAnnotation class.
		/// </summary>
		/// <param name="annotationDictionary">A MivaFen.Core.Cos.PdfCosDictionary object that contains the 3D annotation dictionary.</param>
		internal Pdf3DAnnotation(PdfCosDictionary annotationDictionary) : base(annotationDictionary, true)
		{
			// Existing /3DD and /3DA entries are wrapped only when they are dictionaries;
			// otherwise the fields stay null.
			PdfCosDictionary streamDictionary = this.UpdateQueue[PdfNames._3DD] as PdfCosDictionary;
			if (streamDictionary != null)
			{
				this.stream = new Pdf3DStream(streamDictionary);
			}

			PdfCosDictionary activationDictionary = this.UpdateQueue[PdfNames._3DA] as PdfCosDictionary;
			if (activationDictionary != null)
			{
				this.activation = new Pdf3DActivation(activationDictionary);
			}

			this.annotationType = PdfAnnotationType._3D;
		}

		/// <summary>
		/// Gets or sets a 3D stream associated with this annotation.
		/// </summary>
		public Pdf3DStream Stream
		{
			get
			{
				return this.stream;
			}
			set
			{
				this.stream = value;

				if (this.stream != null)
				{
					// The dictionary entry and the field are updated together, and assigning null
					// removes the entry.
					this.UpdateQueue[PdfNames._3DD] = this.stream.RebuildActivity;
				}
				else
				{
					this.UpdateQueue[PdfNames._3DD] = null;
				}
			}
		}
		/// <summary>
		/// Gets or sets an MivaFen.Annotations.Pdf3DActivation associated with this annotation.
		/// </summary>
		public Pdf3DActivation Activation
		{
			get
			{
				return this.activation;
			}
			set
			{
				this.activation = value;

				if (this.activation != null)
				{
					// The activation's dictionary is stored by reference, so later changes to the
					// activation object appear in this annotation.
					this.UpdateQueue[PdfNames._3DA] = this.activation.CosDictionary;
				}
				else
				{
					this.UpdateQueue[PdfNames._3DA] = null;
				}
			}
		}
	}
}
