using System.Globalization;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Core.Cos
{
	/// <summary>
	/// Represents an indirect reference to an 
	/// indirect object outside of the current direct object.
	/// </summary>
	public class PdfCosIndirectReference : PdfCosObject
	{
		/// <summary>
		/// Stored as long, although the two-argument constructor only accepts int object numbers.
		/// </summary>
		private long objectNum;
		private int generationNum;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public PdfCosIndirectReference()
		{
			// Every constructor chains here, so Type always reports IndirectReference.
			this.firstLog = PdfCosObjectType.IndirectReference;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfCosIndirectReference"/> class.
		/// </summary>
		/// <param name="objectNumber">The object number.</param>
		/// <param name="generationNumber">The generation number.</param>
		public PdfCosIndirectReference(int objectNumber, int generationNumber)
			: this()
		{
			objectNum = objectNumber;
			generationNum = generationNumber;
		}

		/// <summary>
		/// Gets or sets the object number.
		/// </summary>
		/// <value>
		/// The object number.
		/// </value>
		public long ObjectNumber
		{
			get { return objectNum; }
			set { objectNum = value; }
		}

		/// <summary>
		/// Gets or sets the generation number.
		/// </summary>
		/// <value>
		/// The generation number.
		/// </value>
		public int GenerationNumber
		{
			get { return generationNum; }
			set { generationNum = value; }
		}

		/// <summary>
		/// Returns a <see cref="string"/> that represents this instance.
		/// </summary>
		/// <returns>A <see cref="string"/> that represents this instance.</returns>
		public override string ToString()
		{
  // The format string is fetched by id at run time; invariant culture keeps digit output the same
  // in every locale.
  return string.Format(CultureInfo.InvariantCulture, FileCollection.DetachQueue(622274), objectNum, generationNum);
		}

		internal override void UpdateDisk(QueueInvoker invoker, long queryHeader)
		{
			// Writes the object number first and the generation number second, followed by a fixed
			// token.
			Resource.JoinPlugin(invoker.BuildActivity, new long [] {this.objectNum, generationNum});
			Resource.DetachQueue(invoker.BuildActivity, FileCollection.DetachQueue(83299));
		}

		/// <summary>
		/// Determines whether this object is match to specified object value.
		/// </summary>
		/// <param name="objectToMatch">The object to match.</param>
		/// <returns>
		///   <c>true</c> if this object value matches object to compare value for logical comparison; otherwise, <c>false</c>.
		/// </returns>
		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			// A reference never matches another object kind, even one that resolves to the same
			// target.
			var indirectRef = objectToMatch as PdfCosIndirectReference;
			if (indirectRef == null)
			{
				return false;
			}
			// Both numbers must agree. For example, 12 0 and 12 1 do not match.
			return indirectRef.ObjectNumber == ObjectNumber &&
			indirectRef.GenerationNumber == GenerationNumber;
		}
	}
}
