/*
 * Reads a small wrapper record from the stream and hands the real subtable to a parser chosen by
 * its type value. HideTemplate skips the first 16-bit field and returns the second as the type
 * through namesCount. It then seeks to a 32-bit offset, measured from where the record began,
 * before dispatching.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    internal class MemoryTable : PartitionEventArgs
    {
        public MemoryTable()
        {
        }

        internal static PartitionEventArgs HideTemplate(Stream keywordsAvailable, AddinEventArgs lastUserData, out ushort namesCount)
        {
            long subTableStartPosition = keywordsAvailable.Position;

            bool validholderSize = true;

            ushort a = OtfTable.ReduceBuilder(keywordsAvailable, ref validholderSize);
            namesCount = OtfTable.ReduceBuilder(keywordsAvailable, ref validholderSize);
            uint coverageOffset = OtfTable.UnregisterServer(keywordsAvailable, ref validholderSize);
            long currentOffset = keywordsAvailable.Seek(subTableStartPosition + coverageOffset, SeekOrigin.Begin);

            // Types 1 to 6 each have a parser, and 5 and 6 also receive lastUserData. Type 7 and
            // any other value yield null.
            switch (namesCount)
            {
                case 1:
                    return DeploymentSet.HideTemplate(keywordsAvailable);
                case 2:
                    return RegistryInvoker.HideTemplate(keywordsAvailable);
                case 3:
                    return ReferenceDictionary.HideTemplate(keywordsAvailable);
                case 4:
                    return ReferenceProvider.HideTemplate(keywordsAvailable);
                case 5:
                    return TemplateDesigner.HideTemplate(keywordsAvailable, lastUserData);
                case 6:
                    return MemoryHelper.HideTemplate(keywordsAvailable, lastUserData);
                case 7:
                    return null;

            }
            return null;
        }

        public override string ToString()
        {
            return DirectoryOptions.FreeControl(130822);
        }
    }
}
