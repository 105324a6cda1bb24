/*
 * Holds four settings in private fields, each read and written through a property of the same type
 * with no checks or side effects.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class ServerLoader
    {
        #region Fields

        /// <summary>
        /// versionEnabled backs ListTreeNode, colorEnabled backs AddConnection, firstMessage backs
        /// CleanEditor, and pathMap backs EditEditor.
        /// </summary>
        int versionEnabled;
        /// <summary>
        /// ushort limits AddConnection to 0 through 65535, and the two byte fields limit their
        /// properties to 0 through 255.
        /// </summary>
        ushort colorEnabled;
        byte firstMessage;
        byte pathMap;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of ServerLoader class.
        /// </summary>
        internal ServerLoader()
        {
        }

        #endregion

        #region Properties

        internal int ListTreeNode
        {
            get { return this.versionEnabled; }
            set { this.versionEnabled = value; }
        }

        internal ushort AddConnection
        {
            get { return this.colorEnabled; }
            set { this.colorEnabled = value; }
        }

        internal byte CleanEditor
        {
            get { return this.firstMessage; }
            set { this.firstMessage = value; }
        }

        internal byte EditEditor
        {
            get { return this.pathMap; }
            set { this.pathMap = value; }
        }

        #endregion
    }
}
