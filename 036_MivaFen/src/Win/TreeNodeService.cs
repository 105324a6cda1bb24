namespace MivaFen.Win
{
	/// <summary>
	/// Two-member enumeration with the implicit values 0 and 1.
	/// </summary>
	internal enum TreeNodeService
	{
		lastFont,
		lastPath,
	}
}
