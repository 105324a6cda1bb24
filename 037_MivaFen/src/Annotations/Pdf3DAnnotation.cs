using MivaFen.Core;
using MivaFen.Core.Cos;
namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents a Pdf 3D annotation.
	/// </summary>
	public class Pdf3DAnnotation : PdfAnnotation
	{
		/// <summary>
		/// Cached wrappers; reading the dictionary again does not refresh them, so changes should
		/// go through the Stream and Activation setters.
		/// </summary>
		Pdf3DStream streamEncoder;
		Pdf3DActivation activationManager;

		/// <summary>
		/// Initializes a new instance of the <see cref="Pdf3DAnnotation" /> class.
		/// </summary>
		public Pdf3DAnnotation()
		{
			this.handlerHeader[PdfNames.Subtype] = PdfNames._3D;
			this.annotationType = PdfAnnotationType._3D;
		}

		/// <summary>
		/// When 3DD or 3DA is missing or is not a dictionary, the matching property stays null.
		/// </summary>
		internal Pdf3DAnnotation(PdfCosDictionary handlerHeader)
			: base(handlerHeader, true)
		{
			PdfCosDictionary objectStreamDictionary = this.handlerHeader[PdfNames._3DD] as PdfCosDictionary;
			if (objectStreamDictionary != null)
			{
				this.streamEncoder = new Pdf3DStream(objectStreamDictionary);
			}

			PdfCosDictionary activationDictionary = this.handlerHeader[PdfNames._3DA] as PdfCosDictionary;
			if (activationDictionary != null)
			{
				this.activationManager = new Pdf3DActivation(activationDictionary);
			}

			this.annotationType = PdfAnnotationType._3D;
		}

		/// <summary>
		/// Gets or sets a <see cref="MivaFen.Annotations.Pdf3DStream" /> stream object that contains the 3D artwork data and may be the same stream object that is specified by the 3DView action.
		/// </summary>
		/// <value>A <see cref="MivaFen.Annotations.Pdf3DStream" /> stream object.</value>
		public Pdf3DStream Stream
		{
			get
			{
				return this.streamEncoder;
			}
			set
			{
				this.streamEncoder = value;
				if (this.streamEncoder != null)
				{
					// The 3DD entry stores the stream's ConnectPath, not the wrapper itself.
					this.handlerHeader[PdfNames._3DD] = this.streamEncoder.ConnectPath;
				}
				else
				{
					// Assigning null here clears the 3DD entry in the dictionary.
					this.handlerHeader[PdfNames._3DD] = null;
				}
			}
		}
		/// <summary>
		/// Gets or sets a <see cref="MivaFen.Annotations.Pdf3DActivation" /> entity that contains values that define the 3D annotation activation parameters.
		/// </summary>
		/// <value>A <see cref="MivaFen.Annotations.Pdf3DActivation" /> entity. The default value is <c>null</c>.</value>
		public Pdf3DActivation Activation
		{
			get
			{
				return this.activationManager;
			}
			set
			{
				this.activationManager = value;
				if (this.activationManager != null)
				{
					// The annotation shares the activation's dictionary, so later changes to the
					// activation show up in the annotation without reassigning it.
					this.handlerHeader[PdfNames._3DA] = this.activationManager.CosObject;
				}
				else
				{
					this.handlerHeader[PdfNames._3DA] = null;
				}
			}
		}
	}
}
