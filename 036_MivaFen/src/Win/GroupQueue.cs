/*
 * Bundles a DatabaseHelper, an OtfFont and a DomainType for the MemoryLoader steps, and keeps the
 * model's nextReason as it was read at construction.
 */
namespace MivaFen.Win
{
    using MivaFen.Graphics.Fonts.Otf;

    class GroupQueue
    {
        private DatabaseHelper ownerAttachment;
        private OtfFont parentFont;
        private DomainType ownerAlternate;
        private TeltanexToken nspLayoutSettingIdentifier;

        internal GroupQueue(DatabaseHelper ownerAttachment, OtfFont parentFont, DomainType ownerAlternate)
        {
            this.ownerAttachment = ownerAttachment;
            this.parentFont = parentFont;
            this.ownerAlternate = ownerAlternate;
            // This is a snapshot: a later assignment to QuoteAssembly.nextReason, such as the one
            // MemoryLoader.CheckPath can make, is not reflected in ExtractOutline.
            this.nspLayoutSettingIdentifier = ownerAlternate.QuoteAssembly.nextReason;
        }

        internal DatabaseHelper GeneratePane => this.ownerAttachment;

        internal OtfFont RemoveFunction => this.parentFont;

        internal DomainType FindFunction => this.ownerAlternate;

        internal TeltanexToken ExtractOutline => this.nspLayoutSettingIdentifier;
    }
}
