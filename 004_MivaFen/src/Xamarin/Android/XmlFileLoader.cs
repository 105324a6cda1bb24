using System;

namespace MivaFen.Xamarin.Android
{

    /// <summary>
    /// Marker attribute that may be repeated on the same target and is not inherited by derived
    /// types. Hidden from editor completion lists.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum |
        AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event |
        AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate,
        AllowMultiple = true, Inherited = false)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class XmlFileLoader : Attribute
    {
        #region Fields

        /// <summary>
        /// Defaults used when a property is not set in the attribute usage: apply to members,
        /// exclude and strip are true, and the feature is empty.
        /// </summary>
        private bool _applyToMembers = true;
        private bool _exclude = true;
        private string _feature = string.Empty;
        private bool _strip = true;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlFileLoader"/> class with <see cref="Exclude"/> set to <c>True</c>.
        /// </summary>
        public XmlFileLoader()
        {

        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets whether obfuscation is to be skipped for this element.
        /// If not specified, this defaults to <c>True</c>.
        /// </summary>
        public bool Exclude
        {
            // Defaults to true, so a bare attribute excludes its target.
            get
            {
                return _exclude;
            }
            set
            {
                _exclude = value;
            }
        }

        /// <summary>
        /// Gets or sets the obfuscation feature this attribute refers to.
        /// </summary>
        public string Feature
        {
            // Empty by default; the value is stored as given, including null.
            get
            {
                return _feature;
            }
            set
            {
                _feature = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the attribute should apply to any children of
        /// an attributed type.  If not specified, this defaults to
        /// <c>True</c>.
        /// </summary>
        public bool ApplyToMembers
        {
            // Defaults to true, so a bare attribute on a type also covers its members.
            get
            {
                return _applyToMembers;
            }
            set
            {
                _applyToMembers = value;
            }
        }

        /// <summary>
        /// Gets or sets whether this attribute should be removed after obfuscation.
        /// If not specified, this defaults to <c>True</c>.
        /// </summary>
        public bool StripAfterObfuscation
        {
            // Defaults to true.
            get
            {
                return _strip;
            }
            set
            {
                _strip = value;
            }
        }

        #endregion
    }
}
