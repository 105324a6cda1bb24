/*
 * Holds the state of one text run: glyph records, positions, advances, font, two ClientScope
 * values, a feature mask, a lookup index, text and a depth limit. Each is exposed through a plain
 * get/set property. ViewAspect builds an instance from code points. It leaves positions, advances,
 * both ClientScope values and text null. It never sets maxDepth, so that stays 0 until ViewXmlFile
 * is assigned.
 */
namespace MivaFen.Wpf
{
	class DriveFactory
	{
		private ActionScope state;
		private int position;
		private long features;
		private MemoryFactory font;
		private int start;
		private int length;
		private RegistryProvider[] glyphs;
		private LineList positions;
		private LineList advances;
		private ClientScope script;
		private ClientScope language;
		private int lookupIndex;
		private string text;
		private int maxDepth;

		internal ActionScope ListCondition
		{
			get
			{
				return this.state;
			}

			set
			{
				this.state = value;
			}
		}

		internal int ClearDisk
		{
			get
			{
				return this.position;
			}

			set
			{
				this.position = value;
			}
		}

		internal long UpdateWindow
		{
			get
			{
				return this.features;
			}

			set
			{
				this.features = value;
			}
		}

		internal MemoryFactory UncheckGroup
		{
			get
			{
				return this.font;
			}

			set
			{
				this.font = value;
			}
		}

		internal int CleanContext
		{
			get
			{
				return this.start;
			}

			set
			{
				this.start = value;
			}
		}

		internal int OrderContext
		{
			get
			{
				return this.length;
			}

			set
			{
				this.length = value;
			}
		}

		internal RegistryProvider[] CleanBuilder
		{
			get
			{
				return this.glyphs;
			}

			set
			{
				this.glyphs = value;
			}
		}

		internal LineList BuildResource
		{
			get
			{
				return this.positions;
			}

			set
			{
				this.positions = value;
			}
		}

		internal LineList FindPage
		{
			get
			{
				return this.advances;
			}

			set
			{
				this.advances = value;
			}
		}

		internal ClientScope UncheckEditor
		{
			get
			{
				return this.script;
			}

			set
			{
				this.script = value;
			}
		}

		internal ClientScope ReduceNode
		{
			get
			{
				return this.language;
			}

			set
			{
				this.language = value;
			}
		}

		internal int ReduceMenuItem
		{
			get
			{
				return this.lookupIndex;
			}

			set
			{
				this.lookupIndex = value;
			}
		}

		internal string PrintDrive
		{
			get
			{
				return this.text;
			}

			set
			{
				this.text = value;
			}
		}

		/// <summary>
		/// DeviceAttribute.ProcessSelection stops pushing once its stack holds ViewXmlFile + 2
		/// entries.
		/// </summary>
		internal int ViewXmlFile
		{
			get
			{
				return this.maxDepth;
			}

			set
			{
				this.maxDepth = value;
			}
		}

		internal static DriveFactory ViewAspect(int[] codePoints, MemoryFactory font)
		{
			DriveFactory result = new DriveFactory();

			RegistryProvider[] glyphs = CreateGlyphs(codePoints);

			result.state = ActionScope.managerInitialized;
			result.features = 0;
			result.position = 0;
			result.font = font;
			result.start = 0;
			// The run spans every code point, from start 0, with one glyph record for each.
			result.length = codePoints.Length;
			result.glyphs = glyphs;
			result.positions = null;
			result.advances = null;
			result.script = null;
			result.language = null;
			// lookupIndex starts at -1, which no array index can take.
			result.lookupIndex = -1;
			result.text = null;

			return result;
		}

		/// <summary>
		/// Builds one RegistryProvider per code point by decoding the byte that
		/// TextFileLoader.UpdateWindow returns for it. The low five bits become the TestAssembly
		/// ImageLoader value. Bits 5–6 give an offset of 0 to 3, and bit 7 gives that offset's
		/// sign.
		/// </summary>
		private static RegistryProvider[] CreateGlyphs(int[] codePoints)
		{
			RegistryProvider[] glyphs = new RegistryProvider[codePoints.Length];

			for (int i = 0; i < glyphs.Length; i++)
			{
				glyphs[i] = new RegistryProvider();

				glyphs[i].DeployOutline = codePoints[i];

				byte info = TextFileLoader.UpdateWindow(codePoints[i]);

				glyphs[i].TestAssembly = (ImageLoader)(info & 31);

				// For a byte with bits 5–6 equal to 2 and bit 7 set, the offset is -2:
				// UpdateWindow becomes the code point minus 2, and UncheckGroup becomes
				// EmulatorManager.managerInitialized. An offset of 0 leaves both fields
				// unassigned.
				int offset = (info >> 5) & 3;
				if (offset != 0)
				{
					int negative = (info >> 7) & 1;

					int sign = 1;
					EmulatorManager kind = EmulatorManager.logPosition;

					if (negative == 1)
					{
						sign = -1;
						kind = EmulatorManager.managerInitialized;
					}

					offset = sign * offset;
					glyphs[i].UpdateWindow = codePoints[i] + offset;
					glyphs[i].UncheckGroup = kind;
				}

				// RegisterMemory starts as a copy of TestAssembly.
				glyphs[i].RegisterMemory = glyphs[i].TestAssembly;

				glyphs[i].ListCondition = false;
				glyphs[i].ClearDisk = false;

				// Two ImageLoader values set ListCondition and three others set ClearDisk, so at
				// most one flag is true. Any other value leaves both false.
				if (glyphs[i].TestAssembly == ImageLoader.filterMap || glyphs[i].TestAssembly == ImageLoader.generatorDisposed)
				{
					glyphs[i].ListCondition = true;
				}
				else if (glyphs[i].TestAssembly == ImageLoader.firstId || glyphs[i].TestAssembly == ImageLoader.nameMap || glyphs[i].TestAssembly == ImageLoader.currentNode)
				{
					glyphs[i].ClearDisk = true;
				}

				glyphs[i].CleanContext = 0;
				glyphs[i].OrderContext = 0;
				// CleanBuilder and BuildResource both start as the record's own index.
				glyphs[i].CleanBuilder = i;
				glyphs[i].BuildResource = i;
			}

			return glyphs;
		}
	}
}
