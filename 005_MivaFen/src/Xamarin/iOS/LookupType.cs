/*
 * Selects and parses a substitution subtable from a lookup header. DirectoryInfo.CopyTreeNode
 * reads the header, seeks to the subtable and dispatches on its type number, one of the
 * ComponentQueue constants, to the matching parser. StoreSite is the common base whose virtual
 * members each parser overrides to test coverage, map one glyph or rewrite a glyph run.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
#pragma warning disable

    internal class DirectoryInfo : StoreSite
    {
        public DirectoryInfo()
        {
        }

        internal static StoreSite CopyTreeNode(
            Stream stream, DeviceResolver scriptTag, out ushort lookupType)
        {
            long startPosition = stream.Position;

            bool isValid = true;

            // Read only to move past it; the value is not used.
            ushort lookupFlag = ProcessEditor(stream, ref isValid);
            lookupType = ProcessEditor(stream, ref isValid);
            // Read as a uint and used below as an offset from the header start.
            uint markFilteringSet = JoinLine(stream, ref isValid);

            long position = stream.Seek(startPosition + markFilteringSet, SeekOrigin.Begin);

            // Types 7 and 8 and any unknown value return null, so callers must check the result;
            // lookupType is still set for them through the out parameter.
            switch (lookupType)
            {
                case ComponentQueue.GsubSingle:
                    return PluginTable.CopyTreeNode(stream);
                case ComponentQueue.GsubMultiple:
                    return RegistryAttribute.CopyTreeNode(stream);
                case ComponentQueue.GsubAlternate:
                    return ReferenceAttribute.CopyTreeNode(stream);
                case ComponentQueue.GsubLigature:
                    return DeploymentProvider.CopyTreeNode(stream);
                case ComponentQueue.GsubContext:
                    // Context types also receive scriptTag.
                    return PartitionResolver.CopyTreeNode(stream, scriptTag);
                case ComponentQueue.GsubChainingContext:
                    return DeploymentSet.CopyTreeNode(stream, scriptTag);
                case ComponentQueue.GsubExtension:
                    return null;
            }

            return null;
        }

        public override string ToString()
        {
            return SelectionResolver.NavigateProcess(131138);
        }
    }

    internal class StoreSite : OtfTable
    {
        private int mUriID;

        public StoreSite()
        {
        }

        internal int SplitOutline
        {
            get
            {
                return this.mUriID;
            }
            set
            {
                this.mUriID = value;
            }
        }

        /// <summary>
        /// Defaults: no glyph is covered, -1 means no mapping, and null means no rewrite; each
        /// parser overrides the members it supports.
        /// </summary>
        internal virtual bool TestSolution(int conditionID)
        {
            return false;
        }

        internal virtual int AddVector(int glyph)
        {
            return -1;
        }

        internal virtual ushort[] CleanContext(params ushort[] glyphs)
        {
            return null;
        }
    }

    /// <summary>
    /// Type numbers as read from the lookup header and switched on in DirectoryInfo.CopyTreeNode.
    /// </summary>
    internal class ComponentQueue
    {
        internal const ushort GsubSingle = 1;
        internal const ushort GsubMultiple = 2;
        internal const ushort GsubAlternate = 3;
        internal const ushort GsubLigature = 4;
        internal const ushort GsubContext = 5;
        internal const ushort GsubChainingContext = 6;
        internal const ushort GsubExtension = 7;
        internal const ushort GsubReverseChainingSingle = 8;

        public ComponentQueue()
        {
        }
    }
}
