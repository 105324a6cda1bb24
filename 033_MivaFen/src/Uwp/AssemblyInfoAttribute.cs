/*
 * An attribute taking one string argument, which its constructor discards.
 */
using System;

namespace MivaFen.Uwp
{
	internal class AssemblyInfoAttribute : Attribute
	{
		public AssemblyInfoAttribute(string str)
		{
		}
	}
}
