using MivaFen.Core.Security;
using MivaFen.Graphics;

namespace MivaFen.DigitalSignatures
{
	/// <summary>
	/// Callback to sign digital signature.
	/// </summary>
	/// <param name="digitalSignature">Instance of digital signature.</param>
	/// <param name="eventData">Event information to send to event handler.</param>
	public delegate void ComputeSignature(PdfCmsDigitalSignature digitalSignature, PdfComputeSignatureEventData eventData);
}
