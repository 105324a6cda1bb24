namespace MivaFen {
#region DllVersion class
	/// <summary>
	/// Represents major version of the library assembly. 
	/// </summary>
	internal class DllVersion {
		/// <summary>
		/// Represents the major release version of the library assembly.
		/// </summary>
		private const string publicReleaseVersion = "15.4.0";

		/// <summary>
		/// The library assembly version
		/// </summary>
		internal const string AssemblyVersion = publicReleaseVersion + ".0";

		/// <summary>
		/// The informational version of the assembly.
		/// </summary>
		internal const string AssemblyInformationalVersion = publicReleaseVersion;
#endregion
	}
}
