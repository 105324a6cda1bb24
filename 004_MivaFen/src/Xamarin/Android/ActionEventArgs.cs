using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Arguments for the actions event <see cref="TemplateEventArgs">Event</see>.
    /// </summary>
    internal class ActionEventArgs : TemplateEventArgs
    {
        private bool rootCancel;
        private bool rootReason;

        /// <summary>
        /// Initializes a new instance of the ActionEventArgs class.
        /// </summary>
        internal ActionEventArgs(PdfCosDictionary versionCache) : base(versionCache)
        {
        }

        /// <summary>
        /// Plain read-write flag with no side effects here; any meaning comes from the handlers
        /// that set it and the code that reads it after the event is raised.
        /// </summary>
        internal bool SortClient
        {
            get { return this.rootCancel; }
            set { this.rootCancel = value; }
        }

        /// <summary>
        /// Independent of SortClient; both start false.
        /// </summary>
        internal bool PrintTreeNode
        {
            get { return this.rootReason; }
            set { this.rootReason = value; }
        }
    }
}
