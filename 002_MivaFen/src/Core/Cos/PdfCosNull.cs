/*
 * Represents the PDF null object, which is written and printed as null.
 */
namespace MivaFen.Core.Cos
{
	public class PdfCosNull : PdfCosObject
	{
		private static PdfCosNull instance;

		/// <summary>
		/// Created lazily on first use without locking; the public constructor can still make other
		/// instances, and these match this one because IsLogicalMatch checks only the type.
		/// </summary>
		internal static PdfCosNull Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new PdfCosNull();
				}
				return instance;
			}
		}

		public PdfCosNull()
		{
			objectType = PdfCosObjectType.Null;
		}

		public override string ToString()
		{
			return "null";
		}

		internal override void Save(NetCore.SaveContext saveContext, long objectNumber)
		{
			NetCore.ContentStreamWriter.WriteText(saveContext.Stream, "null");
		}

		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			return objectToMatch is PdfCosNull;
		}
	}
}
