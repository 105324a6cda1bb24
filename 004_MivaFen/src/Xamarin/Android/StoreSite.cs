/*
 * Reads a counted list of 16-bit offsets, then parses one StubInfo at each offset relative to the
 * list's start. The parser is chosen by whichever of activeTimer or optionsCount is non-null, and
 * activeTimer wins when both are given. With neither, the array keeps its length but every entry
 * stays null.
 */
namespace MivaFen.Xamarin.Android {
	using System.IO;

	using MivaFen.Graphics.Fonts.Otf;

	internal class StoreSite : OtfTable {
		private ushort rootLock;
		private ushort[] uriID;
		private StubInfo[] variableInitialized;

		internal StoreSite()
			: base() {
		}

		internal ushort SelectSolution {
			get {
				return this.rootLock;
			}
			set {
				this.rootLock = value;
			}
		}
		internal ushort[] LoadDeployment {
			get {
				return this.uriID;
			}
			set {
				this.uriID = value;
			}
		}
		internal StubInfo[] DetachComponent {
			get {
				return this.variableInitialized;
			}
			set {
				this.variableInitialized = value;
			}
		}

		internal static StoreSite ResolveCommand(Stream windowSet, int currentHandler, QueueQueue activeTimer, PaneEditor optionsCount) {
			long headerOffset = windowSet.Position;
			var result = new StoreSite();

			// A positive currentHandler acts as a length bound: the result is marked invalid when
			// the declared span runs past the end of the stream, but parsing still goes on.
			if (currentHandler > 0)
				result.IsValid = headerOffset + currentHandler <= windowSet.Length;

			result.rootLock = OtfTable.Navigate(windowSet, ref result.isValid);
			result.uriID = new ushort[result.rootLock];
			OtfTable.CheckClient(windowSet, result.uriID, ref result.isValid);

			result.variableInitialized = new StubInfo[result.rootLock];

			if (activeTimer != null) {
				for (int i = 0; i < result.rootLock; i++) {
					long p = windowSet.Seek(headerOffset + result.uriID[i], SeekOrigin.Begin);
					result.variableInitialized[i] = ClientDictionary.ResolveCommand(windowSet, 0, activeTimer);
				}
			} else if (optionsCount != null) {
				for (int i = 0; i < result.rootLock; i++) {
					long p = windowSet.Seek(headerOffset + result.uriID[i], SeekOrigin.Begin);
					result.variableInitialized[i] = DeviceCollection.ResolveCommand(windowSet, 0, optionsCount);
				}
			}

			return result;
		}
	}
}
