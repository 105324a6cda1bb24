/*
 * Parses a flag-driven record from a font data stream. The caller passes a 16-bit mask, and each
 * set bit pulls one 16-bit field off the stream, in bit order from 0x01 up to 0x80. Fields whose
 * bit is clear are not read and keep the default 0. Read failures are collected in the inherited
 * isValid flag rather than thrown. The mask itself is kept and exposed along with the first four
 * signed fields.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
	internal class DatabaseSet : OtfTable
	{
		/// <summary>
		/// The mask passed to LoadConfig; it decides which of the fields below were read from the
		/// stream.
		/// </summary>
		private short childWindow;
		internal const short nextName = 0x01;
		internal const short queryCount = 0x02;
		internal const short handlerCount = 0x04;
		internal const short managerInitialized = 0x08;
		internal const short activeValues = 0x10;
		internal const short valuesLength = 0x20;
		internal const short activeSyncObject = 0x40;
		internal const short rootAddress = 0x80;
		private short generatorLength;
		private short firstVersion;
		private short lastOptions;
		private short keywordsPosition;
		private ushort currentMessage;
		private ushort lockSet;
		private ushort lastGenerator;
		private ushort manager;

		public DatabaseSet()
			: base()
		{
		}

		#region Configuration
		internal short DetachMenuItem
		{
			get { return childWindow; }
		}

		internal short ListAspect
		{
			get { return generatorLength; }
		}

		internal short ResolveOutline
		{
			get { return firstVersion; }
		}

		internal short SaveToolbar
		{
			get { return lastOptions; }
		}

		internal short UnregisterAspect
		{
			get { return keywordsPosition; }
		}
		#endregion Configuration

		#region Static Methods
		/// <summary>
		/// Creates a new GlyphPositioning record.
		/// </summary>
		/// <param name="keywordsInstance">Data stream.</param>
		/// <returns>GlyphPositioning record.</returns>
		internal static DatabaseSet LoadConfig(Stream keywordsInstance, short valuesID)
		{
			// The stream must already sit at the first present field, and one 16-bit value is read
			// per set bit. With mask 0x05, the first value goes to generatorLength, the next to
			// lastOptions, and every other field stays 0.
			DatabaseSet defon = new DatabaseSet();
			defon.childWindow = valuesID;

			// The checks must stay in ascending bit order, because the stream holds the present
			// fields back to back; reordering them would assign values to the wrong fields.
			if ((valuesID & nextName) == nextName)
			{
				defon.generatorLength = OtfTable.JoinCondition(keywordsInstance, ref defon.isValid);
			}

			if ((valuesID & queryCount) == queryCount)
			{
				defon.firstVersion = OtfTable.JoinCondition(keywordsInstance, ref defon.isValid);
			}

			if ((valuesID & handlerCount) == handlerCount)
			{
				defon.lastOptions = OtfTable.JoinCondition(keywordsInstance, ref defon.isValid);
			}

			if ((valuesID & managerInitialized) == managerInitialized)
			{
				defon.keywordsPosition = OtfTable.JoinCondition(keywordsInstance, ref defon.isValid);
			}

			if ((valuesID & activeValues) == activeValues)
			{
				defon.currentMessage = OtfTable.ChangePartition(keywordsInstance, ref defon.isValid);
			}

			if ((valuesID & valuesLength) == valuesLength)
			{
				defon.lockSet = OtfTable.ChangePartition(keywordsInstance, ref defon.isValid);
			}

			if ((valuesID & activeSyncObject) == activeSyncObject)
			{
				defon.lastGenerator = OtfTable.ChangePartition(keywordsInstance, ref defon.isValid);
			}

			if ((valuesID & rootAddress) == rootAddress)
			{
				defon.manager = OtfTable.ChangePartition(keywordsInstance, ref defon.isValid);
			}

			return defon;
		}
		#endregion Static Methods
	}
}
