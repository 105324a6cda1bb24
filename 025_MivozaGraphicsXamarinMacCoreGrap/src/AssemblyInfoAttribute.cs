/*
 * Attribute whose constructor takes a string and stores nothing.
 */
using System;
using CoreGraphics;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	class AssemblyInfoAttribute : Attribute
	{
		public AssemblyInfoAttribute(string str)
		{
		}
	}
}
