/*
 * Marks a dictionary as a 3D annotation and mirrors two wrapper objects, the 3D stream and its
 * activation settings, into its _3DD and _3DA entries. The loading constructor wraps those entries
 * only when they already hold dictionaries, and each setter updates the field first and then
 * writes the matching entry, so the field and the entry stay paired.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents Pdf3D annotation.
	/// </summary>
	public class Pdf3DAnnotation : PdfAnnotation
	{
		#region Data Members
		
		private Pdf3DStream stream;
		private Pdf3DActivation activation;

		#endregion Data Members

		#region Constructors and Destructor

		/// <summary>
		/// Constructs default instance of Pdf3D annotation.
		/// </summary>
		public Pdf3DAnnotation()
		{
			DetachIcon[PdfNames.Subtype] = PdfNames._3D;
			annotationType = PdfAnnotationType._3D;
		}

		internal Pdf3DAnnotation(PdfCosDictionary cosDictionary)
			: base(cosDictionary, true)
		{
			// Any _3DD value that is absent or not a dictionary leaves stream null.
			PdfCosDictionary targetDictionary = DetachIcon[PdfNames._3DD] as PdfCosDictionary;
			if (targetDictionary != null)
			{
				stream = new Pdf3DStream(targetDictionary);
			}

			// Same rule for _3DA: a non-dictionary value leaves activation null.
			PdfCosDictionary paramVal = DetachIcon[PdfNames._3DA] as PdfCosDictionary;
			if (paramVal != null)
			{
				activation = new Pdf3DActivation(paramVal);
			}
			annotationType = PdfAnnotationType._3D;
		}
		#endregion Constructors and Destructor

		#region Properties

		/// <summary>
		/// Gets or sets 3D stream object.
		/// </summary>
		public Pdf3DStream Stream
		{
			get { return stream; }
			set
			{
				stream = value;
				if (stream != null)
				{
					DetachIcon[PdfNames._3DD] = stream.ListPage;
				}
				else
				{
					// A null stream also writes null under _3DD.
					DetachIcon[PdfNames._3DD] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the 3D stream activation settings.
		/// </summary>
		public Pdf3DActivation Activation
		{
			get { return activation; }
			set
			{
				activation = value;
				if (activation != null)
				{
					DetachIcon[PdfNames._3DA] = activation.CloneDirectory;
				}
				else
				{
					DetachIcon[PdfNames._3DA] = null;
				}

			}
		}

		#endregion Properties
	}
}
