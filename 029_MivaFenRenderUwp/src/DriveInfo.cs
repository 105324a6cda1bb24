namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Members take the default values 0 through 4 in declaration order, so inserting or reordering
	/// names changes the value of every later member.
	/// </summary>
	internal enum DriveInfo
	{
		lineSet,
		colorInitialized,
		cancelInitialized,
		generatorAvailable,
		firstNames
	}
}
