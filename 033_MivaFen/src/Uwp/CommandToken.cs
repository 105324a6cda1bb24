/*
 * Reads a chaining context lookup subtable from a stream. FreeDrive reads the leading 16-bit
 * format value and rewinds over it. It then hands the stream to one of three format-specific
 * readers. Finally it stamps the result with the caller's IconFactory and the format number. A
 * failed read or a format other than 1, 2 or 3 yields null.
 */
using System;

namespace MivaFen.Uwp
{
	using MivaFen;
	using MivaFen.Graphics;
	using MivaFen.Graphics.Text;
	using MivaFen.Graphics.Text.TextBlocks;
	using MivaFen.Graphics.Images;
	using MivaFen.Graphics.Text.Stamping;
	using MivaFen.Graphics.Layer;
	using MivaFen.Graphics.Fonts;
	using MivaFen.Graphics.Fonts.Standard;
	using MivaFen.Graphics.Fonts.Embedded;
	using MivaFen.Graphics.Fonts.Otf;
	using MivaFen.Graphics.Fonts.Ttf;
	using System.IO;

	internal class CommandToken :
		StoreAttribute
	{
		/// <summary>
		/// Format of the substitution
		/// <para>Type:uint16, ArraySize:1, SizeValue:2, StaticDefault:false, Offset:0</para>
		/// </summary>
		protected ushort managerInitialized;

		/// <summary>
		/// Caller-supplied IconFactory, exposed through ConnectServer and assigned only after a
		/// subtable has been built.
		/// </summary>
		private IconFactory filterAvailable;

		public CommandToken()
		{
		}

		#region Class Properties

		/// <summary>
		/// Format of the substitution
		/// <para>Type:uint16, ArraySize:1, SizeValue:2, StaticDefault:false, Offset:0</para>
		/// </summary>
		internal ushort DeployMemory
		{
			get { return managerInitialized; }
			set { managerInitialized = value; }
		}
		#endregion

		protected IconFactory ConnectServer
		{
			get { return filterAvailable; }
			set { filterAvailable = value; }
		}

		#region Methods
		/// <summary>
		/// The stream must sit at the subtable start. Callers must check for null, which comes back
		/// when the format read fails or the format is unknown.
		/// </summary>
		internal static CommandToken FreeDrive(Stream keywordsSet, IconFactory handlerInstance)
		{
			long containerTools = keywordsSet.Position;

			CommandToken serverGroup = null;

			bool checkSelected = true;

			ushort buildConnections = TestTextFile(keywordsSet, ref checkSelected);
			// When TestTextFile reports failure through checkSelected, no reader runs and the
			// result stays null.
			if (checkSelected)
			{
				// seek back to the beginning of structure
				long positionCurrent = keywordsSet.Seek(-2, SeekOrigin.Current);

				// The -2 seek above undoes the format read, so each reader starts at the
				// structure's first byte. Example: format 2 goes to DatabaseQueue.ReduceDialog,
				// while format 4 matches no case and leaves serverGroup null.
				switch (buildConnections)
				{
					case 1:
						serverGroup = DiskProvider.DisconnectEditor(keywordsSet);
						break;

					case 2:
						serverGroup = DatabaseQueue.ReduceDialog(keywordsSet);
						break;

					case 3:
						serverGroup = StubStream.HideQueue(keywordsSet);
						break;
				}
			}

			if (serverGroup != null)
			{
				serverGroup.ConnectServer = handlerInstance;
				// Assigned after construction, so DeployMemory holds the format value read here.
				serverGroup.DeployMemory = buildConnections;
			}

			return serverGroup;
		}
		#endregion

		internal override ushort[] DetachProcess(params ushort[] keywordsSet)
		{
			// Returns null whatever arguments are passed.
			return null;
		}

		public override string ToString()
		{
			return "Chaining context lookup";
		}
	}
}
