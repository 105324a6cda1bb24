/*
 * Attribute whose constructor accepts one string and stores nothing.
 */
using System;

internal class AssemblyInfoAttribute:Attribute
{
	public AssemblyInfoAttribute (string str)
	{

	}
}
