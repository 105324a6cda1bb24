/*
 * Holds four ints behind plain properties. A copy constructor and CopyDeployment both take all
 * four values from another instance.
 */
namespace MivaFen.Uwp
{
    class DeviceEditor
    {
        private int keywordsSet;
        private int handlerInstance;
        private int wrapperCollection;
        private int pathInitialized;

        internal DeviceEditor()
        {
        }

        /// <summary>
        /// Builds a separate object, so later changes to either instance do not affect the other.
        /// </summary>
        internal DeviceEditor(DeviceEditor from)
        {
            keywordsSet = from.keywordsSet;
            handlerInstance = from.handlerInstance;
            wrapperCollection = from.wrapperCollection;
            pathInitialized = from.pathInitialized;
        }

        internal int DisconnectBitmap
        {
            get { return keywordsSet; }
            set { keywordsSet = value; }
        }

        internal int CleanAspect
        {
            get { return handlerInstance; }
            set { handlerInstance = value; }
        }

        internal int UnregisterNetwork
        {
            get { return wrapperCollection; }
            set { wrapperCollection = value; }
        }

        internal int FormatDomain
        {
            get { return pathInitialized; }
            set { pathInitialized = value; }
        }

        /// <summary>
        /// Overwrites this instance in place, so every holder of this reference sees the copied
        /// values.
        /// </summary>
        internal void CopyDeployment(DeviceEditor from)
        {
            keywordsSet = from.keywordsSet;
            handlerInstance = from.handlerInstance;
            wrapperCollection = from.wrapperCollection;
            pathInitialized = from.pathInitialized;
        }
    }
}
