/*
 * Keeps a sequence of coordinate pairs and a set of display options in the inherited
 * BatchBuildQueue dictionary, and rebuilds a drawing description from them in SortRegistry
 * whenever they change. Points come in through PrintView, which keeps them in firstCancel.
 * SelectAddin turns them into the childOutput list and the padded bounds under activePropStore,
 * either at once when keywordsLength is set or later through SaveMemory. SortRegistry writes a
 * content stream of coordinates relative to UnregisterTreeNode, plus options from CleanOptions,
 * AttachOptions and CloseControl, and stores the result under lastWindow and in managerHandle.
 * SelectMenu and DetachForm write the same state to XML, and ResolveXmlFile reads it back using
 * the same string ids.
 */
namespace MivaFen.Inspector
{
	using System;
	using System.Globalization;
	using System.Text;
	using System.Xml;
	using MivaFen;

	public class OutlineLoader : ToolbarTree
	{
		/// <summary>
		/// Padding added around the point bounds in SelectAddin. It only grows there: it is raised
		/// to the CloseControl margin when smaller and is never lowered.
		/// </summary>
		protected double activeWindow;

		/// <summary>
		/// Last array assigned to PrintView, kept so SaveMemory can apply it again if it could not
		/// be applied when it was set.
		/// </summary>
		private ActionList[] firstCancel;

		/// <summary>
		/// Backing field of CloseControl. When set, it also points back to this loader through
		/// ReplaceComponent.
		/// </summary>
		protected ResourceDictionary lastSyncObject;

		/// <summary>
		/// Seeds the dictionary entries for messageID, activePropStore and valuesSet, sets the two
		/// scalar defaults, and then builds the drawing at once so a new instance already has a
		/// lastWindow entry.
		/// </summary>
		public OutlineLoader()
		{
			BatchBuildQueue[SelectionLoader.messageID] = SelectionLoader.variableInitialized;

			BatchBuildQueue[SelectionLoader.activePropStore] = new SolutionList(new[] { PaneManagerContextEditor.AttachDrive(2649959), PaneManagerContextEditor.AttachDrive(2649971) });
			BatchBuildQueue[SelectionLoader.valuesSet] = new SolutionList(new[] { PaneManagerContextEditor.AttachDrive(2649987) });

			sessionDisposed = (StoreContext)PaneManagerContextEditor.SaveLine(2649995);
			activeWindow = PaneManagerContextEditor.AttachDrive(2649999);

			SortRegistry(PaneManagerContextEditor.SaveLine(2650007) != 0);
		}

		/// <summary>
		/// Runs the base parse of the given dictionary first, then turns any timerHandle entry into
		/// a ResourceDictionary. This is the reverse of the CloseControl setter, which writes
		/// RebuildAddin under that key. Unlike the default constructor, it does not call
		/// SortRegistry.
		/// </summary>
		internal OutlineLoader(AddinHelper lineAvailable)
			: base(lineAvailable)
		{
			sessionDisposed = (StoreContext)PaneManagerContextEditor.SaveLine(2650011);
			activeWindow = PaneManagerContextEditor.AttachDrive(2650015);

			var p = lineAvailable[SelectionLoader.timerHandle] as AddinHelper;

			if (p != null)
			{
				this.lastSyncObject = new ResourceDictionary(p);
				this.lastSyncObject.ReplaceComponent = this;
			}
		}

		/// <summary>
		/// The getter rebuilds a fresh array on each call from the flat childOutput list rather
		/// than returning firstCancel. It returns null when the list is missing or too short.
		/// </summary>
		public ActionList[] PrintView
		{
			get
			{
				ActionList[] defaults = null;

				var px = BatchBuildQueue[SelectionLoader.childOutput] as SolutionList;

				if (px != null && px.OpenQueue > PaneManagerContextEditor.SaveLine(2649227))
				{
					// The array length is the list count divided by a constant, and each entry
					// reads its two values at offsets scaled from i. Any leftover odd value is
					// ignored.
					defaults = new ActionList[px.OpenQueue / PaneManagerContextEditor.SaveLine(2649235)];

					for (var i = PaneManagerContextEditor.SaveLine(2649239); i < defaults.Length; i += PaneManagerContextEditor.SaveLine(2649255))
					{
						var n = px.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2649243) * i);

						var n1 = px.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2649247) * i + PaneManagerContextEditor.SaveLine(2649251));

						// When FormatPartition is set, each pair passes through
						// OutlineSite.OrderPartition. SelectAddin applies
						// OutlineSite.NavigateXmlFile with the same partition when storing, so
						// stored and returned values differ by that mapping.
						if (FormatPartition != null)
						{
							defaults[i] = OutlineSite.OrderPartition(new ActionList(n, n1), FormatPartition);
						}
						else
						{
							defaults[i] = new ActionList(n, n1);
						}
					}
				}

				return defaults;
			}
			set
			{
				// The value is remembered even when it cannot be applied yet. If keywordsLength is
				// null, childOutput is left unchanged until SaveMemory runs SelectAddin.
				firstCancel = value;

				if (value == null)
				{
					// Assigning null removes the stored points but leaves the activePropStore
					// bounds as they were.
					this.BatchBuildQueue[SelectionLoader.childOutput] = null;
				}
				else if (this.keywordsLength != null)
				{
					SelectAddin(firstCancel);
				}
			}
		}

		public override NetworkScope SearchControl
		{
			get => base.SearchControl;
			// Rejects null, then moves every point by the change in the two coordinates. For
			// example, if the old ReplaceComponent is 10 and the new one is 25, each point's
			// SaveLine grows by 15. AttachDrive changes RebuildAddin in the same way.
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(21631));
				}

				var n = value.ReplaceComponent - base.SearchControl.ReplaceComponent;
				var m = value.AttachDrive - base.SearchControl.AttachDrive;

				var v = PrintView;

				if (v != null)
				{
					for (var i = PaneManagerContextEditor.SaveLine(2649259); i < v.Length; i += PaneManagerContextEditor.SaveLine(2649263))
					{
						v[i].SaveLine = v[i].SaveLine + n;
						v[i].RebuildAddin = v[i].RebuildAddin + m;
					}

					// Writing the shifted array back goes through the PrintView setter, so the
					// list, the bounds and the drawing are rebuilt from the moved points.
					PrintView = v;
				}
			}
		}

		/// <summary>
		/// Chooses the option type from how many values are stored under wrapperMap. One case
		/// builds a ReferenceFactory from one value, one builds a PackageSerializer from three
		/// values, each scaled by a*v+b and cast to byte, and one builds a SolutionDictionary from
		/// four values. Any other count gives null.
		/// </summary>
		public MenuType AttachOptions
		{
			get
			{
				MenuType defaults = null;

				var p = BatchBuildQueue[SelectionLoader.wrapperMap] as SolutionList;

				if (p != null)
				{
					var v = p.SavePage();

					var l = v.Length;

					switch (l - PaneManagerContextEditor.SaveLine(2649267))
					{
						case 0:
							defaults = new ReferenceFactory(v[PaneManagerContextEditor.SaveLine(2649271)]);
							break;

						case 2:
							defaults = new PackageSerializer(
								(byte)(PaneManagerContextEditor.AttachDrive(2649275) * v[PaneManagerContextEditor.SaveLine(2649283)] + PaneManagerContextEditor.AttachDrive(2649287)),
								(byte)(PaneManagerContextEditor.AttachDrive(2649295) * v[PaneManagerContextEditor.SaveLine(2649303)] + PaneManagerContextEditor.AttachDrive(2649307)),
								(byte)(PaneManagerContextEditor.AttachDrive(2649315) * v[PaneManagerContextEditor.SaveLine(2649323)] + PaneManagerContextEditor.AttachDrive(2649327)));
							break;

						case 3:
							defaults = new SolutionDictionary(v[PaneManagerContextEditor.SaveLine(2649335)], v[PaneManagerContextEditor.SaveLine(2649339)], v[PaneManagerContextEditor.SaveLine(2649343)], v[PaneManagerContextEditor.SaveLine(2649347)]);
							break;
					}
				}

				return defaults;
			}
			set
			{
				// The body runs only when the reference comparison with the current value matches
				// the constant test. The getter builds a new object on each call.
				if (((object)AttachOptions == (object)value ? 1 : 0) == PaneManagerContextEditor.SaveLine(2649351))
				{
					if (value != null)
					{
						var type = (int)value.EditBuilder.ResolveNetwork;
						bool invalid;

						// The kind read from EditBuilder.ResolveNetwork is tested against three
						// constants. A kind that fails the test throws before anything is stored.
						if (type != PaneManagerContextEditor.SaveLine(2649355) && type != PaneManagerContextEditor.SaveLine(2649359))
						{
							invalid = (type == PaneManagerContextEditor.SaveLine(2649363) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2649367);
						}
						else
						{
							invalid = PaneManagerContextEditor.SaveLine(2649371) != 0;
						}

						if (invalid)
						{
							throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(654867), IconConverterContextEditor.NavigateXmlFile(654894));
						}

						// Only the raw FreeView values are stored, and the getter rebuilds an
						// object from them by count. The stored count must therefore match one of
						// the getter's cases, or the option reads back as null.
						BatchBuildQueue[SelectionLoader.wrapperMap] = new SolutionList(value.FreeView);
					}
					else
					{
						BatchBuildQueue[SelectionLoader.wrapperMap] = null;
					}

					// Rebuilds the drawing for both a new value and a cleared one.
					SortRegistry(PaneManagerContextEditor.SaveLine(2649375) != 0);
				}
			}
		}

		public ResourceDictionary CloseControl
		{
			get => this.lastSyncObject;
			set
			{
				// A non-null value is linked back to this loader, and its RebuildAddin is mirrored
				// into the dictionary so the internal constructor can restore it. Null removes
				// that dictionary entry instead and does not rebuild the drawing.
				this.lastSyncObject = value;

				if (lastSyncObject != null)
				{
					BatchBuildQueue[SelectionLoader.timerHandle] = lastSyncObject.RebuildAddin;
					lastSyncObject.ReplaceComponent = this;

					SortRegistry(PaneManagerContextEditor.SaveLine(2649379) != 0);
				}
				else
				{
					BatchBuildQueue.QuoteWindow(IconConverterContextEditor.NavigateXmlFile(30631));
				}
			}
		}

		/// <summary>
		/// Applies points that were set through PrintView before keywordsLength was available.
		/// Without this they would never reach childOutput.
		/// </summary>
		protected override void SaveMemory(PaneInvoker lineAvailable)
		{
			if (firstCancel != null)
			{
				SelectAddin(this.firstCancel);
			}
		}

		/// <summary>
		/// Replaces childOutput with a new flat list before the loop, so earlier points are dropped
		/// even if every entry is null. Null entries are skipped. Each kept entry is mapped through
		/// OutlineSite with FormatPartition, and both coordinates are appended. Passing a null
		/// array throws NullReferenceException on Length.
		/// </summary>
		private void SelectAddin(ActionList[] lineAvailable)
		{
			var na = PaneManagerContextEditor.AttachDrive(2649383);
			var nay = PaneManagerContextEditor.AttachDrive(2649391);
			var nx = PaneManagerContextEditor.AttachDrive(2649399);
			var nx1 = PaneManagerContextEditor.AttachDrive(2649407);
			// The flag starts from one constant and is set from another for each non-null entry.
			// The bounds are written only when it ends true.
			var n = PaneManagerContextEditor.SaveLine(2649415) != 0;

			var v = new SolutionList();
			BatchBuildQueue[SelectionLoader.childOutput] = v;

			for (int i = PaneManagerContextEditor.SaveLine(2649419); i < lineAvailable.Length; i += PaneManagerContextEditor.SaveLine(2649427))
			{
				if (lineAvailable[i] != null)
				{
					var rect = OutlineSite.NavigateXmlFile(lineAvailable[i], FormatPartition);

					v.ExtractOutline(new Component(rect.SaveLine));
					v.ExtractOutline(new Component(rect.RebuildAddin));

					if (rect.SaveLine < na)
					{
						na = rect.SaveLine;
					}

					if (rect.SaveLine > nx)
					{
						nx = rect.SaveLine;
					}

					if (rect.RebuildAddin < nay)
					{
						nay = rect.RebuildAddin;
					}

					if (rect.RebuildAddin > nx1)
					{
						nx1 = rect.RebuildAddin;
					}
					n = PaneManagerContextEditor.SaveLine(2649423) != 0;
				}
			}

			// The bounds are the running min and max widened by activeWindow on every side. For
			// example, x from 5 to 20 with activeWindow 2 gives 3 and 22.
			if (n)
			{
				// Without a CloseControl the margin falls back to a fixed default. activeWindow is
				// only ever raised to it.
				var margin = this.lastSyncObject != null ? this.lastSyncObject.EditConfig : PaneManagerContextEditor.AttachDrive(2649431);

				if (activeWindow < margin)
				{
					activeWindow = margin;
				}

				this.BatchBuildQueue[SelectionLoader.activePropStore] = new SolutionList(new[] { na - activeWindow, nay - activeWindow, nx + activeWindow, nx1 + activeWindow });
			}

			SortRegistry(PaneManagerContextEditor.SaveLine(2649459) != 0);
		}

		/// <summary>
		/// Builds the whole drawing description from the current state, unless rootWindow is set,
		/// in which case it returns before changing anything. Each call replaces lastWindow and
		/// managerHandle with new objects.
		/// </summary>
		internal override void SortRegistry(bool lineAvailable)
		{
			if (rootWindow)
			{
				return;
			}

			var rws = new WindowType();

			rws[SelectionLoader.categoryHandle] = SelectionLoader.valuesCollection;
			rws[SelectionLoader.messageID] = SelectionLoader.categoryInitialized;
			rws[SelectionLoader.nameInstance] = new Component(PaneManagerContextEditor.AttachDrive(2649463));

			var start = new SolutionList();
			start.ExtractOutline(SelectionLoader.filterInstance);

			var end = new AddinHelper();
			end[SelectionLoader.previousVariable] = start;

			var ns = "";

			// The extra state block is added only when CleanSolution falls in the range given by
			// the two thresholds. Its name also selects the ns operand written first into the
			// content stream.
			var transparent = !(CleanSolution < PaneManagerContextEditor.AttachDrive(2649471))
				? PaneManagerContextEditor.SaveLine(2649491) != 0
				: (!(CleanSolution >= PaneManagerContextEditor.AttachDrive(2649479)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2649487);

			if (transparent)
			{
				var state = new AspectStack();
				state[SelectionLoader.categoryHandle] = SelectionLoader.namesDisposed;
				state[SelectionLoader.logInitialized] = new Component(CleanSolution);
				state[SelectionLoader.outputDisposed] = new Component(CleanSolution);

				var states = new AddinHelper();
				states[IconConverterContextEditor.NavigateXmlFile(654975)] = state;

				end[SelectionLoader.namesDisposed] = states;

				ns = IconConverterContextEditor.NavigateXmlFile(654992);
			}

			rws[SelectionLoader.previousKeywords] = end;

			rws.RemoveImage = new DirectoryContext();

			BookmarkLoader.NavigateXmlFile(rws.RemoveImage, ns);

			var rect = UnregisterTreeNode;

			var rx1 = rect.RemoveProcess;
			var ry1 = rect.DisposeMethod;
			var n = FindPartition;

			// When FindPartition matches the listed values, width and height are swapped and a
			// two-value scale is written. For example, a 200 by 100 rect gives rx1 100 and ry1
			// 200, so the pair written is {0.5, 2}.
			var rotated = !(n != PaneManagerContextEditor.SaveLine(2649495) && n != PaneManagerContextEditor.SaveLine(2649499) && n != PaneManagerContextEditor.SaveLine(2649503))
				? PaneManagerContextEditor.SaveLine(2649511) != 0
				: n == PaneManagerContextEditor.SaveLine(2649507);

			if (rotated)
			{
				rx1 = rect.DisposeMethod;
				ry1 = rect.RemoveProcess;

				var rx = rect.RemoveProcess / rx1;
				var rcx = rect.DisposeMethod / ry1;

				BookmarkLoader.SaveLine(rws.RemoveImage, new[] { rcx, rx });
				BookmarkLoader.NavigateXmlFile(rws.RemoveImage, IconConverterContextEditor.NavigateXmlFile(655191));
			}

			var size = new[] { rx1, ry1 };

			rws[SelectionLoader.namesCache] = new SolutionList(size);

			// The matrix is derived from the possibly swapped size and FindPartition, so it must
			// be computed after the swap.
			var matrix = SelectionLayout.SaveLine(size, n);

			rws[SelectionLoader.cancelEnabled] = new SolutionList(matrix);

			var force = new[] { "", IconConverterContextEditor.NavigateXmlFile(21785), IconConverterContextEditor.NavigateXmlFile(35112), IconConverterContextEditor.NavigateXmlFile(13887) };

			// x picks the closing prefix from force. It is set when the CleanOptions block is
			// written and increased when the AttachOptions block is written, so each combination
			// of the two picks a different entry.
			var x = PaneManagerContextEditor.SaveLine(2649559);

			var zoom = PaneManagerContextEditor.AttachDrive(2649563);
			var mode = (BookmarkEditor)PaneManagerContextEditor.SaveLine(2649571);
			double[] position = null;

			// A CloseControl overrides the default zoom, mode and position. Without one, the
			// position stays null until the mode check below fills it.
			if (lastSyncObject != null)
			{
				zoom = lastSyncObject.EditConfig;
				mode = lastSyncObject.AttachDrive;
				position = lastSyncObject.ToggleDatabase;
			}

			var n1 = CleanOptions();

			// The CleanOptions block is written only when zoom is above the threshold. The zoom
			// operand itself is written separately below, under its own threshold.
			if (n1 != null && zoom > PaneManagerContextEditor.AttachDrive(2649575))
			{
				var length = n1.PublishReference(idAvailable, PaneManagerContextEditor.SaveLine(2649587));
				BookmarkLoader.OrderPartition(rws.RemoveImage, idAvailable, PaneManagerContextEditor.SaveLine(2649591), length, PaneManagerContextEditor.SaveLine(2649595) != 0);
				x = PaneManagerContextEditor.SaveLine(2649599);
			}

			var n2 = AttachOptions;

			if (n2 != null)
			{
				var length = n2.PublishReference(idAvailable, PaneManagerContextEditor.SaveLine(2649603));
				BookmarkLoader.OrderPartition(rws.RemoveImage, idAvailable, PaneManagerContextEditor.SaveLine(2649607), length, PaneManagerContextEditor.SaveLine(2649611) != 0);
				x += PaneManagerContextEditor.SaveLine(2649615);
			}

			if (zoom > PaneManagerContextEditor.AttachDrive(2649619))
			{
				BookmarkLoader.SaveLine(rws.RemoveImage, new[] { zoom });
				BookmarkLoader.NavigateXmlFile(rws.RemoveImage, IconConverterContextEditor.NavigateXmlFile(31227));
			}

			if ((int)mode == PaneManagerContextEditor.SaveLine(2649635))
			{
				if (position == null)
				{
					// The default position scales two fixed factors by zoom.
					position = new[] { PaneManagerContextEditor.AttachDrive(2649647) * zoom, PaneManagerContextEditor.AttachDrive(2649659) * zoom };
				}

				BookmarkLoader.NavigateXmlFile(rws.RemoveImage, IconConverterContextEditor.NavigateXmlFile(184893));
				BookmarkLoader.NavigateXmlFile(rws.RemoveImage, IconConverterContextEditor.NavigateXmlFile(21407));
				BookmarkLoader.SaveLine(rws.RemoveImage, position);
				BookmarkLoader.NavigateXmlFile(rws.RemoveImage, IconConverterContextEditor.NavigateXmlFile(184902));
			}

			// Points are written relative to the rect origin (SaveLine, RebuildAddin). The first
			// one uses one operator and the ones after it use another. The loop reads i and i plus
			// an offset, so it relies on the list holding whole pairs.
			var px = BatchBuildQueue[SelectionLoader.childOutput] as SolutionList;

			if (px != null && px.OpenQueue > PaneManagerContextEditor.SaveLine(2649667))
			{
				var v = px.SavePage();

				if (v.Length > PaneManagerContextEditor.SaveLine(2649675))
				{
					var x2 = v[PaneManagerContextEditor.SaveLine(2649679)] - rect.SaveLine;
					var y2 = v[PaneManagerContextEditor.SaveLine(2649683)] - rect.RebuildAddin;

					BookmarkLoader.SaveLine(rws.RemoveImage, new[] { x2, y2 });
					BookmarkLoader.NavigateXmlFile(rws.RemoveImage, IconConverterContextEditor.NavigateXmlFile(31393));
				}

				var i = PaneManagerContextEditor.SaveLine(2649699);
				for (; i < v.Length; i += PaneManagerContextEditor.SaveLine(2649719))
				{
					var x3 = v[i] - rect.SaveLine;
					var y3 = v[i + PaneManagerContextEditor.SaveLine(2649703)] - rect.RebuildAddin;

					BookmarkLoader.SaveLine(rws.RemoveImage, new[] { x3, y3 });
					BookmarkLoader.NavigateXmlFile(rws.RemoveImage, IconConverterContextEditor.NavigateXmlFile(31398));
				}

				// The closing operator is written only when there are enough values. When
				// sessionDisposed matches a constant, an extra operator is written before it.
				if (v.Length > PaneManagerContextEditor.SaveLine(2649723))
				{
					if ((int)sessionDisposed == PaneManagerContextEditor.SaveLine(2649727))
					{
						BookmarkLoader.NavigateXmlFile(rws.RemoveImage, IconConverterContextEditor.NavigateXmlFile(97177));
					}

					BookmarkLoader.NavigateXmlFile(rws.RemoveImage, force[x] + IconConverterContextEditor.NavigateXmlFile(31324));
				}
			}

			// The finished stream is passed through StubService.DisposeMethod, and its result
			// replaces it before the drawing is stored.
			rws.RemoveImage = StubService.DisposeMethod(rws.RemoveImage);

			rws[SelectionLoader.queryHandle] = SelectionLoader.activeOutput;

			var ry = new AddinHelper();
			ry[SelectionLoader.parentSyncObject] = rws;

			BatchBuildQueue[SelectionLoader.lastWindow] = ry;
			this.managerHandle = new ContextSettings(rws);
		}

		/// <summary>
		/// Opens this object's element with its own name. The XML writing methods of the base class
		/// then add attributes and content to it.
		/// </summary>
		protected override bool CleanAssistant(XmlWriter lineAvailable)
		{
			lineAvailable.WriteStartElement(IconConverterContextEditor.NavigateXmlFile(104178));

			return PaneManagerContextEditor.SaveLine(2649731) != 0;
		}

		/// <summary>
		/// Writes AttachOptions, then the CloseControl fields, as attributes. ResolveXmlFile reads
		/// them back using the same string ids. Numbers use the invariant culture, so the text does
		/// not depend on the machine's locale.
		/// </summary>
		protected override void SelectMenu(XmlWriter lineAvailable)
		{
			base.SelectMenu(lineAvailable);

			var p = AttachOptions;

			if (p != null)
			{
				lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(655019), p.ProcessMenu().IncreaseDrive());
			}

			if (this.lastSyncObject != null)
			{
				var dh = this.lastSyncObject.RemoveProcess;

				if (dh != null)
				{
					lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(655048), dh.ProcessMenu().IncreaseDrive());
				}

				lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(98321), string.Format(CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(655059), this.lastSyncObject.EditConfig));

				var p1 = this.lastSyncObject.ToggleDatabase;

				if (p1 != null)
				{
					var sb = new StringBuilder();

					for (var i = PaneManagerContextEditor.SaveLine(2649743); i < p1.Length; i += PaneManagerContextEditor.SaveLine(2649755))
					{
						sb.AppendFormat(CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(655080), p1[i]);
					}

					lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(655109), sb.ToString());
				}

				// The mode attribute is written only when the fit test matches a constant. fit
				// comes from comparing the parentKeywords value in the captionID dictionary, and
				// it falls back to a constant when that dictionary is missing.
				var fit = PaneManagerContextEditor.SaveLine(2649759) != 0;
				var v = BatchBuildQueue[SelectionLoader.captionID] as AddinHelper;

				if (v != null)
				{
					fit = v.AttachConnection(SelectionLoader.parentKeywords, PaneManagerContextEditor.SaveLine(2649763)) > PaneManagerContextEditor.SaveLine(2649767);
				}

				if ((fit ? 1 : 0) == PaneManagerContextEditor.SaveLine(2649771))
				{
					lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(533535), this.lastSyncObject.AttachDrive.ToString().ToLower());
				}
			}
		}

		/// <summary>
		/// Writes the childOutput points as the text of one child element, one formatted pair per
		/// step. ResolveXmlFile splits this text back into pairs.
		/// </summary>
		protected override void DetachForm(XmlWriter lineAvailable, int managerInitialized)
		{
			base.DetachForm(lineAvailable, managerInitialized);

			var p = this.BatchBuildQueue[SelectionLoader.childOutput] as SolutionList;

			if (p != null)
			{
				lineAvailable.WriteStartElement(IconConverterContextEditor.NavigateXmlFile(664159));

				var p1 = p.SavePage();

				for (var i = PaneManagerContextEditor.SaveLine(2649775); i < p1.Length / PaneManagerContextEditor.SaveLine(2649807); i += PaneManagerContextEditor.SaveLine(2649803))
				{
					lineAvailable.WriteString(string.Format(CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(663370),
						p1[PaneManagerContextEditor.SaveLine(2649787) * i],
						p1[PaneManagerContextEditor.SaveLine(2649795) * i + PaneManagerContextEditor.SaveLine(2649799)]));
				}

				lineAvailable.WriteEndElement();
			}
		}

		/// <summary>
		/// Reads back what SelectMenu and DetachForm wrote. AttachOptions is assigned first.
		/// CloseControl is then replaced by a fresh ResourceDictionary, whose setter rebuilds the
		/// drawing before the attributes below fill it in.
		/// </summary>
		internal override void ResolveXmlFile(Core.Xml.XmlNode lineAvailable, Core.Xml.XmlNameCache managerInitialized)
		{
			base.ResolveXmlFile(lineAvailable, managerInitialized);

			var a = default(string);
			if (lineAvailable.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(655019)), out a))
			{
				AttachOptions = PackageSerializer.QuoteStore(a);
			}

			CloseControl = new ResourceDictionary();

			var b = default(string);
			if (lineAvailable.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(655048)), out b))
			{
				CloseControl.RemoveProcess = PackageSerializer.QuoteStore(b);
			}

			var c = default(string);
			var d = default(double);
			if (lineAvailable.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(98321)), out c))
			{
				// If parsing fails, TryParse sets d to 0, so a malformed value becomes a margin of
				// 0 instead of throwing.
				double.TryParse(c, (NumberStyles)PaneManagerContextEditor.SaveLine(2649811), CultureInfo.InvariantCulture, out d);
				CloseControl.EditConfig = d;
			}

			var e = default(string);
			if (lineAvailable.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(655109)), out e))
			{
				var pyr = e.Split(new[] { (char)PaneManagerContextEditor.SaveLine(2649823) }, (StringSplitOptions)PaneManagerContextEditor.SaveLine(2649827));

				var pyx = new double[pyr.Length];

				for (var i = PaneManagerContextEditor.SaveLine(2649831); i < pyr.Length; i += PaneManagerContextEditor.SaveLine(2649839))
				{
					// Each value that cannot be parsed becomes 0 at its index, so the array keeps
					// one slot per piece of the split text.
					double.TryParse(pyr[i], (NumberStyles)PaneManagerContextEditor.SaveLine(2649835), CultureInfo.InvariantCulture, out pyx[i]);
				}

				CloseControl.ToggleDatabase = pyx;
			}

			var g = default(string);
			lineAvailable.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(533535)), out g);

			var control = g;

			// The mode text is matched against five fixed strings. A missing attribute or an
			// unmatched string leaves the mode of the fresh CloseControl unchanged.
			if (control == IconConverterContextEditor.NavigateXmlFile(655122))
			{
				CloseControl.AttachDrive = (BookmarkEditor)PaneManagerContextEditor.SaveLine(2649843);
			}
			else if (control == IconConverterContextEditor.NavigateXmlFile(655133))
			{
				CloseControl.AttachDrive = (BookmarkEditor)PaneManagerContextEditor.SaveLine(2649847);
			}
			else if (control == IconConverterContextEditor.NavigateXmlFile(655146))
			{
				CloseControl.AttachDrive = (BookmarkEditor)PaneManagerContextEditor.SaveLine(2649851);
			}
			else if (control == IconConverterContextEditor.NavigateXmlFile(655161))
			{
				CloseControl.AttachDrive = (BookmarkEditor)PaneManagerContextEditor.SaveLine(2649855);
			}
			else if (control == IconConverterContextEditor.NavigateXmlFile(655172))
			{
				CloseControl.AttachDrive = (BookmarkEditor)PaneManagerContextEditor.SaveLine(2649859);
			}

			var v = lineAvailable.SelectSingleNode(new[] { IconConverterContextEditor.NavigateXmlFile(664159) });

			if (v != null)
			{
				var points = new SolutionList();
				// childOutput is replaced before the element text is parsed, so the points
				// previously in it are dropped even if the text is empty.
				this.BatchBuildQueue[SelectionLoader.childOutput] = points;

				var split = v.Content.Split(new[] { (char)PaneManagerContextEditor.SaveLine(2649879) }, (StringSplitOptions)PaneManagerContextEditor.SaveLine(2649883));

				for (var i = PaneManagerContextEditor.SaveLine(2649887); i < split.Length; i += PaneManagerContextEditor.SaveLine(2649947))
				{
					var parts = split[i].Split(new[] { (char)PaneManagerContextEditor.SaveLine(2649899) }, (StringSplitOptions)PaneManagerContextEditor.SaveLine(2649903));

					var value1 = PaneManagerContextEditor.AttachDrive(2649907);
					var value2 = PaneManagerContextEditor.AttachDrive(2649915);

					// A piece with too few parts keeps the seed values from AttachDrive. A part
					// that is present but not a number becomes 0, because TryParse overwrites the
					// seed when it fails.
					if (parts.Length > PaneManagerContextEditor.SaveLine(2649923))
					{
						double.TryParse(parts[PaneManagerContextEditor.SaveLine(2649927)], (NumberStyles)PaneManagerContextEditor.SaveLine(2649931), CultureInfo.InvariantCulture, out value1);
					}

					if (parts.Length > PaneManagerContextEditor.SaveLine(2649935))
					{
						double.TryParse(parts[PaneManagerContextEditor.SaveLine(2649939)], (NumberStyles)PaneManagerContextEditor.SaveLine(2649943), CultureInfo.InvariantCulture, out value2);
					}

					points.ExtractOutline(new Component(value1));
					points.ExtractOutline(new Component(value2));
				}
			}
		}
	}
}
