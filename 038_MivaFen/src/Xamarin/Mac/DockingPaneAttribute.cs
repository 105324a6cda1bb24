#if !PORTABLE
using System;
using System.ComponentModel;

namespace MivaFen.Xamarin.Mac
{
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate, AllowMultiple = true, Inherited = false), EditorBrowsable(EditorBrowsableState.Never)]
	public class DockingPaneAttribute : Attribute
	{
		private bool _applyToMembers = true, _exclude = true, _strip = true;
		private string _feature = "FirstGroup";

		/// <summary>
		/// Specifies whether element is excluded
		/// </summary>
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

		/// <summary>
		/// Gets or sets the name of the feature.
		/// </summary>
		/// <value>
		/// The feature.
		/// </value>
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

		/// <summary>
		/// Applies to members defined in scope.
		/// </summary>
		/// <value>
		///   <c>true</c> if apply to members; otherwise, <c>false</c>.
		/// </value>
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

		/// <summary>
		/// Gets or sets a value indicating whether to strip after obfuscation.
		/// </summary>
		/// <value>
		///   <c>true</c> if strip after obfuscation; otherwise, <c>false</c>.
		/// </value>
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
#endif
