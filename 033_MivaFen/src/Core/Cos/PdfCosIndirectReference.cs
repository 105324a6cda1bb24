using System.Globalization;
using MivaFen.Uwp;

namespace MivaFen.Core.Cos
{
	/// <summary>
	/// Stores references to indirect objects.
	/// Object number along with generation number reference indirect object along with traversing cross reference table for object offset.
	/// </summary>
	public class PdfCosIndirectReference : PdfCosObject
	{
		private long lastData;
		private int idCount;

		/// <summary>
		/// Initializes new instance of <see cref="PdfCosIndirectReference"/> class.
		/// </summary>
		public PdfCosIndirectReference()
		{
			uriList = PdfCosObjectType.IndirectReference;
		}

		/// <summary>
		/// Initializes new instance of <see cref="PdfCosIndirectReference"/> class.
		/// </summary>
		/// <param name="objectNumber">Object number.</param>
		/// <param name="generationNumber">Object generation number.</param>
		public PdfCosIndirectReference(int objectNumber, int generationNumber)
			: this()
		{
			lastData = objectNumber;
			idCount = generationNumber;
		}

		/// <summary>
		/// Gets or sets object number.
		/// </summary>
		public long ObjectNumber
		{
			get { return lastData; }
			set { lastData = value; }
		}

		/// <summary>
		/// Get or sets object generation number.
		/// </summary>
		public int GenerationNumber
		{
			get { return idCount; }
			set { idCount = value; }
		}

		/// <summary>
		/// Returns string representation of indirect object reference.
		/// </summary>
		/// <returns>String representation of indirect object reference in format 'objectNumber gennerationNumber R'.</returns>
		public override string ToString()
		{
			// Invariant culture keeps the numbers free of locale-specific digits or separators.
			return string.Format(CultureInfo.InvariantCulture, "{0} {1} R", lastData, idCount);
		}

		/// <summary>
		/// Writes "objectNumber generation R"; the lastData argument is unused and the stored
		/// number is written.
		/// </summary>
		internal override void SelectView(GroupSet versionID, long lastData)
		{
			ControlFactory.ToggleView(versionID.RemoveProject, new long[] { this.lastData, idCount });
			ControlFactory.UnregisterClient(versionID.RemoveProject, "R");
		}
		/// <summary>
		/// Used internally.
		/// </summary>
		/// <param name="objectToMatch"></param>
		/// <returns></returns>
		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			var reference = objectToMatch as PdfCosIndirectReference;
			if (reference == null)
			{
				return false;
			}
			// References match only when both object and generation numbers are equal.
			if (reference.ObjectNumber == ObjectNumber)
			{
				return reference.GenerationNumber == GenerationNumber;
			}
			return false;
		}
	}
}
