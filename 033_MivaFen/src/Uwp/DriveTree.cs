/*
 * Reads a context lookup subtable. FreeDrive reads the 16-bit format value and rewinds two bytes.
 * It then dispatches to ServerProvider, ReferenceInvoker or FunctionScope for format 1, 2 or 3 and
 * attaches the caller's IconFactory to the result. A failed read or an unknown format returns
 * null.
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

	internal class DriveTree :
		StoreAttribute
	{
		/// <summary>
		/// Backing store for DeployMemory; FreeDrive in this class does not assign it.
		/// </summary>
		protected ushort managerInitialized;
		private IconFactory filterAvailable;

		public DriveTree()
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

		/// <summary>
		/// Set from GSUB table structure header
		/// </summary>
		internal IconFactory ConnectServer
		{
			get { return filterAvailable; }
			set { filterAvailable = value; }
		}

		#region Methods
		/// <summary>
		/// The stream must be positioned at the subtable start. The result is null unless the
		/// format read succeeds with a value of 1, 2 or 3.
		/// </summary>
		internal static DriveTree FreeDrive(Stream keywordsSet, IconFactory handlerInstance)
		{
			long containerTools = keywordsSet.Position;

			bool runValid = true;

			DriveTree bindingActivate = null;

			ushort interactivePlatform = TestTextFile(keywordsSet, ref runValid);
			if (runValid)
			{
				// seek back to the beginning of structure
				long positionCurrent = keywordsSet.Seek(-2, SeekOrigin.Current);

				// The -2 seek above undoes the two-byte format read, so each reader sees the
				// structure from its first byte, format included. Example: format 3 goes to
				// FunctionScope.HideQueue; format 0 falls through every case.
				switch (interactivePlatform)
				{
					case 1:
						bindingActivate = ServerProvider.DisconnectEditor(keywordsSet);
						break;

					case 2:
						bindingActivate = ReferenceInvoker.ReduceDialog(keywordsSet);
						break;

					case 3:
						bindingActivate = FunctionScope.HideQueue(keywordsSet);
						break;
				}
			}

			if (bindingActivate != null)
			{
				// Only the IconFactory is attached here; the format value read above is not copied
				// into DeployMemory.
				bindingActivate.ConnectServer = handlerInstance;
			}

			return bindingActivate;
		}
		#endregion

		internal override ushort[] DetachProcess(params ushort[] keywordsSet)
		{
			// Returns null regardless of arguments.
			return null;
		}

		public override string ToString()
		{
			return "Context lookup";
		}
	}
}
