/*
 * Stores a string, nine numbers and a MemoryStream built from four more numbers, and exposes each
 * through a read-only property. A copy constructor copies these fields from another instance.
 * Three internal virtual members return fixed defaults (false, 1 and null) for subclasses to
 * override.
 */
namespace MivaFen.Inspector
{
    public class FormSerializer
    {
        string logID;
        double firstContainer;
        double nodeInstance;
        double valuesID;
        double windowList;
        double idCache;
        double lineEnabled;
        double variableLength;
        double lastFilter;
        double logMap;
        double rootAddress;
        MemoryStream lineLength;
        /// <summary>
        /// rootAddress must have at least four entries, or indexing it throws
        /// IndexOutOfRangeException. Only the first four are used, passed to the MemoryStream
        /// constructor in order.
        /// </summary>
        internal FormSerializer(string logID, double firstContainer, double nodeInstance, double valuesID, double windowList, double idCache, double lineEnabled, double variableLength, double lastFilter, double logMap, double[] rootAddress)
        {
            this.logID = logID;
            this.firstContainer = firstContainer;
            this.nodeInstance = nodeInstance;
            this.valuesID = valuesID;
            this.windowList = windowList;
            this.idCache = idCache;
            this.lineEnabled = lineEnabled;
            this.variableLength = variableLength;
            this.lastFilter = lastFilter;
            this.logMap = logMap;
            this.lineLength =
                new MemoryStream(
                    rootAddress[0],
                    rootAddress[1],
                    rootAddress[2],
                    rootAddress[3]);
        }
        internal FormSerializer(FormSerializer logID)
        {
            this.logID = logID.logID;
            this.firstContainer = logID.firstContainer;
            this.nodeInstance = logID.nodeInstance;
            this.valuesID = logID.valuesID;
            this.windowList = logID.windowList;
            this.idCache = logID.idCache;
            this.lineEnabled = logID.lineEnabled;
            this.variableLength = logID.variableLength;
            this.lastFilter = logID.lastFilter;
            this.logMap = logID.logMap;
            // The existing lineLength value is assigned as it is; it cannot be rebuilt because the
            // original array is not kept.
            this.lineLength = logID.lineLength;
        }
        public string RemoveAspect { get { return logID; } }
        public double GenerateEmulator { get { return firstContainer; } }
        public double DetachWindow { get { return nodeInstance; } }
        public double UncheckServer { get { return valuesID; } }
        public double PrintReference { get { return windowList; } }
        public double EditMenuItem { get { return idCache; } }
        public double UpdateEmulator { get { return lineEnabled; } }
        public double FormatMethod { get { return variableLength; } }
        public double UpdateView { get { return lastFilter; } }
        public double ListNetwork { get { return logMap; } }
        public double EnableLine { get { return rootAddress; } }
        public MemoryStream ShowMenu { get { return lineLength; } }
        /// <summary>
        /// These are defaults for subclasses: QuoteFile reports false, IncreaseResource returns 1
        /// for any argument, and EnableToolbar returns null.
        /// </summary>
        internal virtual bool QuoteFile { get { return false; } }
        internal virtual int IncreaseResource(int logID)
        {
            return 1;
        }
        internal virtual double[] EnableToolbar(int logID)
        {
            return null;
        }
    }
}
