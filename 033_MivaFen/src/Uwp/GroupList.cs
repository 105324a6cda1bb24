/*
 * Builds glyph substitution lookups for the init, medi, fina and isol forms and for three rlig
 * ligature sets, then applies them to glyphs. AddMenu runs AddPlugin, which asks stateManager for
 * a value for each of the seven tags and, when that value is nonzero, builds a lookup through
 * CheckGroup and converts it with DeviceOptions. Kept results are packed into three parallel
 * arrays, with their count in keywordsSet. CloneFunction later walks those arrays, selecting each
 * stored value before it resolves that slot's lookup.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
	internal class GroupList
	{
		private int keywordsSet = 0;
		private int[] handlerInstance = null;
		private ToolboxScope[] wrapperCollection = null;
		private PluginDictionary[] pathInitialized = null;

		/// <summary>
		/// Seven tags, indexed by the shapeType that CheckGroup receives; rlig appears three times
		/// because indexes 4, 5 and 6 each build from a different ligature table. Its length sizes
		/// every per-instance array.
		/// </summary>
		private static uint[] sessionLength = new uint[]
		{
			NodeOptions.CleanAspect('i', 'n', 'i', 't'),
			NodeOptions.CleanAspect('m', 'e', 'd', 'i'),
			NodeOptions.CleanAspect('f', 'i', 'n', 'a'),
			NodeOptions.CleanAspect('i', 's', 'o', 'l'),
			NodeOptions.CleanAspect('r', 'l', 'i', 'g'),
			NodeOptions.CleanAspect('r', 'l', 'i', 'g'),
			NodeOptions.CleanAspect('r', 'l', 'i', 'g')
		};

		internal GroupList()
		{
			this.keywordsSet = 0;
			this.handlerInstance = new int[sessionLength.Length];
			this.wrapperCollection = new ToolboxScope[sessionLength.Length];
			this.pathInitialized = new PluginDictionary[sessionLength.Length];
		}

		internal int CleanAspect
		{
			get
			{
				return this.keywordsSet;
			}

			set
			{
				this.keywordsSet = value;
			}
		}

		internal int[] UnregisterNetwork
		{
			get
			{
				return this.handlerInstance;
			}
		}

		internal ToolboxScope[] FormatDomain
		{
			get
			{
				return this.wrapperCollection;
			}
		}

		internal PluginDictionary[] CopyDeployment
		{
			get
			{
				return this.pathInitialized;
			}
		}

		//Get the NSL substitutions from the GSUB table.
		internal static GroupList AddMenu(BuilderQueue stateManager, OtfFont font)
		{
			GroupList substitution = new GroupList();

			if (substitution.AddPlugin(stateManager, font) == true)
			{
				return substitution;
			}

			if (substitution.ExitDockingPane(stateManager, font) == true)
			{
				return substitution;
			}

			// Null means neither path produced a lookup, since ExitDockingPane returns false, so
			// callers must check for it.
			return null;
		}

		private bool AddPlugin(BuilderQueue stateManager, OtfFont font)
		{
			// Each kept lookup is converted here into the form that CloneFunction later resolves.
			DeviceOptions gSub = new DeviceOptions(font.SelectAddin);
			int n = 0;
			for (int i = 0; i < sessionLength.Length; i++)
			{
				// Slot n is rewritten on each pass and advances only when a lookup is kept, so
				// kept entries are packed at the front. A tag whose value is zero, or whose lookup
				// comes back null, leaves no entry.
				this.handlerInstance[n] = stateManager.EnableConnection.DisconnectQueue((AssemblyQueue)sessionLength[i]);
				if (this.handlerInstance[n] != 0)
				{
					this.wrapperCollection[n] = CheckGroup(stateManager, font, i);
					if (this.wrapperCollection[n] != null)
					{
						this.pathInitialized[n] = gSub.DisconnectBitmap(this.wrapperCollection[n]);
						n += 1;
					}
				}
			}

			this.keywordsSet = n;

			return n > 0;
		}

		private bool ExitDockingPane(BuilderQueue stateManager, OtfFont font)
		{
			return false;
		}

		/// <summary>
		/// 0=init, 1=medi
		/// 2=fina, 3=isol
		/// 4, 5, 6=rlig
		/// </summary>
		private ToolboxScope CheckGroup(BuilderQueue stateManager, OtfFont font, int shapeType)
		{
			// Example: shapeType 2 (fina) goes to FindXmlFile with column 2, shapeType 5 builds
			// ligatures from OutlineOptions.keywordsSet, and any value above 6 yields null.
			if (shapeType < 4)
			{
				return FindXmlFile(stateManager, font, shapeType);
			}

			if (shapeType == 4)
			{
				return DisconnectQueue(stateManager, font, OutlineOptions.wrapperCollection, 8);
			}

			if (shapeType == 5)
			{
				return DisconnectQueue(stateManager, font, OutlineOptions.keywordsSet, 8);
			}

			if (shapeType == 6)
			{
				return DisconnectQueue(stateManager, font, OutlineOptions.handlerInstance, 0);
			}

			return null;
		}

		private ToolboxScope FindXmlFile(BuilderQueue stateManager, OtfFont font, int shapeType)
		{
			int[] alternate1 = new int[179];
			int[] alternate2 = new int[179];
			int c = 0;
			// Walks 179 consecutive code points starting at 1569, reading row i - 1569 of
			// AddinType.wrapperCollection at column shapeType as the replacement code point.
			for (int i = 1569; i < (1569 + 179); i++)
			{
				int replace = AddinType.wrapperCollection[i - 1569][shapeType];
				int ugi = font.SplitProject(i, null);
				int replaceUgi = font.SplitProject(replace, null);
				// A pair is kept only when a replacement exists, both code points have glyphs
				// (SplitProject returns -1 otherwise), the glyphs differ and both fit in 16 bits.
				// Example: if 1570 maps to glyph 300 and its replacement to glyph 512, then 300
				// and 512 are stored at position c.
				if (replace != 0 && ugi != -1 && replaceUgi != -1 && ugi != replaceUgi && ugi <= 0xFFFF && replaceUgi <= 0xFFFF)
				{
					alternate1[c] = ugi;
					alternate2[c] = replaceUgi;
					c++;
				}
			}

			// With no usable pair there is no lookup; CheckGroup passes the null up and AddPlugin
			// skips the tag.
			if (c == 0)
			{
				return null;
			}

			DockingPaneLoader list = new DockingPaneLoader();
			list.DeployMemory = 2;
			list.EditNode = new LineProvider(alternate1, alternate1.Length);
			// Replacement glyphs sit in the same order as the first glyphs they replace.
			list.SaveTeltanex = alternate2;
			ToolboxScope substitution = new ToolboxScope();
			substitution.DeployDockingPane = 1;
			substitution.ChangeToolbox = new StoreAttribute[1];
			substitution.ChangeToolbox[0] = list;
			return substitution;
		}

		private ToolboxScope DisconnectQueue(BuilderQueue stateManager, OtfFont font, OutlineOptions.XmlFileFactory[] xmlIcoList, int lookupType)
		{
			int[] alternate1 = new int[xmlIcoList.Length];
			int[] alternate2 = new int[xmlIcoList.Length];
			int c = 0;
			// The first pass keeps only entries whose first code point has a glyph. It records
			// that glyph in alternate1 and the entry's index in alternate2, so the second pass can
			// find the entry again.
			for (int i = 0; i < alternate1.Length; i++)
			{
				int replace = xmlIcoList[i].OrderPane;
				int ugi = font.SplitProject(replace, null);
				if (ugi != -1)
				{
					alternate1[c] = ugi;
					alternate2[c] = i;
					c++;
				}
			}

			LineProvider replaceList = new LineProvider(alternate1, c);

			List<ProjectType[]> targetList = new List<ProjectType[]>();
			// Scratch buffer reused for every ligature. Its length comes from the first entry's
			// first ligature, so no ligature may list more component code points than that.
			int[] replace1 = new int[xmlIcoList[0].CloseConfig[0].OrderPane.Length];

			for (int i = 0; i < c; i++)
			{
				OutlineOptions.XmlFileFactory ico = xmlIcoList[alternate2[i]];

				List<ProjectType> restList = new List<ProjectType>();

				for (int j = 0; j < ico.CloseConfig.Length; j++)
				{
					ProjectType rest = new ProjectType();
					// A ligature is dropped when its result code point has no glyph, or when any
					// component code point is zero or has no glyph.
					int resultGI = ico.CloseConfig[j].CloseConfig;
					int glyphIndex = font.SplitProject(resultGI, null);
					if (glyphIndex != -1)
					{
						rest.CloseNode = glyphIndex;
						int[] additionalGIs = ico.CloseConfig[j].OrderPane;
						bool isCodeValid = true;
						int codeIndex = 0;
						for (int k = 0; k < additionalGIs.Length; k++)
						{
							int codepoint = ico.CloseConfig[j].OrderPane[k];
							int codepointGI = font.SplitProject(codepoint, null);
							if (codepoint == 0 || codepointGI == -1)
							{
								isCodeValid = false;
								break;
							}
							else
							{
								replace1[codeIndex] = codepointGI;
								codeIndex++;
							}
						}

						if (isCodeValid == true)
						{
							rest.ToggleStub = new int[codeIndex];
							// Example: components mapping to glyphs 41 and 42 with result glyph
							// 900 give CloseNode 900 and ToggleStub [41, 42]. The copy lets the
							// scratch buffer be reused.
							Array.Copy(replace1, 0, rest.ToggleStub, 0, codeIndex);
							restList.Add(rest);
						}
					}
				}

				if (restList.Count == 0)
				{
					// A first glyph with no surviving ligature is removed from the coverage list,
					// so only glyphs that added an entry to targetList remain in it.
					replaceList.ReduceRegistry(alternate1[i]);
				}
				else
				{
					targetList.Add(restList.ToArray());
				}
			}

			// When no first glyph has a usable ligature, this path returns null.
			if (targetList.Count == 0)
			{
				return null;
			}

			ToolbarStream st = new ToolbarStream();
			st.EditNode = replaceList;
			st.RebuildDirectory = targetList.ToArray();

			ToolboxScope substitution = new ToolboxScope();
			substitution.DeployDockingPane = 4;
			substitution.ChangeToolbox = new StoreAttribute[1];
			substitution.ChangeToolbox[0] = st;
			return substitution;
		}

		internal void CloneFunction(OtfFont font, ActivatorContext glyphs)
		{
			DeviceOptions instance = new DeviceOptions(font.SelectAddin);
			// One Project over the glyphs is shared by every lookup, and the lookups are applied
			// in array order.
			Project gSubHandler = new Project(0, font, glyphs, null);
			for (int i = 0; i < this.wrapperCollection.Length; i++)
			{
				// Loops over all seven slots rather than the packed count; the null check skips
				// slots that AddPlugin did not fill.
				if (this.wrapperCollection[i] != null)
				{
					// This slot's stored value is selected before its lookup is resolved, so each
					// ResolveIcon call runs with the value kept for that lookup.
					gSubHandler.ChangeSelection(this.handlerInstance[i], true);
					if (this.pathInitialized[i] != null)
					{
						ServerSerializer.ResolveIcon(gSubHandler, instance, this.pathInitialized[i]);
					}
				}
			}
		}
	}
}
