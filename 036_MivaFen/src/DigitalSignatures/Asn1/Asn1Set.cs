using System.IO;

namespace MivaFen.DigitalSignatures.Asn1
{
	/// <summary>
	/// Represents an ASN.1 Set.
	/// </summary>
	public class Asn1Set : Asn1Sequence
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Asn1Set"/> class.
		/// </summary>
		internal Asn1Set() : base()
		{
			// A set reuses the sequence's loading and encoding and differs only in its tag.
			tag = Asn1Tag.Set;
		}

		/// <summary>
		/// Loads the object from a stream.
		/// </summary>
		/// <param name="inputStream">The stream.</param>
		internal override void SelectSolution(Stream inputStream)
		{
			base.SelectSolution(inputStream);
		}
	}
}
