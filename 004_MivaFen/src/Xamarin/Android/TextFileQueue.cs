/*
 * Holds three strings, a string array, a PdfCosArray and six long numbers behind plain get/set
 * properties with no validation or other logic. The constructor fills nothing in, so callers
 * assign each property themselves.
 */
using MivaFen.Core.Cos;
using MivaFen.Core.Primitive;

namespace MivaFen.Xamarin.Android
{
    internal class TextFileQueue
    {
        private string rootSyncObject;
        private string childReason;
        /// <summary>
        /// The array is null until assigned, and the setter keeps the caller's array reference as
        /// given.
        /// </summary>
        private string[] uriLength;
        private PdfCosArray filterSet;
        /// <summary>
        /// The six long fields start at long.MaxValue rather than zero, so any one never assigned
        /// reads back as long.MaxValue and can be told apart from a value set to 0.
        /// </summary>
        private long timerList = long.MaxValue;
        private long colorToken = long.MaxValue;
        private long categoryID = long.MaxValue;
        private long logDisposed = long.MaxValue;
        private long rootQuery = long.MaxValue;
        private long idPosition = long.MaxValue;

        internal TextFileQueue()
        {
        }

        internal string ShowControl
        {
            get { return rootSyncObject; }
            set { rootSyncObject = value; }
        }

        internal string FormatAssembly
        {
            get { return childReason; }
            set { childReason = value; }
        }

        internal string[] ReduceTreeNode 
        {
            get { return uriLength; }
            set { uriLength = value; }
        }

        internal long FreeXmlFile
        {
            get { return timerList; }
            set { timerList = value; }
        }

        internal long DeleteEditor 
        {
            get { return colorToken;  }
            set { colorToken = value; }
        }

        internal long CloseEditor 
        {
            get { return categoryID; }
            set { categoryID = value; }
        }
        internal long ClearMenuItem
        {
            get { return logDisposed; }
            set { logDisposed = value; }
        }

        internal long AddAspect 
        {
            get { return rootQuery; }
            set { rootQuery = value; }
        }

        internal long ShowMenu 
        {
            get { return idPosition; }
            set { idPosition = value; }
        }

        /// <summary>
        /// The setter stores the caller's PdfCosArray reference directly, and the property is null
        /// until assigned.
        /// </summary>
        internal PdfCosArray EditNetwork
        {
            get { return filterSet; }
            set { filterSet = value; }
        }

    }
}
