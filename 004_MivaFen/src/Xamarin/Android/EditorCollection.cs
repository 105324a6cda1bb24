/*
 * Reads the type word at the start of a subtable and dispatches types 1, 2 and 3 to
 * AspectCollection, ServerInfo and MemoryInvoker. It returns null for other types or a failed
 * read. Unlike AssemblyStack, it stores only the PartitionType afterwards, and ReplaceSymbol keeps
 * whatever the parser read.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    internal class EditorCollection : DirectoryFactory
    {
        protected UInt16 address;
        private PartitionType addressInitialized;

        internal UInt16 ReplaceSymbol
        {
            get
            {
                return this.address;
            }
            set
            {
                this.address = value;
            }
        }
        internal PartitionType DisableAssistant
        {
            get
            {
                return this.addressInitialized;
            }
            set
            {
                this.addressInitialized = value;
            }
        }

        internal static EditorCollection UnregisterAssembly(Stream versionCache, PartitionType rootContainer)
        {
            long pos = versionCache.Position;

            Boolean is_valid = true;

            EditorCollection ret = null;

            UInt16 type = OtfTable.ToggleEmulator(versionCache, ref is_valid);

            if (is_valid)
            {
                // Steps back two bytes so the parser sees the type word and measures its offsets
                // from it.
                long res = versionCache.Seek(-2, SeekOrigin.Current);

                switch (type)
                {
                    case 1:
                        ret = AspectCollection.CloneComponent(versionCache);
                        break;
                    case 2:
                        ret = ServerInfo.RemoveEmulator(versionCache);
                        break;
                    case 3:
                        ret = MemoryInvoker.UnregisterSolution(versionCache);
                        break;

                }
            }

            if (ret != null)
            {
                // SortOutline in the subclasses reaches editors through DisableAssistant, so this
                // must be set before they rewrite anything.
                ret.addressInitialized = rootContainer;
            }

            return ret;
        }

        /// <summary>
        /// Returns null rather than an empty array when no subclass overrides it.
        /// </summary>
        internal override UInt16[] SortOutline(params UInt16[] values)
        {
            return null;
        }
        public override string ToString()
        {
            return "EditorCollection";
        }
    }
}
