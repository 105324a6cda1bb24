/*
 * Records a SymbolFactory, a name and a BookmarkContext kind. At construction it translates that
 * kind into a ToolboxDesigner value, exposed through EditAction, while the original kind stays
 * readable through OrderQueue.
 */
namespace MivaFen.Uwp
{
    internal class MemoryCollection
	{
		#region Fields

		private BookmarkContext kind;
		/// <summary>
		/// Holds the factory passed in; unlike kind, it is an internal field with no property.
		/// </summary>
		internal SymbolFactory colorInitialized;
		private ToolboxDesigner mappedKind;
		/// <summary>
		/// The name given at construction, kept as an internal field.
		/// </summary>
		internal string generatorAvailable;

		#endregion

		#region Constructors

		/// <summary>
		/// The mapping is fixed when the object is built, and both kind and mappedKind are assigned
		/// only here, so EditAction always matches the constructor's kind.
		/// </summary>
		internal MemoryCollection(SymbolFactory factory, BookmarkContext kind, string name)
		{
			this.colorInitialized = factory;
			this.kind = kind;
            switch (kind)
            {
			case BookmarkContext.syncObjectToken:
				this.mappedKind = ToolboxDesigner.keywordsCount;
				break;
			case BookmarkContext.generatorAvailable:
				this.mappedKind = ToolboxDesigner.generatorHandle;
				break;
			case BookmarkContext.outputAvailable:
				this.mappedKind = ToolboxDesigner.fontSet;
				break;
			case BookmarkContext.containerSet:
				this.mappedKind = ToolboxDesigner.cancelCache;
				break;
			case BookmarkContext.rootAddress:
				this.mappedKind = ToolboxDesigner.nextPath;
				break;
			case BookmarkContext.nextVariable:
				this.mappedKind = ToolboxDesigner.versionSet;
				break;
			case BookmarkContext.containerLength:
				this.mappedKind = ToolboxDesigner.firstUserData;
				break;
			case BookmarkContext.categoryList:
				this.mappedKind = ToolboxDesigner.activeTimer;
				break;
			case BookmarkContext.cancelInitialized:
				this.mappedKind = ToolboxDesigner.namesAvailable;
				break;
			case BookmarkContext.categoryID:
				this.mappedKind = ToolboxDesigner.rootAddress;
				break;
			case BookmarkContext.firstNames:
				this.mappedKind = ToolboxDesigner.idDisposed;
				break;
			case BookmarkContext.valuesList:
				this.mappedKind = ToolboxDesigner.childSession;
				break;
			case BookmarkContext.colorHandle:
				this.mappedKind = ToolboxDesigner.variableList;
				break;
			case BookmarkContext.queryCache:
				this.mappedKind = ToolboxDesigner.firstNames;
				break;
			case BookmarkContext.filterHeader:
				this.mappedKind = ToolboxDesigner.childKeywords;
				break;
			case BookmarkContext.addressPosition:
				this.mappedKind = ToolboxDesigner.variableLength;
				break;
			// Any kind outside the sixteen listed cases, including values not named in the enum,
			// maps to keywordsEnabled.
			default:
				this.mappedKind = ToolboxDesigner.keywordsEnabled;
				break;
			}

			generatorAvailable = name;
		}

		#endregion

		#region Properties

		internal BookmarkContext OrderQueue
		{
			get
			{
				return this.kind;
			}
		}

		internal ToolboxDesigner EditAction
		{
			get
			{
				return this.mappedKind;
			}
		}

		#endregion
	}
}
