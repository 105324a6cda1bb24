/*
 * Base lookup subtable that dispatches on the format word. Parse peeks at the format, rewinds, and
 * lets the format 1, 2 or 3 reader parse the whole subtable including that word; it then records
 * the lookup type on the result. An unknown format or a failed read gives null. The base
 * AllocateDomain returns null, so callers get no glyphs from it.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Uwp {
    /// <summary>
    /// Lookup subtable base class - provides functionality for various lookups.
    /// </summary>
    internal class ProjectSettings : TreeNodeToken {
        /// <summary>
        /// Identifies format of substitution subtable.
        /// </summary>
        protected ushort substFormat;
        ActivatorScope lookupType;
        public ProjectSettings() {
        }
        internal ushort SubstFormat {
            get {
                return substFormat;
            }
            set {
                substFormat = value;
            }
        }
        internal ActivatorScope LookupType {
            get {
                return lookupType;
            }
            set {
                lookupType = value;
            }
        }
        internal static ProjectSettings Parse(System.IO.Stream parent, ActivatorScope lookupType) {
            long savePosition = parent.Position;
            bool isValid = true;
            ProjectSettings lookupSubtable = null;
            ushort format = ReadUInt16(parent, ref isValid);
            if (isValid) {
                // We need to go back two bytes because SubstFormat was already read.
                parent.Seek(-2, SeekOrigin.Current);
                switch (format) {
                    case 1:
                        lookupSubtable = NetworkSite.UncheckClient(parent);
                        break;
                    case 2:
                        lookupSubtable = DirectorySet.UnregisterImage(parent);
                        break;
                    case 3:
                        lookupSubtable = DirectoryStack.DisconnectBitmap(parent);
                        break;
                }
            }
            // The lookup type is set here instead of in the format readers, so every subtable
            // returned carries the type passed in.
            if (lookupSubtable != null)
                lookupSubtable.lookupType = lookupType;
            return lookupSubtable;
        }
        internal override ushort[] AllocateDomain(params ushort[] glyphId) {
            return null;
        }
        public override string ToString() {
            return "Context lookup";
        }
    }
}
