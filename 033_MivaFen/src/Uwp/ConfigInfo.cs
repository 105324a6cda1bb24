/*
 * An attribute holding three flags that default to true and a feature string that defaults to
 * "default", all settable as named arguments. It may be applied several times to assemblies,
 * types, members and return values, is not inherited, and is hidden from editor completion.
 */
using System;

namespace MivaFen.Uwp
{
	[AttributeUsage(AttributeTargets.Assembly
		| AttributeTargets.Delegate | AttributeTargets.Enum | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface | AttributeTargets.ReturnValue
		| AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Property, AllowMultiple = true, Inherited = false)]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class ConfigInfo : Attribute
	{
		bool _applyToMembers = true;
		bool _exclude = true;
		string _feature = "default";

		bool _strip = true;

		public ConfigInfo()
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
