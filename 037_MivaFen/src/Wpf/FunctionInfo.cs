/*
 * Base for the two subtable formats that carry value records. UncheckOutline peeks the format
 * value, rewinds two bytes so the chosen reader starts at that same field, and hands format 1 to
 * ControlResolver and format 2 to ProcessEventArgs. The shared fields hold the format, the record
 * mask and the coverage table that the readers fill in.
 */
using System.Linq;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	/// <summary>
	/// Lookup subtable with value records.
	/// </summary>
	class FunctionInfo : DeviceSet
	{
		#region Past
		protected short _EarlyID;
		protected short _LogWindow;
		protected StubEditor _CheckSet;
		#endregion

		#region Constructors & Initializer
		public FunctionInfo()
		{}
		#endregion


		#region Ligature Substitution Implementation Properties

		internal short ReduceLine
		{
			get
			{
				return _EarlyID;
			}
			set
			{
				_EarlyID = value;
			}
		}

		internal short BatchBuildComponent
		{
			get
			{
				return _LogWindow;
			}
		}

		internal StubEditor EditPackage
		{
			get
			{
				return _CheckSet;
			}
		}

		#endregion

		#region Public Methods

		internal static FunctionInfo UncheckOutline(System.IO.Stream BuildParameter)
		{
			long tmpCheckProgram = BuildParameter.Position;
			FunctionInfo ObjectSet = null;
			bool isSuccessed = true;
			ushort lookupID = OtfTable.BuildTreeNode(BuildParameter, ref isSuccessed);
			if (isSuccessed)
			{
				var tmpDeployPane = BuildParameter.Seek(-2, System.IO.SeekOrigin.Current);

				// Any other format, or a failed read, returns null.
				switch (lookupID)
				{
					case 1:
						ObjectSet = ControlResolver.HideSymbol(BuildParameter);
						break;

					case 2:
						ObjectSet = ProcessEventArgs.SearchTextFile(BuildParameter);
						break;
				}
			}

			return ObjectSet;
		}

		/// <summary>
		/// Whether the subtable applies to a glyph is decided only by coverage membership in
		/// _CheckSet.
		/// </summary>
		internal override bool CloneTextFile(int client)
		{
			return this._CheckSet.CloneTextFile(client);
		}

		#endregion
	}
}
