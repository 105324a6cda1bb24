/*
 * Defines an attribute whose constructor accepts a string, storing nothing.
 */
using System;

namespace MivaFen.View.Xamarin.Mac
{
	internal class AssemblyInfoAttribute : Attribute
	{
		public AssemblyInfoAttribute(string str)
		{
		}
	}
}
