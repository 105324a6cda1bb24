namespace Mivoza.Graphics.Uwp.Skia
{
	internal
	#if MIVOZA_INTERNALS_VISIBLE
	public
	#endif
	class
	VersionInfo
	{
		private const string ProductVersion = "15.0.0";
		internal const string AssemblyVersion = "15.0.0.0";
		internal const string InformationalVersion = "15.0.0";
	}
}
