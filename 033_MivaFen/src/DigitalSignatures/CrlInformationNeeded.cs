namespace MivaFen.DigitalSignatures
{
	/// <summary>
	/// Callback to get CRL response from CA server.
	/// </summary>
	/// <param name="eventData">Event information send to event handler.</param>
	public delegate void CrlInformationNeeded(PdfCrlEventData eventData);
}
