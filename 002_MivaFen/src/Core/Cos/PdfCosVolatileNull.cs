namespace MivaFen.Core.Cos
{
	/// <exclude/>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class PdfCosVolatileNull : PdfCosNull
	{
		internal PdfCosVolatileNull()
		{
		}
		private static PdfCosVolatileNull messageInstance = new PdfCosVolatileNull();
		internal static PdfCosVolatileNull SelectCommand
		{
			get
			{
				return messageInstance;
			}
		}
		internal override void Save(NetCore.SaveContext saveContext, long objectNumber)
		{
		}
	}
}
