using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
	/// <summary>
	/// Provides base class for all structure element attribute classes.
	/// </summary>
	public class PdfStructureElementAttribute
	{
		PdfCosDictionary properties;

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfStructureElementAttribute"/> class.
		/// </summary>
		public PdfStructureElementAttribute()
		{
			// A new attribute gets its own empty dictionary, which subclasses fill starting with
			// the owner key.
			properties = new PdfCosDictionaryContainer();
		}

		internal PdfStructureElementAttribute(PdfCosDictionary cosDictionary)
		{
			// Wraps an existing dictionary without copying, so property changes write into the
			// document.
			properties = cosDictionary;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the <see cref="PdfCosDictionary"/>.
		/// </summary>
		public PdfCosDictionary CosDictionary
		{
			get
			{
				return properties;
			}
		}

		#endregion
	}
}
