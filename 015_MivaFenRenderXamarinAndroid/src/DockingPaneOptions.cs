/*
 * Holds a mutable set of internal fields with preset starting values and no behaviour of its own.
 * Each instance begins with exactly the values written in the field initializers.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class DockingPaneOptions
    {
        internal uint lastGenerator = 1;
        /// <summary>
        /// This and the next five uint fields start at 65535 rather than zero, as do three more
        /// below and the last field, so zero cannot be taken as their untouched state.
        /// </summary>
        internal uint versionCache = 65535;
        internal uint rootContainer = 65535;
        internal uint containerCache = 65535;
        internal uint cancelEnabled = 65535;
        internal uint outputList = 65535;
        internal uint activeCancel = 65535;
        internal bool optionsMap;
        internal double reasonHeader;
        internal double pathEnabled;
        internal double lastName;
        internal int parentValues;
        internal int nextOptions = 2;
        internal MivaFen.Graphics.PdfMatrix nextManager = null;
        internal bool messageCount;
        internal MivaFen.Graphics.PdfPoint address;
        internal uint nodeID;
        /// <summary>
        /// Stays null until assigned, so readers must check it before indexing.
        /// </summary>
        internal double[] colorAvailable;
        internal double generatorEnabled;
        internal uint namePosition;
        internal uint childSession;
        internal uint optionsDisposed;
        internal uint optionsHandle;
        internal uint fontCache;
        internal int containerInitialized;
        internal uint dataInstance = 65535;
        internal uint timerHeader = 65535;
        internal uint propStoreEnabled = 65535;
        internal int cancelLength;
        internal int urlDisposed;
        internal int colorID;
        internal int parentWrapper;
        internal uint firstFont = 8720;
        internal uint variableCache;
        internal uint windowLength;
        internal uint containerID;
        internal uint addressCache = 65535;

        /// <summary>
        /// Field initializers run before this empty body.
        /// </summary>
        internal DockingPaneOptions()
        {
        }
    }
}
