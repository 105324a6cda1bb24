/*
 * Small mutable holder pairing an integer value with an optional ToolboxSite and a flag, which
 * start at 0, null and false.
 */
namespace MivaFen.Uwp
{
    internal class ProjectToken
    {
        private int _value;

        #region Constructors

        /// <summary>
        /// The constructor is public although every member is internal.
        /// </summary>
        public ProjectToken()
        {
        }

        #endregion Constructors

        #region Properties

        internal int Value
        {
            get => _value;
            set => _value = value;
        }

        internal ToolboxSite? Site { get; set; }

        internal bool Flag { get; set; }

        #endregion Properties
    }
}
