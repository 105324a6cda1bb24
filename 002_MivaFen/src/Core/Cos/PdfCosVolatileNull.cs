namespace MivaFen.Core.Cos
{
	/// <exclude/>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class PdfCosVolatileNull : PdfCosNull
	{
		internal PdfCosVolatileNull()
		{
		}
		private static PdfCosVolatileNull volatileInstance = new PdfCosVolatileNull();
		internal static PdfCosVolatileNull VolatileInstance
		{
			get
			{
				return volatileInstance;
			}
		}
		internal override void Save(NetCore.SaveContext saveContext, long objectNumber)
		{
		}
	}
}
