// ReSharper disable once CheckNamespace

namespace MivaFen.Xamarin.Mac
{
    internal class ToolboxInfo
    {

        internal ToolboxInfo()
        {
            managerFlag = null;
            fetchStub = null;
        }

        /// <summary>
        /// Points to another ToolboxInfo, so nodes can form a singly linked chain that ends at
        /// null. Each node carries one ComponentSettings, which stays null until JoinPlugin is set.
        /// </summary>
        internal ToolboxInfo ExtractWindow
        {
            get { return managerFlag; }
            set { managerFlag = value; }
        }

        internal ComponentSettings JoinPlugin
        {
            get { return fetchStub; }
            set { fetchStub = value; }
        }

        private ComponentSettings fetchStub;
        private ToolboxInfo managerFlag;
    }
}
