/*
 * Declares an attribute usable only on assemblies; its constructor takes one string and keeps
 * nothing.
 */
using System;

namespace MivaFen.Win
{

	[AttributeUsage(AttributeTargets.Assembly)]
	class AssemblyInfoAttribute : Attribute
	{
		public AssemblyInfoAttribute(string str)
		{
		}
	}
}
