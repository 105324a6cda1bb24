using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// Represents generalized substitution layout subtable.
    /// </summary>
    /// <remarks>
    /// Used in glyph substitution layout.
    /// </remarks>
    internal class PathOptions : PackageQueue
    {
        /// <summary>
        /// This is protected so that format parsers can set it while reading their own header.
        /// </summary>
        protected UInt16 variableCollection;
        private DatabaseLoader queryHandle;

        /// <summary>
        /// Initializes new instance of the <see cref="PathOptions"/> class.
        /// </summary>
        public PathOptions()
        {
        }

        /// <summary>
        /// Gets or sets substitution subtable format.
        /// </summary>
        internal UInt16 AllocateDirectory
        {
            get { return this.variableCollection; }
            set { this.variableCollection = value; }
        }

        /// <summary>
        /// Subclasses resolve nested substitution lookups through this by index.
        /// </summary>
        internal DatabaseLoader LoadSolution
        {
            get { return this.queryHandle; }
            set { this.queryHandle = value; }
        }

        /// <summary>
        /// Build glyph substitution subtable instance.
        /// </summary>
        /// <param name="addressInstance">Data source.</param>
        internal static PathOptions BuildComponent(Stream addressInstance, DatabaseLoader queryHeader)
        {
            Int64 origin = addressInstance.Position;

            bool isValid = true;

            PathOptions subtable = null;

            // The format is only peeked here, to choose the parser.
            UInt16 variableCollection = OtfTable.BuildStream(addressInstance, ref isValid); // Substitution format.

            if (isValid)
            {
                // This rewinds over the format field, because each format parser reads its header
                // from the subtable start.
                Int64 variableTriggered = addressInstance.Seek(-2, SeekOrigin.Current);

                // An unknown format, or a failed format read, returns null.
                switch (variableCollection)
                {
                    case 1:
                        {
                            subtable = MethodLayout.OrderMethod(addressInstance);
                            break;
                        }

                    case 2:
                        {
                            subtable = TreeNodeLayout.OpenTeltanex(addressInstance);
                            break;
                        }

                    case 3:
                        {
                            subtable = ToolbarTree.ListFunction(addressInstance);
                            break;
                        }
                }
            }

            if (subtable != null)
            {
                // The loader is attached after parsing, so the format parsers do not need it.
                subtable.queryHandle = queryHeader;
            }

            return subtable;
        }

        /// <summary>
        /// Performs substitution over given glyph sequence.
        /// </summary>
        /// <param name="addressInstance">Glyph sequence.</param>
        internal override ushort[] SplitPartition(params UInt16[] addressInstance)
        {
            // This is generalized substitution subtable with no implementation.

            return null;
        }

        /// <summary>
        /// The display text comes from a resource identifier.
        /// </summary>
        public override string ToString()
        {
            return FileCollection.DetachQueue(130925);
        }
    } // PathOptions
} // namespace
