/*
 * Internal attribute taking one string argument, which its constructor ignores.
 */
using System;

namespace Mivoza.Graphics.Win.Skia
{
	internal class AssemblyInfoAttribute:Attribute
	{
		public AssemblyInfoAttribute(string str)
		{
		}
	}
}
