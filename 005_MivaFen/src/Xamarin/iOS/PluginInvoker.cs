namespace MivaFen.Xamarin.iOS
{
    internal class PluginInvoker
    {
        /// <summary>
        /// Backing fields for the two properties below, which read and write them directly with no
        /// checks.
        /// </summary>
        int format;
        SelectionTable selection;

        public PluginInvoker()
        {

        }

        internal int DisconnectForm
        {
            get { return format; }
            set { format = value; }
        }

        internal SelectionTable ResolveServer
        {
            get { return selection; }
            set { selection = value; }
        }

    }
}
