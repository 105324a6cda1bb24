/*
 * Reads the type word at the start of a subtable and hands the stream to the ConfigConverter,
 * GroupDictionary or LineTable parser for types 1, 2 and 3. Any other type, or a failed read,
 * gives null. The parsed object is then tagged with the given PartitionType and its type.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    internal class AssemblyStack : DirectoryFactory
    {
        protected ushort address;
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
        protected PartitionType DisableAssistant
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

        internal static AssemblyStack UnregisterAssembly(Stream versionCache, PartitionType rootContainer)
        {
            long pos = versionCache.Position;

            AssemblyStack ret = null;

            bool is_valid = true;

            UInt16 type = OtfTable.ToggleEmulator(versionCache, ref is_valid);

            if (is_valid)
            {
                // Rewinds over the type word so the chosen parser reads it again and its offsets
                // line up with the subtable start.
                long res = versionCache.Seek(-2, SeekOrigin.Current);

                switch (type)
                {
                    case 1:
                        ret = ConfigConverter.CloneComponent(versionCache);
                        break;
                    case 2:
                        ret = GroupDictionary.RemoveEmulator(versionCache);
                        break;
                    case 3:
                        ret = LineTable.UnregisterSolution(versionCache);
                        break;
                }
            }

            if (ret != null)
            {
                // This is set only after parsing, so subclasses that look up editors through
                // DisableAssistant can use it only once this method returns.
                ret.addressInitialized = rootContainer;
                ret.address = type;
            }

            return ret;
        }
        /// <summary>
        /// The base matches nothing, and subclasses such as LineTable supply the rewrite.
        /// </summary>
        internal override UInt16[] SortOutline(params UInt16[] values)
        {
            return null;
        }
        public override string ToString()
        {
            return "AssemblyStack";
        }
    }
}
