/*
 * Declares version string constants and an internal attribute that takes one string argument and
 * keeps nothing from it.
 */
using System;
using Mivoza.Graphics.Skia;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	class Template
	{
		const string versionCache = "15.4.0";
		internal const string rootContainer = "15.4.0.0";
		internal const string containerCache = "15.4.0";
	}
	internal class AssemblyInfoAttribute : Attribute
	{
		public AssemblyInfoAttribute(string str)
		{
		}
	}
}
