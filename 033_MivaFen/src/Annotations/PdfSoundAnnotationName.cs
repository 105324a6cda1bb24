namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents standard Sound annotation icon names.
    /// </summary>
    public class PdfSoundAnnotationName
    {
        /// <summary>
        /// Speaker icon.
        /// </summary>
        public const string Speaker = "Speaker";

        /// <summary>
        /// Microphone icon.
        /// </summary>
        public const string Microphone = "Microphone";

        /// <summary>
        /// Initializes new instance of PdfSoundAnnotationName class.
        /// </summary>
        public PdfSoundAnnotationName()
        {
        }

        /// <summary>
        /// True only for the two names above; the comparison is case sensitive, so "speaker" does
        /// not match.
        /// </summary>
        internal static bool ConnectDatabase(string name)
        {
            return name == Speaker || name == Microphone;
        }
    }
}
