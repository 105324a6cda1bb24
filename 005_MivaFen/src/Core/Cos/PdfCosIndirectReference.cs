/*
 * Models a reference to an indirect object by object number and generation number; the
 * two-argument constructor chains to the parameterless one so the IndirectReference type tag is
 * set first. ExtractDockingPane hands both numbers to NodeEditor and then a fixed string, and
 * IsLogicalMatch compares both numbers.
 */
using System.Globalization;

namespace MivaFen.Core.Cos
{
    public class PdfCosIndirectReference : PdfCosObject
    {
        private long nextData;
        private int firstGenerator;

        public PdfCosIndirectReference()
        {
            queryPosition = PdfCosObjectType.IndirectReference;
        }

        public PdfCosIndirectReference(int objectNumber, int generationNumber)
            : this()
        {
            nextData = objectNumber;
            firstGenerator = generationNumber;
        }

        public long ObjectNumber
        {
            get
            {
                return nextData;
            }
            set
            {
                nextData = value;
            }
        }

        public int GenerationNumber
        {
            get
            {
                return firstGenerator;
            }
            set
            {
                firstGenerator = value;
            }
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(622274), nextData, firstGenerator);
        }
        
        internal override void ExtractDockingPane(MivaFen.Xamarin.iOS.NodeInvoker nodeInitialized, long nextData) {
            // this.nextData is required because the parameter of the same name hides the field;
            // object 12 with generation 0 goes out as { 12, 0 }.
            MivaFen.Xamarin.iOS.NodeEditor.ResolveServer(nodeInitialized.BatchBuildTreeNode, new long[] { this.nextData, firstGenerator });
            MivaFen.Xamarin.iOS.NodeEditor.NavigateProcess(nodeInitialized.BatchBuildTreeNode, MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(83299));
        }

        /// <summary>
        /// A non-reference fails the cast and returns false; 12/0 against 12/1 passes the
        /// object-number check and fails at the generation check.
        /// </summary>
        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            PdfCosIndirectReference indirectReference = objectToMatch as PdfCosIndirectReference;
            if (indirectReference == null)
            {
                return false;
            }
            if (indirectReference.ObjectNumber == ObjectNumber)
            {
                return indirectReference.GenerationNumber == GenerationNumber;
            }
            return false;
        }
    }
}
