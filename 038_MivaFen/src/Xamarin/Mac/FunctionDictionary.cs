/*
 * Holds eight internal UInt16 constants with the values 1 through 8, and no other members, methods
 * or instance state.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
	internal class FunctionDictionary
	{
		internal const UInt16 fontHeader = 1;
		internal const UInt16 reasonPosition = 2;
		internal const UInt16 messageToken = 3;
		internal const UInt16 outputHeader = 4;
		internal const UInt16 dataList = 5;
		internal const UInt16 nodeCollection = 6;
		internal const UInt16 variableList = 7;
		internal const UInt16 valuesList = 8;
	}
}
