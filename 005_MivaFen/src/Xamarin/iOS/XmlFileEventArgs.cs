/*
 * Reads a format number from the stream and hands the rest of the parse to the matching reader:
 * QueueScope.JoinEditor for 1 or SelectionService.UnregisterPath for 2. Derived types can override
 * FindXmlFile and set identificator.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    internal class XmlFileEventArgs : OtfTable
    {
        #region Methods

        internal static XmlFileEventArgs SearchWindow(Stream versionAvailable)
        {
            bool isValid = true;
            XmlFileEventArgs newTable = null;

            switch (ReplaceFunction(versionAvailable, ref isValid))
            {
                case 1:
                    {
                        newTable = QueueScope.JoinEditor(versionAvailable);
                    }
                    break;

                case 2:
                    {
                        newTable = SelectionService.UnregisterPath(versionAvailable);
                        break;
                    }

                // Any other format number leaves newTable as null, so a caller gets null for an
                // unsupported format.
                default:
                    {
                        isValid = false;
                        break;
                    }
            }

            return newTable;
        }

        /// <summary>
        /// The base answer is -1 for any input; a derived class must override this to return
        /// anything else.
        /// </summary>
        internal virtual int FindXmlFile(int versionAvailable)
        {
            return -1;
        }

        #endregion

        #region Properties

        internal ushort RegisterResource
        {
            get
            {
                return identificator;
            }
            set
            {
                identificator = value;
            }
        }

        #endregion

        protected ushort identificator;

    }
}
