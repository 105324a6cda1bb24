using MivaFen.Core.Cos;
namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents a PDF 3D entity that defines artwork and other attributes for the 3D annotation.
	/// </summary>
	/// <remarks>The <see cref="Pdf3DEntity" /> class serves as an abstract base class for <see cref="Pdf3DStream" /> and <see cref="Pdf3DActivation" /> classes.</remarks>
	public abstract class Pdf3DEntity
	{
		/// <summary>
		/// This dictionary backs every property of derived classes. The public constructor starts
		/// it empty, and the internal one wraps an existing dictionary that is shared, not copied.
		/// </summary>
		private PdfCosDictionary handlerHeader;
		/// <summary>
		/// Initializes a new instance of the <see cref="Pdf3DEntity" /> class.
		/// </summary>
		public Pdf3DEntity()
		{
			this.handlerHeader = new PdfCosDictionaryContainer();
		}
		internal Pdf3DEntity(PdfCosDictionary handlerHeader)
		{
			this.handlerHeader = handlerHeader;
		}
		internal PdfCosDictionary CosObject
		{
			get
			{
				return this.handlerHeader;
			}
			set
			{
				this.handlerHeader = value;
			}
		}
	}
}
