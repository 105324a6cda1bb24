using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents the entity containing 3D Stream Settings.
	/// </summary>
	public abstract class Pdf3DEntity
	{
		#region Data Members

		/// <summary>
		/// This dictionary is the only state. Derived properties read from it and write to it
		/// directly, so the wrapper and the document entry never diverge.
		/// </summary>
		private PdfCosDictionary cosDictionary = null;

		#endregion Data Members

		#region Constructors and Destructor

		/// <summary>
		/// Constructs default instance of Pdf3DEntity class.
		/// </summary>
		public Pdf3DEntity()
		{
			// The public constructor starts with an empty dictionary, and subclasses fill in their
			// defaults.
			cosDictionary = new PdfCosDictionaryContainer();
		}

		/// <summary>
		/// Wraps a dictionary from an existing document as is.
		/// </summary>
		internal Pdf3DEntity(PdfCosDictionary cosDictionary)
		{
			this.cosDictionary = cosDictionary;
		}

		#endregion Constructors and Destructor

		#region Properties

		internal PdfCosDictionary CloneDirectory
		{
			get
			{
				return cosDictionary;
			}
			set
			{
				cosDictionary = value;
			}
		}

		#endregion Properties
	}
}
