/*
 * Holds six numeric operands for an operator and serializes them. ProcessControl copies the fields
 * into a double array, writes it with BookmarkLoader.SaveLine, and then lets
 * PartitionInfo.ProcessControl write its part. The properties are plain accessors over those
 * fields, so any double, including NaN or infinity, is written as given.
 */
using System.IO;
using MivaFen.Graphics.Operators;
namespace MivaFen.Inspector
{
    public class ClientQueue : PartitionInfo
    {
        private double logHeader;

        private double sessionEnabled;

        private double dataHeader;

        private double categorySet;

        private double nextWrapper;

        private double managerEnabled;

        /// <summary>
        /// All six fields keep their default of 0, so an instance built this way writes zeros
        /// unless the properties are set.
        /// </summary>
        public ClientQueue() : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617705))
        {
        }

        /// <summary>
        /// The six arguments map to the fields in order, from CleanPackage first through
        /// CleanAssistant last.
        /// </summary>
        public ClientQueue(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore, double childVariable, double messageCollection) : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617709))
        {
            logHeader = lineAvailable;
            sessionEnabled = managerInitialized;
            dataHeader = activeMessage;
            categorySet = lastPropStore;
            nextWrapper = childVariable;
            managerEnabled = messageCollection;
        }

        /// <summary>
        /// Neither this property nor the other five validates anything; the value is stored as is
        /// and read back unchanged.
        /// </summary>
        public double CleanPackage
        {
            get
            {
                return logHeader;
            }
            set
            {
                logHeader = value;
            }
        }

        public double SaveMemory
        {
            get
            {
                return sessionEnabled;
            }
            set
            {
                sessionEnabled = value;
            }
        }

        public double AttachSymbol
        {
            get
            {
                return dataHeader;
            }
            set
            {
                dataHeader = value;
            }
        }

        public double CleanOptions
        {
            get
            {
                return categorySet;
            }
            set
            {
                categorySet = value;
            }
        }

        public double SaveComponent
        {
            get
            {
                return nextWrapper;
            }
            set
            {
                nextWrapper = value;
            }
        }

        public double CleanAssistant
        {
            get
            {
                return managerEnabled;
            }
            set
            {
                managerEnabled = value;
            }
        }

        internal override void ProcessControl(Stream lineAvailable)
        {
            Stream lineAvailable2 = lineAvailable;
            // The array length and every slot index are looked up at run time. An index at or
            // beyond the looked-up length would raise IndexOutOfRangeException before anything is
            // written.
            double[] numbers = new double[PaneManagerContextEditor.SaveLine(1617677)];
            numbers[PaneManagerContextEditor.SaveLine(1617681)] = logHeader;
            numbers[PaneManagerContextEditor.SaveLine(1617685)] = sessionEnabled;
            numbers[PaneManagerContextEditor.SaveLine(1617689)] = dataHeader;
            numbers[PaneManagerContextEditor.SaveLine(1617693)] = categorySet;
            numbers[PaneManagerContextEditor.SaveLine(1617697)] = nextWrapper;
            numbers[PaneManagerContextEditor.SaveLine(1617701)] = managerEnabled;
            
            // The numbers go out before the base call, so they precede what PartitionInfo writes
            // to the same stream.
            BookmarkLoader.SaveLine(lineAvailable2, numbers);
            base.ProcessControl(lineAvailable);
        }
    }
}
