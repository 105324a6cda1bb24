/*
 * Declares a repeatable, non-inherited attribute that can be placed on most kinds of code element.
 * It carries four settings: three flags that start true and a Feature string.
 */
using System;

namespace MivaFen.Win
{
    /// <summary>
    /// AllowMultiple lets one target carry several instances; Inherited = false stops derived
    /// classes and overriding members from picking it up through reflection.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate, AllowMultiple = true, Inherited = false)]
    public class LineType : Attribute
    {
        private bool _applyToMembers = true;

        private bool _exclude = true;

        /// <summary>
        /// The default comes from StubSettings.ConnectConfig with a fixed key and is evaluated for
        /// each new instance, since field initializers run on every construction.
        /// </summary>
        private string _feature = StubSettings.ConnectConfig(519447);

        private bool _strip = true;

        public LineType()
        {
        }

        public bool Exclude
        {
            get
            {
                return _exclude;
            }
            set
            {
                _exclude = value;
            }
        }

        public string Feature
        {
            get
            {
                return _feature;
            }
            set
            {
                _feature = value;
            }
        }

        public bool ApplyToMembers
        {
            get
            {
                return _applyToMembers;
            }
            set
            {
                _applyToMembers = value;
            }
        }

        public bool StripAfterObfuscation
        {
            get
            {
                return _strip;
            }
            set
            {
                _strip = value;
            }
        }
    }
}
