namespace MivaFen.DigitalSignatures
{
	/// <summary>
	/// Callback to get timestamp from timestamp server.
	/// </summary>
	/// <param name="eventData">Event information to send to event handler.</param>
	public delegate void SignatureTimestampNeeded(PdfTimeStampEventData eventData);
}
