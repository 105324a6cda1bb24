/*
 * Declares a Flags enum in which every member is a single bit. Values can be combined with | and
 * tested with &; for example, handlerHeader | uriMap gives 5.
 */
using System;

namespace MivaFen.Wpf {
	[Flags()]
	internal enum TemplateSite: int
	{
		handlerHeader = 1,
		timerID = 2,
		uriMap = 4,
		reasonHeader = 16384,
		messageToken = 32768,
		firstVersion = 65536,
		outputInstance = 33554432,
		/// <summary>
		/// The bits are not declared in ascending order: variableInstance (4096) and currentLine
		/// (8192) sit below reasonHeader (16384).
		/// </summary>
		variableInstance = 4096,
		currentLine = 8192,
		rootLog = 1048576,
		lastOutput = 4194304,
		rootUserData = 8388608,
		urlList = 16777216,
		/// <summary>
		/// urlHeader uses the same bit, 33554432, as outputInstance. Setting either one sets both,
		/// and HasFlag reports true for each.
		/// </summary>
		urlHeader = 33554432,
		uriHeader = 131072,
		rootGenerator = 262144,
		firstPath = 524288,
		namesMap = 2097152,
		sessionDisposed = 67108864,
	}
}
