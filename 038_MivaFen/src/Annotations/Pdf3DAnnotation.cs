using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents PDF 3D annotation. Used to represent 3D artwork in a PDF document.
	/// </summary>
	public class Pdf3DAnnotation : PdfAnnotation
	{
		private Pdf3DStream m_3DD;
		private Pdf3DActivation m_3DA;

		/// <summary>
		/// Creates new instance of Pdf3DAnnotation class.
		/// </summary>
		public Pdf3DAnnotation()
		{
			// Marks the dictionary as a 3D annotation so readers and the wrapper on reload
			// recognise its kind.
			m_dictionary[PdfNames.Subtype] = PdfNames._3D;
			m_annotationType = PdfAnnotationType._3D;
		}

		internal Pdf3DAnnotation(PdfCosDictionary dictionary)
			: base(dictionary, true)
		{
			// Entries of another type or absent entries leave the field null instead of throwing,
			// so a malformed document still loads.
			PdfCosDictionary m_3DDDict = m_dictionary[PdfNames._3DD] as PdfCosDictionary;

			if (m_3DDDict != null)
			{
				m_3DD = new Pdf3DStream(m_3DDDict);
			}

			PdfCosDictionary m_3DADict = m_dictionary[PdfNames._3DA] as PdfCosDictionary;

			if (m_3DADict != null)
			{
				m_3DA = new Pdf3DActivation(m_3DADict);
			}

			m_annotationType = PdfAnnotationType._3D;
		}

		/// <summary>
		/// Gets or sets the stream that represents 3D artwork.
		/// </summary>
		public Pdf3DStream Stream
		{
			get
			{
				return m_3DD;
			}
			set
			{
				m_3DD = value;

				if (m_3DD != null)
				{
					// The dictionary stores ChangeNode rather than the wrapper, so the written
					// entry follows that node.
					m_dictionary[PdfNames._3DD] = m_3DD.ChangeNode;
				}
				else
				{
					// Null clears the entry, keeping the dictionary in step with the field.
					m_dictionary[PdfNames._3DD] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the initial 3D view and default behavior for the artwork.
		/// </summary>
		public Pdf3DActivation Activation
		{
			get
			{
				return m_3DA;
			}
			set
			{
				m_3DA = value;

				if (m_3DA != null)
				{
					// Stores the wrapper's own dictionary, so later edits to the activation object
					// show up in the annotation.
					m_dictionary[PdfNames._3DA] = m_3DA.Dictionary;
				}
				else
				{
					m_dictionary[PdfNames._3DA] = null;
				}
			}
		}
	}
}
