namespace MivaFen.Core.Cos
{
	using System;
	using System.Globalization;
	using MivaFen.Wpf;

	/// <summary>
	/// Represents Cos Indirect Reference object.
	/// </summary>
	public class PdfCosIndirectReference : PdfCosObject
	{
		// Private members
		private long timerID;
		private int windowHandle;

		/// <summary>
		/// Initializes a new instance of the PdfCosIndirectReference class.
		/// </summary>
		public PdfCosIndirectReference()
		{
			managerPosition = PdfCosObjectType.IndirectReference;
		}

		/// <summary>
		/// Initializes a new instance of the PdfCosIndirectReference class with the specified value.
		/// </summary>
		/// <param name="objectNumber">
		/// Indirect reference object number value for this Indirect Reference.
		/// </param>
		/// <param name="generationNumber">
		/// Indirect reference generation number value for this Indirect Reference.
		/// </param>
		public PdfCosIndirectReference(int objectNumber, int generationNumber)
			: this()
		{
			// The object number is kept as long, so values past the int range can be set through
			// ObjectNumber, but not through this constructor.
			this.timerID = (long)objectNumber;
			this.windowHandle = generationNumber;
		}

		/// <summary>
		/// Gets or sets object number of this indirect reference.
		/// </summary>
		public long ObjectNumber
		{
			get { return timerID; }
			set { this.timerID = value; }
		}

		/// <summary>
		/// Gets or sets generation number of this indirect reference.
		/// </summary>
		public int GenerationNumber
		{
			get { return windowHandle; }
			set { this.windowHandle = value; }
		}

		/// <summary>
		/// Returns a string representation of this Cos Indirect Reference object.
		/// </summary>
		/// <returns>
		/// Returns a string representation of this Cos Indirect Reference object.
		/// </returns>
		public override string ToString()
		{
			return String.Format(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(610231), timerID, windowHandle);
		}

		internal override void ConnectClient(ComponentTable handlerHeader, long timerID)
		{
			// Writes the object and generation numbers, then a fixed suffix token. The timerID
			// parameter is ignored, and the field of the same name is used instead.
			PackageInvoker.AttachEmulator(handlerHeader.SelectAssistant, new long[] { this.timerID, windowHandle });
			PackageInvoker.BatchBuildMethod(handlerHeader.SelectAssistant, MemoryInfo.BatchBuildMethod(82690));
		}

		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			PdfCosIndirectReference iref = objectToMatch as PdfCosIndirectReference;
			if (iref == null)
			{
				return false;
			}

			// Two references match on object and generation number alone, whatever they resolve
			// to.
			return ((iref.ObjectNumber == ObjectNumber) && (iref.GenerationNumber == GenerationNumber));
		}
	}
}
