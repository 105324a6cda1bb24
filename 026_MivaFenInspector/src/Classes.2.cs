/*
 * Moves queued work items through a background worker thread, writes converted rows of values into
 * destination buffers, and samples packed index data through a lookup table. EmulatorCollection
 * feeds SymbolSet items from a concurrent queue to a NodeInvoker on its own thread and signals an
 * event when the worker stops. The ToolbarType subclasses copy entry spans from a ToolboxInfo into
 * the buffer of their target. TemplateTree walks the rows a ConnectionToken yields and hands each
 * row to a ToolbarType. It can first have a ServerDesigner fill an int row. The DiskSet and
 * ActionHelper subclasses unpack stored elements by coordinate, and DiskSet blends neighbouring
 * table entries into packed results.
 */
namespace MivaFen.Inspector
{
	/// <summary>
	/// Runs a single consumer thread that passes each queued SymbolSet to one NodeInvoker together
	/// with a fixed CommandSet, and records the first exception instead of rethrowing it.
	/// </summary>
	internal class EmulatorCollection
	{
		/// <summary>
		/// The NodeInvoker argument is stored in firstContainer and the int in logID. The
		/// ManualResetEventSlim is kept in idCache and is set when the worker exits. The field
		/// valuesID is replaced by a new, unstarted thread running ToggleNetwork. Whether that
		/// thread is a background thread comes from a configured flag being nonzero.
		/// </summary>
		internal EmulatorCollection (NodeInvoker logID, int firstContainer, CommandSet nodeInstance, System.Threading.ManualResetEventSlim valuesID)
		{
			this.firstContainer = logID;
			this.logID = firstContainer;
			this.nodeInstance = nodeInstance;
			this.valuesID = new System.Threading.Thread (new System.Threading.ThreadStart (ToggleNetwork));
			this.valuesID.IsBackground = ConfigSetDomainLoader.ReplaceFile (30232) != 0;
			// Shared between callers of DisconnectConnection and the worker thread, which is why a
			// concurrent queue is used.
			windowList = new System.Collections.Concurrent.ConcurrentQueue<SymbolSet> ();
			idCache = valuesID;
			lineEnabled = null;
		}

		internal NodeInvoker CopyDeployment
		{
			get
			{
				return firstContainer;
			}
		}

		/// <summary>
		/// Stays null until an item throws on the worker thread. It then holds the recorded
		/// failure.
		/// </summary>
		internal FileSerializer DisableAction
		{
			get
			{
				return lineEnabled;
			}
		}

		/// <summary>
		/// Reads and writes the worker thread's Name, so it can label the thread before
		/// UnregisterComponent starts it.
		/// </summary>
		internal string RegisterResource
		{
			get
			{
				return valuesID.Name;
			}
			set
			{
				valuesID.Name = value;
			}
		}

		private int logID;
		private NodeInvoker firstContainer;
		private CommandSet nodeInstance;
		private System.Threading.Thread valuesID;
		private System.Collections.Concurrent.ConcurrentQueue<SymbolSet> windowList;
		private System.Threading.ManualResetEventSlim idCache;
		private FileSerializer lineEnabled;
		/// <summary>
		/// Starts the worker. Call it once, because Thread.Start on a thread that has already
		/// started throws ThreadStateException.
		/// </summary>
		internal void UnregisterComponent ()
		{
			valuesID.Start ();
		}

		/// <summary>
		/// Producer side. Items are handled in enqueue order. Enqueueing an item whose nodeInstance
		/// equals the configured stop value ends the worker once it reaches that item.
		/// </summary>
		internal void DisconnectConnection (SymbolSet logID)
		{
			windowList.Enqueue (logID);
		}

		/// <summary>
		/// Worker loop: it dequeues one item at a time, stops on the stop value, dispatches the
		/// item, and calls IncreaseResource on the item only when the dispatch did not throw. When
		/// the queue is empty it retries at once without waiting.
		/// </summary>
		internal void ToggleNetwork ()
		{
			while (true)
			{
				SymbolSet idCache;
				if (windowList.TryDequeue (out idCache))
				{
					// Stop check. The item's nodeInstance is compared as an int with a configured
					// value, and a match leaves the loop without dispatching or completing that
					// item.
					if ((((int)(idCache.nodeInstance)) == ConfigSetDomainLoader.ReplaceFile (30220)))
						break;
					try
					{
						firstContainer.ToggleNetwork (idCache, nodeInstance);
					}
					catch (System.Exception valuesID)
					{
						// On failure the error is kept as a FileSerializer made from the stored
						// int, a configured code, and text built from a format string, the
						// worker's managed thread id and the full exception text. The loop then
						// stops, so items still queued are left unprocessed.
						lineEnabled = new FileSerializer (logID, (DatabaseManager)ConfigSetDomainLoader.ReplaceFile (30224), string.Concat (string.Format (TextFileTokenDomainLoader.CloneDialog (28651), System.Threading.Thread.CurrentThread.ManagedThreadId), valuesID.ToString ()));
						break;
					}
					idCache.IncreaseResource ();
				}
			}
			// Outside the loop body the name idCache refers again to the field, the event from the
			// constructor. Both the stop value and a failure reach this line, so waiters are
			// released either way.
			idCache.Set ();
		}
	}

	/// <summary>
	/// Target writer whose output buffer belongs to a LineEventArgs. It converts packed int values
	/// into a byte pair per element before passing them on.
	/// </summary>
	internal class EmulatorConverter : ToolbarType
	{
		internal EmulatorConverter (LineEventArgs logID)
		{
			this.logID = logID;
			// Scratch buffer of configured size that CopyDeployment fills. The element count
			// passed to that method, multiplied by the per-element step, must fit inside it.
			firstContainer = new byte[ConfigSetDomainLoader.ReplaceFile (33724)];
		}

		/// <summary>
		/// Splits logID into four byte fields using shifts and masks. It averages three of them
		/// with integer division, which truncates, and returns the remaining field shifted left and
		/// OR-ed with that average.
		/// </summary>
		internal override int RegisterResource (int logID)
		{
			byte firstContainer = (byte)((logID >> ConfigSetDomainLoader.ReplaceFile (33572)) & ConfigSetDomainLoader.ReplaceFile (33576));
			byte idCache = (byte)((logID >> ConfigSetDomainLoader.ReplaceFile (33580)) & ConfigSetDomainLoader.ReplaceFile (33584));
			byte valuesID = (byte)((logID >> ConfigSetDomainLoader.ReplaceFile (33588)) & ConfigSetDomainLoader.ReplaceFile (33592));
			byte windowList = (byte)(logID & ConfigSetDomainLoader.ReplaceFile (33596));
			byte activeSyncObject = (byte)((idCache + valuesID + windowList) / ConfigSetDomainLoader.ReplaceFile (33600));
			return (firstContainer << ConfigSetDomainLoader.ReplaceFile (33604)) | activeSyncObject;
		}

		/// <summary>
		/// Copies each entry of the current ToolboxInfo row, from the configured start index up to
		/// QuoteFile(), into this.logID's buffer. The copy goes through the inherited
		/// idCache.ReplaceFile, which receives the entry's length, source bytes and source offset.
		/// </summary>
		internal override void ClearFile (ToolboxInfo logID)
		{
			int valuesID = logID.ReduceReference;
			int windowList = logID.QuoteFile ();
			int activeSyncObject = ConfigSetDomainLoader.ReplaceFile (33608);
			while ((activeSyncObject > windowList ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile (33620))
			{
				NetworkTree currentNames = logID.rootAddress[activeSyncObject];
				// Destination offset: (row − origin row) × row width + (entry column − origin
				// column), times a configured unit. For example, with origin (row 10, column 4),
				// width 100, row 12 and column 7, the offset is (2 × 100 + 3) = 203 units.
				idCache.ReplaceFile (this.logID.ConnectDirectory, (((valuesID - this.logID.rootAddress.firstContainer) * this.logID.variableLength + (currentNames.logID - this.logID.rootAddress.logID)) * ConfigSetDomainLoader.ReplaceFile (33612)), currentNames.firstContainer, logID.lineLength, logID.logMap, currentNames.nodeInstance);
				activeSyncObject += ConfigSetDomainLoader.ReplaceFile (33616);
			}
		}

		/// <summary>
		/// Converts nodeInstance packed ints, read from valuesID starting at index windowList, into
		/// scratch bytes. It then writes the scratch buffer through idCache.ReplaceFile at the
		/// offset given by row firstContainer and column logID. Inside this method nodeInstance is
		/// the parameter, not the constant field.
		/// </summary>
		internal override void CopyDeployment (int logID, int firstContainer, int nodeInstance, int[] valuesID, int windowList, byte[] idCache, int lineEnabled)
		{
			for (int activeSyncObject = ConfigSetDomainLoader.ReplaceFile (33624); activeSyncObject < nodeInstance; activeSyncObject += ConfigSetDomainLoader.ReplaceFile (33672))
			{
				byte currentNames = (byte)((valuesID[windowList + activeSyncObject] >> ConfigSetDomainLoader.ReplaceFile (33628)) & ConfigSetDomainLoader.ReplaceFile (33632));
				byte windowCollection = (byte)((valuesID[windowList + activeSyncObject] >> ConfigSetDomainLoader.ReplaceFile (33636)) & ConfigSetDomainLoader.ReplaceFile (33640));
				byte filterCollection = (byte)((valuesID[windowList + activeSyncObject] >> ConfigSetDomainLoader.ReplaceFile (33644)) & ConfigSetDomainLoader.ReplaceFile (33648));
				byte cancelEnabled = (byte)(valuesID[windowList + activeSyncObject] & ConfigSetDomainLoader.ReplaceFile (33652));
				// The first byte of each output pair holds the truncated average of three of the
				// four fields.
				this.firstContainer[ConfigSetDomainLoader.ReplaceFile (33656) * activeSyncObject] = (byte)((windowCollection + filterCollection + cancelEnabled) / ConfigSetDomainLoader.ReplaceFile (33660));
				// The second byte of the pair holds the field extracted first, unchanged.
				this.firstContainer[ConfigSetDomainLoader.ReplaceFile (33664) * activeSyncObject + ConfigSetDomainLoader.ReplaceFile (33668)] = currentNames;
			}
			// The source offset given to ReplaceFile is windowList scaled by a configured factor,
			// so it lines up with the index the loop began reading from.
			this.idCache.ReplaceFile (this.logID.ConnectDirectory, (((firstContainer - this.logID.rootAddress.firstContainer) * this.logID.variableLength + (logID - this.logID.rootAddress.logID)) * ConfigSetDomainLoader.ReplaceFile (33676)), nodeInstance, this.firstContainer, windowList * ConfigSetDomainLoader.ReplaceFile (33680), idCache, lineEnabled);
		}

		/// <summary>
		/// Copies windowList rows from logID's buffer into this target, one ReplaceFile call per
		/// row. logID must actually be a LineEventArgs, otherwise the as-cast yields null and
		/// reading ConnectDirectory throws.
		/// </summary>
		internal override void DisableAction (OptionsTable logID, int firstContainer, int nodeInstance, int valuesID, int windowList, int idCache, int lineEnabled, ServerManager variableLength, int lastFilter)
		{
			byte[] valuesSet = ((object)logID as LineEventArgs).ConnectDirectory;
			int filterCollection = firstContainer;
			int cancelEnabled = logID.variableLength;
			byte[] currentNames;
			// With no companion ServerManager, a filler row of logID.variableLength bytes, each
			// set to a configured value, stands in for it. The stride and start offset for that
			// filler become configured values, so each row reads from the same filler.
			if ((variableLength == null))
			{
				lastFilter = ConfigSetDomainLoader.ReplaceFile (33684);
				filterCollection = ConfigSetDomainLoader.ReplaceFile (33688);
				cancelEnabled = ConfigSetDomainLoader.ReplaceFile (33692);
				currentNames = new byte[logID.variableLength];
				for (int activeSyncObject = ConfigSetDomainLoader.ReplaceFile (33696); activeSyncObject < logID.variableLength; activeSyncObject += ConfigSetDomainLoader.ReplaceFile (33704))
				{
					currentNames[activeSyncObject] = (byte)ConfigSetDomainLoader.ReplaceFile (33700);
				}
			}
			else
			{
				// Otherwise the companion must be a ContextScope. Its buffer is used with stride
				// logID.variableLength and start offset firstContainer.
				currentNames = ((object)variableLength as ContextScope).ConnectDirectory;
			}
			for (int windowCollection = ConfigSetDomainLoader.ReplaceFile (33708); windowCollection < windowList; windowCollection += ConfigSetDomainLoader.ReplaceFile (33720))
			{
				// For row r, the destination row is r + lineEnabled at column idCache, the source
				// row is r + nodeInstance at column firstContainer, and the companion offset is r
				// × stride + start. Each call moves valuesID elements.
				this.idCache.ReplaceFile (this.logID.ConnectDirectory, (((windowCollection + lineEnabled - this.logID.rootAddress.firstContainer) * this.logID.variableLength + (idCache - this.logID.rootAddress.logID)) * ConfigSetDomainLoader.ReplaceFile (33712)), valuesID, valuesSet, (((windowCollection + nodeInstance - logID.rootAddress.firstContainer) * logID.variableLength + firstContainer) * ConfigSetDomainLoader.ReplaceFile (33716)), currentNames, windowCollection * cancelEnabled + filterCollection);
			}
		}

		private LineEventArgs logID;
		private byte[] firstContainer;
		private const int nodeInstance = 16384;
	}

	/// <summary>
	/// Target writer that copies entry bytes straight into a ContextScope's flat buffer, one buffer
	/// element per source byte.
	/// </summary>
	internal class ConfigType : ToolbarType
	{
		internal ConfigType (ContextScope logID)
		{
			windowList = logID;
		}

		/// <summary>
		/// Exposes the wrapped ContextScope as the ServerManager that callers such as
		/// EmulatorConverter.DisableAction can take as a companion.
		/// </summary>
		internal override ServerManager UnregisterComponent ()
		{
			return windowList;
		}

		/// <summary>
		/// For each entry from the configured start to QuoteFile(), Buffer.BlockCopy moves
		/// entry.firstContainer bytes from logMap at entry.nodeInstance. They land in the flat
		/// buffer at (row − origin row) × width + (column − origin column). Buffer.BlockCopy counts
		/// in bytes and throws ArgumentException if either range overruns.
		/// </summary>
		internal override void ClearFile (ToolboxInfo logID)
		{
			int valuesID = logID.ReduceReference;
			int lastIndex = logID.QuoteFile ();
			int activeSyncObject = ConfigSetDomainLoader.ReplaceFile (33976);
			while ((activeSyncObject > lastIndex ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile (33984))
			{
				NetworkTree currentNames = logID.rootAddress[activeSyncObject];
				System.Buffer.BlockCopy (logID.logMap, currentNames.nodeInstance, (System.Array)windowList.ConnectDirectory, (((valuesID - windowList.rootAddress.firstContainer) * windowList.variableLength + (currentNames.logID - windowList.rootAddress.logID))), currentNames.firstContainer);
				activeSyncObject += ConfigSetDomainLoader.ReplaceFile (33980);
			}
		}

		private ContextScope windowList;
	}

	/// <summary>
	/// Drives a row walk over a ConnectionToken. It either hands each row straight to a ToolbarType
	/// or first has a ServerDesigner fill the shared int row logID.
	/// </summary>
	internal class TemplateTree
	{
		internal TemplateTree (int[] logID)
		{
			this.logID = logID;
		}

		/// <summary>
		/// Reusable int row filled by EnableLine and read by CopyDeployment. It must be long enough
		/// for the longest entry plus the configured start index.
		/// </summary>
		internal int[] logID;
		/// <summary>
		/// Does nothing unless FormatMethod() reports true. It then points the ToolboxInfo at the
		/// token's firstLog data and calls ClearFile once for every row UpdateView yields, with
		/// valuesID passed through to UpdateView.
		/// </summary>
		internal void CloneDialog (ConnectionToken logID, ToolboxInfo firstContainer, ToolbarType nodeInstance, bool valuesID)
		{
			if (logID.FormatMethod ())
			{
				firstContainer.ToggleNetwork (logID.firstLog.windowList, logID.firstLog.lineEnabled, null);
				while ((logID.UpdateView (firstContainer, (valuesID))))
				{
					nodeInstance.ClearFile (firstContainer);
				}
			}
		}

		/// <summary>
		/// Same walk as CloneDialog, except that ListNetwork is called on the ServerDesigner before
		/// the first row and UpdateView receives a configured flag. Each row goes through
		/// UnregisterDirectory instead of ClearFile.
		/// </summary>
		internal void ReplaceFile (ConnectionToken logID, ToolboxInfo firstContainer, ToolbarType nodeInstance, ServerDesigner valuesID)
		{
			if (logID.FormatMethod ())
			{
				firstContainer.ToggleNetwork (logID.firstLog.windowList, logID.firstLog.lineEnabled, null);
				valuesID.ListNetwork ();
				while ((logID.UpdateView (firstContainer, (ConfigSetDomainLoader.ReplaceFile (34268) != 0))))
				{
					UnregisterDirectory (firstContainer, nodeInstance, valuesID);
				}
			}
		}

		/// <summary>
		/// For every entry in the row, the designer first writes entry.firstContainer values for
		/// column entry.logID into this.logID. The target then reads them back and stores them for
		/// the same row and column, so the two calls must stay in this order.
		/// </summary>
		internal void UnregisterDirectory (ToolboxInfo logID, ToolbarType firstContainer, ServerDesigner nodeInstance)
		{
			int valuesID = logID.ReduceReference;
			for (int windowList = logID.QuoteFile (), idCache = ConfigSetDomainLoader.ReplaceFile (34272); (idCache > windowList ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile (34288); idCache += ConfigSetDomainLoader.ReplaceFile (34284))
			{
				nodeInstance.EnableLine (this.logID, (ConfigSetDomainLoader.ReplaceFile (34276)), logID.rootAddress[idCache].logID, valuesID, logID.rootAddress[idCache].firstContainer);
				firstContainer.CopyDeployment (logID.rootAddress[idCache].logID, valuesID, logID.rootAddress[idCache].firstContainer, this.logID, ConfigSetDomainLoader.ReplaceFile (34280), logID.logMap, logID.rootAddress[idCache].nodeInstance);
			}
		}
	}

	/// <summary>
	/// Target writer whose DialogConverter holds one array per row, so the destination row is
	/// picked first and only the column offset is computed.
	/// </summary>
	internal class PageScope : ToolbarType
	{
		internal PageScope (DialogConverter logID)
		{
			windowList = logID;
		}

		internal override ServerManager UnregisterComponent ()
		{
			return windowList;
		}

		/// <summary>
		/// Like ConfigType.ClearFile, except that the row offset selects ConnectDirectory[row −
		/// origin row] and the byte offset within it is column − origin column.
		/// </summary>
		internal override void ClearFile (ToolboxInfo logID)
		{
			int valuesID = logID.ReduceReference;
			int lastIndex = logID.QuoteFile ();
			int activeSyncObject = ConfigSetDomainLoader.ReplaceFile (34292);
			while ((activeSyncObject > lastIndex ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile (34300))
			{
				NetworkTree currentNames = logID.rootAddress[activeSyncObject];
				System.Buffer.BlockCopy (logID.logMap, currentNames.nodeInstance, (System.Array)windowList.ConnectDirectory[valuesID - windowList.rootAddress.firstContainer], (currentNames.logID - windowList.rootAddress.logID), currentNames.firstContainer);
				activeSyncObject += ConfigSetDomainLoader.ReplaceFile (34296);
			}
		}

		private DialogConverter windowList;
	}

	/// <summary>
	/// Numeric helper whose constructor stores a configured double in logID.
	/// </summary>
	internal class NetworkLoader : ReferenceFactory
	{
		internal NetworkLoader ()
		{
			logID = ConfigSetDomainLoader.DetachDirectory (34532);
		}

		/// <summary>
		/// Mirrors logID about a configured value: it returns that value minus logID, so it yields
		/// zero when logID equals that value.
		/// </summary>
		internal override double CloneDialog (double logID)
		{
			return ConfigSetDomainLoader.DetachDirectory (34524) - logID;
		}
	}

	/// <summary>
	/// Reads elements packed several to a byte from the table the PluginList's ProjectSettings
	/// holds, then maps them through the DiskSet lookup.
	/// </summary>
	internal class ProjectStream : DiskSet
	{
		private int lineLength;
		private int cancelEnabled;
		private int valuesSet;
		private int filterCollection;
		/// <summary>
		/// filterCollection is the width of each element, cancelEnabled is how many elements fit
		/// per unit, lineLength is the extraction mask and valuesSet is the row stride. A width of
		/// zero makes the division throw DivideByZeroException.
		/// </summary>
		internal ProjectStream (PluginList logID, ConnectionStream firstContainer, byte[] nodeInstance, byte valuesID) : base (logID, firstContainer, nodeInstance, valuesID)
		{
			logMap = ConfigSetDomainLoader.ReplaceFile (34644);
			filterCollection = logID.IncreaseAssistant;
			cancelEnabled = ConfigSetDomainLoader.ReplaceFile (34648) / filterCollection;
			int windowList = filterCollection;
			int idCache = windowList;
			{
				// Widths at offsets 0, 1 and 3 from a configured base each get their own mask and
				// a stride of (PrintReference + k) / d, which rounds a partial last unit up. Any
				// other width takes the default branch, which sets only lineLength.
				switch (idCache - ConfigSetDomainLoader.ReplaceFile (34652))
				{
				case 0:
				{
					lineLength = ConfigSetDomainLoader.ReplaceFile (34656);
					valuesSet = (logID.PrintReference + ConfigSetDomainLoader.ReplaceFile (34660)) / ConfigSetDomainLoader.ReplaceFile (34664);
					break;
				}

				case 1:
				{
					lineLength = ConfigSetDomainLoader.ReplaceFile (34668);
					valuesSet = (logID.PrintReference + ConfigSetDomainLoader.ReplaceFile (34672)) / ConfigSetDomainLoader.ReplaceFile (34676);
					break;
				}

				case 3:
				{
					lineLength = ConfigSetDomainLoader.ReplaceFile (34680);
					valuesSet = (logID.PrintReference + ConfigSetDomainLoader.ReplaceFile (34684)) / ConfigSetDomainLoader.ReplaceFile (34688);
					break;
				}

				default:
				{
					lineLength = ConfigSetDomainLoader.ReplaceFile (34692);
					break;
				}
				}
			}
		}

		/// <summary>
		/// Returns the element at column logID and row firstContainer. It finds the holding unit,
		/// then shifts it so that the element lands in the low bits, with earlier columns sitting
		/// higher in the unit. Coordinates are not clamped here, unlike in TreeNodeTree.
		/// </summary>
		internal override int ShowMenu (int logID, int firstContainer)
		{
			byte[] valuesID = ((object)windowList.NavigateFunction as ProjectSettings).SelectToolbox[ConfigSetDomainLoader.ReplaceFile (34632)];
			// For example, with cancelEnabled at 4 and valuesSet at 3, column 5 and row 2 read
			// unit 2 × 3 + 5 / 4 = 7, at position 5 % 4 = 1 inside it.
			int index = firstContainer * valuesSet + logID / cancelEnabled;
			int activeSyncObject = logID % cancelEnabled;
			int currentNames = (cancelEnabled - ConfigSetDomainLoader.ReplaceFile (34636) - activeSyncObject) * filterCollection;
			return ((valuesID[index] >> (currentNames & ConfigSetDomainLoader.ReplaceFile (34640))) & lineLength);
		}
	}

	/// <summary>
	/// One-element-per-byte variant: the row stride is PrintReference, and the lookup table is the
	/// PluginList's UncheckControl.
	/// </summary>
	internal class ToolbarLoader : DiskSet
	{
		internal ToolbarLoader (PluginList logID, ConnectionStream firstContainer, byte nodeInstance) : base (logID, firstContainer, logID.UncheckControl, nodeInstance)
		{
			logMap = ConfigSetDomainLoader.ReplaceFile (34764);
		}

		/// <summary>
		/// The index is row × PrintReference + column, with no clamping, so out-of-range
		/// coordinates throw IndexOutOfRangeException.
		/// </summary>
		internal override int ShowMenu (int logID, int firstContainer)
		{
			byte[] valuesID = ((object)windowList.NavigateFunction as ProjectSettings).SelectToolbox[ConfigSetDomainLoader.ReplaceFile (34760)];
			return ((int)(valuesID[(((firstContainer * windowList.PrintReference + logID)))]));
		}
	}

	/// <summary>
	/// Base sampler that turns element indices from ShowMenu into entries of the logCache table and
	/// blends neighbouring entries into packed int results.
	/// </summary>
	internal class DiskSet : ServerDesigner
	{
		/// <summary>
		/// Lookup table, read at a fixed step per entry, with a configured offset added for each of
		/// its channels.
		/// </summary>
		private byte[] logCache;
		internal DiskSet (PluginList logID, ConnectionStream firstContainer, byte[] nodeInstance, byte valuesID) : base (logID, firstContainer, valuesID)
		{
			logMap = ConfigSetDomainLoader.ReplaceFile (35216);
			this.logCache = nodeInstance;
		}

		/// <summary>
		/// Default element source that returns one configured index for every coordinate.
		/// Subclasses override it to read real data.
		/// </summary>
		internal virtual int ShowMenu (int logID, int firstContainer)
		{
			return (ConfigSetDomainLoader.ReplaceFile (34776));
		}

		/// <summary>
		/// Fills windowList results into logID starting at firstContainer, for a span that begins
		/// at source (nodeInstance, valuesID) shifted by the stored offsets. The do-while produces
		/// at least one result even when the count is already at or below the stop value.
		/// </summary>
		internal override void EnableLine (int[] logID, int firstContainer, int nodeInstance, int valuesID, int windowList)
		{
			this.valuesID.ClearFile (nodeInstance + variableLength, (valuesID + lastFilter), windowList);
			int maxX = this.windowList.PrintReference;
			int maxY = this.windowList.EditMenuItem;
			int[] sums = new int[ConfigSetDomainLoader.ReplaceFile (34780)];
			do
			{
				int fracX = ConfigSetDomainLoader.ReplaceFile (34784);
				int fracY = ConfigSetDomainLoader.ReplaceFile (34788);
				// The stream supplies fixed-point source coordinates for the current output. After
				// the stored origin is subtracted, a shift gives the cell and a mask keeps the
				// fraction.
				this.valuesID.RegisterResource (ref fracX, ref fracY);
				fracX -= idCache;
				fracY -= lineEnabled;
				int cellX = fracX >> ConfigSetDomainLoader.ReplaceFile (34792);
				int cellY = fracY >> ConfigSetDomainLoader.ReplaceFile (34796);
				sums[ConfigSetDomainLoader.ReplaceFile (34800)] = sums[ConfigSetDomainLoader.ReplaceFile (34804)] = sums[ConfigSetDomainLoader.ReplaceFile (34808)] = sums[ConfigSetDomainLoader.ReplaceFile (34812)] = ConfigSetDomainLoader.ReplaceFile (34816);
				fracX &= ConfigSetDomainLoader.ReplaceFile (34820);
				fracY &= ConfigSetDomainLoader.ReplaceFile (34824);
				// Each neighbour's coordinates are clamped: a value below the configured low bound
				// is raised, and a value not below the maximum is pulled back below it, so edge
				// outputs repeat edge data.
				int sampleX = cellX;
				if ((sampleX < ConfigSetDomainLoader.ReplaceFile (34828)))
					sampleX = ConfigSetDomainLoader.ReplaceFile (34832);
				if ((sampleX < maxX ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile (34836))
					sampleX = maxX - ConfigSetDomainLoader.ReplaceFile (34840);
				int sampleY = cellY;
				if ((sampleY < ConfigSetDomainLoader.ReplaceFile (34844)))
					sampleY = ConfigSetDomainLoader.ReplaceFile (34848);
				if ((sampleY < maxY ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile (34852))
					sampleY = maxY - ConfigSetDomainLoader.ReplaceFile (34856);
				// Rows are addressed from the far end, EditMenuItem − sampleY − c, so sample row 0
				// reads the last stored row.
				int entry = ShowMenu (sampleX, this.windowList.EditMenuItem - sampleY - ConfigSetDomainLoader.ReplaceFile (34860));
				// The four weights follow the bilinear pattern (U − fx)(U − fy), fx(U − fy), (U −
				// fx)fy and fx·fy, with U a configured unit, so nearer neighbours count more. Each
				// weight scales every channel of the neighbour's table entry.
				int weight = (ConfigSetDomainLoader.ReplaceFile (34864) - fracX) * (ConfigSetDomainLoader.ReplaceFile (34868) - fracY);
				sums[ConfigSetDomainLoader.ReplaceFile (34872)] += weight * logCache[ConfigSetDomainLoader.ReplaceFile (34876) * entry];
				sums[ConfigSetDomainLoader.ReplaceFile (34880)] += weight * logCache[(ConfigSetDomainLoader.ReplaceFile (34884) * entry) + ConfigSetDomainLoader.ReplaceFile (34888)];
				sums[ConfigSetDomainLoader.ReplaceFile (34892)] += weight * logCache[(ConfigSetDomainLoader.ReplaceFile (34896) * entry) + ConfigSetDomainLoader.ReplaceFile (34900)];
				sums[ConfigSetDomainLoader.ReplaceFile (34904)] += weight * logCache[(ConfigSetDomainLoader.ReplaceFile (34908) * entry) + ConfigSetDomainLoader.ReplaceFile (34912)];
				sampleX = cellX + ConfigSetDomainLoader.ReplaceFile (34916);
				if ((sampleX < ConfigSetDomainLoader.ReplaceFile (34920)))
					sampleX = ConfigSetDomainLoader.ReplaceFile (34924);
				if ((sampleX < maxX ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile (34928))
					sampleX = maxX - ConfigSetDomainLoader.ReplaceFile (34932);
				entry = ShowMenu (sampleX, this.windowList.EditMenuItem - sampleY - ConfigSetDomainLoader.ReplaceFile (34936));
				weight = fracX * (ConfigSetDomainLoader.ReplaceFile (34940) - fracY);
				sums[ConfigSetDomainLoader.ReplaceFile (34944)] += weight * logCache[ConfigSetDomainLoader.ReplaceFile (34948) * entry];
				sums[ConfigSetDomainLoader.ReplaceFile (34952)] += weight * logCache[(ConfigSetDomainLoader.ReplaceFile (34956) * entry) + ConfigSetDomainLoader.ReplaceFile (34960)];
				sums[ConfigSetDomainLoader.ReplaceFile (34964)] += weight * logCache[(ConfigSetDomainLoader.ReplaceFile (34968) * entry) + ConfigSetDomainLoader.ReplaceFile (34972)];
				sums[ConfigSetDomainLoader.ReplaceFile (34976)] += weight * logCache[(ConfigSetDomainLoader.ReplaceFile (34980) * entry) + ConfigSetDomainLoader.ReplaceFile (34984)];
				sampleX = cellX;
				if ((sampleX < ConfigSetDomainLoader.ReplaceFile (34988)))
					sampleX = ConfigSetDomainLoader.ReplaceFile (34992);
				if ((sampleX < maxX ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile (34996))
					sampleX = maxX - ConfigSetDomainLoader.ReplaceFile (35000);
				sampleY = cellY + ConfigSetDomainLoader.ReplaceFile (35004);
				if ((sampleY < ConfigSetDomainLoader.ReplaceFile (35008)))
					sampleY = ConfigSetDomainLoader.ReplaceFile (35012);
				if ((sampleY < maxY ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile (35016))
					sampleY = maxY - ConfigSetDomainLoader.ReplaceFile (35020);
				if ((sampleY < maxY ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile (35024))
					sampleY = maxY - ConfigSetDomainLoader.ReplaceFile (35028);
				entry = ShowMenu (sampleX, this.windowList.EditMenuItem - sampleY - ConfigSetDomainLoader.ReplaceFile (35032));
				weight = (ConfigSetDomainLoader.ReplaceFile (35036) - fracX) * fracY;
				sums[ConfigSetDomainLoader.ReplaceFile (35040)] += weight * logCache[ConfigSetDomainLoader.ReplaceFile (35044) * entry];
				sums[ConfigSetDomainLoader.ReplaceFile (35048)] += weight * logCache[(ConfigSetDomainLoader.ReplaceFile (35052) * entry) + ConfigSetDomainLoader.ReplaceFile (35056)];
				sums[ConfigSetDomainLoader.ReplaceFile (35060)] += weight * logCache[(ConfigSetDomainLoader.ReplaceFile (35064) * entry) + ConfigSetDomainLoader.ReplaceFile (35068)];
				sums[ConfigSetDomainLoader.ReplaceFile (35072)] += weight * logCache[(ConfigSetDomainLoader.ReplaceFile (35076) * entry) + ConfigSetDomainLoader.ReplaceFile (35080)];
				sampleX = cellX + ConfigSetDomainLoader.ReplaceFile (35084);
				if ((sampleX < ConfigSetDomainLoader.ReplaceFile (35088)))
					sampleX = ConfigSetDomainLoader.ReplaceFile (35092);
				if ((sampleX < maxX ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile (35096))
					sampleX = maxX - ConfigSetDomainLoader.ReplaceFile (35100);
				entry = ShowMenu (sampleX, this.windowList.EditMenuItem - sampleY - ConfigSetDomainLoader.ReplaceFile (35104));
				weight = fracX * fracY;
				sums[ConfigSetDomainLoader.ReplaceFile (35108)] += weight * logCache[ConfigSetDomainLoader.ReplaceFile (35112) * entry];
				sums[ConfigSetDomainLoader.ReplaceFile (35116)] += weight * logCache[(ConfigSetDomainLoader.ReplaceFile (35120) * entry) + ConfigSetDomainLoader.ReplaceFile (35124)];
				sums[ConfigSetDomainLoader.ReplaceFile (35128)] += weight * logCache[(ConfigSetDomainLoader.ReplaceFile (35132) * entry) + ConfigSetDomainLoader.ReplaceFile (35136)];
				sums[ConfigSetDomainLoader.ReplaceFile (35140)] += weight * logCache[(ConfigSetDomainLoader.ReplaceFile (35144) * entry) + ConfigSetDomainLoader.ReplaceFile (35148)];
				// Each channel sum is shifted back down and placed in its own bit field. One
				// channel is also scaled by the inherited rootAddress and shifted again before
				// placement.
				logID[firstContainer] = (((ConfigSetDomainLoader.ReplaceFile (35152) + (sums[ConfigSetDomainLoader.ReplaceFile (35156)] >> ConfigSetDomainLoader.ReplaceFile (35160)) * rootAddress) >> ConfigSetDomainLoader.ReplaceFile (35164)) << ConfigSetDomainLoader.ReplaceFile (35168)) + ((sums[ConfigSetDomainLoader.ReplaceFile (35172)] >> ConfigSetDomainLoader.ReplaceFile (35176)) << ConfigSetDomainLoader.ReplaceFile (35180)) + ((sums[ConfigSetDomainLoader.ReplaceFile (35184)] >> ConfigSetDomainLoader.ReplaceFile (35188)) << ConfigSetDomainLoader.ReplaceFile (35192)) + (sums[ConfigSetDomainLoader.ReplaceFile (35196)] >> ConfigSetDomainLoader.ReplaceFile (35200));
				firstContainer += ConfigSetDomainLoader.ReplaceFile (35204);
				// The stream is replaced by the value DisableAction returns, so the next
				// coordinates come from that object rather than from the old one.
				this.valuesID = ConnectionStream.DisableAction (this.valuesID);
				windowList -= ConfigSetDomainLoader.ReplaceFile (35208);
			}
			while ((windowList > ConfigSetDomainLoader.ReplaceFile (35212)));
		}
	}

	/// <summary>
	/// Packed-element reader over the inherited activeSyncObject bytes, with clamped coordinates
	/// and a block-copy form that unpacks a whole rectangle.
	/// </summary>
	internal class TreeNodeTree : ActionHelper
	{
		private int lineLength;
		private int cancelEnabled;
		private int valuesSet;
		private int filterCollection;
		/// <summary>
		/// Same width, mask and stride setup as ProjectStream, but the stride comes from
		/// windowCollection. Because the base constructor runs before this body, that is the value
		/// the base left.
		/// </summary>
		internal TreeNodeTree (PluginList logID, ConnectionStream firstContainer, LineProvider nodeInstance, byte[] valuesID, byte windowList) : base (logID, firstContainer, nodeInstance, valuesID, windowList)
		{
			logMap = ConfigSetDomainLoader.ReplaceFile (36904);
			filterCollection = logID.IncreaseAssistant;
			cancelEnabled = ConfigSetDomainLoader.ReplaceFile (36908) / filterCollection;
			int activeSyncObject = filterCollection;
			int currentNames = activeSyncObject;
			{
				switch (currentNames - ConfigSetDomainLoader.ReplaceFile (36912))
				{
				case 0:
				{
					lineLength = ConfigSetDomainLoader.ReplaceFile (36916);
					valuesSet = (windowCollection + ConfigSetDomainLoader.ReplaceFile (36920)) / ConfigSetDomainLoader.ReplaceFile (36924);
					break;
				}

				case 1:
				{
					lineLength = ConfigSetDomainLoader.ReplaceFile (36928);
					valuesSet = (windowCollection + ConfigSetDomainLoader.ReplaceFile (36932)) / ConfigSetDomainLoader.ReplaceFile (36936);
					break;
				}

				case 3:
				{
					lineLength = ConfigSetDomainLoader.ReplaceFile (36940);
					valuesSet = (windowCollection + ConfigSetDomainLoader.ReplaceFile (36944)) / ConfigSetDomainLoader.ReplaceFile (36948);
					break;
				}

				default:
				{
					lineLength = ConfigSetDomainLoader.ReplaceFile (36952);
					break;
				}
				}
			}
		}

		/// <summary>
		/// Clamps the column to the range [low, windowCollection) and the row to [low,
		/// currentNames) before unpacking, so reads outside the source return the nearest edge
		/// element.
		/// </summary>
		internal override int ShowMenu (int logID, int firstContainer)
		{
			if ((logID < ConfigSetDomainLoader.ReplaceFile (36808)))
				logID = ConfigSetDomainLoader.ReplaceFile (36812);
			if ((logID < windowCollection ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile (36816))
				logID = windowCollection - ConfigSetDomainLoader.ReplaceFile (36820);
			if ((firstContainer < ConfigSetDomainLoader.ReplaceFile (36824)))
				firstContainer = ConfigSetDomainLoader.ReplaceFile (36828);
			if ((firstContainer < currentNames ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile (36832))
				firstContainer = currentNames - ConfigSetDomainLoader.ReplaceFile (36836);
			int index = firstContainer * valuesSet + logID / cancelEnabled;
			int position = logID % cancelEnabled;
			int shift = (cancelEnabled - ConfigSetDomainLoader.ReplaceFile (36840) - position) * filterCollection;
			return ((activeSyncObject[index] >> (shift & ConfigSetDomainLoader.ReplaceFile (36844))) & lineLength);
		}

		/// <summary>
		/// Unpacks a block of valuesID rows by nodeInstance columns, starting at source (logID,
		/// firstContainer), into windowList in row-major order. Each source coordinate is clamped
		/// to the edges first, as in ShowMenu.
		/// </summary>
		internal override void NavigateFunction (int logID, int firstContainer, int nodeInstance, int valuesID, byte[] windowList)
		{
			for (int row = ConfigSetDomainLoader.ReplaceFile (36848); row < valuesID; row += ConfigSetDomainLoader.ReplaceFile (36900))
			{
				int sourceY = firstContainer + row;
				if ((sourceY < ConfigSetDomainLoader.ReplaceFile (36852)))
					sourceY = ConfigSetDomainLoader.ReplaceFile (36856);
				if ((sourceY < currentNames ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile (36860))
					sourceY = currentNames - ConfigSetDomainLoader.ReplaceFile (36864);
				for (int column = ConfigSetDomainLoader.ReplaceFile (36868); column < nodeInstance; column += ConfigSetDomainLoader.ReplaceFile (36896))
				{
					int sourceX = logID + column;
					if ((sourceX < ConfigSetDomainLoader.ReplaceFile (36872)))
						sourceX = ConfigSetDomainLoader.ReplaceFile (36876);
					if ((sourceX < windowCollection ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile (36880))
						sourceX = windowCollection - ConfigSetDomainLoader.ReplaceFile (36884);
					int index = sourceY * valuesSet + sourceX / cancelEnabled;
					int position = sourceX % cancelEnabled;
					int shift = (cancelEnabled - ConfigSetDomainLoader.ReplaceFile (36888) - position) * filterCollection;
					// The output index is row × nodeInstance + column, so windowList must hold at
					// least valuesID × nodeInstance bytes.
					windowList[(row * nodeInstance) + column] = (byte)(((activeSyncObject[index] >> (shift & ConfigSetDomainLoader.ReplaceFile (36892))) & lineLength));
				}
			}
		}
	}

	/// <summary>
	/// One-element-per-byte reader over activeSyncObject, using the PluginList's UncheckControl as
	/// its lookup table.
	/// </summary>
	internal class ContextContext : ActionHelper
	{
		internal ContextContext (PluginList logID, ConnectionStream firstContainer, LineProvider nodeInstance, byte valuesID) : base (logID, firstContainer, nodeInstance, logID.UncheckControl, valuesID)
		{
			logMap = ConfigSetDomainLoader.ReplaceFile (36988);
		}

		/// <summary>
		/// Clamps both coordinates like TreeNodeTree, then reads the element at row ×
		/// windowList.PrintReference + column.
		/// </summary>
		internal override int ShowMenu (int logID, int firstContainer)
		{
			if ((logID < ConfigSetDomainLoader.ReplaceFile (36956)))
				logID = ConfigSetDomainLoader.ReplaceFile (36960);
			if ((logID < windowCollection ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile (36964))
				logID = windowCollection - ConfigSetDomainLoader.ReplaceFile (36968);
			if ((firstContainer < ConfigSetDomainLoader.ReplaceFile (36972)))
				firstContainer = ConfigSetDomainLoader.ReplaceFile (36976);
			if ((firstContainer < currentNames ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile (36980))
				firstContainer = currentNames - ConfigSetDomainLoader.ReplaceFile (36984);
			return ((int)(activeSyncObject[(((firstContainer * windowList.PrintReference + logID)))]));
		}
	}
}
