/*
 * Holds the state of one editor pass: a current image, counters, two DeploymentHelper and two
 * ControlResolver slots, and one ActivatorLoader per input code. AllocateVector builds the loaders
 * through ExitReference and sets every other field to a starting value. Each loader is derived
 * from the flag byte that TemplateSite.OrderBuilder returns for its code. That byte sets the
 * loader's token, an optional signed offset to a partner code, and two classification flags.
 */
using MivaFen;
using MivaFen.Interactive.AcroForms;
using MivaFen.Zoo;

namespace MivaFen.Xamarin.Mac
{
	internal class EditorSerializer
	{
		private ImageInfo previousFilter;

		private int firstValues;

		private long lockHandle;

		private ActivatorFactory nextPath;

		private int childManager;

		private int variableDisposed;

		private ActivatorLoader[] urlPosition;

		private DeploymentHelper parentPropStore;

		private DeploymentHelper valuesAvailable;

		private ControlResolver lineCache;

		private ControlResolver syncObjectPosition;

		private int lockInitialized;

		private string childVersion;

		private int currentValues;

		internal ImageInfo InsertResource
		{
			get
			{
				return this.previousFilter;
			}
			set
			{
				this.previousFilter = value;
			}
		}

		internal int SplitVector
		{
			get
			{
				return this.firstValues;
			}
			set
			{
				this.firstValues = value;
			}
		}

		internal long OrderBuilder
		{
			get
			{
				return this.lockHandle;
			}
			set
			{
				this.lockHandle = value;
			}
		}

		internal ActivatorFactory OrderServer
		{
			get
			{
				return this.nextPath;
			}
			set
			{
				this.nextPath = value;
			}
		}

		internal int ResolveConnection
		{
			get
			{
				return this.childManager;
			}
			set
			{
				this.childManager = value;
			}
		}

		internal int UpdatePath
		{
			get
			{
				return this.variableDisposed;
			}
			set
			{
				this.variableDisposed = value;
			}
		}

		internal ActivatorLoader[] ChangeDrive
		{
			get
			{
				return this.urlPosition;
			}
			set
			{
				this.urlPosition = value;
			}
		}

		internal DeploymentHelper ResolveMenu
		{
			get
			{
				return this.parentPropStore;
			}
			set
			{
				this.parentPropStore = value;
			}
		}

		internal DeploymentHelper ChangeMenu
		{
			get
			{
				return this.valuesAvailable;
			}
			set
			{
				this.valuesAvailable = value;
			}
		}

		internal ControlResolver GeneratePlugin
		{
			get
			{
				return this.lineCache;
			}
			set
			{
				this.lineCache = value;
			}
		}

		internal ControlResolver AllocateConfig
		{
			get
			{
				return this.syncObjectPosition;
			}
			set
			{
				this.syncObjectPosition = value;
			}
		}

		internal int SelectBookmark
		{
			get
			{
				return this.lockInitialized;
			}
			set
			{
				this.lockInitialized = value;
			}
		}

		internal string OrderSymbol
		{
			get
			{
				return this.childVersion;
			}
			set
			{
				this.childVersion = value;
			}
		}

		internal int PrintForm
		{
			get
			{
				return this.currentValues;
			}
			set
			{
				this.currentValues = value;
			}
		}

		/// <summary>
		/// Returns a new instance in which SelectBookmark starts at -1. PrintForm is not assigned
		/// here, so it keeps the int default of 0. A null code array throws when its Length is
		/// read.
		/// </summary>
		internal static EditorSerializer AllocateVector(int[] previousFilter, ActivatorFactory firstValues)
		{
			EditorSerializer editorSerializer = new EditorSerializer();
			ActivatorLoader[] loaders = ExitReference(previousFilter);
			editorSerializer.previousFilter = ImageInfo.firstValues;
			editorSerializer.lockHandle = 0L;
			editorSerializer.firstValues = 0;
			editorSerializer.nextPath = firstValues;
			editorSerializer.childManager = 0;
			// UpdatePath records how many codes, and so how many loaders, the instance started
			// with; an empty array gives 0.
			editorSerializer.variableDisposed = previousFilter.Length;
			editorSerializer.urlPosition = loaders;
			editorSerializer.parentPropStore = null;
			editorSerializer.valuesAvailable = null;
			editorSerializer.lineCache = null;
			editorSerializer.syncObjectPosition = null;
			editorSerializer.lockInitialized = -1;
			editorSerializer.childVersion = null;
			return editorSerializer;
		}

		private static ActivatorLoader[] ExitReference(int[] previousFilter)
		{
			ActivatorLoader[] loaders = new ActivatorLoader[previousFilter.Length];
			for (int i = 0; i < loaders.Length; i++)
			{
				loaders[i] = new ActivatorLoader();
				loaders[i].DisposeMenuItem = previousFilter[i];
				byte flags = TemplateSite.OrderBuilder(previousFilter[i]);
				// The low five bits of the flag byte select the token, so only token values 0 to
				// 31 can occur.
				loaders[i].ProcessBookmark = (XmlFileToken)(flags & 31);
				// Bits 5 and 6 give a distance of 0 to 3. A distance of zero skips the partner
				// offset, and OrderBuilder and OrderServer are then not assigned.
				int distance = flags >> 5 & 3;
				if (distance != 0)
				{
					// Bit 7 picks the direction. For example, flags 197 (binary 11000101) give
					// token 5, distance 2 and direction 1. OrderBuilder then becomes the code
					// minus 2, with side ProcessProvider.firstValues.
					int direction = flags >> 7 & 1;
					int sign = 1;
					ProcessProvider side = ProcessProvider.previousFilter;
					if (direction == 1)
					{
						sign = -1;
						side = ProcessProvider.firstValues;
					}
					distance = sign * distance;
					loaders[i].OrderBuilder = previousFilter[i] + distance;
					loaders[i].OrderServer = side;
				}
				loaders[i].PublishIcon = loaders[i].ProcessBookmark;
				loaders[i].InsertResource = false;
				loaders[i].SplitVector = false;
				// The two classifications exclude each other: a token sets InsertResource,
				// SplitVector, or neither, but never both.
				if (loaders[i].ProcessBookmark == XmlFileToken.valuesAvailable || loaders[i].ProcessBookmark == XmlFileToken.variableDisposed)
				{
					loaders[i].InsertResource = true;
				}
				else if (loaders[i].ProcessBookmark == XmlFileToken.handlerInstance || loaders[i].ProcessBookmark == XmlFileToken.logMap || loaders[i].ProcessBookmark == XmlFileToken.firstSession)
				{
					loaders[i].SplitVector = true;
				}
				loaders[i].ResolveConnection = 0;
				loaders[i].UpdatePath = 0;
				// ChangeDrive and ResolveMenu both start at the loader's own index in the array.
				loaders[i].ChangeDrive = i;
				loaders[i].ResolveMenu = i;
			}
			return loaders;
		}
	}
}
