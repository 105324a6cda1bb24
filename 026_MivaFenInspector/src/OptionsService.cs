using System;

namespace MivaFen.Inspector
{
    /// <summary>
    /// The document information dictionary of a parsed file (DialogProvider.DetachStore; as 002's
    /// PdfDocumentInformation), as the XMP writer StubQueue reads it: title, author, subject,
    /// keywords, creator, producer and the two dates. The entry names are keys this part reads from
    /// its hidden table, and the callers show none of them, so each value throws that the table is
    /// not shipped.
    /// </summary>
    public class OptionsService
    {
        internal OptionsService(AddinHelper lineAvailable)
        {
        }

        public string EditConfig { get { throw HiddenTable.NotShipped(); } }

        public string RemoveProcess { get { throw HiddenTable.NotShipped(); } }

        public string ToggleDatabase { get { throw HiddenTable.NotShipped(); } }

        public string RebuildAddin { get { throw HiddenTable.NotShipped(); } }

        public string AttachDrive { get { throw HiddenTable.NotShipped(); } }

        public string ReplaceComponent { get { throw HiddenTable.NotShipped(); } }

        public DateTime DisposeMethod { get { throw HiddenTable.NotShipped(); } }

        public DateTime ExitAssistant { get { throw HiddenTable.NotShipped(); } }
    }
}
