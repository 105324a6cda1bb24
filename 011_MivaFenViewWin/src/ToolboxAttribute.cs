/*
 * A SelectionScope of kind valuesAvailable that records values from ImageContext objects and
 * writes them as a delimited list after the base output. PrintFile copies the context's hash code,
 * SaveForm and SplitMenu into a ContextEntry at the moment of the call, so later changes to that
 * context are not reflected.
 */
using System.IO;

namespace MivaFen.View.Win
{
    internal class ToolboxAttribute : SelectionScope
    {
        private System.Collections.Generic.List<ContextEntry> entries;

        internal ToolboxAttribute(string name) : base(DriveTree.valuesAvailable, name) 
        {
            entries = new System.Collections.Generic.List<ContextEntry>();
        }

        internal void PrintFile(ImageContext context)
        {
            entries.Add(new ContextEntry(context));
        }

        internal override void BuildReference(StreamWriter writer)
        {
            base.BuildReference(writer);

            // The text used between entries is also written once here, before the list's opening
            // text.
            writer.WriteLine(ProjectToken.UpdateGroup(5650));
            writer.WriteLine(ProjectToken.UpdateGroup(5655));
            for (int index = 0; index < entries.Count; index++)
            {
                entries[index].WriteTo(writer);
                // The separator goes only between entries: with three entries it follows the first
                // and second but not the third. With no entries, the opening text is followed
                // straight by the closing text.
                if (index < entries.Count - 1)
                {
                    writer.WriteLine(ProjectToken.UpdateGroup(5650));
                }
            }
            writer.Write(ProjectToken.UpdateGroup(5614));

        }

        private class ContextEntry
        {
            internal int hashCode;
            internal long saveFormValue;
            internal int unusedFirst;
            internal int unusedSecond;
            internal int splitMenuValue;

            internal ContextEntry(ImageContext context)
            {
                this.hashCode = context.GetHashCode();
                this.saveFormValue = context.SaveForm;
                this.splitMenuValue = context.SplitMenu;
            }

            /// <summary>
            /// Each value is inserted into its own looked-up format string on its own line. A
            /// closing text is then written without a line break.
            /// </summary>
            internal void WriteTo(StreamWriter writer)
            {
                writer.WriteLine(ProjectToken.UpdateGroup(5909));
                writer.WriteLine(string.Format(ProjectToken.UpdateGroup(5912), this.hashCode));
                writer.WriteLine(string.Format(ProjectToken.UpdateGroup(5935), this.saveFormValue));
                writer.WriteLine(string.Format(ProjectToken.UpdateGroup(5966), this.unusedFirst));
                writer.WriteLine(string.Format(ProjectToken.UpdateGroup(5995), this.unusedSecond));
                writer.WriteLine(string.Format(ProjectToken.UpdateGroup(6026), this.splitMenuValue));
                writer.Write(ProjectToken.UpdateGroup(6049));
            }
        }
    }
}
