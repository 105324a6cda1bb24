/*
 * Holds the four standard file attachment annotation names as constants, with a static check for
 * whether a given name matches one of them.
 */
namespace MivaFen.Annotations;

public class PdfFileAttachmentAnnotationName
{
    public const string Graph = "Graph";

    public const string Paperclip = "Paperclip";

    public const string PushPin = "PushPin";

    public const string Tag = "Tag";

    private PdfFileAttachmentAnnotationName()
    {
    }

    public static bool IsStandardName(string name)
    {
        // The match is ordinal and case-sensitive, so null, "paperclip" or any name outside the
        // four return false.
        if (name == Graph || name == Paperclip || name == PushPin || name == Tag)
        {
            return true;
        }

        return false;
    }
}
