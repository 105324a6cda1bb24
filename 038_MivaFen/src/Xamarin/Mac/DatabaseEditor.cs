/*
 * Parses a counted list of offsets and builds one DialogQueue per offset, choosing the parser by
 * which of two optional arguments is supplied. DialogQueue holds a header made of an identifier, a
 * flag word, a sub-offset list, and an extra word that is present only when a flag bit is set.
 * RemoveEditor fills that header into an existing instance, and DisableMethod packs the flags and
 * the extra word into one int.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Xamarin.Mac {
	internal class DatabaseEditor : MivaFen.Graphics.Fonts.Otf.OtfTable {
		private ushort valuesList;
		private ushort[] parentVersion;
		private DialogQueue[] rootContainer;
		internal DatabaseEditor () : base () {
		}
		internal ushort ToggleBitmap {
			get { return (valuesList); }
			set { valuesList = value; }
		}
		internal ushort[] ClearNode {
			get { return (parentVersion); }
			set { parentVersion = value; }
		}
		internal DialogQueue[] CloseAssembly {
			get { return (rootContainer); }
			set { rootContainer = value; }
		}
		/// <summary>
		/// A positive queryHeader is a declared byte length: the table is valid only if the start
		/// plus that length fits in the stream. For example, a start of 900 and a length of 200
		/// need a stream of at least 1100 bytes.
		/// </summary>
		internal static DatabaseEditor BuildComponent (Stream addressInstance, int queryHeader, DatabaseLoader currentCategory, MenuItemCollection urlHandle) {
			long rememberA;
			DatabaseEditor coverageFactory;
			int p;
			rememberA = addressInstance.Position;
			coverageFactory = new DatabaseEditor ();
			if (queryHeader > 0) {
				coverageFactory.IsValid = ((rememberA + queryHeader) <= addressInstance.Length);
			}
			coverageFactory.valuesList = BuildStream (addressInstance, ref coverageFactory.isValid);
			coverageFactory.parentVersion = new ushort[coverageFactory.valuesList];
			CloseDialog (addressInstance, coverageFactory.parentVersion, ref coverageFactory.isValid);
			coverageFactory.rootContainer = new DialogQueue[coverageFactory.valuesList];
			// currentCategory takes precedence when both arguments are given. If both are null,
			// rootContainer stays an array of nulls of the right length.
			if (currentCategory != null) {
				for (uint i = 0; i < coverageFactory.valuesList; i++) {
					// Each offset counts from the list start, not from the previous entry.
					p = (int)addressInstance.Seek (rememberA + (long)coverageFactory.parentVersion[i], SeekOrigin.Begin);
					coverageFactory.rootContainer [(int)i] = OptionsAttribute.BuildComponent (addressInstance, 0, currentCategory);
				}
			} else if (urlHandle != null) {
				for (uint i = 0; i < coverageFactory.valuesList; i++) {
					p = (int)addressInstance.Seek (rememberA + (long)coverageFactory.parentVersion[i], SeekOrigin.Begin);
					coverageFactory.rootContainer [(int)i] = LineContext.BuildComponent (addressInstance, 0, urlHandle);
				}
			}
			return (coverageFactory);
		}
	}
	internal class DialogQueue : MivaFen.Graphics.Fonts.Otf.OtfTable {
		protected ushort optionsID;
		protected BuilderSite sessionHandle;
		protected ushort captionList;
		protected ushort[] firstReason;
		protected ushort valuesInitialized;
		internal DialogQueue () : base () {
		}
		internal ushort DeleteStub {
			get { return (optionsID); }
			set { optionsID = value; }
		}
		internal BuilderSite CleanActivity {
			get { return (sessionHandle); }
			set { sessionHandle = value; }
		}
		internal ushort SortStub {
			get { return (captionList); }
			set { captionList = value; }
		}
		internal ushort[] ClearMemory {
			get { return (firstReason); }
			set { firstReason = value; }
		}
		internal ushort EnableNetwork {
			get { return (valuesInitialized); }
			set { valuesInitialized = value; }
		}
		/// <summary>
		/// The low 16 bits hold the flag word. When the lockHeader bit is set, the extra word fills
		/// the high 16 bits; for example, an extra word of 3 gives 3 × 65536 plus the flags.
		/// </summary>
		internal int DisableMethod () {
			int lookupType;
			lookupType = (int)sessionHandle;
			if ((sessionHandle & BuilderSite.lockHeader) == BuilderSite.lockHeader) {
				lookupType = (valuesInitialized << 16) | lookupType;
			}
			return (lookupType);
		}
		/// <summary>
		/// The stream must start at the entry's header. The flag word has to be read before the
		/// extra word, because only the lockHeader bit decides whether those further 2 bytes are
		/// consumed.
		/// </summary>
		internal static void RemoveEditor (DialogQueue addressInstance, Stream queryHeader) {
			addressInstance.optionsID = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildStream (queryHeader, ref addressInstance.isValid);
			addressInstance.sessionHandle = (BuilderSite)MivaFen.Graphics.Fonts.Otf.OtfTable.BuildStream (queryHeader, ref addressInstance.isValid);
			addressInstance.captionList = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildStream (queryHeader, ref addressInstance.isValid);
			addressInstance.firstReason = new ushort [addressInstance.captionList];
			MivaFen.Graphics.Fonts.Otf.OtfTable.CloseDialog (queryHeader, addressInstance.firstReason, ref addressInstance.isValid);
			if ((addressInstance.CleanActivity & BuilderSite.lockHeader) == BuilderSite.lockHeader) {
				addressInstance.valuesInitialized = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildStream (queryHeader, ref addressInstance.isValid);
			}
		}
	}
}
