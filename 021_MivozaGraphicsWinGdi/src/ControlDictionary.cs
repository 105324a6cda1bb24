namespace Mivoza.Graphics.Win.Gdi
{
	/// <summary>
	/// One decoded vertex: position in the first two fields, red, green and blue in 0..1 in the
	/// last three.
	/// </summary>
	class ControlDictionary
	{
		internal double versionAvailable;
		internal double generator;
		internal double parentCaption;
		internal double handlerEnabled;
		internal double urlInitialized;
	}
}
