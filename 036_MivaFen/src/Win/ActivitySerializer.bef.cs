/*
 * Holds two double values parsed back to back from the current stream position and exposes them as
 * read-write properties. PrintComponent reads UncheckContext first and CleanDirectory second, both
 * through OpenProject with one shared validity flag.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class ActivitySerializer:OtfTable
	{
		#region fields

		private double colorInstance;
		private double nextNode;

		#endregion

		#region implementation

		#region constructors

		internal ActivitySerializer() { }

		#endregion

		#region properties

		internal double UncheckContext
		{
			get { return colorInstance; }
			set { colorInstance = value; }
		}

		internal double CleanDirectory
		{
			get { return nextNode; }
			set { nextNode = value; }
		}

		#endregion

		#region methods

		internal static ActivitySerializer PrintComponent(Stream activeMessage, int nextReason)
		{
			var table = new ActivitySerializer();

			// The bounds check runs only for a positive length and counts from the current
			// position; the two values are read either way.
			if(nextReason > 0)
				table.IsValid = activeMessage.Position + nextReason <= activeMessage.Length;

			table.colorInstance = OtfTable.OpenProject(activeMessage, ref table.isValid);
			table.nextNode = OtfTable.OpenProject(activeMessage, ref table.isValid);

			return table;
		}

		#endregion

		#endregion
	}
}
