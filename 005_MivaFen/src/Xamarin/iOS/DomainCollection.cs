/*
 * Reads a counted list of items: a 16-bit count, that many 16-bit offsets, then one item at each
 * offset measured from the list start. Which parser builds the items depends on the context passed
 * in. The substitution context wins when both are given, and with neither the items array keeps
 * only null entries. Validity is tracked in the inherited isValid flag as the reads proceed.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    internal class DomainCollection : OtfTable
    {
        /// <summary>
        /// Number of entries; it sets the length of both offsets and items.
        /// </summary>
        private ushort count;
        private ushort[] offsets;
        /// <summary>
        /// Parsed entries, index-aligned with offsets.
        /// </summary>
        private DeviceScope[] items;

        internal DomainCollection()
        {

        }

        internal ushort CopyPath
        {
            get
            {
                return this.count;
            }
            set
            {
                this.count = value;
            }
        }

        internal ushort[] DeleteControl
        {
            get
            {
                return this.offsets;
            }
            set
            {
                this.offsets = value;
            }
        }

        internal DeviceScope[] CleanPackage
        {
            get
            {
                return this.items;
            }
            set
            {
                this.items = value;
            }
        }

        /// <summary>
        /// Expects the stream at the list start. A length of zero or less skips the bounds check.
        /// </summary>
        internal static DomainCollection PublishMenuItem(Stream stream, int length,
            BookmarkSerializer substitutionContext, PluginInvoker positioningContext)
        {
            long start = stream.Position;
            DomainCollection list = new DomainCollection();
            if (length > 0)
            {
                // Flags the list invalid when the declared length would run past the stream end,
                // but parsing still continues.
                list.IsValid = start + length <= stream.Length;
            }

            list.count = OtfTable.DeleteView(stream, ref list.isValid);
            list.offsets = new ushort[list.count];
            OtfTable.ProcessSolution(stream, list.offsets, ref list.isValid);
            list.items = new DeviceScope[list.count];
            if (substitutionContext != null)
            {
                for (int i = 0; i < list.count; i++)
                {
                    // Each item is read from the list start plus its offset, so the order of reads
                    // does not depend on where the previous item ended.
                    stream.Seek(start + list.offsets[i], SeekOrigin.Begin);
                    list.items[i] = TemplateScope.PublishMenuItem(stream, 0, substitutionContext);
                }
            }
            else if (positioningContext != null)
            {
                for (int i = 0; i < list.count; i++)
                {
                    stream.Seek(start + list.offsets[i], SeekOrigin.Begin);
                    list.items[i] = ControlSerializer.PublishMenuItem(stream, 0, positioningContext);
                }
            }

            return list;
        }
    }
}
