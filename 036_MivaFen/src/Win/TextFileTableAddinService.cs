/*
 * Represents a reference to another object by its object number and generation. It is written out
 * as those two numbers followed by a fixed token, and it matches another reference only when both
 * numbers are equal.
 */
using System;
using System.Globalization;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
    class TextFileTableAddinService : PdfCosObject
    {
        private long referenceNumber;
        private int generationNumber;

        public TextFileTableAddinService()
        {
            this.uriHeader = PdfCosObjectType.IndirectReference;
        }
        /// <summary>
        /// Represents a reference to an object.
        /// </summary>
        public TextFileTableAddinService(int number, int generation)
            : this()
        {
            // The int number is widened to long when it is stored.
            this.referenceNumber = number;
            this.generationNumber = generation;
        }

        /// <summary>
        /// Gets the reference number.
        /// </summary>
        public long SelectTreeNode
        {
            get { return referenceNumber; }
            set { referenceNumber = value; }
        }

        /// <summary>
        /// Gets the generation number.
        /// </summary>
        public int ReplaceAspect
        {
            get { return generationNumber; }
            set { generationNumber = value; }
        }

        /// <summary>
        /// Returns <see cref="System.String"/> that represents the object.
        /// </summary>
        public override string ToString()
        {
            // The format string is applied with the invariant culture, so the numbers are written
            // without culture-specific formatting.
            return String.Format(CultureInfo.InvariantCulture, VectorSiteAddinService.EditPlugin(112189), referenceNumber, generationNumber);
        }

        internal override void AllocateVector(TreeNodeManagerAddinService context, long objectNumber)
        {
            // Writes the object number and generation first, then the fixed token after them.
            SolutionListAddinService.EditNetwork(context.EditNetwork, new long[] { referenceNumber, generationNumber });
            SolutionListAddinService.DisconnectForm(context.EditNetwork, VectorSiteAddinService.EditPlugin(14535));
        }

        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            // Any object that is not this reference type, including null, never matches.
            TextFileTableAddinService rf = objectToMatch as TextFileTableAddinService;
            if (rf == null)
            {
                return false;
            }

            if (rf.SelectTreeNode == SelectTreeNode)
            {
                return (rf.ReplaceAspect == ReplaceAspect);
            }

            return false;
        }
    }
}
