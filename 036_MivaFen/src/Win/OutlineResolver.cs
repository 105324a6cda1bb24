/*
 * Exception that carries only a message passed to Exception.
 */
using System;

namespace MivaFen.Win
{
	internal class OutlineResolver : Exception
	{
		internal OutlineResolver(string message)
		  : base(message)
		{
		}
	}
}
