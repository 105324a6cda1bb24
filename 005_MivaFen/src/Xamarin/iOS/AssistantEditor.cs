/*
 * Parses a table made of one header value, a count and that many ConfigSerializer subtables laid
 * out back to back, and reports through RemoveAssistant whether any subtable has AttachDrive set.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    internal class AssistantEditor : OtfTable
    {
        private ushort parentAddress;
        private ConfigSerializer[] activeCaption;

        internal AssistantEditor() : base()
        {
            this.tag = 1801810542u;
        }

        internal ConfigSerializer[] OrderCondition
        {
            get
            {
                return this.activeCaption;
            }
        }

        internal bool RemoveAssistant
        {
            get
            {
                // Needs CopyTreeNode to have run, since the constructor leaves activeCaption null;
                // returns at the first match and false for zero subtables.
                for (int i = 0; i < this.activeCaption.Length; i++)
                {
                    if (this.activeCaption[i].AttachDrive)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        internal bool EditControl
        {
            get
            {
                // Always false, whatever was parsed.
                return false;
            }
        }

        internal static AssistantEditor CopyTreeNode(Stream filterInitialized, uint index, ushort classEntry)
        {
            long tableStart = filterInitialized.Position;
            AssistantEditor assistantEditor = new AssistantEditor();
            if (index > 0u)
            {
                assistantEditor.IsValid = (tableStart + (long)((ulong)index) <= filterInitialized.Length);
            }

            assistantEditor.parentAddress = OtfTable.ProcessEditor(filterInitialized, ref assistantEditor.isValid);
            ushort subtableCount = OtfTable.ProcessEditor(filterInitialized, ref assistantEditor.isValid);
            assistantEditor.activeCaption = new ConfigSerializer[(int)subtableCount];
            for (int i = 0; i < (int)subtableCount; i++)
            {
                // With no Seek between iterations each subtable starts where the previous parse
                // left the stream; index 0 skips its length check, and classEntry passes through
                // unchanged.
                assistantEditor.activeCaption[i] = ConfigSerializer.CopyTreeNode(filterInitialized, 0u, classEntry);
            }

            return assistantEditor;
        }
    }
}
