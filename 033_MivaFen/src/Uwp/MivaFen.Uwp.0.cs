/*
 * A marker attribute that can be placed any number of times on assemblies, modules, types and
 * members, is not inherited by derived types and is hidden from editor browsing; it only carries
 * the values set where it is used.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;

namespace MivaFen.Uwp {
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Delegate | AttributeTargets.Enum | AttributeTargets.Event | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Struct, AllowMultiple=true, Inherited=false)]
    public class SolutionSet : Attribute {
        public SolutionSet()
        {
        }
        /// <summary>
        /// All three boolean switches start as true, so a bare usage leaves each of them on, and
        /// Feature starts as "default".
        /// </summary>
        bool _exclude = true;
        public bool Exclude {
            get { return _exclude; }
            set { _exclude = value; }
        }
        string _feature = "default";
        public string Feature {
            get { return _feature; }
            set { _feature = value; }
        }
        bool _applyToMembers = true;
        public bool ApplyToMembers {
            get { return _applyToMembers; }
            set { _applyToMembers = value; }
        }
        bool _strip = true;
        public bool StripAfterObfuscation {
            get { return _strip; }
            set { _strip = value; }
        }
    }
}
