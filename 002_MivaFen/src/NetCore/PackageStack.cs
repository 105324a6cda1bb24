/*
 * Exception that carries only a message and has no other state.
 */
using System;

namespace MivaFen.NetCore
{
	internal class PackageStack : Exception
	{
		internal PackageStack(string message) : base(message)
		{
		}
	}
}
