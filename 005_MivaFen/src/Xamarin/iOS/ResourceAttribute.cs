using System;

namespace MivaFen.Xamarin.iOS
{
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate, AllowMultiple = true, Inherited = false)]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class ResourceAttribute : Attribute
	{
		private bool _applyToMembers = true;
		private bool _exclude = true;
		private string _feature = "";
		private bool _strip = true;
		public ResourceAttribute()
		{
		}
		public bool Exclude
		{
			get
			{
				return this._exclude;
			}
			set
			{
				this._exclude = value;
			}
		}
		public string Feature
		{
			get
			{
				return this._feature;
			}
			set
			{
				this._feature = value;
			}
		}
		public bool ApplyToMembers
		{
			get
			{
				return this._applyToMembers;
			}
			set
			{
				this._applyToMembers = value;
			}
		}
		public bool StripAfterObfuscation
		{
			get
			{
				return this._strip;
			}
			set
			{
				this._strip = value;
			}
		}
	}
}
