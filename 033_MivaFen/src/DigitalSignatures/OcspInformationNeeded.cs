using MivaFen.Security;

namespace MivaFen.DigitalSignatures
{
    /// <summary>
    /// Callback to get OCSP response from CA server.
    /// </summary>
    /// <param name="eventData">Event information sent to event handler.</param>
    public delegate void OcspInformationNeeded(PdfOcspEventData eventData);
}
