using System;
using System.Reflection;

namespace MivaFen.NetCore {
	/// <summary>
	/// Marks code as excluded from feature. Code should be compiled out if feature is not included.  
	/// </summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event |
		  AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface | AttributeTargets.Parameter |
		  AttributeTargets.Delegate | AttributeTargets.Enum | AttributeTargets.Assembly, AllowMultiple = true, Inherited = false)]
	public class DiskLoader : Attribute {
		/// <summary>
		/// Initializes a new instance of the DiskLoader class.  
		/// </summary>
		public DiskLoader() { }

		/// <summary>
		/// Gets or sets a value indicating whether the code is excluded.  
		/// </summary>
		/// <value>Indicates whether the code is excluded.</value>
		public bool Exclude {
			// Exclude defaults to true, so a bare [DiskLoader] marks its target as excluded.
			// AllowMultiple lets several features mark one target, and Inherited = false keeps
			// derived types unmarked.
			get {
				return _exclude;
			}
			set {
				_exclude = value;
			}
		}

		/// <summary>
		/// Gets or sets the feature.  
		/// </summary>
		/// <value>The feature.</value>
		public string Feature {
			get {
				// Feature defaults to "default" when not set.
				return _feature;
			}
			set {
				_feature = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the attribute applies to members.  
		/// </summary>
		/// <value>Indicates whether apply to members.</value>
		public bool ApplyToMembers {
			get {
				// ApplyToMembers defaults to true. The class only stores these settings and has no
				// behavior of its own.
				return _applyToMembers;
			}
			set {
				_applyToMembers = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the attribute is stripped after obfuscation.  
		/// </summary>
		/// <value>Indicates whether the attribute is stripped.</value>
		public bool StripAfterObfuscation {
			get {
				return _strip;
			}
			set {
				_strip = value;
			}
		}

		/// <summary>Indicates whether apply to members.</summary>
		private bool _applyToMembers = true;

		/// <summary>Indicates whether the code is excluded.</summary>
		private bool _exclude = true;

		/// <summary>The feature to exclude the code.</summary>
		private string _feature = "default";

		/// <summary>Indicates whether the attribute is stripped after obfuscation.</summary>
		private bool _strip = true;
	}
}
