/*
 * Reads one record made of a count and an offset. The offset is added to the base position
 * ClaimVerbose supplied by the caller, not to this record's own position. After the StubAttribute
 * there is read, the stream is put back just past the record so the caller can read the next
 * record in sequence.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	/// <summary>
	/// Class which encapsulates FeatureVariations table.
	/// </summary>
	class RegistrySerializer : OtfTable
	{
		#region Past
		private int _Divisions;
		private StubAttribute _EditAssembly;
		#endregion

		#region Constructors & Initializer
		public RegistrySerializer()
		{ }
		#endregion


		/// <summary>
		/// Number of feature variation records.
		/// </summary>
		internal int IncreaseClient
		{
			get
			{
				return _Divisions;
			}
		}

		/// <summary>
		/// Feature variations table read from the stored offset.
		/// </summary>
		internal StubAttribute CheckToolbar
		{
			get
			{
				return _EditAssembly;
			}
		}

		#region Public Methods
		internal static RegistrySerializer UncheckOutline(System.IO.Stream BuildParameter, uint ClaimVerbose)
		{
			RegistrySerializer tmpStorage = new RegistrySerializer();
			tmpStorage._Divisions = OtfTable.BuildTreeNode(BuildParameter, ref tmpStorage.isValid);
			var tmpFirstID = OtfTable.BuildTreeNode(BuildParameter, ref tmpStorage.isValid);
			// A zero offset skips the seek and leaves CheckToolbar null.
			if (tmpFirstID != 0x0000)
			{
				var tmpCheckProgram = BuildParameter.Position;
				// Example: base 500 and offset 20 read from position 520.
				BuildParameter.Seek((long)(ClaimVerbose + tmpFirstID), System.IO.SeekOrigin.Begin);
				tmpStorage._EditAssembly = StubAttribute.UncheckOutline(BuildParameter);
				BuildParameter.Position = tmpCheckProgram;
			}
			return tmpStorage;
		}
		#endregion

	}
}
