/*
 * Sequence with a tag built from a context-specific number, where explicit adds 0x80, e.g. 1
 * becomes 0x81; TagValue keeps the low five bits, so 0x81 gives 1 and the default 0xa0 gives 0.
 */
namespace MivaFen.DigitalSignatures.Asn1
{
    /// <summary>
    /// Represents Asn1ContextSpecificSequence class.
    /// </summary>
    public class Asn1ContextSpecificSequence : Asn1Sequence
    {
        #region Constructors

        internal Asn1ContextSpecificSequence(int tagValue, bool isExplicit = true)
        {
            tag = (Asn1Tag)(isExplicit ? 0x80 + tagValue : tagValue);
        }

        internal Asn1ContextSpecificSequence()
            : this(0xa0, false)
        {

        }
        #endregion

        #region Properties
        internal int TagValue { get { return (int)Tag & 0x1f; } }
        #endregion
    }
}
