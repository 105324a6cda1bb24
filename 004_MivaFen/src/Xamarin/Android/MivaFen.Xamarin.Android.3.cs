/*
 * Pairs a TreeNodeToken with a StubContext derived from it, and keeps the resolver and text given
 * at construction. The constructor maps sixteen listed tokens onto distinct StubContext values and
 * sends any other token to propStoreCollection. The two read-only properties return the token and
 * that mapped value, which nothing in the class changes afterward.
 */
namespace MivaFen.Xamarin.Android
{
    internal class DialogList {
		private TreeNodeToken tokenKind;
		internal ConfigResolver currentHandler;
		private StubContext mappedContext;
		internal string optionsCount;

		internal DialogList (ConfigResolver resolver, TreeNodeToken token, string text)
		{
			this.currentHandler = resolver;
			this.tokenKind = token;
			// Matching names across the two enums do not map to each other: sessionSet yields
			// categoryID, and rootReason yields lockCache.
			switch (token) {
			case TreeNodeToken.activeTimer:
				this.mappedContext = StubContext.nextAddress;
				break;
			case TreeNodeToken.currentCategory:
				this.mappedContext = StubContext.sessionSet;
				break;
			case TreeNodeToken.nodeCache:
				this.mappedContext = StubContext.rootReason;
				break;
			case TreeNodeToken.sessionSet:
				this.mappedContext = StubContext.categoryID;
				break;
			case TreeNodeToken.lineDisposed:
				this.mappedContext = StubContext.generatorInstance;
				break;
			case TreeNodeToken.lastWrapper:
				this.mappedContext = StubContext.activePropStore;
				break;
			case TreeNodeToken.previousTimer:
				this.mappedContext = StubContext.namePosition;
				break;
			case TreeNodeToken.idPosition:
				this.mappedContext = StubContext.nextHandler;
				break;
			case TreeNodeToken.rootCancel:
				this.mappedContext = StubContext.containerDisposed;
				break;
			case TreeNodeToken.optionsCount:
				this.mappedContext = StubContext.cancelHandle;
				break;
			case TreeNodeToken.messageHandle:
				this.mappedContext = StubContext.dataPosition;
				break;
			case TreeNodeToken.containerPosition:
				this.mappedContext = StubContext.nextLock;
				break;
			case TreeNodeToken.rootReason:
				this.mappedContext = StubContext.lockCache;
				break;
			case TreeNodeToken.valuesHeader:
				this.mappedContext = StubContext.lineInitialized;
				break;
			case TreeNodeToken.windowPosition:
				this.mappedContext = StubContext.userDataCache;
				break;
			case TreeNodeToken.windowList:
				this.mappedContext = StubContext.keywordsLength;
				break;
			// Any unlisted token, including an out-of-range enum value, ends up here.
			default:
				this.mappedContext = StubContext.propStoreCollection;
				break;
			}
			// Stored as given, so a null text stays null.
			optionsCount = text;
		}

		internal TreeNodeToken ChangePage {
			get {
				return tokenKind;
			}
		}

		/// <summary>
		/// Returns the value fixed by the constructor's switch.
		/// </summary>
		internal StubContext EditComponent {
			get {
				return mappedContext;
			}
		}
	}
}
