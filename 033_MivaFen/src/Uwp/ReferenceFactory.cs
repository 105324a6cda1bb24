/*
 * Gathers, for up to seven four-character tags, an id from the DiskFactory's JoinRegistry and a
 * table built from the font, then applies them in RegisterOutline. ViewSelection runs CopyAction,
 * which fills the parallel arrays idInitialized, pathAvailable and handler in compacted order and
 * records the count. FormatBitmap sends tags 0–3 to EditOptions, which builds value pairs over a
 * fixed range, and tags 4–6 to DeleteGroup, which builds per-value lists from PluginQueue tables.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Uwp
{
	internal class ReferenceFactory
	{
		#region ReferenceFactory
		/// <summary>
		/// Each array gets one slot per nodeMap tag, which is the most CopyAction can fill.
		/// </summary>
		internal ReferenceFactory()
		{
			this.keywordsToken = 0;

			this.idInitialized = new int[ReferenceFactory.nodeMap.Length];

			this.pathAvailable = new ImageInfo[ReferenceFactory.nodeMap.Length];

			this.handler = new AddinInvoker[ReferenceFactory.nodeMap.Length];
		}
		#endregion

		#region Methods

		#region Creation
		/// <summary>
		/// Returns null when CopyAction keeps no tag, because ProcessCondition as shown returns
		/// false.
		/// </summary>
		internal static ReferenceFactory ViewSelection(DiskFactory keywordsToken, MivaFen.Graphics.Fonts.Otf.OtfFont idInitialized)
		{
			ReferenceFactory referenceFactory = new ReferenceFactory();

			if (referenceFactory.CopyAction(keywordsToken, idInitialized)) return referenceFactory;

			if (referenceFactory.ProcessCondition(keywordsToken, idInitialized)) return referenceFactory;

			return null;
		}
		#endregion

		#region Init
		/// <summary>
		/// resultContainer is both the write slot and the kept count. A zero registry id or a null
		/// table leaves it unchanged, so the next tag overwrites that slot: if tags 0 and 2 succeed
		/// and 1 fails, slots 0 and 1 are filled and the count is 2. Slots at or past the count
		/// hold null in pathAvailable.
		/// </summary>
		private bool CopyAction(DiskFactory keywordsToken, MivaFen.Graphics.Fonts.Otf.OtfFont idInitialized)
		{
			QueueOptions namePool = new QueueOptions(idInitialized.CheckNode);

			int resultContainer = 0;

			for (int index = 0; index < ReferenceFactory.nodeMap.Length; index++)
			{
				this.idInitialized[resultContainer] = keywordsToken.JoinRegistry.EditOptions((BookmarkInvoker)ReferenceFactory.nodeMap[index]);

				if (this.idInitialized[resultContainer] != 0)
				{
					this.pathAvailable[resultContainer] = this.FormatBitmap(keywordsToken, idInitialized, index);

					if (this.pathAvailable[resultContainer] != null)
					{
						this.handler[resultContainer] = namePool.GenerateServer(this.pathAvailable[resultContainer]);

						resultContainer++;
					}
				}
			}

			this.keywordsToken = resultContainer;

			return resultContainer > 0 ? true : false;
		}

		private bool ProcessCondition(DiskFactory keywordsToken, MivaFen.Graphics.Fonts.Otf.OtfFont idInitialized)
		{
			return false;
		} 
		#endregion

		#region EnableControl
		/// <summary>
		/// Tags 4, 5 and 6 are all 'rlig' but each takes a different PluginQueue table; any index
		/// above 6 yields null.
		/// </summary>
		private ImageInfo FormatBitmap(DiskFactory keywordsToken, MivaFen.Graphics.Fonts.Otf.OtfFont idInitialized, int index)
		{
			if (index < 4) return this.EditOptions(keywordsToken, idInitialized, index);

			switch (index)
			{
				case 4: return this.DeleteGroup(keywordsToken, idInitialized, PluginQueue.pathAvailable, 8);
				case 5: return this.DeleteGroup(keywordsToken, idInitialized, PluginQueue.keywordsToken, 8);
				case 6: return this.DeleteGroup(keywordsToken, idInitialized, PluginQueue.idInitialized, 0);
				default: return null;
			}
		}

		/// <summary>
		/// Scans the 179 values from 1569 to 1747 and pairs each one with the entry in column index
		/// of the StoreService table. A pair is kept only when that entry is nonzero, both values
		/// resolve (not -1), both fit in 16 bits and they differ. Both arrays have one slot per
		/// iteration, so they cannot overflow.
		/// </summary>
		private ImageInfo EditOptions(DiskFactory keywordsToken, MivaFen.Graphics.Fonts.Otf.OtfFont idInitialized, int index)
		{
			int[] resultContainer = new int[179];

			int[] statusMap = new int[179];

			int symbolFor = 0;

			for (int line = 1569; line < 1748; line++)
			{
				int preferredLocation = StoreService.pathAvailable[line - 1569][index];

				int newKeywords = idInitialized.ResolveXmlFile(line, null);

				int sortStyle = idInitialized.ResolveXmlFile(preferredLocation, null);

				if (preferredLocation != 0 && newKeywords != -1 && sortStyle != -1 && newKeywords != sortStyle && newKeywords <= 65535 && sortStyle <= 65535)
				{
					resultContainer[symbolFor] = newKeywords;

					statusMap[symbolFor] = sortStyle;

					symbolFor++;
				}
			}

			// With no kept pair there is no table, so CopyAction drops this tag.
			if (symbolFor == 0) return null;

			PageAttribute pageAttribute = new PageAttribute();
			pageAttribute.QuoteFile = 2;
			pageAttribute.ShowComponent = new NetworkFactory(resultContainer, symbolFor);
			// The whole 179-slot array is passed on, but only the first symbolFor slots are
			// meaningful.
			pageAttribute.FormatStub = statusMap;

			ImageInfo imageInfo = new ImageInfo { ClearReference = 1, ReplaceProcess = new TreeNodeToken[1] };
			imageInfo.ReplaceProcess[0] = pageAttribute;

			return imageInfo;
		}

		/// <summary>
		/// First resolves each WindowSite's own value and keeps the found ones in order, with their
		/// source positions in statusMap. Then, for each kept site, every CheckLine entry whose
		/// leading value and all of whose components resolve becomes a PackageStack.
		/// </summary>
		private ImageInfo DeleteGroup(DiskFactory keywordsToken, MivaFen.Graphics.Fonts.Otf.OtfFont idInitialized, PluginQueue.WindowSite[] index, int handler)
		{
			int[] resultContainer = new int[index.Length];

			int[] statusMap = new int[index.Length];

			int symbolFor = 0;

			// The buffer is sized from the first site's first entry, so no entry's ResolveSymbol
			// may be longer than that one.
			int[] componentBuffer = new int[index[0].CheckLine[0].ResolveSymbol.Length];

			int offset = 0;

			for (int line = 0; line < resultContainer.Length; line++)
			{
				int preferredLocation = index[line].ResolveSymbol;

				int newKeywords = idInitialized.ResolveXmlFile(preferredLocation, null);

				if (newKeywords != -1)
				{
					resultContainer[symbolFor] = newKeywords;

					statusMap[symbolFor] = line;

					symbolFor++;
				}
			}

			ToolbarSite toolbarSite = new ToolbarSite();

			toolbarSite.ShowComponent = new NetworkFactory(resultContainer, symbolFor);

			List<PackageStack[]> setupSpecifications = new List<PackageStack[]>();

			for (int line = 0; line < symbolFor; line++)
			{
				PluginQueue.WindowSite classNode = index[statusMap[line]];

				List<PackageStack> entryAttributes = new List<PackageStack>();

				for (int fontForm = 0; fontForm < classNode.CheckLine.Length; fontForm++)
				{
					PackageStack substitutionRule = new PackageStack();

					int preferredLocation = classNode.CheckLine[fontForm].CheckLine;

					int newKeywords = idInitialized.ResolveXmlFile(preferredLocation, null);

					if (newKeywords != -1)
					{
						substitutionRule.UpdateDeployment = newKeywords;

						bool flag = true;

						offset = 0;

						for (int contentResult = 0; contentResult < classNode.CheckLine[fontForm].ResolveSymbol.Length; contentResult++)
						{
							int form = classNode.CheckLine[fontForm].ResolveSymbol[contentResult];

							int sortName = idInitialized.ResolveXmlFile(form, null);

							// A zero or unresolved component rejects the whole entry, and the
							// partly filled buffer is discarded.
							if (form == 0 || sortName == -1)
							{
								flag = false;

								break;
							}

							componentBuffer[offset++] = sortName;
						}

						if (flag)
						{
							substitutionRule.ConnectConfig = new int[offset];

							Array.Copy(componentBuffer, 0, substitutionRule.ConnectConfig, 0, offset);

							entryAttributes.Add(substitutionRule);
						}
					}
				}

				// A site with no valid entries goes to PublishSelection but still gets an empty
				// array, which keeps setupSpecifications aligned with the symbolFor positions in
				// ShowComponent.
				if (entryAttributes.Count == 0) toolbarSite.ShowComponent.PublishSelection(resultContainer[line]); 
				setupSpecifications.Add(entryAttributes.ToArray());
			}

			// There is one array per kept site, so this is null only when no site value resolved.
			if (setupSpecifications.Count == 0) return null;

			toolbarSite.ListStub = setupSpecifications.ToArray();

			ImageInfo imageInfo = new ImageInfo { ClearReference = 4, ReplaceProcess = new TreeNodeToken[1] };
			imageInfo.ReplaceProcess[0] = toolbarSite;

			return imageInfo;
		}
		#endregion

		#region Outline
		/// <summary>
		/// For each slot that has a table, registers its id on one shared DiskTree through
		/// QuotePlugin, then runs EnableControl with that slot's handler; the bool result is not
		/// used. Slots without a table are skipped.
		/// </summary>
		internal void RegisterOutline(MivaFen.Graphics.Fonts.Otf.OtfFont keywordsToken, DialogList idInitialized)
		{
			QueueOptions namePool = new QueueOptions(keywordsToken.CheckNode);

			DiskTree glyphs = new DiskTree(0, keywordsToken, idInitialized, null);

			for (int index = 0; index < this.pathAvailable.Length; index++)
			{
				if (this.pathAvailable[index] != null)
				{
					glyphs.QuotePlugin(this.idInitialized[index], true);

					if (this.handler[index] != null)
					{
						bool flag = DockingPaneContext.EnableControl(glyphs, namePool, this.handler[index]);
					}
				}
			}
		}
		#endregion 
		#endregion

		#region Private
		/// <summary>
		/// Position matters, because FormatBitmap switches on the index, so the three 'rlig'
		/// entries each get a different table.
		/// </summary>
		private static uint[] nodeMap = new uint[]
		{
			TreeNodeSite.ExitAssembly('i', 'n', 'i', 't'),
			TreeNodeSite.ExitAssembly('m', 'e', 'd', 'i'),
			TreeNodeSite.ExitAssembly('f', 'i', 'n', 'a'),
			TreeNodeSite.ExitAssembly('i', 's', 'o', 'l'),
			TreeNodeSite.ExitAssembly('r', 'l', 'i', 'g'),
			TreeNodeSite.ExitAssembly('r', 'l', 'i', 'g'),
			TreeNodeSite.ExitAssembly('r', 'l', 'i', 'g')
		};

		internal int ExitAssembly
		{
			get
			{
				return this.keywordsToken;
			}

			set
			{
				this.keywordsToken = value;
			}
		}

		internal int[] PublishFile
		{
			get
			{
				return this.idInitialized;
			}
		}

		internal ImageInfo[] ShowCommand
		{
			get
			{
				return this.pathAvailable;
			}
		}

		internal AddinInvoker[] PrintActivity
		{
			get
			{
				return this.handler;
			}
		}

		private int keywordsToken;

		private int[] idInitialized;

		private ImageInfo[] pathAvailable;

		private AddinInvoker[] handler; 
		#endregion
	}
}
