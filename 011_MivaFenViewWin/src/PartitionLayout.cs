/*
 * An entry of kind reasonSet that collects a summary of AssemblyToken items. HideDatabase copies
 * each item's hash code, ListTextFile value and SelectMemory value into a ComponentEntry.
 * SplitSolution writes the base fields, two header texts, then one block per component with
 * separators between blocks, and ends with a fetched closing text.
 */
using System.Collections.Generic;
using System.IO;

namespace MivaFen.View.Win
{
    internal class PartitionLayout : BitmapAttribute
    {
        #region Fields

        private List<ComponentEntry> components;

        #endregion Fields

        #region Constructors

        internal PartitionLayout(string message) : base(NetworkToken.reasonSet, message) => components = new List<ComponentEntry>();

        #endregion Constructors

        #region Methods

        /// <summary>
        /// The values are copied when the item is added, so later changes to the item do not show
        /// in the output.
        /// </summary>
        internal void HideDatabase(AssemblyToken item) => components.Add(new ComponentEntry(item));

        internal override void SplitSolution(StreamWriter writer)
        {
            base.SplitSolution(writer);
            writer.WriteLine(AssistantEditor.ListMethod(5650));
            writer.WriteLine(AssistantEditor.ListMethod(5655));

            // The separator goes only between components. With no components, the headers are
            // followed directly by the closing text.
            for (int i = 0; i < components.Count; i++)
            {
                components[i].WriteTo(writer);
                if (i < components.Count - 1)
                {
                    writer.WriteLine(AssistantEditor.ListMethod(5650));
                }
            }

            writer.Write(AssistantEditor.ListMethod(5614));
        }

        #endregion Methods

        #region Nested Types

        private class ComponentEntry
        {
            /// <summary>
            /// firstReserved and secondReserved are never assigned, so they keep 0 and are written
            /// as 0.
            /// </summary>
            internal int hashCode;
            internal long size;
            internal int firstReserved;
            internal int secondReserved;
            internal int count;

            internal ComponentEntry(AssemblyToken item)
            {
                hashCode = item.GetHashCode();
                size = item.ListTextFile;
                count = item.SelectMemory;
            }

            /// <summary>
            /// Writes one block: an opening line, five formatted field lines, and a closing text
            /// with no newline, so the next separator or closing text continues on that line.
            /// </summary>
            internal void WriteTo(StreamWriter writer)
            {
                writer.WriteLine(AssistantEditor.ListMethod(5909));
                writer.WriteLine(string.Format(AssistantEditor.ListMethod(5912), hashCode));
                writer.WriteLine(string.Format(AssistantEditor.ListMethod(5935), size));
                writer.WriteLine(string.Format(AssistantEditor.ListMethod(5966), firstReserved));
                writer.WriteLine(string.Format(AssistantEditor.ListMethod(5995), secondReserved));
                writer.WriteLine(string.Format(AssistantEditor.ListMethod(6026), count));
                writer.Write(AssistantEditor.ListMethod(6049));
            }
        }

        #endregion Nested Types
    }
}
