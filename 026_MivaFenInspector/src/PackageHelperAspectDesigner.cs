/*
 * Validation result: a flag plus a message, whose default is the same text
 * CommandSiteAspectDesigner throws when the loader rejects a key.
 */
namespace MivaFen.Inspector
{
    internal class PackageHelperAspectDesigner
    {
        bool isValid;
        string message = ImageOptionsAspectDesigner.BuildDomain(792632);

        public bool aqy { get => isValid; set => isValid = value; }
        public string aqz { get => message; set => message = value; }
    }
}
