/*
 * Represents a COS string object holding non-empty text. The parameterless constructor tags the
 * object as String, and the text is kept in a private field through GenerateNode. Writing hands
 * that text to ConditionSet.SplitSolution along with the writer's HideGroup.
 */
using System;
using MivaFen.Com;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
    internal class DomainEditor : PdfCosObject
    {
        internal DomainEditor()
        {
            base.lockSet = PdfCosObjectType.String;
        }

        /// <summary>
        /// Text passed here goes through the same null-or-empty check as GenerateNode; the
        /// parameterless constructor alone leaves the text null.
        /// </summary>
        internal DomainEditor(string text) : this()
        {
            this.GenerateNode = text;
        }

        internal string GenerateNode
        {
            get
            {
                return this.text;
            }
            set
            {
                bool isEmpty = value == null || value.Length == 0;
                if (isEmpty)
                {
                    throw new ArgumentNullException(ConnectionSerializer.SplitSolution(537925));
                }
                this.text = value;
            }
        }

        public override string ToString()
        {
            return this.text;
        }

        internal override void ProcessBuilder(ReferenceService writer, long objectNumber)
        {
            ConditionSet.SplitSolution(writer.HideGroup, this.ToString());
        }

        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            DomainEditor other = objectToMatch as DomainEditor;
            bool isOtherType = other == null;
            bool result;
            if (isOtherType)
            {
                result = false;
            }
            else
            {
                // Two instances match when their text is equal under ordinal string comparison; an
                // object of any other type never matches.
                result = (other.GenerateNode == this.GenerateNode);
            }
            return result;
        }

        private string text;
    }
}
