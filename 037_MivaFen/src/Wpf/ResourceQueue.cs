/*
 * Reads a format word and builds one of two subtable kinds from it, returning null for other
 * formats.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    internal class ResourceQueue : OtfTable
    {
        protected ushort nextLock;

        public ResourceQueue()
            : base()
        { }

        internal ushort NavigateView
        {
            get
            {
                return nextLock;
            }
            set
            {
                nextLock = value;
            }
        }

        internal static ResourceQueue ShowRegistry(Stream optionsFile)
        {
            bool tmp = true;
            ResourceQueue temp = null;

            // Unlike Menu and RegistryManager there is no rollback, so the chosen parser starts
            // right after the format word; the read's success flag is not consulted.
            ushort iFormat = IncreaseTreeNode(optionsFile, ref tmp);
            switch (iFormat)
            {
                case (1):
                    temp = MethodHelper.DetachConnection(optionsFile);
                    break;
                case (2):
                    temp = OptionsContext.TestTeltanex(optionsFile);
                    break;
                default:
                    break;
            }

            return temp;
        }

        internal virtual int FreeControl(int glyphIndex)
        {
            // This is the default for kinds that define no mapping.
            return -1;
        }
    }
}
