using System;
using System.Globalization;
using MivaFen.Win;
using MivaFen.Core;

namespace MivaFen.Core.Cos
{
    /// <summary>
    /// Represents Cos indirect reference object.
    /// </summary>
    public class PdfCosIndirectReference : PdfCosObject
    {
        /// <summary>
        /// Stored as long, although the constructor accepts an int.
        /// </summary>
        private long objectNumber;

        private int generationNumber;

        /// <summary>
        /// Initialize an instance of the PdfCosIndirectReference class.
        /// </summary>
        public PdfCosIndirectReference() : base()
        {
            base.versionCache = PdfCosObjectType.IndirectReference;
        }

        /// <summary>
        /// Initialize an instance of the PdfCosIndirectReference class.
        /// </summary>
        /// <param name="objectNumber">Indirect reference object number.</param>
        /// <param name="generationNumber">Indirect reference generation number.</param>
        public PdfCosIndirectReference(int objectNumber, int generationNumber) : this()
        {
            this.objectNumber = objectNumber;
            this.generationNumber = generationNumber;
        }

        /// <summary>
        /// Gets or sets the indirect reference object number.
        /// </summary>
        public long ObjectNumber
        {
            get
            {
                return objectNumber;
            }
            set
            {
                objectNumber = value;
            }
        }

        /// <summary>
        /// Gets or sets the indirect reference generation number.
        /// </summary>
        public int GenerationNumber
        {
            get
            {
                return generationNumber;
            }
            set
            {
                generationNumber = value;
            }
        }


        /// <summary>
        /// See <see cref="System.Object.ToString">System.Object.ToString</see>.
        /// </summary>
        public override string ToString()
        {
            // Uses the invariant culture so the output does not depend on the thread's locale.
            return String.Format(CultureInfo.InvariantCulture, ActivatorEditor.ConnectActivity(538412), objectNumber, generationNumber);
        }

        /// <summary>
        /// Writes the object and generation numbers followed by a fixed token. knownObjectNumber is
        /// not used.
        /// </summary>
        internal override void OrderTemplate(MenuItemContext saveContext, long knownObjectNumber)
        {
            DirectoryInvoker.OrderDockingPane(saveContext.FindComponent, new long[] { objectNumber, generationNumber });
            DirectoryInvoker.ConnectActivity(saveContext.FindComponent, ActivatorEditor.ConnectActivity(82891));
        }

        /// <summary>
        /// For internal use.
        /// </summary>
        /// <param name="objectToMatch">For internal use.</param>
        /// <returns>For internal use.</returns>
        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            // Matches only another reference with the same object number and the same generation
            // number.
            PdfCosIndirectReference cosObject = objectToMatch as PdfCosIndirectReference;
            if (cosObject == null)
            {
                return false;
            }
            if (cosObject.ObjectNumber != ObjectNumber)
            {
                return false;
            }
            return (cosObject.GenerationNumber == GenerationNumber);
        }
    }
}
