/*
 * Represents a string object that writes its text through SolutionOptions.SearchEditor and counts
 * two instances as the same when their strings are equal.
 */
using System;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
    internal class PathQueue : PdfCosObject
    {
        private string text;

        /// <summary>
        /// Leaves text null, so ToString returns null until RegisterDrive is set.
        /// </summary>
        internal PathQueue()
        {
            nameEnabled = PdfCosObjectType.String;
        }

        internal PathQueue(string text)
            : this()
        {
            RegisterDrive = text;
        }

        internal string RegisterDrive
        {
            get
            {
                return text;
            }
            set
            {
                // Null and empty strings are both rejected with ArgumentNullException, so any
                // stored value has at least one character.
                if (value == null || value.Length == 0)
                    throw new ArgumentNullException(FunctionContext.SearchEditor(610368));

                text = value;
            }
        }

        public override string ToString()
        {
            return text;
        }

        internal override void NavigateReference(SymbolInfo context, long number)
        {
            SolutionOptions.SearchEditor(context.SelectControl, ToString());
        }

        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            PathQueue other = objectToMatch as PathQueue;

            if (other == null)
                return false;

            // String equality here is ordinal and case-sensitive.
            return (other.RegisterDrive == this.RegisterDrive);
        }
    }
}
