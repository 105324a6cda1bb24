using MivaFen.Core;
using MivaFen.Core.Cos;
namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents a base class for objects which require a PDF dictionary for storing data.
	/// </summary>
	public abstract class Pdf3DEntity
	{
		/// <summary>
		/// Derived types read and write through this dictionary; the default constructor starts an
		/// empty container.
		/// </summary>
		private PdfCosDictionary cosDictionary;
		/// <overloads>
		/// Initializes a new instance of the Pdf3DEntity class.
		/// </overloads>
		/// <summary>
		/// Initializes a new instance of the Pdf3DEntity class.
		/// </summary>
		public Pdf3DEntity()
		{
			this.cosDictionary = new PdfCosDictionaryContainer();
		}
		/// <summary>
		/// Initializes a new instance of the Pdf3DEntity class.
		/// </summary>
		/// <param name="cosDictionary">The MivaFen.Core.Cos.PdfCosDictionary instance that represents a dictionary object of this type.</param>
		internal Pdf3DEntity(PdfCosDictionary cosDictionary)
		{
			this.cosDictionary = cosDictionary;
		}

		/// <summary>
		/// Gets or sets the MivaFen.Core.Cos.PdfCosDictionary instance that represents a dictionary object of this type.
		/// </summary>
		internal PdfCosDictionary CosDictionary
		{
			get
			{
				return this.cosDictionary;
			}
			set
			{
				// Replacing the dictionary detaches this object from any parent that still holds
				// the old dictionary.
				this.cosDictionary = value;
			}
		}
	}
}
