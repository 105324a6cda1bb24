namespace MivaFen.Win
{
	class TextFileConverter
	{
		/// <summary>
		/// The assembly version and the file version are both derived from this value; the assembly
		/// version gets a fourth ".0" component.
		/// </summary>
		const string version = "15.4.1";
		internal const string assemblyVersion = version + ".0";
		internal const string fileVersion = version;
	}
}
