using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents the PDF content stream serializer.
    /// </summary>
    internal class Database : DirectoryLayout
    {
        #region Fields

        /// <summary>
        /// Holds the value indicating if patterns are forced to be converted to device colors.
        /// </summary>
        private bool messageCollection;

        /// <summary>
        /// Holds the value indicating if past font was multibyte.
        /// </summary>
        private bool activeManager;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the Database class.
        /// </summary>
        /// <param name="lineAvailable">The resource dictionary.</param>
        internal Database(AddinHelper lineAvailable)
            : base(lineAvailable)
        {
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the value indicating whether to skip writing resource operators.
        /// </summary>
        internal bool ReduceDialog
        {
            // Backed by messageCollection, whose field comment talks about patterns. Go by the
            // field and not by the property text.
            get
            {
                return messageCollection;
            }
            set
            {
                messageCollection = value;
            }
        }

        /// <summary>
        /// Gets or sets the value indicating if defined patterns are to be forced to be converted to device colors.
        /// </summary>
        internal bool JoinEmulator
        {
            // Backed by activeManager. Its field and property comments describe different
            // meanings.
            get
            {
                return activeManager;
            }
            set
            {
                activeManager = value;
            }
        }

        #endregion Properties
    }
}
