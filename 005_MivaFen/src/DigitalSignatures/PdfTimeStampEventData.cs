/*
 * Carries the bytes of one timestamp exchange: the hashed message and the request are fixed at
 * construction, while the response and token have setters so whoever receives the object can
 * supply them.
 */
namespace MivaFen.DigitalSignatures;

public class PdfTimeStampEventData
{
    private byte[] hashedMessage;

    private byte[] timeStampRequest;

    private byte[] timeStampResponse;

    private byte[] timeStampToken;

    public byte[] HashedMessage => hashedMessage;

    public byte[] TimeStampRequest => timeStampRequest;

    public byte[] TimeStampResponse
    {
        get
        {
            return timeStampResponse;
        }
        set
        {
            timeStampResponse = value;
        }
    }

    public byte[] TimeStampToken
    {
        get
        {
            return timeStampToken;
        }
        set
        {
            timeStampToken = value;
        }
    }

    internal PdfTimeStampEventData(byte[] hashedMessage, byte[] timeStampRequest)
    {
        this.hashedMessage = hashedMessage;
        // Both arrays are kept by reference, not copied.
        this.timeStampRequest = timeStampRequest;
    }
}
