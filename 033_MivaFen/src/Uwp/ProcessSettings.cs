/*
 * Reads a positioning lookup from a stream. RegisterControl runs first, and the loop then uses
 * wrapperID and dataPosition. For each subtable offset, measured from the lookup's start, the
 * lookup type in dataPosition picks the reader for the subtable at that spot. The subtable's
 * effective type is then stored in its DisposeFile. SearchBitmap later asks the subtables in order
 * whether a glyph is covered.
 */
using System.IO;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Positioning lookup that holds the subtables read for its lookup type.
    /// </summary>
    internal class ProcessSettings : NodeSite
    {
        private StoreAttribute[] subtables;

        /// <summary>
        /// Constructs a new instance of ProcessSettings
        /// </summary>
        internal ProcessSettings()
        {
        }

        internal StoreAttribute[] ChangeToolbox
        {
            get { return subtables; }
        }

        internal static ProcessSettings FreeDrive(Stream stream, int length, DeviceCollection lookups)
        {
            // Captured before anything is read, because every subtable offset is measured from
            // this position.
            long start = stream.Position;

            ProcessSettings lookup = new ProcessSettings();

            // A length of zero or less skips the bounds check and leaves IsValid as it is. With
            // start 950 and length 100 in a 1000-byte stream, 1050 > 1000 makes IsValid false.
            if (length > 0)
            {
                lookup.IsValid = (start + length) <= stream.Length;
            }

            // Must run before the loop, which reads wrapperID and dataPosition.
            RegisterControl(lookup, stream);

            ushort extensionType = 0;

            // One slot per subtable offset, filled in the same order.
            lookup.subtables = new StoreAttribute[lookup.wrapperID.Length];

            for (int i = 0; i < lookup.wrapperID.Length; i++)
            {
                // The seek is absolute, so each subtable is read from its own offset wherever the
                // previous reader stopped. For example, start 200 and offset 16 seek to 216.
                long position = stream.Seek(start + lookup.wrapperID[i], SeekOrigin.Begin);

                // Only type 9 gets the lookups collection and reports a type back through
                // extensionType. Types 7 and 8 are read with null in place of a lookups
                // collection.
                switch (lookup.dataPosition)
                {
                    case 1:
                        {
                            lookup.subtables[i] = ReferenceProvider.FreeDrive(stream);
                            break;
                        }
                    case 2:
                        {
                            lookup.subtables[i] = CommandInvoker.FreeDrive(stream);
                            break;
                        }
                    case 3:
                        {
                            lookup.subtables[i] = DialogInfo.FreeDrive(stream);
                            break;
                        }
                    case 4:
                        {
                            lookup.subtables[i] = GroupLoader.FreeDrive(stream);
                            break;
                        }
                    case 5:
                        {
                            lookup.subtables[i] = IconTable.FreeDrive(stream);
                            break;
                        }
                    case 6:
                        {
                            lookup.subtables[i] = PluginToken.FreeDrive(stream);
                            break;
                        }
                    case 7:
                        {
                            lookup.subtables[i] = DriveTree.FreeDrive(stream, null);
                            break;
                        }
                    case 8:
                        {
                            lookup.subtables[i] = CommandToken.FreeDrive(stream, null);
                            break;
                        }
                    case 9:
                        {
                            lookup.subtables[i] = ResourceSet.FreeDrive(stream, lookups, out extensionType);
                            break;
                        }
                }

                // An extension lookup (type 9) stores the type reported by its reader instead of
                // 9. The other types store their own number, so DisposeFile always holds the
                // subtable's working type.
                lookup.subtables[i].DisposeFile = lookup.dataPosition == 9 ? extensionType : lookup.dataPosition;
            }

            return lookup;
        }

        /// <summary>
        /// Always false for positioning lookups, whereas ToolboxScope can return true.
        /// </summary>
        internal override bool HideMemory()
        {
            return false;
        }

        /// <summary>
        /// Stops at the first subtable that covers the glyph. With no subtables it returns false.
        /// </summary>
        internal override bool SearchBitmap(int glyphId)
        {
            bool found = false;

            for (int i = 0; i < subtables.Length; i++)
            {
                found = subtables[i].SearchBitmap(glyphId);

                if (found)
                {
                    break;
                }
            }

            return found;
        }

        /// <summary>
        /// The same text is returned whatever the lookup type.
        /// </summary>
        public override string ToString()
        {
            return "Unknown lookup type";
        }
    }
}
