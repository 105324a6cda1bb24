/*
 * Stores eight integers fixed at construction and exposes them read-only, plus four derived
 * values: an offset-adjusted quotient and its truncated multiple for logID over valuesID and for
 * firstContainer over nodeInstance.
 */
namespace MivaFen.Inspector
{
    internal class ReferenceResolver
    {
        private int logID;
        private int firstContainer;
        private int nodeInstance;
        private int valuesID;
        private int windowList;
        private int idCache;
        private int lineEnabled;
        private int variableLength;

        /// <summary>
        /// Values are stored without checks, so a bad divisor only surfaces when a derived property
        /// is read.
        /// </summary>
        internal ReferenceResolver(int logID, int firstContainer, int nodeInstance, int valuesID, int windowList, int idCache, int lineEnabled, int variableLength)
        {
            this.logID = logID;
            this.firstContainer = firstContainer;
            this.nodeInstance = nodeInstance;
            this.valuesID = valuesID;
            this.windowList = windowList;
            this.idCache = idCache;
            this.lineEnabled = lineEnabled;
            this.variableLength = variableLength;
        }

        internal int DisableAction
        {
            get
            {
                return logID;
            }
        }

        internal int RegisterResource
        {
            get
            {
                return firstContainer;
            }
        }

        internal int UnregisterComponent
        {
            // Subtracts a looked-up multiple of valuesID from logID, then divides by valuesID with
            // integer truncation; a zero valuesID throws DivideByZeroException.
            get
            {
                return (logID - ConfigSetDomainLoader.ReplaceFile(1222140) * valuesID) / valuesID;
            }
        }

        internal int DisconnectConnection
        {
            get
            {
                // Same pattern for firstContainer with nodeInstance as the divisor; a zero
                // nodeInstance throws.
                return (firstContainer - ConfigSetDomainLoader.ReplaceFile(1222144) * nodeInstance) / nodeInstance;
            }
        }

        internal int ToggleNetwork
        {
            get
            {
                return nodeInstance;
            }
        }

        internal int PrintActivity
        {
            get
            {
                return valuesID;
            }
        }

        internal int UnregisterQueue
        {
            get
            {
                // Multiplying back drops the remainder: if logID minus the offset is 17 and
                // valuesID is 5, UnregisterComponent is 3 and this returns 15.
                return UnregisterComponent * valuesID;
            }
        }

        internal int LoadDialog
        {
            get
            {
                // Mirror of UnregisterQueue for firstContainer, giving the offset-adjusted value
                // truncated to a multiple of nodeInstance.
                return DisconnectConnection * nodeInstance;
            }
        }

        internal int BuildImage
        {
            get
            {
                return windowList;
            }
        }

        internal int ReduceReference
        {
            get
            {
                return idCache;
            }
        }

        internal int QuoteFile
        {
            get
            {
                return lineEnabled;
            }
        }

        internal int IncreaseResource
        {
            get
            {
                return variableLength;
            }
        }
    }
}
