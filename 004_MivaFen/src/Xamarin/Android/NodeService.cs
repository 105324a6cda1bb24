/*
 * Reads a 6-byte record: a uint value stored as a DeviceOptions, followed by a ushort offset. It
 * then parses the DeviceContext that the offset points to. The offset is added to uriLength, not
 * to the record's own position. The stream position is restored afterwards, so the caller
 * continues right after the record.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
	internal class NodeService : OtfTable
	{
		#region Instance Fields

		private DeviceOptions nextTimer;

		private ushort handler;

		private DeviceContext keywordsHeader;

		#endregion

		#region Constructors

		internal NodeService()
			: base()
		{
		}

		#endregion

		#region Instance Properties

		internal DeviceOptions JoinBookmark
		{
			get { return nextTimer; }
			set { nextTimer = value; }
		}

		internal ushort JoinFile
		{
			get { return handler; }
			set { handler = value; }
		}

		internal DeviceContext ExitProject
		{
			get { return keywordsHeader; }
			set { keywordsHeader = value; }
		}

		#endregion

		#region Static Methods

		internal static NodeService UnregisterDomain(Stream rootSyncObject, int childReason, long uriLength)
		{
			var table = new NodeService();

			if (childReason > 0)
			{
				table.IsValid = (rootSyncObject.Position + childReason) <= rootSyncObject.Length;
			}

			table.nextTimer = (DeviceOptions)OtfTable.SplitForm(rootSyncObject, ref table.isValid);
			table.handler = OtfTable.EnableProject(rootSyncObject, ref table.isValid);

			long currentOffset = rootSyncObject.Position;
			long seekPosition = rootSyncObject.Seek(uriLength + table.handler, SeekOrigin.Begin);
			table.keywordsHeader = DeviceContext.UnregisterDomain(rootSyncObject, 0);
			rootSyncObject.Position = currentOffset;

			return table;
		}

		#endregion

		#region Instance Methods

		/// <summary>
		/// Returns the text of the stored DeviceOptions value.
		/// </summary>
		public override string ToString()
		{
			return nextTimer.ToString();
		}

		#endregion
	}
}
