/*
 * Stores a page node's settings as entries in the DetachProcess dictionary, some nested in FormSet
 * containers that the setters create when first needed. Color-valued properties read a stored
 * number array and choose the color type by its length: 1, 3 or 4 components map to
 * ClientConverter, StreamSite or BitmapService, and other lengths give null. Most setters that
 * change stored data finish with ReduceImage(false). ExtractImage and ListPackage rebuild the
 * cached fields from stored data. The two painting methods use the same color values to issue
 * ConfigInvoker drawing calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace MivaFen.Inspector
{
	/// <summary>
	///   Represents a page inspector graph node.
	/// </summary>
	public class TreeNodeDictionary: StoreTree
	{
		/// <summary>
		/// Backs BatchBuildEmulator and is assigned only through its internal setter; FormatToolbar
		/// dereferences it, so it must be set before that call.
		/// </summary>
		Pane lastFilter;
		/// <summary>
		/// logMap and rootAddress cache the ClosePartition and QuoteDevice values; ListPackage
		/// fills them from the childName container and their setters write them back through
		/// SplitNode.
		/// </summary>
		SymbolScope logMap;
		SymbolScope rootAddress;
		/// <summary>
		/// Font handler cache, written by SaveMenuItem and ExtractImage; UnregisterIcon combines it
		/// with the border color whenever either one changes.
		/// </summary>
		DomainConverter lineLength;
		/// <summary>
		/// Exposed through DisposeStore with no side effects on stored data.
		/// </summary>
		protected DomainConverter cancelEnabled;

		/// <summary>
		///   Initializes a new instance of the TreeNodeDictionary class.
		/// </summary>
		internal TreeNodeDictionary()
		{
			// A node built without a page starts with default entries, including a previousWrapper
			// container shaped like the one the ExtractPath setter creates.
			DetachProcess[TextFileConverter.timerHeader] = TextFileConverter.parentVariable;

			var logID = new FormSet();

			logID[TextFileConverter.addressCount] = TextFileConverter.addressCount;
			logID[TextFileConverter.keywordsHandle] = new StoreStack(0.5);

			DetachProcess[TextFileConverter.previousWrapper] = logID;

			// Both constructors set wrapperEnabled to the same value.
			wrapperEnabled = AssemblyLayout.Free;
		}

		/// <summary>
		///   Initializes a new instance of the TreeNodeDictionary class.
		/// </summary>
		/// <param name="logID">The page.</param>
		internal TreeNodeDictionary(FormSet logID)
			: base(logID)
		{
			wrapperEnabled = AssemblyLayout.Free;

			// Only the page-based constructor calls ListPackage, so only nodes built from existing
			// data get logMap and rootAddress filled.
			ListPackage();
		}

		/// <summary>
		///   Gets or sets the page.
		/// </summary>
		public Pane BatchBuildEmulator
		{
			get
			{
				return lastFilter;
			}

			internal set
			{
				lastFilter = value;
			}
		}

		/// <summary>
		///   Gets or sets the margin left.
		/// </summary>
		public SymbolScope ClosePartition
		{
			get
			{
				return logMap;
			}

			set
			{
				logMap = value;

				// The CloneDialog key here is the one ListPackage passes to ConnectImage, so a
				// stored value and a reload stay matched.
				SplitNode(TextFileTokenDomainLoader.CloneDialog(106244), logMap);
			}
		}

		/// <summary>
		///   Gets or sets the margin top.
		/// </summary>
		public SymbolScope QuoteDevice
		{
			get
			{
				return rootAddress;
			}

			set
			{
				rootAddress = value;

				// Same pairing as ClosePartition, using the key ListPackage uses for rootAddress.
				SplitNode(TextFileTokenDomainLoader.CloneDialog(106251), rootAddress);
			}
		}

		/// <summary>
		///   Gets or sets the background plain image deployment.
		/// </summary>
		public DeploymentResolver RebuildCommand
		{
			get
			{
				DeploymentResolver domain = null;

				// Yields null when the currentUri container or the looked-up WindowInfo is
				// missing.
				var container = DetachProcess[TextFileConverter.currentUri] as FormSet;

				if (container != null)
				{
					WindowInfo command = container.ReduceMenu(TextFileTokenDomainLoader.CloneDialog(106258), null);

					if (command != null)
					{
						var values = command.ExtractImage();

						// Component count chooses the color type; any other length, such as 2,
						// leaves the result null.
						switch (values.Length)
						{
							case 1:
								domain = new ClientConverter(values[0]);
								break;
							case 3:
								// Each component is scaled to 0–255 and rounded by adding 0.5
								// before the truncating cast: 0.5 gives 128.0 → 128, and 1.0 gives
								// 255.5 → 255.
								domain = new StreamSite((Byte)(values[0] * 255.0 + 0.5), (Byte)(values[1] * 255.0 + 0.5), (Byte)(values[2] * 255.0 + 0.5));
								break;
							case 4:
								domain = new BitmapService(values[0], values[1], values[2], values[3]);
								break;
						}
					}
				}

				return domain;
			}
			set
			{
				if (value != null)
				{
					// Only the three plain device types are accepted; any other throws before any
					// stored state changes.
					if (value.FormatMethod.HideDeployment != DeviceType.PlainSolidColor && value.FormatMethod.HideDeployment != DeviceType.PlainRgb && value.FormatMethod.HideDeployment != DeviceType.PlainCmyk)
					{
						throw new ArgumentOutOfRangeException(TextFileTokenDomainLoader.CloneDialog(106265), TextFileTokenDomainLoader.CloneDialog(106288));
					}

					// The currentUri container is created on first use and shared with SortMemory
					// and DisposeDevice.
					var container = DetachProcess[TextFileConverter.currentUri] as FormSet;

					if (container == null)
					{
						container = new FormSet();
						DetachProcess[TextFileConverter.currentUri] = container;
					}

					var domain = value.UpdateView;
					var command = new WindowInfo(domain);

					container[TextFileConverter.keywordsHeader] = command;
				}
				else
				{
					// A null value clears only this entry; when the container's PrintForm then
					// reports 0, the whole currentUri entry is set to null.
					var container = DetachProcess[TextFileConverter.currentUri] as FormSet;

					if (container != null)
					{
						container[TextFileConverter.keywordsHeader] = null;

						if (container.PrintForm == 0)
						{
							DetachProcess[TextFileConverter.currentUri] = null;
						}
					}
				}

				// Runs for both the set and clear paths, even when nothing was stored before.
				ReduceImage(false);
			}
		}

		/// <summary>
		///   Gets or sets the border width.
		/// </summary>
		public Double ExtractPath
		{
			get
			{
				// 1.0 is returned when no previousWrapper container exists, and it is also passed
				// to ToggleVector as its second argument.
				var commandEnabled = 1.0;
				var logID = DetachProcess[TextFileConverter.previousWrapper] as FormSet;

				if (logID != null)
				{
					commandEnabled = logID.ToggleVector(TextFileTokenDomainLoader.CloneDialog(14965), 1.0);
				}

				return commandEnabled;
			}

			set
			{
				// Negative widths throw; zero is accepted, and NavigateDockingPane then draws
				// nothing.
				if (value < 0.0)
				{
					throw new ArgumentOutOfRangeException(TextFileTokenDomainLoader.CloneDialog(106365));
				}

				// An unchanged value skips both the write and ReduceImage.
				if (value != ExtractPath)
				{
					var logID = DetachProcess[TextFileConverter.previousWrapper] as FormSet;

					if (logID == null)
					{
						logID = new FormSet();

						DetachProcess[TextFileConverter.previousWrapper] = logID;
						// A recreated container gets the same self-keyed addressCount entry as the
						// parameterless constructor writes.
						logID[TextFileConverter.addressCount] = TextFileConverter.addressCount;
					}

					logID[TextFileConverter.keywordsHandle] = new StoreStack(value);
					ReduceImage(false);
				}
			}
		}

		/// <summary>
		///   Gets or sets the page background plain image deployment.
		/// </summary>
		public DeploymentResolver SortMemory
		{
			get
			{
				// Reads the shared currentUri container with the same component-count mapping as
				// RebuildCommand.
				DeploymentResolver domain = null;

				var container = DetachProcess[TextFileConverter.currentUri] as FormSet;

				if (container != null)
				{
					WindowInfo command = container.ReduceMenu(TextFileTokenDomainLoader.CloneDialog(106388), null);

					if (command != null)
					{
						var values = command.ExtractImage();

						switch (values.Length)
						{
							case 1:
								domain = new ClientConverter(values[0]);
								break;
							case 3:
								domain = new StreamSite((Byte)(values[0] * 255.0 + 0.5), (Byte)(values[1] * 255.0 + 0.5), (Byte)(values[2] * 255.0 + 0.5));
								break;
							case 4:
								domain = new BitmapService(values[0], values[1], values[2], values[3]);
								break;
						}
					}
				}

				return domain;
			}
			set
			{
				if (value != null)
				{
					if (value.FormatMethod.HideDeployment != DeviceType.PlainSolidColor && value.FormatMethod.HideDeployment != DeviceType.PlainRgb && value.FormatMethod.HideDeployment != DeviceType.PlainCmyk)
					{
						throw new ArgumentOutOfRangeException(TextFileTokenDomainLoader.CloneDialog(106395), TextFileTokenDomainLoader.CloneDialog(106426));
					}

					var container = DetachProcess[TextFileConverter.currentUri] as FormSet;

					if (container == null)
					{
						container = new FormSet();
						DetachProcess[TextFileConverter.currentUri] = container;
					}

					var domain = value.UpdateView;
					var command = new WindowInfo(domain);

					// Stored under managerSet rather than keywordsHeader, so it sits beside the
					// RebuildCommand entry in one container.
					container[TextFileConverter.managerSet] = command;
				}
				else
				{
					var container = DetachProcess[TextFileConverter.currentUri] as FormSet;

					if (container != null)
					{
						container[TextFileConverter.managerSet] = null;

						// Clearing this entry drops the container only when PrintForm reports 0
						// afterwards.
						if (container.PrintForm == 0)
						{
							DetachProcess[TextFileConverter.currentUri] = null;
						}
					}
				}

				ReduceImage(false);
			}
		}

		/// <summary>
		///   Gets or sets the border color.
		/// </summary>
		public DeploymentResolver AttachDatabase
		{
			get
			{
				DeploymentResolver domain = null;
				// The color is parsed from the token text PageToken.ReplaceFile returns; an empty
				// string gives null.
				var logID = PageToken.ReplaceFile(DetachProcess);

				if (logID != "")
				{
					var keywords = logID;
					var numArray = new char[] { '\r', '\n', '\t', '\f', ' ' };
					// Tokens split on whitespace are scanned from the last, so the last recognized
					// color operator wins, and each operator's operands are the tokens just before
					// it in text order.
					var strArrays = keywords.Split(numArray, StringSplitOptions.RemoveEmptyEntries);
					var commandEnabled = strArrays.Length - 1;

					while (commandEnabled >= 0)
					{
						var handle = strArrays[commandEnabled];
						var num2 = handle;
						var str1 = num2;

						if (num2 != null)
						{
							if (str1 == TextFileTokenDomainLoader.CloneDialog(27947))
							{
								double black = Double.Parse(strArrays[commandEnabled - 1], NumberStyles.Float, CultureInfo.InvariantCulture);

								domain = new ClientConverter(black);
								break;
							}

							// Three operands at offsets -3, -2 and -1: tokens "0.2 0.4 0.6" before
							// this operator give bytes 51, 102 and 153 (for example 0.2 × 255 +
							// 0.5 = 51.5 → 51).
							if (str1 == TextFileTokenDomainLoader.CloneDialog(100411))
							{
								double blue = Double.Parse(strArrays[commandEnabled - 1], NumberStyles.Float, CultureInfo.InvariantCulture);
								double green = Double.Parse(strArrays[commandEnabled - 2], NumberStyles.Float, CultureInfo.InvariantCulture);
								double red = Double.Parse(strArrays[commandEnabled - 3], NumberStyles.Float, CultureInfo.InvariantCulture);

								domain = new StreamSite((Byte)(red * 255.0 + 0.5), (Byte)(green * 255.0 + 0.5), (Byte)(blue * 255.0 + 0.5));
								break;
							}

							if (str1 == TextFileTokenDomainLoader.CloneDialog(29450))
							{
								double blue = Double.Parse(strArrays[commandEnabled - 1], NumberStyles.Float, CultureInfo.InvariantCulture);
								double green = Double.Parse(strArrays[commandEnabled - 2], NumberStyles.Float, CultureInfo.InvariantCulture);
								double red = Double.Parse(strArrays[commandEnabled - 3], NumberStyles.Float, CultureInfo.InvariantCulture);
								double yellow = Double.Parse(strArrays[commandEnabled - 4], NumberStyles.Float, CultureInfo.InvariantCulture);

								// The four operands are passed in the order they appear in the
								// text.
								domain = new BitmapService(yellow, red, green, blue);
								break;
							}

							if (str1 == TextFileTokenDomainLoader.CloneDialog(50373))
							{
								// Numbers are gathered backward from the token before the operator
								// until one fails to parse, and each is inserted at the front to
								// keep text order; the loop stops at index 1, so token 0 is never
								// read.
								var listSet = new List<Double>();
								var valueEnabled = commandEnabled - 1;

								while (valueEnabled >= 1)
								{
									var dialog = 0.0;

									if (Double.TryParse(strArrays[valueEnabled], NumberStyles.Float, CultureInfo.InvariantCulture, out dialog))
									{
										listSet.Insert(0, dialog);
									}
									else
									{
										break;
									}

									valueEnabled -= 1;
								}

								// Example: tokens "a 1 0 0 OP" collect [1, 0, 0] and give
								// StreamSite(255, 0, 0); a count of 2 leaves domain null, so the
								// scan moves on to earlier tokens.
								switch (listSet.Count)
								{
									case 1:
										domain = new ClientConverter(listSet[0]);
										break;
									case 3:
										domain = new StreamSite((Byte)(listSet[0] * 255.0 + 0.5), (Byte)(listSet[1] * 255.0 + 0.5), (Byte)(listSet[2] * 255.0 + 0.5));
										break;
									case 4:
										domain = new BitmapService(listSet[0], listSet[1], listSet[2], listSet[3]);
										break;
								}

								if (domain != null)
								{
									break;
								}
							}
						}

						commandEnabled -= 1;
					}
				}

				return domain;
			}
			set
			{
				// Null passes validation and is forwarded to UnregisterIcon, which then encodes no
				// color part.
				if (value != null && value.FormatMethod.HideDeployment != DeviceType.PlainSolidColor && value.FormatMethod.HideDeployment != DeviceType.PlainRgb && value.FormatMethod.HideDeployment != DeviceType.PlainCmyk)
				{
					throw new ArgumentOutOfRangeException(TextFileTokenDomainLoader.CloneDialog(106511), TextFileTokenDomainLoader.CloneDialog(106530));
				}

				// Re-encodes using the current font handler, so a color change keeps the font.
				UnregisterIcon(lineLength, value);
				ReduceImage(false);
			}
		}

		/// <summary>
		///   Gets or sets the border width.
		/// </summary>
		public override Int32 DisposeDevice
		{
			get
			{
				// Returns 0 when no currentUri container exists; otherwise 1 is passed to
				// ViewProcess as its second argument.
				var scopeEnabled = 0;
				var logID = DetachProcess[TextFileConverter.currentUri] as FormSet;

				if (logID != null)
				{
					scopeEnabled = logID.ViewProcess(TextFileTokenDomainLoader.CloneDialog(14955), 1);
				}

				return scopeEnabled;
			}

			set
			{
				// Only 0 to 3 are accepted.
				if (value != 0 && value != 1 && value != 2 && value != 3)
				{
					throw new ArgumentOutOfRangeException(TextFileTokenDomainLoader.CloneDialog(14921));
				}

				// An unchanged value skips both the write and ReduceImage.
				if (value != DisposeDevice)
				{
					var container = DetachProcess[TextFileConverter.currentUri] as FormSet;

					if (container == null)
					{
						container = new FormSet();
						DetachProcess[TextFileConverter.currentUri] = container;
					}

					container[TextFileConverter.firstHandler] = new StoreStack(value);
					ReduceImage(false);
				}
			}
		}

		/// <summary>
		///   Gets or sets the handler for the font.
		/// </summary>
		public DomainConverter SaveMenuItem
		{
			get
			{
				return lineLength;
			}
			set
			{
				lineLength = value;

				// A NodeTree handler gets SplitSymbol set to true before it is encoded.
				var symbolEnabled = lineLength as NodeTree;

				if (symbolEnabled != null)
				{
					symbolEnabled.SplitSymbol = true;
				}

				// Reads the color back from stored data so that changing the font keeps the
				// existing color.
				UnregisterIcon(lineLength, AttachDatabase);
				ReduceImage(false);
			}
		}

		/// <summary>
		///   Gets or sets the handler for the highlight color.
		/// </summary>
		public DomainConverter DisposeStore
		{
			get
			{
				return cancelEnabled;
			}
			set
			{
				// Plain field store; it writes no stored data and does not call ReduceImage.
				cancelEnabled = value;
			}
		}

		/// <summary>
		///   Gets or sets the widget location.
		/// </summary>
		public ProcessService NavigateVector
		{
			get
			{
				var device = ProcessService.Collapsed;
				var domain = 0;

				// The flags are checked in priority order, and the first true one wins: with
				// ToggleConnection and PrintVector both true, the result is Embedded; with none
				// true, it is Collapsed.
				if (QuoteQueue)
				{
					domain = 1;
				}
				else if (ToggleConnection)
				{
					domain = 2;
				}
				else if (PrintVector)
				{
					domain = 3;
				}
				else
				{
					domain = 0;
				}

				switch (domain)
				{
					case 3:
						device = ProcessService.Modal;
						break;

					case 2:
						device = ProcessService.Embedded;
						break;

					case 1:
						device = ProcessService.Window;
						break;

					case 0:
						device = ProcessService.Collapsed;
						break;
				}

				return device;
			}
			set
			{
				// Stores the enum's integer value, converted to Double, in a StoreStack under the
				// reason key.
				DetachProcess[TextFileConverter.reason] = new StoreStack((Double)(Int32)value);
			}
		}

		/// <summary>
		///   Gets or sets the page index.
		/// </summary>
		public Int32 RebuildProcess
		{
			get
			{
				// Counts Page-kind entries in the parent's list up to and including this node,
				// giving a 1-based page number; with no parent the result is 0.
				var logID = 0;

				if (firstPropStore != null)
				{
					var networkSet = 0;

					while (networkSet < firstPropStore.ResolveXmlFile.Count)
					{
						if (firstPropStore.ResolveXmlFile[networkSet].SaveProcess == StoreTree.StoreProcess.Page)
						{
							logID += 1;
						}

						if (firstPropStore.ResolveXmlFile[networkSet] == this)
						{
							break;
						}

						networkSet += 1;
					}
				}

				return logID;
			}
			set
			{
				// Values below 1 are raised to 1.
				if (value < 1)
				{
					value = 1;
				}

				var addressEnabled = RebuildProcess;

				if (addressEnabled != value && firstPropStore != null)
				{
					// partitionSet is the signed page difference still to cross; timeEnabled
					// counts list positions stepped over, and the walk stops when the difference
					// reaches 0 or the list ends.
					var partitionSet = value - addressEnabled;
					var timeEnabled = 0;
					var isAbsolute = firstPropStore.ResolveXmlFile.IndexOf(this);

					if (partitionSet < 0)
					{
						// Example: this node is at index 2 on page 2 and the target is 1. Index 1
						// is not a page, so timeEnabled becomes -1; index 0 is a page, so the
						// difference reaches 0 and the offset is -2.
						var networkSet = isAbsolute - 1;

						while (networkSet >= 0)
						{
							timeEnabled -= 1;

							if (firstPropStore.ResolveXmlFile[networkSet].SaveProcess == StoreTree.StoreProcess.Page)
							{
								partitionSet += 1;
							}

							if (partitionSet == 0)
							{
								break;
							}

							networkSet -= 1;
						}
					}
					else
					{
						var networkSet = isAbsolute + 1;

						while (networkSet < firstPropStore.ResolveXmlFile.Count)
						{
							timeEnabled += 1;

							if (firstPropStore.ResolveXmlFile[networkSet].SaveProcess == StoreTree.StoreProcess.Page)
							{
								partitionSet -= 1;
							}

							if (partitionSet == 0)
							{
								break;
							}

							networkSet += 1;
						}
					}

					// Moves this node by the signed offset; a target past the last page moves it
					// to the end of the list.
					firstPropStore.ResolveXmlFile.CloneDialog(this, timeEnabled);
				}
			}
		}

		/// <summary>
		///   Formats the toolbar.
		/// </summary>
		/// <param name="logID">The print settings.</param>
		public override void FormatToolbar(ProjectSet logID)
		{
			// The value is captured before the base call and placed in firstPropStore only for the
			// removal steps below, then cleared.
			var logCancelDepth = CloneCondition;

			base.FormatToolbar(logID);

			firstPropStore = logCancelDepth;

			// When this node is the page's only item, the whole page is removed from EditClient;
			// otherwise only this node leaves the page's collection.
			if (BatchBuildEmulator.ShowEditor.Count == 1)
			{
				logCancelDepth.EditClient.Remove(BatchBuildEmulator);
			}
			else
			{
				var networkSet = BatchBuildEmulator.ShowEditor.Remove(this);
			}

			firstPropStore = null;
		}

		/// <summary>
		///   Loads the graph node.
		/// </summary>
		internal override void ExtractImage()
		{
			// Loads base state first, then recovers the font handler from the token text.
			base.ExtractImage();

			var container = "";
			var widthSet = 1.0;
			var logID = PageToken.ReplaceFile(DetachProcess);

			if (logID != "")
			{
				var keywords = logID;
				var numArray = new char[] { '\r', '\n', '\t', '\f', ' ' };
				var strArrays = keywords.Split(numArray, StringSplitOptions.RemoveEmptyEntries);
				var commandEnabled = strArrays.Length - 1;

				// The scan runs backward without breaking, so the earliest matching operator in
				// the text is the one whose name and size are kept.
				while (commandEnabled >= 0)
				{
					if (strArrays[commandEnabled] == TextFileTokenDomainLoader.CloneDialog(100451))
					{
						if (commandEnabled - 1 >= 0)
						{
							container = TextFileTokenDomainLoader.CloneDialog(1671) + strArrays[commandEnabled - 1];
						}

						// The size is read only when a token exists two places before the operator.
						if (commandEnabled - 2 >= 0)
						{
							// Double.TryParse sets its out value to 0 on failure, so a non-numeric
							// size token yields width 0, not the 1.0 default.
							var white = Double.TryParse(strArrays[commandEnabled - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out widthSet);
						}
					}

					commandEnabled -= 1;
				}
			}

			if (container != "")
			{
				// lineLength is overwritten with whatever DomainConverter.ReduceImage returns,
				// possibly null; FreeStub is set only on a non-null result.
				var fontSet = PageToken.UnregisterDirectory(DetachProcess, container);

				if (fontSet != null)
				{
					lineLength = DomainConverter.ReduceImage(fontSet);

					if (lineLength != null)
					{
						lineLength.FreeStub = widthSet;
					}
				}
			}
		}

		/// <summary>
		///   Applies the graph node loading.
		/// </summary>
		internal override void ListPackage()
		{
			base.ListPackage();

			// Runs after base loading; with no childName container, logMap and rootAddress keep
			// their current values.
			var logID = DetachProcess[TextFileConverter.childName] as FormSet;

			if (logID != null)
			{
				ConnectImage(logID, TextFileTokenDomainLoader.CloneDialog(106244), ref logMap);
				ConnectImage(logID, TextFileTokenDomainLoader.CloneDialog(106251), ref rootAddress);
			}
		}

		/// <summary>
		///   Gets attributes data.
		/// </summary>
		/// <param name="logID">The background color resource.</param>
		/// <param name="firstContainer">The culture.</param>
		/// <param name="nodeInstance">The background plain image deployment.</param>
		/// <returns>The attributes data.</returns>
		internal virtual String OrderTreeNode(DomainConverter logID, String firstContainer, DeploymentResolver nodeInstance)
		{
			// Joins a font fragment and a color fragment; either one is empty when its input is
			// null, so two nulls give "". A null culture falls back to the handler's
			// CheckDirectory.
			var logMap = "";

			if (logID != null)
			{
				if (firstContainer == null)
				{
					firstContainer = logID.CheckDirectory;
				}

				// Invariant culture keeps the numbers' decimal point independent of the current
				// locale.
				logMap = String.Format(CultureInfo.InvariantCulture, TextFileTokenDomainLoader.CloneDialog(106603), FileScope.DetachDirectory(firstContainer, true), logID.FreeStub);
			}

			var rootAddress = "";

			if (nodeInstance != null)
			{
				// QuoteFile fills the shared firstLog buffer from index 0 and returns the
				// component count; counts other than 1, 3 or 4 leave the color fragment empty.
				var selectSet = nodeInstance.QuoteFile(firstLog, 0);

				switch (selectSet)
				{
					case 1:
						rootAddress = String.Format(CultureInfo.InvariantCulture, TextFileTokenDomainLoader.CloneDialog(106644), firstLog[0]);
						break;
					case 3:
						rootAddress = String.Format(CultureInfo.InvariantCulture, TextFileTokenDomainLoader.CloneDialog(106675), firstLog[0], firstLog[1], firstLog[2]);
						break;
					case 4:
						rootAddress = String.Format(CultureInfo.InvariantCulture, TextFileTokenDomainLoader.CloneDialog(106760), firstLog[0], firstLog[1], firstLog[2], firstLog[3]);
						break;
				}
			}

			return logMap + rootAddress;
		}

		/// <summary>
		///   Gets the border data.
		/// </summary>
		/// <param name="logID">The border color resource.</param>
		/// <param name="firstContainer">The border plain image deployment.</param>
		internal void UnregisterIcon(DomainConverter logID, DeploymentResolver firstContainer)
		{
			// The combined string is always stored, even when both inputs are null.
			var queueImage = OrderTreeNode(logID, null, firstContainer);

			DetachProcess[TextFileConverter.managerInstance] = new IconInvoker(queueImage);

			if (logID != null)
			{
				// With a font present, the captionID container is created if needed and its
				// categoryInstance entry is replaced by a new one-entry FormSet for this font; a
				// null font leaves that container untouched.
				var container = DetachProcess[TextFileConverter.captionID] as FormSet;

				if (container == null)
				{
					container = new FormSet();
					DetachProcess[TextFileConverter.captionID] = container;
				}

				var fontEntry = new FormSet();

				fontEntry[logID.CheckDirectory] = logID.QuoteRegistry;
				container[TextFileConverter.categoryInstance] = fontEntry;
			}
		}

		/// <summary>
		///   Paints the page background.
		/// </summary>
		internal virtual void PrintForm(DomainLayout logID)
		{
			// Draws only when SortMemory is non-null; the path runs from the origin through the
			// page's width and height corners.
			var domain = SortMemory;

			if (domain != null)
			{
				var width = logID.DisableEditor;
				var height = logID.InsertProject;

				ConfigInvoker.DisableEditor(logID.ClearTreeNode.RegisterResource.NavigateVector, 0.0, 0.0);
				ConfigInvoker.InsertProject(logID.ClearTreeNode.RegisterResource.NavigateVector, width, 0.0);
				ConfigInvoker.InsertProject(logID.ClearTreeNode.RegisterResource.NavigateVector, width, height);
				ConfigInvoker.InsertProject(logID.ClearTreeNode.RegisterResource.NavigateVector, 0.0, height);

				ConfigInvoker.ShowEditor(logID.ClearTreeNode.RegisterResource.NavigateVector);
				// The calls must keep this order: close the path, set the color space, set the
				// components filled into firstLog, and then NavigateFunction.
				ConfigInvoker.UpdateEmulator(logID.ClearTreeNode.RegisterResource.NavigateVector, domain.FormatMethod.PrintReference);

				var selectSet = domain.QuoteFile(firstLog, 0);

				ConfigInvoker.ListNetwork(logID.ClearTreeNode.RegisterResource.NavigateVector, domain.FormatMethod, firstLog, 1, selectSet);
				ConfigInvoker.NavigateFunction(logID.ClearTreeNode.RegisterResource.NavigateVector);
			}
		}

		/// <summary>
		///   Paints the page margins.
		/// </summary>
		/// <param name="logID">The print context.</param>
		/// <param name="firstContainer">The draw margins flag.</param>
		internal virtual double[] NavigateDockingPane(DomainLayout logID, Boolean firstContainer)
		{
			// Draws only when a border color exists and ExtractPath is above 0.
			var domain = RebuildCommand;
			var width = ExtractPath;
			var height = 0.0;
			var container = 0.0;
			var right = 0.0;
			var bottom = 0.0;

			if (domain != null && width > 0.0)
			{
				var pageWidth = logID.DisableEditor;
				var pageHeight = logID.InsertProject;

				// Corners are inset by half the width on each side: width 2 on a 100 × 50 page
				// gives (1,1), (99,1), (99,49) and (1,49).
				ConfigInvoker.DisableEditor(logID.ClearTreeNode.RegisterResource.NavigateVector, width / 2.0, width / 2.0);
				ConfigInvoker.InsertProject(logID.ClearTreeNode.RegisterResource.NavigateVector, pageWidth - width / 2.0, width / 2.0);

				ConfigInvoker.InsertProject(logID.ClearTreeNode.RegisterResource.NavigateVector, pageWidth - width / 2.0, pageHeight - width / 2.0);
				ConfigInvoker.InsertProject(logID.ClearTreeNode.RegisterResource.NavigateVector, width / 2.0, pageHeight - width / 2.0);

				ConfigInvoker.ShowEditor(logID.ClearTreeNode.RegisterResource.NavigateVector);
				ConfigInvoker.EditMenuItem(logID.ClearTreeNode.RegisterResource.NavigateVector, domain.FormatMethod.PrintReference);

				var selectSet = domain.QuoteFile(firstLog, 0);

				ConfigInvoker.FormatMethod(logID.ClearTreeNode.RegisterResource.NavigateVector, domain.FormatMethod, firstLog, 1, selectSet);
				ConfigInvoker.LoadDialog(logID.ClearTreeNode.RegisterResource.NavigateVector, width);
				ConfigInvoker.ShowMenu(logID.ClearTreeNode.RegisterResource.NavigateVector);

				// Returns the width four times when a border was drawn, and four zeros otherwise.
				bottom = width;
				right = width;
				container = width;
				height = width;
			}

			return new Double[] { height, container, right, bottom };
		}
	}
}
