/*
 * Represents the Cos null value, whose type tag is Null. OrderTemplate writes a fixed string to
 * the save context's FindComponent, and ToString returns that same string. OrderStream lazily
 * creates one shared instance on first read. PdfCosVolatileNull is a subclass with one shared
 * instance created eagerly; its OrderTemplate writes nothing, so it takes part in matching like
 * any null but adds no bytes when saved.
 */
using System;
using MivaFen.Win;

namespace MivaFen.Core.Cos
{
    /// <summary>
    /// Represents PdfNull Cos object.
    /// </summary>
    public class PdfCosNull : PdfCosObject
    {
        private static PdfCosNull pdfNull;

        /// <summary>
        /// Initialize an instance of the PdfCosNull class.
        /// </summary>
        public PdfCosNull()
            : base()
        {
            base.versionCache = PdfCosObjectType.Null;
        }

        internal static PdfCosNull OrderStream
        {
            get
            {
                // The shared instance is created on the first read, and every later read returns
                // that same object.
                if (pdfNull == null)
                {
                    pdfNull = new PdfCosNull();
                }
                return pdfNull;
            }
        }


        /// <summary>
        /// See <see cref="System.Object.ToString">System.Object.ToString</see>.
        /// </summary>
        public override string ToString()
        {
            return ActivatorEditor.ConnectActivity(538144);
        }

        internal override void OrderTemplate(MenuItemContext saveContext, long knownObjectNumber)
        {
            DirectoryInvoker.ConnectActivity(saveContext.FindComponent, ActivatorEditor.ConnectActivity(538144));
        }

        /// <summary>
        /// For internal use.
        /// </summary>
        /// <param name="objectToMatch">For internal use.</param>
        /// <returns>For internal use.</returns>
        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            // This is a type test, so a PdfCosVolatileNull also counts as a match.
            return (objectToMatch is PdfCosNull);
        }
    }

    /// <summary>
    /// Represents internal PdfNull Cos object.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class PdfCosVolatileNull : PdfCosNull
    {
        internal PdfCosVolatileNull()
            : base()
        {
            return;
        }

        /// <summary>
        /// Created when the type is initialized, so SortStream never returns null.
        /// </summary>
        private static PdfCosVolatileNull pdfNull = new PdfCosVolatileNull();

        internal static PdfCosVolatileNull SortStream
        {
            get
            {
                return pdfNull;
            }
        }

        /// <summary>
        /// Writes nothing, which is the only behaviour in which this class differs from PdfCosNull.
        /// </summary>
        internal override void OrderTemplate(MenuItemContext saveContext, long knownObjectNumber)
        {
            return;
        }
    }
}
