/*
 * Carries six numeric operands and serializes them. ProcessControl places the fields into a double
 * array, hands it to BookmarkLoader.SaveLine, and then calls PartitionInfo.ProcessControl. Each
 * property reads or writes one field directly with no range or NaN check, so values reach the
 * stream exactly as set.
 */
using System.IO;
using MivaFen.Graphics.Operators;
namespace MivaFen.Inspector
{
    public class TreeNodeHelper : PartitionInfo
    {
        private double addressAvailable;

        private double lockMap;

        private double rootUri;

        private double currentName;

        private double categoryEnabled;

        private double childAddress;

        /// <summary>
        /// Every field stays 0 here, so unset operands are written as zeros.
        /// </summary>
        public TreeNodeHelper() : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617669))
        {
        }

        /// <summary>
        /// The arguments fill the fields in declaration order, and can be read back afterwards
        /// through UncheckDirectory through SearchControl.
        /// </summary>
        public TreeNodeHelper(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore, double childVariable, double messageCollection) : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617673))
        {
            addressAvailable = lineAvailable;
            lockMap = managerInitialized;
            rootUri = activeMessage;
            currentName = lastPropStore;
            categoryEnabled = childVariable;
            childAddress = messageCollection;
        }

        /// <summary>
        /// Plain field access; this property and the other five accept any double.
        /// </summary>
        public double UncheckDirectory
        {
            get
            {
                return addressAvailable;
            }
            set
            {
                addressAvailable = value;
            }
        }

        public double QuoteToolbox
        {
            get
            {
                return lockMap;
            }
            set
            {
                lockMap = value;
            }
        }

        public double UnregisterWindow
        {
            get
            {
                return rootUri;
            }
            set
            {
                rootUri = value;
            }
        }

        public double SaveStub
        {
            get
            {
                return currentName;
            }
            set
            {
                currentName = value;
            }
        }

        public double AttachConnection
        {
            get
            {
                return categoryEnabled;
            }
            set
            {
                categoryEnabled = value;
            }
        }

        public double SearchControl
        {
            get
            {
                return childAddress;
            }
            set
            {
                childAddress = value;
            }
        }

        internal override void ProcessControl(Stream lineAvailable)
        {
            Stream lineAvailable2 = lineAvailable;
            // The length and slot indices are run-time lookups, and the six fields are assigned in
            // declaration order. An index outside the looked-up length would throw before the
            // write.
            double[] numbers = new double[PaneManagerContextEditor.SaveLine(1617641)];
            numbers[PaneManagerContextEditor.SaveLine(1617645)] = addressAvailable;
            numbers[PaneManagerContextEditor.SaveLine(1617649)] = lockMap;
            numbers[PaneManagerContextEditor.SaveLine(1617653)] = rootUri;
            numbers[PaneManagerContextEditor.SaveLine(1617657)] = currentName;
            numbers[PaneManagerContextEditor.SaveLine(1617661)] = categoryEnabled;
            numbers[PaneManagerContextEditor.SaveLine(1617665)] = childAddress;

            // The array is written first and the base call follows, so these numbers come before
            // the base output.
            BookmarkLoader.SaveLine(lineAvailable2, numbers);
            base.ProcessControl(lineAvailable);
        }
    }
}
