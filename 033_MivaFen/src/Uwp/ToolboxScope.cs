/*
 * Reads a substitution lookup and applies it. RegisterControl runs first. Each subtable offset,
 * measured from the lookup's start, is parsed by the reader chosen by the lookup type in
 * dataPosition, and the subtable's effective type is saved in DisposeFile. When applied, the
 * subtables run in order, with each one's output fed into the next, for a single glyph
 * (SearchMethod) or a glyph array (DetachProcess). HideMemory reports whether this is a reverse
 * chaining lookup, either directly or through an extension.
 */
using System;
using System.IO;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Substitution lookup that holds the subtables read for its lookup type.
    /// </summary>
    internal class ToolboxScope : NodeSite
    {
        private StoreAttribute[] subtables;

        /// <summary>
        /// Constructs a new instance of ToolboxScope
        /// </summary>
        internal ToolboxScope()
        {
        }

        internal StoreAttribute[] ChangeToolbox
        {
            get { return subtables; }
            set { subtables = value; }
        }

        internal static ToolboxScope FreeDrive(Stream stream, int length, IconFactory lookups)
        {
            // Subtable offsets are relative to this position, so it is taken before the header is
            // read.
            long start = stream.Position;

            ToolboxScope lookup = new ToolboxScope();

            // The bounds check runs only for a positive length. For example, start 500 and length
            // 40 in a 520-byte stream makes IsValid false.
            if (length > 0)
            {
                lookup.IsValid = (start + length) <= stream.Length;
            }

            // Must run before the loop, which reads wrapperID and dataPosition.
            RegisterControl(lookup, stream);

            ushort extensionType = 0;

            lookup.subtables = new StoreAttribute[lookup.wrapperID.Length];

            for (int i = 0; i < lookup.wrapperID.Length; i++)
            {
                // The seek is absolute, so where one subtable reader stops has no effect on where
                // the next one starts.
                long position = stream.Seek(start + lookup.wrapperID[i], SeekOrigin.Begin);

                // Types 5 to 7 receive the lookups collection. Type 7 is the extension type, and
                // it reports the type it wraps through extensionType.
                switch (lookup.dataPosition)
                {
                    case 1:
                        {
                            lookup.subtables[i] = DockingPaneLoader.FreeDrive(stream);
                            break;
                        }
                    case 2:
                        {
                            lookup.subtables[i] = XmlFileSet.FreeDrive(stream);
                            break;
                        }
                    case 3:
                        {
                            lookup.subtables[i] = AddinSite.FreeDrive(stream);
                            break;
                        }
                    case 4:
                        {
                            lookup.subtables[i] = ToolbarStream.FreeDrive(stream);
                            break;
                        }
                    case 5:
                        {
                            lookup.subtables[i] = DriveTree.FreeDrive(stream, lookups);
                            break;
                        }
                    case 6:
                        {
                            lookup.subtables[i] = CommandToken.FreeDrive(stream, lookups);
                            break;
                        }
                    case 7:
                        {
                            lookup.subtables[i] = DeploymentSet.FreeDrive(stream, lookups, out extensionType);
                            break;
                        }
                    case 8:
                        {
                            throw new NotImplementedException();
                        }
                }

                // An extension (type 7) stores the wrapped type instead of 7. For example, an
                // extension wrapping a ligature subtable stores 4, so later checks see the real
                // type.
                lookup.subtables[i].DisposeFile = lookup.dataPosition == 7 ? extensionType : lookup.dataPosition;
            }

            return lookup;
        }

        /// <summary>
        /// True for a reverse chaining lookup (type 8), or for an extension whose first subtable
        /// recorded type 8. Only the first subtable is checked, and an extension with no subtables
        /// gives false.
        /// </summary>
        internal override bool HideMemory()
        {
            if (dataPosition == 7)
            {
                return subtables.Length > 0 ? subtables[0].DisposeFile == 8 : false;
            }

            return dataPosition == 8;
        }

        /// <summary>
        /// Returns true at the first subtable that covers the glyph. With no subtables it returns
        /// false.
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
        /// Chains the subtables: each one receives the previous result. For example, if the first
        /// returns 20 for 10 and the second returns 30 for 20, an input of 10 yields 30. With no
        /// subtables the input glyph comes back unchanged.
        /// </summary>
        internal int SearchMethod(int glyphId)
        {
            int result = glyphId;

            for (int i = 0; i < subtables.Length; i++)
            {
                result = subtables[i].SearchMethod(result);
            }

            return result;
        }

        /// <summary>
        /// Same chaining over whole glyph arrays. With no subtables it returns the very array it
        /// was given.
        /// </summary>
        internal ushort[] DetachProcess(ushort[] glyphs)
        {
            ushort[] result = glyphs;

            for (int i = 0; i < subtables.Length; i++)
            {
                result = subtables[i].DetachProcess(result);
            }

            return result;
        }

        /// <summary>
        /// Maps lookup types 1 to 8 to their names. Any other value keeps the default text.
        /// </summary>
        public override string ToString()
        {
            string name = "Unknown lookup type";

            switch (dataPosition)
            {
                case 1:
                    {
                        name = "Single";
                        break;
                    }
                case 2:
                    {
                        name = "Multiple";
                        break;
                    }
                case 3:
                    {
                        name = "Alternate";
                        break;
                    }
                case 4:
                    {
                        name = "Ligature";
                        break;
                    }
                case 5:
                    {
                        name = "Context";
                        break;
                    }
                case 6:
                    {
                        name = "ChainingContext";
                        break;
                    }
                case 7:
                    {
                        name = "ExtensionSubstitution";
                        break;
                    }
                case 8:
                    {
                        name = "ReverseChainingContextSingle";
                        break;
                    }
            }

            return name;
        }
    }
}
