/*
 * A string object for the Cos layer. It holds one non-empty string, writes that text through
 * DialogDesigner.SplitClient to the writer's OpenAddin target, and counts as a logical match only
 * for another AssemblyProvider whose text is equal by ordinal comparison.
 */
using MivaFen.Core.Cos;
using System;

namespace MivaFen.Xamarin.iOS
{
    internal class AssemblyProvider : PdfCosObject
    {
        private string value = null;

        internal AssemblyProvider()
        {
            // Marks the object as a String in the base syncObjectMap field. The value constructor
            // chains here first.
            syncObjectMap = PdfCosObjectType.String;
        }

        internal AssemblyProvider(string value)
            : this()
        {
            SelectDockingPane = value;
        }

        internal string SelectDockingPane
        {
            get
            {
                return value;
            }
            set
            {
                // Null and empty text are both rejected, so a set value always has text. Only the
                // parameterless constructor leaves the field null.
                if (value == null || (value.Length == 0))
                {
                    throw new ArgumentNullException(PaneToken.SplitClient(622411));
                }

                this.value = value;
            }
        }

        public override string ToString()
        {
            return value;
        }

        internal override void HideClient(MemoryInvoker writer, long key)
        {
            DialogDesigner.SplitClient(writer.OpenAddin, ToString());
        }

        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            AssemblyProvider stringValue = objectToMatch as AssemblyProvider;

            if (stringValue == null)
            {
                return false;
            }

            return stringValue.SelectDockingPane == SelectDockingPane;
        }
    }
}
