namespace MivaFen.Inspector
{
	/// <summary>
	/// The normalisation context of the OpenType shaping code, handed to the character splitting
	/// and joining of ServerConverter (ReplaceTextFile, HidePartition). The shaping files the build
	/// leaves out build it and read its members; the code in the build reads none of them.
	/// </summary>
	internal class MethodSettings
	{
	}
}
