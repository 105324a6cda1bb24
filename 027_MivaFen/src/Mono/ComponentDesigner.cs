/*
 * Holds a DialogContext and three strings that the constructor sets together. They are exposed as
 * read-write properties with no checks, so any of them, null included, can be replaced after
 * construction.
 */
namespace MivaFen.Mono
{
    internal class ComponentDesigner
    {
        private DialogContext rootPath;
        private string captionCollection;
        private string addressHeader;
        private string lockHandle;

        /// <summary>
        /// Arguments are stored in order: the context first, then the strings behind CheckTemplate,
        /// CloneView and NavigateImage.
        /// </summary>
        internal ComponentDesigner(DialogContext rootPath, string captionCollection, string addressHeader, string lockHandle)
        {
            this.rootPath = rootPath;
            this.captionCollection = captionCollection;
            this.addressHeader = addressHeader;
            this.lockHandle = lockHandle;
        }

        internal DialogContext DisposeDomain
        {
            get { return rootPath; }
            set { rootPath = value; }
        }

        internal string CheckTemplate
        {
            get { return captionCollection; }
            set { captionCollection = value; }
        }

        internal string CloneView
        {
            get { return addressHeader; }
            set { addressHeader = value; }
        }

        internal string NavigateImage
        {
            get { return lockHandle; }
            set { lockHandle = value; }
        }
    }
}
