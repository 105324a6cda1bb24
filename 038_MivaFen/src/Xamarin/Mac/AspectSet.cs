/*
 * Parses a record that maps one id to another and applies that mapping to single ids or to whole
 * arrays. Parsing reads a format and a table offset. Format 1 then reads one signed delta, and
 * format 2 reads a count-prefixed array of replacement ids. Any other format is marked invalid.
 * Finally the parser follows the offset to a BitmapManager. ResolveStub asks that BitmapManager
 * for the id's index, and a negative index leaves the id unchanged.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class AspectSet : OptionsSerializer
	{
		private ushort currentNames;
		private ushort firstHandler;
		private BitmapManager optionsAvailable;
		private short syncObjectCache;
		private ushort uriSet;
		private int[] lastManager;

		public AspectSet()
		{
		}

		internal ushort LoadDatabase { get { return currentNames; } set { currentNames = value; } }
		internal ushort ExtractEditor { get { return firstHandler; } set { firstHandler = value; } }
		internal BitmapManager ViewNetwork { get { return optionsAvailable; } set { optionsAvailable = value; } }
		internal short DisconnectActivator { get { return syncObjectCache; } set { syncObjectCache = value; } }
		internal ushort DisposePane { get { return uriSet; } set { uriSet = value; } }
		internal int[] OrderGroup { get { return lastManager; } set { lastManager = value; } }

		internal static AspectSet ClearSymbol(Stream activeOptions)
		{
			long position = activeOptions.Position;
			AspectSet result = new AspectSet();
			result.currentNames = ShowControl(activeOptions, ref result.isValid);
			result.firstHandler = ShowControl(activeOptions, ref result.isValid);
			switch (result.currentNames)
			{
				case 1:
					// Format 1 keeps a single signed delta that is shared by every id the
					// BitmapManager accepts.
					result.syncObjectCache = DisconnectMethod(activeOptions, ref result.isValid);
					break;
				case 2:
					result.uriSet = ShowControl(activeOptions, ref result.isValid);
					result.lastManager = new int[result.uriSet];
					JoinContext(activeOptions, result.lastManager, ref result.isValid);
					break;
				default:
					result.isValid = false;
					break;
			}

			// The offset counts from the record start, and zero means there is no table. In that
			// case optionsAvailable stays null, which ResolveStub tests before use.
			if (result.firstHandler > 0)
			{
				activeOptions.Seek(position + result.firstHandler, SeekOrigin.Begin);
				result.optionsAvailable = BitmapManager.ClearSymbol(activeOptions);
			}

			return result;
		}

		internal override bool PublishQueue(int activeOptions)
		{
			return optionsAvailable.PublishQueue(activeOptions);
		}

		internal override int ResolveStub(int activeOptions)
		{
			int gid = activeOptions;
			switch (currentNames)
			{
				case 1:
					// With syncObjectCache = -3, an accepted id 50 becomes 47. FindToolbox casts
					// the sum back to ushort, so id 2 with the same delta wraps to 65535.
					if (optionsAvailable != null && optionsAvailable.IncreaseDrive(activeOptions) >= 0)
					{
						gid = activeOptions + syncObjectCache;
					}
					break;
				case 2:
					if (optionsAvailable != null)
					{
						int index = optionsAvailable.IncreaseDrive(activeOptions);
						// In format 2 the index selects an entry in lastManager. An index at or
						// past the array end leaves the id unchanged; for example, index 3 with 3
						// entries is ignored.
						if (index >= 0 && index < lastManager.Length)
						{
							gid = lastManager[index];
						}
					}
					break;
			}

			return gid;
		}

		internal override ushort[] FindToolbox(params ushort[] activeOptions)
		{
			for (int i = 0; i < activeOptions.Length; i++)
			{
				// The caller's array is rewritten in place, and that same instance is returned.
				activeOptions[i] = (ushort)ResolveStub(activeOptions[i]);
			}

			return activeOptions;
		}

		public override string ToString()
		{
			return TreeNodeService.ClearVector(0x20197);
		}
	}
}
