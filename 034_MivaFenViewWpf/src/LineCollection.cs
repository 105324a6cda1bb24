/*
 * Defines fourteen status codes numbered 0 to 13; the first four repeat ConditionType's names and
 * values.
 */
namespace MivaFen.View.Wpf
{
	internal enum LineCollection
	{
		Ok = 0,
		Warning = 1,
		Information = 2,
		Error = 3,
		Exception = 4,
		Fail = 5,
		UnknownObject = 6,
		UnknownFilter = 7,
		CreationFail = 8,
		FontNotSupported = 9,
		ResourceDisposed = 10,
		MetadataNotSupported = 11,
		ColorSpaceNotSupported = 12,
		PatternPaintTypeNotSupported = 13
	}
}
