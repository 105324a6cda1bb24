/*
 * Holds version strings as compile-time constants, and the class itself has no state or behavior.
 */
using System;

namespace MivaFen.Render.Uwp
{
	internal class DirectoryStream
	{
		const string Version = "15.3.2";
		internal const string handlerInstance = "15.3.2.0";
		internal const string wrapperCollection = Version;
		public DirectoryStream()
		{
		}
	}
}
