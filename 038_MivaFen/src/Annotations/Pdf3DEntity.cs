using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents Pdf 3D annotation entity.
	/// </summary>
	public abstract class Pdf3DEntity
	{
		private PdfCosDictionary m_dictionary;

		/// <summary>
		/// Initializes new instance of Pdf3DEntity class.
		/// </summary>
		public Pdf3DEntity()
		{
			// A new entity starts with an empty dictionary; the internal constructor wraps an
			// existing one instead.
			m_dictionary = new PdfCosDictionaryContainer();
		}

		internal Pdf3DEntity(PdfCosDictionary dictionary)
		{
			m_dictionary = dictionary;
		}

		internal PdfCosDictionary Dictionary
		{
			get
			{
				return m_dictionary;
			}
			set
			{
				m_dictionary = value;
			}
		}
	}
}
