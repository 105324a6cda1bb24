/*
 * Reads one 12-byte record and loads the byte block it points to. The record holds a ushort range
 * start, a ushort range end, a data offset and a data length. The offset is added to uriLength.
 * The stream position is restored after the copy, so a caller can read the next record straight
 * after this one.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
	internal class ConfigDesigner : OtfTable
	{
		#region Instance Fields

		private ushort versionInitialized;

		private ushort filterEnabled;

		private byte[] variableDisposed;

		#endregion

		#region Constructors

		internal ConfigDesigner()
		{
			tag = 1398163232;
		}

		#endregion

		#region Instance Properties

		internal ushort BatchBuildProcess
		{
			get { return versionInitialized; }
		}

		internal ushort PrintDialog
		{
			get { return filterEnabled; }
		}

		internal byte[] DeleteTeltanex
		{
			get { return variableDisposed; }
			// Writable so DatabaseSettings can replace the stored bytes with their filtered form.
			set { variableDisposed = value; }
		}

		#endregion

		#region Static Methods

		internal static ConfigDesigner UnregisterDomain(Stream rootSyncObject, uint childReason, uint uriLength)
		{
			long position = rootSyncObject.Position;

			var table = new ConfigDesigner();

			if (childReason > 0)
			{
				table.IsValid = position + childReason <= rootSyncObject.Length;
			}

			table.versionInitialized = OtfTable.EnableProject(rootSyncObject, ref table.isValid);
			table.filterEnabled = OtfTable.EnableProject(rootSyncObject, ref table.isValid);

			uint condition = OtfTable.SplitForm(rootSyncObject, ref table.isValid);
			uint limit = OtfTable.SplitForm(rootSyncObject, ref table.isValid);

			long dataPosition = (long)uriLength + condition;

			// If the block would start or end past the stream, nothing is read: the table is
			// marked invalid and keeps an empty array. For example, uriLength 100, offset 50 and
			// limit 20 on a 160-byte stream fail because 20 > 10.
			if (dataPosition > rootSyncObject.Length || limit > rootSyncObject.Length - dataPosition)
			{
				table.isValid = false;
				table.variableDisposed = new byte[0];
				return table;
			}

			table.variableDisposed = new byte[limit];

			long currentOffset = rootSyncObject.Position;
			long seekPosition = rootSyncObject.Seek(dataPosition, SeekOrigin.Begin);
			int bytesRead = rootSyncObject.Read(table.variableDisposed, 0, (int)limit);
			rootSyncObject.Position = currentOffset;

			return table;
		}

		#endregion
	}
}
