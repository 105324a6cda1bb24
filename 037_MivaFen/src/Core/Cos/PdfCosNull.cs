namespace MivaFen.Core.Cos
{
	using MivaFen.Wpf;

	/// <summary>
	/// Represents Cos null object.
	/// </summary>
	public class PdfCosNull : PdfCosObject
	{
		// Static null instance
		private static PdfCosNull currentKeywords = null;

		/// <summary>
		/// Initializes a new instance of the PdfCosNull class.
		/// </summary>
		public PdfCosNull()
		{
			managerPosition = PdfCosObjectType.Null;
		}

		/// <summary>
		/// Gets the null object.
		/// </summary>
		internal static PdfCosNull DisableDrive
		{
			// For perfomance increase
			get
			{
				if (currentKeywords == null)
				{
					currentKeywords = new PdfCosNull();
				}

				return currentKeywords;
			}
		}

		/// <summary>
		/// Returns a string representation of this Cos null object.
		/// </summary>
		/// <returns>
		/// Returns a string representation of this Cos null object.
		/// </returns>
		public override string ToString()
		{
			return MemoryInfo.BatchBuildMethod(609963);
		}

		internal override void ConnectClient(ComponentTable handlerHeader, long timerID)
		{
			PackageInvoker.BatchBuildMethod(handlerHeader.SelectAssistant, MemoryInfo.BatchBuildMethod(609963));
		}

		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			// Every null matches every other null, including PdfCosVolatileNull.
			return objectToMatch is PdfCosNull ;
		}
	}
}
