/*
 * Holds three pairs, each a LineDictionary.MethodFactory and an object. The constructor sets all
 * six values once, and six read-only properties return them.
 */
namespace MivaFen.Xamarin.Android
{
    internal class NetworkInvoker
    {
        private LineDictionary.MethodFactory rootSyncObject;
        private object childReason;
        private LineDictionary.MethodFactory uriLength;
        private object timerList;
        private LineDictionary.MethodFactory colorToken;
        private object categoryID;

        /// <summary>
        /// Each argument is stored exactly as passed, with no null check or copy. So the properties
        /// return whatever the caller supplied, including null.
        /// </summary>
        internal NetworkInvoker(LineDictionary.MethodFactory rootSyncObject, object childReason, LineDictionary.MethodFactory uriLength, object timerList, LineDictionary.MethodFactory colorToken, object categoryID)
        {
            this.rootSyncObject = rootSyncObject;
            this.childReason = childReason;
            this.uriLength = uriLength;
            this.timerList = timerList;
            this.colorToken = colorToken;
            this.categoryID = categoryID;
        }

        /// <summary>
        /// The properties come in pairs. CheckComponent and Replace return the first factory and
        /// its object. CloneDockingPane and AttachControl return the second pair. ShowControl and
        /// FormatAssembly return the third. No setter exists, so the pairs cannot change after
        /// construction.
        /// </summary>
        internal LineDictionary.MethodFactory CheckComponent
        {
            get
            {
                return this.rootSyncObject;
            }
        }

        internal object Replace
        {
            get
            {
                return this.childReason;
            }
        }

        internal LineDictionary.MethodFactory CloneDockingPane
        {
            get
            {
                return this.uriLength;
            }
        }

        internal object AttachControl
        {
            get
            {
                return this.timerList;
            }
        }

        internal LineDictionary.MethodFactory ShowControl
        {
            get
            {
                return this.colorToken;
            }
        }

        internal object FormatAssembly
        {
            get
            {
                return this.categoryID;
            }
        }
    }
}
