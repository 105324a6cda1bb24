using AppKit;
using Foundation;
using ObjCRuntime;

namespace MivaFen.Xamarin.Mac
{
    internal class VectorProvider
    {
        private VectorProvider activeContainer;
        private int versionToken;
        private int activeWrapper;
        internal VectorProvider(int activeContainer, int versionToken)
        {
            this.versionToken = activeContainer;
            this.activeWrapper = versionToken;
        }
        internal VectorProvider ProcessTeltanex
        {
            get
            {
                return this.activeContainer;
            }
            set
            {
                this.activeContainer = value;
            }
        }
        internal int RemoveLine
        {
            get
            {
                return this.versionToken;
            }
            set
            {
                this.versionToken = value;
            }
        }
        internal int UnregisterLine
        {
            get
            {
                return this.activeWrapper;
            }
            set
            {
                this.activeWrapper = value;
            }
        }
    }
}
