namespace MivaFen.Uwp
{
	/// <summary>
	/// The first member is -1, so the members after it run 0 through 6.
	/// </summary>
	internal enum ComponentResolver
	{
		RemindSource = -1,
		Code,
		Description,
		Creates,
		Runs,
		Ensures,
		Output,
		Renders
	}
}
