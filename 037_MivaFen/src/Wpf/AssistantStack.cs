/*
 * Reads one record made of an optional leading ushort followed by up to two TreeNodeStack value
 * blocks, each laid out by a mask the caller supplies.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
    internal class AssistantStack : OtfTable
    {
        private ushort urlMap;
        private TreeNodeStack captionMap;
        private TreeNodeStack activePath;

        internal ushort ExtractPartition
        {
            get
            {
                return urlMap;
            }
        }

        internal TreeNodeStack DisablePartition
        {
            get
            {
                return captionMap;
            }
        }

        internal TreeNodeStack SearchAddin
        {
            get
            {
                return activePath;
            }
        }

        /// <summary>
        /// Fields are read strictly in order: the leading ushort when optionsCollection is true,
        /// then a block for currentMessage, then one for currentLog. A zero mask reads nothing and
        /// leaves that property null, so the caller's masks fix how many bytes each record takes.
        /// </summary>
        internal static AssistantStack EnableFunction(Stream valuesEnabled, bool optionsCollection, short currentMessage,
                                                      short currentLog)
        {
            AssistantStack structure = new AssistantStack();

            if (optionsCollection)
            {
                structure.urlMap = ExtractLine(valuesEnabled, ref structure.isValid);
            }

            if (currentMessage != 0)
            {
                structure.captionMap = TreeNodeStack.ShowStore(valuesEnabled, currentMessage);
            }

            if (currentLog != 0)
            {
                structure.activePath = TreeNodeStack.ShowStore(valuesEnabled, currentLog);
            }

            return structure;
        }
    }
}
