/*
 * Holds the two sound icon names, and ReducePage tests a name against them with ordinal,
 * case-sensitive comparison.
 */
namespace MivaFen.Annotations
{
    public class PdfSoundAnnotationName
    {
        public const string Speaker = "Speaker";

        public const string Microphone = "Microphone";

        public PdfSoundAnnotationName()
        {
        }

        internal static bool ReducePage(string name)
        {
            return ((name == Speaker) || (name == Microphone));
        }
    }
}
