/*
 * Turns strings into byte sequences and supplies per-character and font-wide numbers, picking one
 * of three paths for each request. When PrintReference matches, text goes through
 * IncreaseAssistant and is then encoded as text. When a CommandType mapping is held in
 * firstContainer, characters become codes through that map. Otherwise rootAddress encodes the
 * string. The constructors build the mapping and the QuoteRegistry dictionary from a FormSet, a
 * file, a stream, a System.Drawing.Font or another NodeTree. Most of them end in DisableEditor,
 * which rebuilds the valuesID triples and the lineLength metrics from that dictionary; constants
 * and strings come from ConfigSetDomainLoader and TextFileTokenDomainLoader lookups.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace MivaFen.Inspector
{
	public class NodeTree : DomainConverter
	{
		#region Fields.

		/// <summary>
		/// Code mapping used by every encoding and lookup method; when it is null, encoding falls
		/// back to rootAddress and GenerateEmulator falls back to valuesID.
		/// </summary>
		private CommandType firstContainer;
		/// <summary>
		/// Passed to each call into firstContainer (FreeStub, TestControl, ReduceImage,
		/// UpdateCommand), so all lookups on this instance share one DialogFactory.
		/// </summary>
		internal DialogFactory nodeInstance;
		/// <summary>
		/// Flat array filled by ExitEditor, which appends three entries for each item it reads;
		/// GenerateEmulator scans it only when firstContainer is null.
		/// </summary>
		private ushort[] valuesID;
		/// <summary>
		/// When true, ReplaceStore also hands the raw string to firstContainer.ReduceImage after
		/// recording its codes.
		/// </summary>
		protected bool windowList;
		/// <summary>
		/// Backing field read and written by SplitSymbol; SplitMenu resets it from a loaded
		/// constant.
		/// </summary>
		private bool idCache;
		/// <summary>
		/// Name string returned by AttachSymbol, taken either from the mapping's IncreaseAssistant
		/// or from a dictionary string entry.
		/// </summary>
		private string lineEnabled;

		#endregion

		#region Methods.

		/// <summary>
		/// Builds the converter around an existing FormSet dictionary. The flag decides whether an
		/// embedded StoreSettings is parsed into a mapping here.
		/// </summary>
		internal NodeTree(FormSet logID, bool firstContainer)
		{
			this.nodeInstance = new DialogFactory();

			this.cancelEnabled = logID;

			FormSet GenerateAuxDialog = this.QuoteRegistry[TextFileConverter.previousPropStore] as FormSet;
			if (GenerateAuxDialog != null)
			{
				StoreSettings firmwareDialog = GenerateAuxDialog[TextFileConverter.cancelMap] as StoreSettings;
				if (firmwareDialog != null && firstContainer)
				{
					// Parses the embedded StoreSettings data into a CommandType, and the name then
					// comes from that map. This runs only when the caller's flag is set.
					MethodLayout layoutConfig = new MethodLayout(firmwareDialog.RebuildProcess, ConfigSetDomainLoader.ReplaceFile(1332765), null);
					this.firstContainer = layoutConfig.PrintActivity();
					lineEnabled = this.firstContainer.IncreaseAssistant;
				}
				else
				{
					// Without a parsed map, the name is the dictionary string entry (or a loaded
					// default), with a leading part of loaded length cut off. Substring throws if
					// that string is shorter than the cut.
					lineEnabled = logID.EditStub(TextFileTokenDomainLoader.CloneDialog(86700), TextFileTokenDomainLoader.CloneDialog(1671)).Substring(ConfigSetDomainLoader.ReplaceFile(1332769));
					int ringWith = lineEnabled.IndexOf(TextFileTokenDomainLoader.CloneDialog(25844));
					// Looks for a loaded marker in the name; depending on the loaded comparison,
					// only the text after the marker is kept.
					if ((ringWith == ConfigSetDomainLoader.ReplaceFile(1332773) ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(1332777))
					{
						lineEnabled = lineEnabled.Substring(ringWith + ConfigSetDomainLoader.ReplaceFile(1332781));
					}
				}
			}

			// The ImageLayout is looked up at the top level first and, if absent, inside a nested
			// FormSet under the same key; if neither exists, an empty string selects rootAddress.
			ImageLayout GenerateBuildConfig = logID[TextFileConverter.generatorToken] as ImageLayout;
			if (GenerateBuildConfig == null)
			{
				FormSet tabSubDialog = logID[TextFileConverter.generatorToken] as FormSet;
				if (tabSubDialog != null)
					GenerateBuildConfig = tabSubDialog[TextFileConverter.lastMessage] as ImageLayout;
			}
			string rangeTimer = GenerateBuildConfig != null ? GenerateBuildConfig.ReduceImage : "";

			this.rootAddress = PaneSettings.ListNetwork(rangeTimer);

			this.windowList = ConfigSetDomainLoader.ReplaceFile(1332785) != 0;

			// Must run after cancelEnabled is stored, because DisableEditor reads its metrics from
			// the dictionary.
			this.DisableEditor();
		}

		/// <summary>
		/// Opens the file read-only with FileShare.ReadWrite, so other open handles do not block
		/// it. The using block disposes the stream when DisconnectTreeNode returns, so all parsing
		/// must finish inside that call.
		/// </summary>
		internal NodeTree(string logID, int firstContainer, double nodeInstance, bool valuesID, bool windowList, DialogFactory idCache)
		{
			using (FileStream fileNext = new FileStream(logID, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				this.DisconnectTreeNode(fileNext, firstContainer, nodeInstance, valuesID, windowList, idCache);
			}
		}

		/// <summary>
		/// The caller owns the stream; it is read by DisconnectTreeNode but not disposed here.
		/// </summary>
		internal NodeTree(Stream logID, int firstContainer, double nodeInstance, bool valuesID, bool windowList, DialogFactory idCache)
		{
			this.DisconnectTreeNode(logID, firstContainer, nodeInstance, valuesID, windowList, idCache);
		}

		/// <summary>
		/// Copies size, mapping, dictionary, metrics, encoder and windowList from the source but
		/// gives the copy its own DialogFactory. valuesID, idCache and lineEnabled are not copied
		/// and keep their defaults.
		/// </summary>
		internal NodeTree(NodeTree logID)
		{
			this.FreeStub = logID.FreeStub;
			this.firstContainer = logID.InsertProject;
			this.cancelEnabled = logID.QuoteRegistry;
			this.lineLength = logID.lineLength;
			this.rootAddress = logID.OpenIcon;
			this.windowList = logID.windowList;
			this.nodeInstance = new DialogFactory();
		}

		/// <summary>
		/// Chains to the full font constructor with a loaded flag and no factory; that constructor
		/// then creates a new DialogFactory.
		/// </summary>
		internal NodeTree(System.Drawing.Font logID, bool firstContainer) : this(logID, firstContainer, ConfigSetDomainLoader.ReplaceFile(1332801) != 0, null)
		{
		}

		internal NodeTree(System.Drawing.Font logID, bool firstContainer, bool nodeInstance, DialogFactory valuesID)
		{
			// The font size in points becomes FreeStub, which later scales DetachWindow,
			// UncheckServer and the FormatMethod spacing.
			this.FreeStub = logID.SizeInPoints;

			int[] idCache = CommandQueue.valuesID;
			if (valuesID == null)
				valuesID = new DialogFactory();
			this.nodeInstance = valuesID;
			int[] windowList;
			int[] valuesList;
			if (valuesID != null)
			{
				// Codes already collected by the factory are appended after the static
				// CommandQueue.valuesID list in a new array. The shared static array is copied
				// from, never written to.
				windowList = valuesID.PrintActivity();
				if (windowList.Length > ConfigSetDomainLoader.ReplaceFile(1332805))
				{
					valuesList = new int[idCache.Length + windowList.Length];
					Array.Copy(idCache, valuesList, idCache.Length);
					Array.Copy(windowList, ConfigSetDomainLoader.ReplaceFile(1332809), valuesList, idCache.Length, windowList.Length);
					idCache = valuesList;
				}
			}
			// XmlFileService reads the font restricted to the combined code list, and its result
			// becomes the mapping.
			XmlFileService lineService = new XmlFileService(logID, idCache);
			this.firstContainer = lineService.PrintActivity(valuesID, nodeInstance);

			// Finishes the shared setup: flags, encoder, name, dictionary from the mapping, then
			// DisableEditor.
			this.SplitMenu(firstContainer, nodeInstance);
		}

		#endregion

		#region Properties.

		/// <summary>
		/// Read by the copy constructor and FreeSolution to carry a parsed mapping over to another
		/// instance.
		/// </summary>
		internal CommandType InsertProject
		{
			get
			{
				return this.firstContainer;
			}
			set
			{
				this.firstContainer = value;
			}
		}

		internal override bool UpdateView
		{
			get 
			{ 
				return ConfigSetDomainLoader.ReplaceFile(1331873) != 0;
			}
		}

		/// <summary>
		/// Each assignment, changed or not, is followed by the base RebuildBookmark so dependent
		/// state is rebuilt.
		/// </summary>
		public override bool ListNetwork
		{
			get
			{
				return this.filterCollection;
			}
			set
			{
				this.filterCollection = value;
				this.RebuildBookmark();
			}
		}

		/// <summary>
		/// Same pattern as ListNetwork: store the flag, then call RebuildBookmark.
		/// </summary>
		public override bool EnableLine
		{
			get
			{
				return this.logCache;
			}
			set
			{
				this.logCache = value;
				this.RebuildBookmark();
			}
		}

		/// <summary>
		/// The setter acts only while the field is already true. It then stores the new value in
		/// the field and in the mapping's HideDeployment, and, depending on a loaded comparison,
		/// writes two fresh ImageLayout entries built from the name string.
		/// </summary>
		internal bool SplitSymbol
		{
			get { return this.idCache; }
			set
			{
				if (idCache)
				{
					this.idCache = value;
					this.firstContainer.HideDeployment = idCache;

					if ((idCache ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(1331877))
					{
						string openControl = this.QuoteRegistry.EditStub(TextFileTokenDomainLoader.CloneDialog(86700), "");
						int vectorToggle = openControl.IndexOf(TextFileTokenDomainLoader.CloneDialog(25844));
						if ((vectorToggle < ConfigSetDomainLoader.ReplaceFile(1331881) ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(1331885))
						{
							// If the marker is found, the name becomes a loaded prefix followed by
							// the text after the marker; otherwise the whole dictionary string is
							// used.
							openControl = TextFileTokenDomainLoader.CloneDialog(1671) + openControl.Substring(vectorToggle + ConfigSetDomainLoader.ReplaceFile(1331889));
						}

						this.QuoteRegistry[TextFileConverter.rootQuery] = new ImageLayout(openControl);
						this.QuoteRegistry[TextFileConverter.activeNames] = new ImageLayout(openControl);
					}
				}
			}
		}

		/// <summary>
		/// Selects the metrics FormSet at the top level under PrintReference, or else nested under
		/// the rootOutput WindowInfo. Neither branch checks for null, so the chosen entries must
		/// exist before this is read.
		/// </summary>
		internal override double DetachWindow
		{
			get
			{
				double extendDocument = ConfigSetDomainLoader.DetachDirectory(1331893);

				FormSet generateAuxDialogConfig = null;
				if (this.PrintReference)
				{
					generateAuxDialogConfig = this.QuoteRegistry[TextFileConverter.previousPropStore] as FormSet;
				}
				else
				{
					WindowInfo editValuesAssistant = this.QuoteRegistry[TextFileConverter.rootOutput] as WindowInfo;
					FormSet graphicsDialogStorage = editValuesAssistant[ConfigSetDomainLoader.ReplaceFile(1331901)] as FormSet;
					generateAuxDialogConfig = graphicsDialogStorage[TextFileConverter.previousPropStore] as FormSet;
				}

				// Tries one named metric first and a second one if the first is below a loaded
				// threshold, then falls back to a loaded constant. The result is multiplied by
				// FreeStub and divided by a loaded divisor.
				extendDocument = generateAuxDialogConfig.ToggleVector(TextFileTokenDomainLoader.CloneDialog(84306), ConfigSetDomainLoader.DetachDirectory(1331905));
				if (extendDocument < ConfigSetDomainLoader.DetachDirectory(1331913))
				{
					extendDocument = generateAuxDialogConfig.ToggleVector(TextFileTokenDomainLoader.CloneDialog(84355), ConfigSetDomainLoader.DetachDirectory(1331921));
					if (extendDocument < ConfigSetDomainLoader.DetachDirectory(1331929))
					{
						extendDocument = ConfigSetDomainLoader.DetachDirectory(1331937);
					}
				}

				return (this.FreeStub * extendDocument) / ConfigSetDomainLoader.DetachDirectory(1331945);
			}
		}

		internal override double UncheckServer
		{
			get
			{
				double autoForeignQuery = this.FreeStub;

				// Adds the GenerateEmulator value of lineLength to the absolute value of its
				// DetachWindow. Only when this sum passes a loaded threshold is it scaled by
				// FreeStub; otherwise FreeStub is returned unchanged.
				double minString = this.lineLength.GenerateEmulator + System.Math.Abs(this.lineLength.DetachWindow);
				if (minString > ConfigSetDomainLoader.DetachDirectory(1331953))
				{
					autoForeignQuery = (minString / ConfigSetDomainLoader.DetachDirectory(1331961)) * this.FreeStub;
				}
				return autoForeignQuery;
			}
		}

		/// <summary>
		/// Compares a dictionary string entry with a loaded string; the result selects the text
		/// path in the encoding methods and the lookup route in DetachWindow.
		/// </summary>
		internal override bool PrintReference
		{
			get
			{
				return this.QuoteRegistry.EditStub(TextFileTokenDomainLoader.CloneDialog(1979), "") == TextFileTokenDomainLoader.CloneDialog(21096);
			}
		}

		/// <summary>
		/// Goes straight through firstContainer, so it throws when no mapping was built.
		/// </summary>
		internal int SelectToolbox
		{
			get
			{
				return this.firstContainer.FormatMethod.OpenDatabase;
			}
		}

		public string AttachSymbol
		{
			get
			{
				return this.lineEnabled;
			}
		}

		/// <summary>
		/// Shared body of the file and stream constructors; nodeInstance here is the size and
		/// becomes FreeStub. The two bool parameters go to the mapping parse and to SplitMenu in
		/// the order shown.
		/// </summary>
		private void DisconnectTreeNode(Stream logID, int firstContainer, double nodeInstance, bool valuesID, bool windowList, DialogFactory idCache)
		{
			this.FreeStub = nodeInstance;

			if (idCache == null)
				idCache = new DialogFactory();
			this.nodeInstance = idCache;
			int[] windowList2 = CommandQueue.valuesID;
			int[] valuesestr;
			if (this.nodeInstance != null)
			{
				// As in the font constructor, codes already in the factory are appended after the
				// static base list in a new array before the stream is parsed.
				valuesestr = this.nodeInstance.PrintActivity();
				if (valuesestr.Length > ConfigSetDomainLoader.ReplaceFile(1331969))
				{
					int[] clockField = new int[windowList2.Length + valuesestr.Length];
					Array.Copy(windowList2, clockField, windowList2.Length);
					Array.Copy(valuesestr, ConfigSetDomainLoader.ReplaceFile(1331973), clockField, windowList2.Length, valuesestr.Length);
					windowList2 = clockField;
				}
			}
			MethodLayout layoutConfig = new MethodLayout(logID, firstContainer, windowList2);
			this.firstContainer = layoutConfig.PrintActivity(this.nodeInstance, windowList);
			this.SplitMenu(valuesID, windowList);
		}

		/// <summary>
		/// Order matters here: the dictionary is rebuilt from the mapping's SplitPartition before
		/// DisableEditor, which reads metrics from that new dictionary.
		/// </summary>
		private void SplitMenu(bool logID, bool firstContainer)
		{
			this.idCache = ConfigSetDomainLoader.ReplaceFile(1331977) != 0;
			this.windowList = ConfigSetDomainLoader.ReplaceFile(1331981) != 0;
			// The encoder is reset to the shared VectorEventArgs.GenerateEmulator instance,
			// replacing any encoder chosen earlier.
			this.rootAddress = VectorEventArgs.GenerateEmulator;
			this.lineEnabled = this.firstContainer.IncreaseAssistant;
			this.cancelEnabled = this.firstContainer.SplitPartition(logID, firstContainer);
			this.DisableEditor();
		}

		/// <summary>
		/// Refreshes valuesID through ExitEditor first, then rebuilds lineLength. If no metrics
		/// FormSet is found at the top level or under rootOutput, lineLength keeps its previous
		/// value.
		/// </summary>
		private void DisableEditor()
		{
			this.ExitEditor();

			FormSet generateAuxDialog = this.QuoteRegistry[TextFileConverter.previousPropStore] as FormSet;
			if (generateAuxDialog == null)
			{
				WindowInfo editValuesAssistant = this.QuoteRegistry[TextFileConverter.rootOutput] as WindowInfo;
				if (editValuesAssistant != null)
				{
					FormSet graphicsDialogStorage = editValuesAssistant[ConfigSetDomainLoader.ReplaceFile(1332017)] as FormSet;
					if (graphicsDialogStorage != null)
					{
						generateAuxDialog = graphicsDialogStorage[TextFileConverter.previousPropStore] as FormSet;
					}
				}
			}

			if (generateAuxDialog != null)
			{
				// The font name is the dictionary string (or a loaded default) with a leading part
				// of loaded length cut off, then passed through FileScope.ClearFile.
				string fontName = FileScope.ClearFile(generateAuxDialog.EditStub(TextFileTokenDomainLoader.CloneDialog(84287), TextFileTokenDomainLoader.CloneDialog(1671)).Substring(ConfigSetDomainLoader.ReplaceFile(1332021)));
				WindowInfo boxValues = generateAuxDialog[TextFileConverter.generatorInstance] as WindowInfo;
				// With no numeric array in the dictionary, a zero-filled array of loaded length
				// stands in for ExtractImage.
				if (boxValues == null)
				{
					boxValues = new WindowInfo(new double[ConfigSetDomainLoader.ReplaceFile(1332025)]);
				}
				// Each of the nine metrics falls back to its own loaded default when the named
				// entry is missing.
				double firstMetric = generateAuxDialog.ToggleVector(TextFileTokenDomainLoader.CloneDialog(84306), ConfigSetDomainLoader.DetachDirectory(1332029));
				double secondMetric = generateAuxDialog.ToggleVector(TextFileTokenDomainLoader.CloneDialog(84321), ConfigSetDomainLoader.DetachDirectory(1332037));
				double thirdMetric = generateAuxDialog.ToggleVector(TextFileTokenDomainLoader.CloneDialog(84338), ConfigSetDomainLoader.DetachDirectory(1332045));
				double fourthMetric = generateAuxDialog.ToggleVector(TextFileTokenDomainLoader.CloneDialog(84355), ConfigSetDomainLoader.DetachDirectory(1332053));
				double fifthMetric = generateAuxDialog.ToggleVector(TextFileTokenDomainLoader.CloneDialog(84376), ConfigSetDomainLoader.DetachDirectory(1332061));
				double sixthMetric = generateAuxDialog.ToggleVector(TextFileTokenDomainLoader.CloneDialog(84393), ConfigSetDomainLoader.DetachDirectory(1332069));
				double seventhMetric = generateAuxDialog.ToggleVector(TextFileTokenDomainLoader.CloneDialog(84406), ConfigSetDomainLoader.DetachDirectory(1332077));
				double eighthMetric = generateAuxDialog.ToggleVector(TextFileTokenDomainLoader.CloneDialog(84419), ConfigSetDomainLoader.DetachDirectory(1332085));
				double ninthMetric = generateAuxDialog.ToggleVector(TextFileTokenDomainLoader.CloneDialog(84438), ConfigSetDomainLoader.DetachDirectory(1332093));
				this.lineLength = new FormSerializer(fontName, firstMetric, secondMetric, thirdMetric, fourthMetric, fifthMetric, sixthMetric, seventhMetric, eighthMetric, ninthMetric, boxValues.ExtractImage());
			}
		}

		/// <summary>
		/// Rebuilds valuesID from the first source present: a top-level WindowInfo, a nested
		/// keyword list, or a nested StoreStack. The nested sources are read only when the
		/// top-level one is absent. With no source, valuesID becomes an empty array.
		/// </summary>
		private void ExitEditor()
		{
			List<ushort> valuesHandle = new List<ushort>();

			WindowInfo valuesList = null;
			StoreStack filterValue = null;

			WindowInfo vectorToggle = this.QuoteRegistry[TextFileConverter.filterEnabled] as WindowInfo;
			if (vectorToggle == null)
			{
				WindowInfo editValuesAssistant = this.QuoteRegistry[TextFileConverter.rootOutput] as WindowInfo;
				if (editValuesAssistant != null)
				{
					FormSet graphicsDialogStorage = editValuesAssistant[ConfigSetDomainLoader.ReplaceFile(1332101)] as FormSet;
					if (graphicsDialogStorage != null)
					{
						valuesList = graphicsDialogStorage[TextFileConverter.keywordsHandle] as WindowInfo;
						filterValue = graphicsDialogStorage[TextFileConverter.optionsCount] as StoreStack;
					}
				}
			}

			if (vectorToggle != null)
			{
				// Values are assigned to consecutive codes from a start read from the dictionary
				// (or a loaded default). Each value adds the triple code, code, value, so every
				// code forms its own one-code range; the doubles lose any fraction when cast to
				// ushort.
				int graphicsTimer = this.QuoteRegistry.ViewProcess(TextFileTokenDomainLoader.CloneDialog(86722), ConfigSetDomainLoader.ReplaceFile(1332105));
				for (int i = ConfigSetDomainLoader.ReplaceFile(1332109); i < vectorToggle.FormatEditor; i += ConfigSetDomainLoader.ReplaceFile(1332117))
				{
					double min_vertexField = vectorToggle.QuoteRegistry(i);
					valuesHandle.Add((ushort)graphicsTimer);
					valuesHandle.Add((ushort)graphicsTimer);
					valuesHandle.Add((ushort)min_vertexField);
					graphicsTimer += ConfigSetDomainLoader.ReplaceFile(1332113);
				}
			}
			else if (valuesList != null)
			{
				WindowInfo valuesId = null;

				int clonePending = valuesList.FormatEditor;
				int j = ConfigSetDomainLoader.ReplaceFile(1332121);
				// Each list item starts with a start code. If the following item is a WindowInfo,
				// its values go to consecutive codes from that start; otherwise two further
				// numbers, read at loaded offsets, give the second bound and the value for the
				// whole span.
				while (j < clonePending)
				{
					ushort configPending = (ushort)valuesList.QuoteRegistry(j);

					FormToken cachePermission = valuesList[j + ConfigSetDomainLoader.ReplaceFile(1332125)];
					valuesId = cachePermission as WindowInfo;
					if (valuesId != null)
					{
						int provideToken = valuesId.FormatEditor;
						ushort localParent = (ushort)ConfigSetDomainLoader.ReplaceFile(1332129);
						for (; localParent < provideToken; localParent = (ushort)(localParent + ConfigSetDomainLoader.ReplaceFile(1332133)))
						{
							ushort graphEvent = (ushort)valuesId.QuoteRegistry(localParent);
							// Example: a start of 65 followed by a run of three values yields
							// triples (65,65,v0), (66,66,v1), (67,67,v2).
							valuesHandle.Add((ushort)(configPending + localParent));
							valuesHandle.Add((ushort)(configPending + localParent));
							valuesHandle.Add(graphEvent);
						}
						j += ConfigSetDomainLoader.ReplaceFile(1332137);
					}
					else
					{
						ushort exportInfo = (ushort)valuesList.QuoteRegistry(j + ConfigSetDomainLoader.ReplaceFile(1332141));
						ushort graphEvent = (ushort)valuesList.QuoteRegistry(j + ConfigSetDomainLoader.ReplaceFile(1332145));

						valuesHandle.Add(configPending);
						valuesHandle.Add(exportInfo);
						valuesHandle.Add(graphEvent);
						j += ConfigSetDomainLoader.ReplaceFile(1332149);
					}
				}
			}
			else if (filterValue != null)
			{
				// A lone StoreStack gives one triple whose two bounds are loaded constants and
				// whose value is the StoreStack number.
				valuesHandle.Add((ushort)ConfigSetDomainLoader.ReplaceFile(1332153));
				valuesHandle.Add((ushort)ConfigSetDomainLoader.ReplaceFile(1332157));
				valuesHandle.Add((ushort)filterValue.ReduceImage);
			}

			this.valuesID = valuesHandle.ToArray();
		}

		/// <summary>
		/// Returns this unchanged when no mapping can be found. Otherwise it returns a new NodeTree
		/// sharing the mapping, with a dictionary rebuilt from it. A mapping built here is also
		/// stored on this instance.
		/// </summary>
		internal NodeTree FreeSolution()
		{
			NodeTree result = this;

			if (this.firstContainer == null)
			{
				FormSet generateAuxDialog = this.QuoteRegistry[TextFileConverter.previousPropStore] as FormSet;
				if (generateAuxDialog != null)
				{
					StoreSettings firmwareDialog = generateAuxDialog[TextFileConverter.cancelMap] as StoreSettings;
					if (firmwareDialog != null)
					{
						MethodLayout layoutConfig = new MethodLayout(firmwareDialog.RebuildProcess, ConfigSetDomainLoader.ReplaceFile(1332161), null);
						this.firstContainer = layoutConfig.PrintActivity();
					}
					else
					{
						// Without embedded StoreSettings, a stream is requested from
						// CommandQueue.EnableToolbar for CheckDirectory; a null stream leaves the
						// mapping unset.
						Stream editRangeSet = CommandQueue.EnableToolbar(CheckDirectory, ConfigSetDomainLoader.ReplaceFile(1332165));
						if (editRangeSet != null)
						{
							MethodLayout layoutConfig = new MethodLayout(editRangeSet);
							this.firstContainer = layoutConfig.PrintActivity();
						}
					}
				}
			}
			if (this.firstContainer != null)
			{
				// The new instance's constructor already runs DisableEditor once; its dictionary
				// is then replaced and DisableEditor runs again so the metrics match the rebuilt
				// dictionary.
				result = new NodeTree(this.QuoteRegistry, ConfigSetDomainLoader.ReplaceFile(1332169) != 0);
				result.firstContainer = this.firstContainer;
				result.cancelEnabled = this.firstContainer.SplitPartition(ConfigSetDomainLoader.ReplaceFile(1332173) != 0, ConfigSetDomainLoader.ReplaceFile(1332177) != 0);
				result.FreeStub = this.FreeStub;
				result.DisableEditor();
			}

			return result;
		}

		/// <summary>
		/// Null input throws. Under PrintReference the transformed text is encoded as text; with a
		/// mapping, each character gets a fixed-size slot of bytes; otherwise rootAddress encodes
		/// the string.
		/// </summary>
		public override byte[] NavigateFunction(string logID)
		{
			if (logID == null)
			{
				throw new ArgumentNullException(TextFileTokenDomainLoader.CloneDialog(86743));
			}

			byte[] editEdit = null;
			if (this.PrintReference)
			{
				logID = this.IncreaseAssistant(logID);
				editEdit = VectorEventArgs.GenerateEmulator.ReduceReference(logID);
			}
			else if (this.firstContainer != null)
			{
				// The buffer is zero-filled, so characters whose code fails the check below leave
				// zeros in their slot. Each code is split into a shifted byte and a masked byte.
				editEdit = new byte[logID.Length * ConfigSetDomainLoader.ReplaceFile(1332245)];
				for (int i = ConfigSetDomainLoader.ReplaceFile(1332249); i < logID.Length; i += ConfigSetDomainLoader.ReplaceFile(1332285))
				{
					int staackPrivate = this.firstContainer.FreeStub(logID[i], this.nodeInstance);
					if ((staackPrivate < ConfigSetDomainLoader.ReplaceFile(1332253) ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(1332257))
					{
						editEdit[ConfigSetDomainLoader.ReplaceFile(1332261) * i] = (byte)((staackPrivate >> ConfigSetDomainLoader.ReplaceFile(1332265)) & ConfigSetDomainLoader.ReplaceFile(1332269));
						editEdit[ConfigSetDomainLoader.ReplaceFile(1332273) * i + ConfigSetDomainLoader.ReplaceFile(1332277)] = (byte)(staackPrivate & ConfigSetDomainLoader.ReplaceFile(1332281));
					}
				}
			}
			else
			{
				editEdit = this.rootAddress.ReduceReference(logID);
			}

			return editEdit;
		}

		/// <summary>
		/// Under PrintReference the transformed text is wrapped in two loaded strings and encoded
		/// by rootAddress. Otherwise a formatted string framed by loaded delimiters is built and
		/// encoded by the shared VectorEventArgs encoder.
		/// </summary>
		internal override byte[] UpdateEmulator(string logID, bool firstContainer)
		{
			byte[] result = null;

			if (this.PrintReference)
			{
				logID = TextFileTokenDomainLoader.CloneDialog(48853) + this.IncreaseAssistant(logID) + TextFileTokenDomainLoader.CloneDialog(27980);
				result = this.rootAddress.ReduceReference(logID);
			}
			else
			{
				StringBuilder attribsCall = new StringBuilder(TextFileTokenDomainLoader.CloneDialog(43054));
				if (this.firstContainer != null)
				{
					// The string becomes int codes through QueueList.ReplaceFile, and the mapping
					// translates them with the shared DialogFactory.
					int[] widthBox = QueueList.ReplaceFile(logID);
					int[] dateCancel = this.firstContainer.TestControl(widthBox, this.nodeInstance);

					// With the flag off, a loaded constant picks the branch; with it on, the
					// simple branch is taken only for short code lists.
					if (!firstContainer ? ConfigSetDomainLoader.ReplaceFile(1332293) == 0 : dateCancel.Length <= ConfigSetDomainLoader.ReplaceFile(1332289))
					{
						for (int i = ConfigSetDomainLoader.ReplaceFile(1332369); i < dateCancel.Length; i += ConfigSetDomainLoader.ReplaceFile(1332405))
						{
							if ((dateCancel[i] < ConfigSetDomainLoader.ReplaceFile(1332373) ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(1332377))
							{
								attribsCall.AppendFormat(CultureInfo.InvariantCulture, TextFileTokenDomainLoader.CloneDialog(84457), (dateCancel[i] >> ConfigSetDomainLoader.ReplaceFile(1332389)) & ConfigSetDomainLoader.ReplaceFile(1332393), dateCancel[i] & ConfigSetDomainLoader.ReplaceFile(1332401));
							}
						}
					}
					else
					{
						// The paired branch writes the first code, then for each later code asks
						// the mapping for a value for the previous and current pair. When that
						// value differs from a loaded constant, its negation is written before the
						// code.
						int configRange = dateCancel[ConfigSetDomainLoader.ReplaceFile(1332297)];
						attribsCall.AppendFormat(CultureInfo.InvariantCulture, TextFileTokenDomainLoader.CloneDialog(84457), (configRange >> ConfigSetDomainLoader.ReplaceFile(1332309)) & ConfigSetDomainLoader.ReplaceFile(1332313), configRange & ConfigSetDomainLoader.ReplaceFile(1332321));
						for (int i = ConfigSetDomainLoader.ReplaceFile(1332325); i < dateCancel.Length; i += ConfigSetDomainLoader.ReplaceFile(1332365))
						{
							int exportUnload = dateCancel[i];
							short configType = this.firstContainer.AttachSymbol(configRange, exportUnload);
							if (configType != ConfigSetDomainLoader.ReplaceFile(1332329))
							{
								attribsCall.AppendFormat(CultureInfo.InvariantCulture, TextFileTokenDomainLoader.CloneDialog(86752), -configType);
							}
							attribsCall.AppendFormat(CultureInfo.InvariantCulture, TextFileTokenDomainLoader.CloneDialog(84457), (exportUnload >> ConfigSetDomainLoader.ReplaceFile(1332349)) & ConfigSetDomainLoader.ReplaceFile(1332353), exportUnload & ConfigSetDomainLoader.ReplaceFile(1332361));
							configRange = exportUnload;
						}
					}
				}
				else
				{
					// Without a mapping, each byte from rootAddress is formatted separately
					// between the delimiters.
					result = this.rootAddress.ReduceReference(logID);
					for (int i = ConfigSetDomainLoader.ReplaceFile(1332409); i < result.Length; i += ConfigSetDomainLoader.ReplaceFile(1332421))
					{
						attribsCall.AppendFormat(CultureInfo.InvariantCulture, TextFileTokenDomainLoader.CloneDialog(86777), result[i]);
					}
				}

				attribsCall.Append(TextFileTokenDomainLoader.CloneDialog(43057));
				result = VectorEventArgs.GenerateEmulator.ReduceReference(attribsCall.ToString());
			}

			return result;
		}

		/// <summary>
		/// Under PrintReference, the base implementation does the work. Otherwise the spacing
		/// string is computed first and inserted before selected characters while the codes are
		/// formatted.
		/// </summary>
		internal override byte[] FormatMethod(string logID, double firstContainer, bool nodeInstance)
		{
			byte[] result = null;

			if (this.PrintReference)
			{
				result = base.FormatMethod(logID, firstContainer, ConfigSetDomainLoader.ReplaceFile(1332425) != 0);
			}
			else
			{
				int i = ConfigSetDomainLoader.ReplaceFile(1332429);
				for (int j = ConfigSetDomainLoader.ReplaceFile(1332433); j < logID.Length; j += ConfigSetDomainLoader.ReplaceFile(1332445))
				{
					if (logID[j] == ConfigSetDomainLoader.ReplaceFile(1332437))
						i += ConfigSetDomainLoader.ReplaceFile(1332441);
				}

				string eventPort = "";
				// When the count does not pass the loaded threshold, eventPort stays empty, so
				// appending it adds nothing.
				if (i > ConfigSetDomainLoader.ReplaceFile(1332449))
				{
					// The gap between the requested size and ShowMenu's measured size is divided
					// by the count and by FreeStub. Example: requested 120, measured 100, 4
					// counted characters, FreeStub 10 gives the loaded factor times 20/4/10, that
					// is times 0.5.
					double horizontalTest = (ConfigSetDomainLoader.DetachDirectory(1332453) * (firstContainer - this.ShowMenu(logID))) / (i) / this.FreeStub;
					eventPort = string.Format(CultureInfo.InvariantCulture, TextFileTokenDomainLoader.CloneDialog(84486), horizontalTest);
				}

				StringBuilder attribsCall = new StringBuilder(TextFileTokenDomainLoader.CloneDialog(43054));
				if (this.firstContainer == null)
				{
					result = this.rootAddress.ReduceReference(logID);
					for (int j = ConfigSetDomainLoader.ReplaceFile(1332409); j < result.Length; j += ConfigSetDomainLoader.ReplaceFile(1332421))
					{
						if (result[j] == ConfigSetDomainLoader.ReplaceFile(1332557))
						{
							attribsCall.Append(eventPort);
						}
						attribsCall.AppendFormat(CultureInfo.InvariantCulture, TextFileTokenDomainLoader.CloneDialog(86777), result[j]);
					}
				}
				else if (nodeInstance ? logID.Length > ConfigSetDomainLoader.ReplaceFile(1332469) : ConfigSetDomainLoader.ReplaceFile(1332473) != 0)
				{
					// The first code is written on its own, and each later code is preceded by the
					// pair value for the previous and current code when that value differs from a
					// loaded constant.
					int reportTest = this.firstContainer.FreeStub(logID[ConfigSetDomainLoader.ReplaceFile(1332477)], this.nodeInstance);
					attribsCall.AppendFormat(CultureInfo.InvariantCulture, TextFileTokenDomainLoader.CloneDialog(84457), (reportTest >> ConfigSetDomainLoader.ReplaceFile(1332489)) & ConfigSetDomainLoader.ReplaceFile(1332493), reportTest & ConfigSetDomainLoader.ReplaceFile(1332501));
					for (int j = ConfigSetDomainLoader.ReplaceFile(1332505); j < logID.Length; j += ConfigSetDomainLoader.ReplaceFile(1332549))
					{
						int keyConfig = this.firstContainer.FreeStub(logID[j], this.nodeInstance);
						short exportType = this.firstContainer.AttachSymbol(reportTest, keyConfig);
						if (exportType != ConfigSetDomainLoader.ReplaceFile(1332509))
						{
							attribsCall.AppendFormat(CultureInfo.InvariantCulture, TextFileTokenDomainLoader.CloneDialog(86752), -exportType);
						}
						if (logID[j] == ConfigSetDomainLoader.ReplaceFile(1332521))
						{
							attribsCall.Append(eventPort);
						}
						attribsCall.AppendFormat(CultureInfo.InvariantCulture, TextFileTokenDomainLoader.CloneDialog(84457), (keyConfig >> ConfigSetDomainLoader.ReplaceFile(1332533)) & ConfigSetDomainLoader.ReplaceFile(1332537), keyConfig & ConfigSetDomainLoader.ReplaceFile(1332545));
						reportTest = keyConfig;
					}
				}
				else
				{
					for (int j = ConfigSetDomainLoader.ReplaceFile(1332553); j < logID.Length; j += ConfigSetDomainLoader.ReplaceFile(1332593))
					{
						if (logID[j] == ConfigSetDomainLoader.ReplaceFile(1332557))
						{
							attribsCall.Append(eventPort);
						}
						int keyConfig = this.firstContainer.FreeStub(logID[j], this.nodeInstance);
						// A code equal to one loaded value is replaced by another loaded value
						// before it is formatted.
						if (keyConfig == ConfigSetDomainLoader.ReplaceFile(1332561))
						{
							keyConfig = ConfigSetDomainLoader.ReplaceFile(1332565);
						}
						attribsCall.AppendFormat(CultureInfo.InvariantCulture, TextFileTokenDomainLoader.CloneDialog(84457), (keyConfig >> ConfigSetDomainLoader.ReplaceFile(1332577)) & ConfigSetDomainLoader.ReplaceFile(1332581), keyConfig & ConfigSetDomainLoader.ReplaceFile(1332589));
					}
				}

				attribsCall.Append(TextFileTokenDomainLoader.CloneDialog(43057));
				result = VectorEventArgs.GenerateEmulator.ReduceReference(attribsCall.ToString());
			}

			return result;
		}

		/// <summary>
		/// Marks the code in the mapping, then, depending on PrintReference, records it in the
		/// nested keyword list. That path needs the rootOutput entry and its nested FormSet to
		/// exist.
		/// </summary>
		internal void AttachComponent(int logID)
		{
			this.firstContainer.ReduceImage(logID);

			if ((this.PrintReference ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(1332597))
			{
				WindowInfo valuesAssistant = this.QuoteRegistry[TextFileConverter.rootOutput] as WindowInfo;
				FormSet editValuesAssistant = valuesAssistant[ConfigSetDomainLoader.ReplaceFile(1332601)] as FormSet;
				WindowInfo valuesList = editValuesAssistant[TextFileConverter.keywordsHandle] as WindowInfo;

				this.CleanConnection(logID, valuesList);
			}
		}

		/// <summary>
		/// Array form of AttachComponent; every code goes to the mapping in one call, then to
		/// CleanConnection one at a time.
		/// </summary>
		internal void BuildControl(int[] logID)
		{
			this.firstContainer.ReduceImage(logID);

			if ((this.PrintReference ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(1332605))
			{
				WindowInfo valuesAssistant = this.QuoteRegistry[TextFileConverter.rootOutput] as WindowInfo;
				FormSet editValuesAssistant = valuesAssistant[ConfigSetDomainLoader.ReplaceFile(1332609)] as FormSet;
				WindowInfo valuesList = editValuesAssistant[TextFileConverter.keywordsHandle] as WindowInfo;

				for (int i = ConfigSetDomainLoader.ReplaceFile(1332613); i < logID.Length; i += ConfigSetDomainLoader.ReplaceFile(1332617))
				{
					this.CleanConnection(logID[i], valuesList);
				}
			}
		}

		/// <summary>
		/// Appends a code to the keyword list only if no existing item already covers it. Each item
		/// is a start code followed either by a StoreStack bound or by a WindowInfo run.
		/// </summary>
		private void CleanConnection(int logID, WindowInfo firstContainer)
		{
			bool parentField = ConfigSetDomainLoader.ReplaceFile(1332621) != 0;

			if ((logID < ConfigSetDomainLoader.ReplaceFile(1332625) ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(1332629))
			{
				for (int i = ConfigSetDomainLoader.ReplaceFile(1332633); i < firstContainer.FormatEditor; i += ConfigSetDomainLoader.ReplaceFile(1332673))
				{
					double userNext = firstContainer.QuoteRegistry(i);
					StoreStack mainTest = firstContainer.PublishSymbol(i + ConfigSetDomainLoader.ReplaceFile(1332637)) as StoreStack;
					if (mainTest != null)
					{
						double boundsEvent = mainTest.ReduceImage;
						// A StoreStack item covers codes from its start up to its stored bound;
						// the loaded comparison sets the sense of the test.
						if (userNext <= logID ? (!(logID <= boundsEvent) ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(1332641) : ConfigSetDomainLoader.ReplaceFile(1332645) != 0)
						{
							parentField = ConfigSetDomainLoader.ReplaceFile(1332649) != 0;
							break;
						}

						i += ConfigSetDomainLoader.ReplaceFile(1332653);
					}
					else
					{
						WindowInfo valuesCache = firstContainer[i + ConfigSetDomainLoader.ReplaceFile(1332657)] as WindowInfo;
						if (valuesCache != null)
						{
							// A run covers start up to start plus its length, excluding the end.
							// Example: start 65 with 3 values covers 65 to 67, so 68 is not found
							// here.
							if (userNext <= logID ? logID < userNext + valuesCache.FormatEditor : ConfigSetDomainLoader.ReplaceFile(1332661) != 0)
							{
								parentField = ConfigSetDomainLoader.ReplaceFile(1332665) != 0;
								break;
							}

							i += ConfigSetDomainLoader.ReplaceFile(1332669);
						}
					}
				}
				// New codes are stored as a StoreStack start followed by a WindowInfo run holding
				// the AddQueue value, the same layout ExitEditor reads back.
				if ((parentField ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(1332677))
				{
					double mapWindow = this.firstContainer.AddQueue(logID);
					double[] hostInfo = new double[ConfigSetDomainLoader.ReplaceFile(1332681)];
					hostInfo[ConfigSetDomainLoader.ReplaceFile(1332685)] = mapWindow;
					WindowInfo valuesCache = new WindowInfo(hostInfo);
					firstContainer.ConnectDirectory(new StoreStack((double)logID));
					firstContainer.ConnectDirectory(valuesCache);
				}
			}
		}

		/// <summary>
		/// Does nothing without a mapping. Otherwise it converts the string to codes, maps them,
		/// records them through BuildControl and, when windowList is set, also passes the raw
		/// string to the mapping.
		/// </summary>
		internal override void ReplaceStore(string logID)
		{
			if (this.firstContainer != null)
			{
				int[] widthBox = QueueList.ReplaceFile(logID);
				int[] dateCancel = this.firstContainer.TestControl(widthBox, this.nodeInstance);

				this.BuildControl(dateCancel);

				if (this.windowList)
				{
					this.firstContainer.ReduceImage(logID, this.nodeInstance);
				}
			}
		}

		/// <summary>
		/// Returns a loaded default when there is no mapping. The mapping's value is cast to
		/// ushort, so any fraction is dropped.
		/// </summary>
		internal ushort AddEditor(int logID)
		{
			ushort graphicsDialogSet = (ushort)ConfigSetDomainLoader.ReplaceFile(1332689);

			if (this.firstContainer != null)
			{
				graphicsDialogSet = (ushort)this.firstContainer.AddQueue(logID);
			}

			return graphicsDialogSet;
		}

		/// <summary>
		/// Sums AddEditor over all codes starting from a loaded initial value. Example: codes
		/// giving 500 and 250 add 750 to that start.
		/// </summary>
		internal int ToggleProcess(int[] logID)
		{
			int graphicsDialogNext = ConfigSetDomainLoader.ReplaceFile(1332693);

			for (int i = ConfigSetDomainLoader.ReplaceFile(1332697); i < logID.Length; i += ConfigSetDomainLoader.ReplaceFile(1332701))
			{
				graphicsDialogNext += this.AddEditor(logID[i]);
			}

			return graphicsDialogNext;
		}

		/// <summary>
		/// Returns the mapping's EditImage result for the code, or a loaded default when there is
		/// no mapping.
		/// </summary>
		public int FormatEditor(int logID)
		{
			int userSongPromptPattern = ConfigSetDomainLoader.ReplaceFile(1332705);

			if (this.firstContainer != null)
			{
				userSongPromptPattern = this.firstContainer.EditImage(logID);
			}

			return userSongPromptPattern;
		}

		public void ReplaceBookmark(char[] logID)
		{
			// A null array yields an empty string here, since the string constructor treats a null
			// char array as empty.
			string graphicsDialogTest = new string(logID);
			this.ReplaceStore(graphicsDialogTest);
		}

		public void ConnectDirectory(int[] logID)
		{
			this.BuildControl(logID);
		}

		/// <summary>
		/// With a mapping, the character is turned into a code and that code's AddQueue value is
		/// returned. Otherwise valuesID is scanned in steps, comparing the character with two bound
		/// entries and taking a third entry as the result.
		/// </summary>
		public override double GenerateEmulator(char logID)
		{
			double graphicsDialogPromptStatic = ConfigSetDomainLoader.DetachDirectory(1332709);

			if (this.firstContainer != null)
			{
				int keyCheck = this.firstContainer.FreeStub(logID, this.nodeInstance);
				graphicsDialogPromptStatic = this.firstContainer.AddQueue(keyCheck);
			}
			else
			{
				if (this.valuesID != null)
				{
					for (int i = ConfigSetDomainLoader.ReplaceFile(1332717); i < this.valuesID.Length; i += ConfigSetDomainLoader.ReplaceFile(1332737))
					{
						if (logID < this.valuesID[i] ? ConfigSetDomainLoader.ReplaceFile(1332729) != 0 : (logID > this.valuesID[i + ConfigSetDomainLoader.ReplaceFile(1332721)] ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(1332725))
						{
							graphicsDialogPromptStatic = this.valuesID[i + ConfigSetDomainLoader.ReplaceFile(1332733)];
							break;
						}
					}
				}
				// A result still equal to a loaded sentinel after the scan, including when
				// valuesID is null, is replaced by a loaded default.
				if (graphicsDialogPromptStatic == ConfigSetDomainLoader.DetachDirectory(1332741))
				{
					graphicsDialogPromptStatic = ConfigSetDomainLoader.DetachDirectory(1332749);
				}
			}

			return graphicsDialogPromptStatic;
		}

		/// <summary>
		/// Returns null unless the code from UpdateCommand passes a loaded comparison. It calls
		/// firstContainer directly, so it throws when there is no mapping.
		/// </summary>
		public LineService SearchStub(int logID)
		{
			LineService graphicsDialogPromptCancel = null;

			int keywordTest = this.firstContainer.UpdateCommand(logID, this.nodeInstance);
			if ((keywordTest == ConfigSetDomainLoader.ReplaceFile(1332757) ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(1332761))
			{
				graphicsDialogPromptCancel = this.firstContainer.DisposeDevice(keywordTest);
			}

			return graphicsDialogPromptCancel;
		}

		#endregion
	}
}
