/*
 * Keeps a list of points and builds a drawn appearance from them, reading and writing that state
 * as XML. The points live in ViewOptions under currentPropStore as a flat x,y sequence. Writing
 * points goes through RegisterVector, which stores them, recomputes a padded bounding rectangle
 * and calls DisableProject. DisableProject emits an operator stream through CommandSettings, using
 * the colour from DetachActivator and the dash, mask and bookmark settings held by the VectorStack
 * in cancelCache. QuoteLine and FormatMenu write those settings and points to XML, and
 * JoinRegistry reads them back into the same ViewOptions entries.
 */
using System;
using System.Xml;
using System.Text;
using System.Globalization;
using MivaFen.Core.Xml;

namespace MivaFen.Inspector
{
    public class XmlFileSettings : ActivityToken
    {
		#region ..Initialization..

		/// <summary>
		/// Seeds the rectangle (timerHandle) and border entries from PaneScopeAspectDesigner values
		/// and sets padding 3. The final DisableProject call builds a first appearance while no
		/// points or cancelCache exist yet.
		/// </summary>
		public XmlFileSettings()
        {
			this.ViewOptions[SolutionEventArgs.pathID] = SolutionEventArgs.activeData;

			double[] _ds_rectangle = new double[PaneScopeAspectDesigner.HideSolution(2649154)];
			_ds_rectangle[PaneScopeAspectDesigner.HideSolution(2649158)] = PaneScopeAspectDesigner.ReduceAspect(2649162);
			_ds_rectangle[PaneScopeAspectDesigner.HideSolution(2649170)] = PaneScopeAspectDesigner.ReduceAspect(2649174);

			this.ViewOptions[SolutionEventArgs.timerHandle] = new QueueOptions(_ds_rectangle);

			double[] _ds_border = new double[PaneScopeAspectDesigner.HideSolution(2649182)];
			_ds_border[PaneScopeAspectDesigner.HideSolution(2649186)] = PaneScopeAspectDesigner.ReduceAspect(2649190);

			this.ViewOptions[SolutionEventArgs.syncObjectInitialized] = new QueueOptions(_ds_border);

			colorSet = EmulatorList.Absent;

			childVersion = 3;

			DisableProject(true);
        }

		/// <summary>
		/// Unlike the default constructor this does not call DisableProject. When the container's
		/// activeOutput entry is a QueueType, it is wrapped in a VectorStack whose Publish points
		/// back here, so cancelCache is ready before any rebuild.
		/// </summary>
		internal XmlFileSettings(QueueType firstContainer)
			: base(firstContainer)
		{
			colorSet = EmulatorList.Absent;

			childVersion = 3;

			QueueType instance = firstContainer[SolutionEventArgs.activeOutput] as QueueType;

			if (instance != null)
			{
				cancelCache = new VectorStack(instance);
				cancelCache.Publish = this;
			}
		}

		/// <summary>
		/// Supplies Join (dash and padding), ReduceAspect (mode), SplitBookmark and ToggleResource
		/// (mask colour) to drawing and serialization; null means dash 0 and default mode.
		/// </summary>
		protected VectorStack cancelCache;

		/// <summary>
		/// Holds the last array given to UpdateStream, so ProcessImage can register it again later;
		/// the getter does not read it but rebuilds points from ViewOptions.
		/// </summary>
		private OutlineStack[] versionCollection;
        /// <summary>
        /// The getter pairs the stored values: a count of 6 gives 3 points from indices 0/1, 2/3
        /// and 4/5, and an odd last value is dropped by the integer division. It returns null when
        /// the entry is missing or empty. The setter registers points at once only when
        /// lockDisposed is set; otherwise they wait in versionCollection until ProcessImage.
        /// </summary>
        public OutlineStack[] UpdateStream
        {
			get
			{
				OutlineStack[] result = null;

				QueueOptions ds = this.ViewOptions[SolutionEventArgs.currentPropStore] as QueueOptions;

				if (ds != null && ds.AttachAspect > 0)
				{
					result = new OutlineStack[ds.AttachAspect / 2];

					for (int i = 0; i < result.Length; i += 1)
					{
						double _ds_nextCounter_1 = ds.IncreaseDevice(2 * i + 0);

						double _ds_nextCounter_2 = ds.IncreaseDevice(2 * i + 1);

						if (DisposeCondition != null)
						{
							result[i] = StreamDesigner.AddProcess(new OutlineStack(_ds_nextCounter_1, _ds_nextCounter_2), DisposeCondition);
						}
						else
						{
							result[i] = new OutlineStack(_ds_nextCounter_1, _ds_nextCounter_2);
						}
					}
				}

				return result;
			}
			set
            {
				versionCollection = value;
				
				if (value == null)
				{
					this.ViewOptions[SolutionEventArgs.currentPropStore] = null;
				}
				else if (lockDisposed != null)
				{
					RegisterVector(versionCollection);
				}
			}
        }

        /// <summary>
        /// The setter does not store the new context; it moves every point by the difference from
        /// the current one. For example, Publish going from 10 to 15 moves a point with
        /// HideSolution 20 to 25. Null throws.
        /// </summary>
        public override PackageStack InsertContext
        {
			get
			{
				return base.InsertContext;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				double _ae = value.Publish - base.InsertContext.Publish;
				double _af = value.ReduceAspect - base.InsertContext.ReduceAspect;

				// UpdateStream returns null when no points are stored, in which case there is
				// nothing to shift.
				OutlineStack[] list = UpdateStream;

				if (list != null)
				{
					for (int i = 0; i < list.Length; i += 1)
					{
						list[i].HideSolution = list[i].HideSolution + _ae;
						list[i].OrderPackage = list[i].OrderPackage + _af;
					}

					// Writing the shifted list back through UpdateStream re-registers it, so the
					// rectangle and appearance follow the move.
					UpdateStream = list;
				}
			}
		}

        /// <summary>
        /// The getter picks the colour type by how many stored values there are. One value gives
        /// AddinEditor and four give Activator. Three are each scaled and offset by
        /// PaneScopeAspectDesigner values and cast to byte for OptionsOptions. Any other count, or
        /// no entry, gives null.
        /// </summary>
        public PluginResolver DetachActivator
        {
			get
			{
				PluginResolver result = null;

				QueueOptions ds = this.ViewOptions[SolutionEventArgs.addressCount] as QueueOptions;

				if (ds != null)
				{
					double[] _ds_nextArrayCounter = ds.UpdatePage();
					
					switch (_ds_nextArrayCounter.Length)
					{
						case 1:
							result = new AddinEditor(_ds_nextArrayCounter[0]);
							break;
						case 3:
							result = new OptionsOptions(
							(byte)(PaneScopeAspectDesigner.ReduceAspect(2648478) * _ds_nextArrayCounter[0] + PaneScopeAspectDesigner.ReduceAspect(2648490)),
							(byte)(PaneScopeAspectDesigner.ReduceAspect(2648498) * _ds_nextArrayCounter[1] + PaneScopeAspectDesigner.ReduceAspect(2648510)),
							(byte)(PaneScopeAspectDesigner.ReduceAspect(2648518) * _ds_nextArrayCounter[2] + PaneScopeAspectDesigner.ReduceAspect(2648530)));
							break;
						case 4:
							result = new Activator(_ds_nextArrayCounter[0], _ds_nextArrayCounter[1], _ds_nextArrayCounter[2], _ds_nextArrayCounter[3]);
							break;
					}
				}

				return result;
			}
			set
            {
				// The setter only acts when the value differs from the one rebuilt by the getter.
				// A non-null value whose ChangeNetwork.SortDisk is not one of the three listed
				// Computer members throws before anything is stored.
				if (DetachActivator != value)
				{
					if (value != null && value.ChangeNetwork.SortDisk != ShapeOptionsAspectDesigner.Computer.Act && value.ChangeNetwork.SortDisk != ShapeOptionsAspectDesigner.Computer.Active && value.ChangeNetwork.SortDisk != ShapeOptionsAspectDesigner.Computer.Saved)
					{
						throw new ArgumentOutOfRangeException("value", "Only Indexed, Solid and Trueclor mode is supported.");
					}

					if (value != null)
					{
						double[] points = value.DisconnectXmlFile;

						this.ViewOptions[SolutionEventArgs.addressCount] = new QueueOptions(points);
					}
					else
					{
						this.ViewOptions[SolutionEventArgs.addressCount] = null;
					}

					DisableProject(true);
				}
            }
        }

		/// <summary>
		/// Assigning a non-null stack publishes its OrderPackage under activeOutput, links it back
		/// to this object and rebuilds. Assigning null only calls JoinForm("WatermarkChanged") and
		/// does not rebuild.
		/// </summary>
		public VectorStack ToggleView
		{
			get
			{
				return cancelCache;
			}
			set
			{
				cancelCache = value;

				if (cancelCache != null)
				{
					this.ViewOptions[SolutionEventArgs.activeOutput] = cancelCache.OrderPackage;
					cancelCache.Publish = this;

					DisableProject(true);
				}
				else
				{
					this.ViewOptions.JoinForm("WatermarkChanged");
				}
			}
		}

		#endregion

		#region ..Methods..

        /// <summary>
        /// The argument is ignored; the stored versionCollection is replayed, if there is one.
        /// </summary>
        protected override void ProcessImage(XmlFileInvoker firstContainer)
        {
			if (versionCollection != null)
			{
				RegisterVector(versionCollection);
			}
		}
		/// <summary>
		/// Padding added on every side of the bounding rectangle. It starts at 3, and
		/// RegisterVector raises it to cancelCache.Join when that is larger but never lowers it.
		/// </summary>
		protected double childVersion;
		/// <summary>
		/// Replaces the stored point list with a new one, skipping null entries and passing each
		/// point through StreamDesigner.BuildDomain with DisposeCondition. It tracks the smallest
		/// and largest x and y starting from the given extremes. For points (10,20) and (30,5) with
		/// padding 3, the rectangle becomes [7,2,33,23].
		/// </summary>
		private void RegisterVector(OutlineStack[] firstContainer)
		{
			double _ds_localRectangle_left = 144815.779264266;
			double _ds_localRectangle_top = 144815.779264266;
			double _ds_localRectangle_right = -144815.779264266;
			double _ds_localRectangle_bottom = -144815.779264266;

			bool flag = false;

			QueueOptions ds = new QueueOptions();
			this.ViewOptions[SolutionEventArgs.currentPropStore] = ds;

			for (int i = 0; i < firstContainer.Length; i += 1)
			{
				if (firstContainer[i] != null)
				{
					OutlineStack _ds_pointElement = StreamDesigner.BuildDomain(firstContainer[i], DisposeCondition);

					ds.DisposeOutline(new ConnectionLayout(_ds_pointElement.HideSolution));
					ds.DisposeOutline(new ConnectionLayout(_ds_pointElement.OrderPackage));

					if (_ds_pointElement.HideSolution < _ds_localRectangle_left)
					{
						_ds_localRectangle_left = _ds_pointElement.HideSolution;
					}

					if (_ds_pointElement.HideSolution > _ds_localRectangle_right)
					{
						_ds_localRectangle_right = _ds_pointElement.HideSolution;
					}

					if (_ds_pointElement.OrderPackage < _ds_localRectangle_top)
					{
						_ds_localRectangle_top = _ds_pointElement.OrderPackage;
					}

					if (_ds_pointElement.OrderPackage > _ds_localRectangle_bottom)
					{
						_ds_localRectangle_bottom = _ds_pointElement.OrderPackage;
					}

					flag = true;
				}
			}

			// With no non-null point, the old rectangle stays even though the point list was just
			// emptied.
			if (flag)
			{
				double num = cancelCache != null ? cancelCache.Join : 0;

				if (childVersion < num)
				{
					childVersion = num;
				}

				this.ViewOptions[SolutionEventArgs.timerHandle] = new QueueOptions(new double[]
				{
					_ds_localRectangle_left - childVersion,
					_ds_localRectangle_top - childVersion,
					_ds_localRectangle_right + childVersion,
					_ds_localRectangle_bottom + childVersion
				});
			}

			DisableProject(true);
		}

		/// <summary>
		/// Does nothing while parentFont is set. Otherwise it rebuilds the whole appearance object:
		/// resources, size, operator stream and the urlCollection entry.
		/// </summary>
		internal override void DisableProject(bool firstContainer)
		{
			if (parentFont)
			{
				return;
			}

			ImageCollection ds = new ImageCollection();
			ds[SolutionEventArgs.childContainer] = SolutionEventArgs.activeVariable;
			ds[SolutionEventArgs.pathID] = SolutionEventArgs.nextUri;

			ds[SolutionEventArgs.currentUri] = new ConnectionLayout(0.001);

			QueueOptions _ds_props = new QueueOptions();
			_ds_props.DisposeOutline(SolutionEventArgs.currentQuery);

			QueueType _ds_resource = new QueueType();
			_ds_resource[SolutionEventArgs.previousCategory] = _ds_props;

			string _ds_profileText = "";

			// The SMask filter and "_IN" marker are added only for ReduceDockingPane from 0 up to,
			// but not including, the PaneScopeAspectDesigner bound. Otherwise an empty text is
			// emitted.
			if (ReduceDockingPane >= 0.0)
			{
				if (ReduceDockingPane < PaneScopeAspectDesigner.ReduceAspect(2648674))
				{
					ActivityAttribute _ds_filter = new ActivityAttribute();
					_ds_filter[SolutionEventArgs.childContainer] = SolutionEventArgs.filterDisposed;
					_ds_filter[SolutionEventArgs.keywordsInstance] = new ConnectionLayout(ReduceDockingPane);
					_ds_filter[SolutionEventArgs.categoryDisposed] = new ConnectionLayout(ReduceDockingPane);

					QueueType _ds_dictContext = new QueueType();
					_ds_dictContext["SMask"] = _ds_filter;

					_ds_resource[SolutionEventArgs.filterDisposed] = _ds_dictContext;

					_ds_profileText = "_IN";
				}
			}

			ds[SolutionEventArgs.dataDisposed] = _ds_resource;

			ds.ChangePartition = new DeploymentOptions();
			CommandSettings.BuildDomain(ds.ChangePartition, _ds_profileText);

			DialogDictionary _ds_effective = DeleteXmlFile;

			double _ds_width = _ds_effective.ToggleResource;
			double _ds_height = _ds_effective.ReplaceConnection;

			// For these GenerateImage values width and height are swapped and the two ratios go
			// into the matrix. With ToggleResource 200 and ReplaceConnection 100, width becomes
			// 100 and height 200, giving widthRatio 2 and heightRatio 0.5.
			if (GenerateImage == 1 || GenerateImage == 0 || GenerateImage == 2 || GenerateImage == PaneScopeAspectDesigner.HideSolution(2648710))
			{
				_ds_width = _ds_effective.ReplaceConnection;
				_ds_height = _ds_effective.ToggleResource;

				double _ds_widthRatio = _ds_effective.ToggleResource / _ds_width;
				double _ds_heightRatio = _ds_effective.ReplaceConnection / _ds_height;

				double[] _ds_matrix = new double[PaneScopeAspectDesigner.HideSolution(2648718)];
				_ds_matrix[PaneScopeAspectDesigner.HideSolution(2648722)] = _ds_heightRatio;
				_ds_matrix[PaneScopeAspectDesigner.HideSolution(2648726)] = _ds_widthRatio;

				CommandSettings.HideSolution(ds.ChangePartition, _ds_matrix);

				CommandSettings.BuildDomain(ds.ChangePartition, "_MTRX");
			}

			double[] _ds_size = new double[] { _ds_width, _ds_height };

			ds[SolutionEventArgs.address] = new QueueOptions(_ds_size);
			ds[SolutionEventArgs.childTimer] = new QueueOptions(StreamOptions.HideSolution(_ds_size, GenerateImage));

			// The prefix index _ds_a counts 1 for a mask colour used with a positive dash and 2
			// for DetachActivator. With both present it is 3, which selects "ri".
			string[] _ds_n = new string[] { "", "g", Computer.ProcessResult, "ri" };

			int _ds_a = 0;

			double _ds_dash = 0;

			BitmapEventArgs _ds_smoothingMode = BitmapEventArgs.AlternateViewVisible;

			double[] _ds_bookmark = null;

			if (cancelCache != null)
			{
				_ds_dash = cancelCache.Join;

				_ds_smoothingMode = cancelCache.ReduceAspect;

				_ds_bookmark = cancelCache.SplitBookmark;
			}

			PluginResolver _ds_element = SearchMethod();

			int _ds_s;

			// The mask colour from SearchMethod is written only when the dash is positive;
			// PrintNetwork fills colorMap and returns the count passed to AddProcess.
			if (_ds_element != null && _ds_dash > 0)
			{
				_ds_s = _ds_element.PrintNetwork(colorMap, PaneScopeAspectDesigner.HideSolution(2648790));

				CommandSettings.AddProcess(ds.ChangePartition, colorMap, PaneScopeAspectDesigner.HideSolution(2648794), _ds_s, false);

				_ds_a = 1;
			}

			int _ds_solidColor;


			// The DetachActivator getter runs twice here, rebuilding the colour from ViewOptions
			// each time.
			if (DetachActivator != null)
			{
				_ds_solidColor = DetachActivator.PrintNetwork(colorMap, PaneScopeAspectDesigner.HideSolution(2648806));

				CommandSettings.AddProcess(ds.ChangePartition, colorMap, PaneScopeAspectDesigner.HideSolution(2648810), _ds_solidColor, false);

				_ds_a = _ds_a + 2;
			}

			if (_ds_dash > 0)
			{
				CommandSettings.HideSolution(ds.ChangePartition, new double[] { _ds_dash });

				CommandSettings.BuildDomain(ds.ChangePartition, "_PD00");
			}

			// In Image mode with no bookmark, half the dash is used twice, so dash 4 gives [2,2].
			// The values are written between the "_BM" and "_PD00" markers.
			if (_ds_smoothingMode == BitmapEventArgs.Image)
			{
				if (_ds_bookmark == null)
				{
					_ds_bookmark = new double[] { 0.5 * _ds_dash, 0.5 * _ds_dash };
				}

				CommandSettings.BuildDomain(ds.ChangePartition, "_BM");

				CommandSettings.BuildDomain(ds.ChangePartition, "_PD00");

				CommandSettings.HideSolution(ds.ChangePartition, _ds_bookmark);

				CommandSettings.BuildDomain(ds.ChangePartition, "_BM");
			}

			QueueOptions _ds_vertices = this.ViewOptions[SolutionEventArgs.currentPropStore] as QueueOptions;

			// Coordinates are made relative to the HideSolution and OrderPackage of DeleteXmlFile.
			// A point (110,60) with offset (100,50) is written as (10,10). The first pair is
			// written with BestMethod, then every pair, including the first again, with
			// BestInstance.
			if (_ds_vertices != null && _ds_vertices.AttachAspect > 0)
			{
				double[] _ds_bezier = _ds_vertices.UpdatePage();

				if (_ds_bezier.Length > 0)
				{
					double Left = _ds_bezier[0] - _ds_effective.HideSolution;
					double Bottom = _ds_bezier[1] - _ds_effective.OrderPackage;

					CommandSettings.HideSolution(ds.ChangePartition, new double[] { Left, Bottom });
					CommandSettings.BuildDomain(ds.ChangePartition, ActivityEngine.BestMethod);
				}

				for (int i = 0; i < _ds_bezier.Length; i += 2)
				{
					double x1 = _ds_bezier[i] - _ds_effective.HideSolution;
					double y1 = _ds_bezier[i + 1] - _ds_effective.OrderPackage;

					CommandSettings.HideSolution(ds.ChangePartition, new double[] { x1, y1 });
					CommandSettings.BuildDomain(ds.ChangePartition, ActivityEngine.BestInstance);
				}

				// More than four values means at least three points. Only then is the path closed:
				// with "h" when colorSet is Closed, and always with the chosen prefix plus
				// SortService.
				if (_ds_bezier.Length > 4)
				{
					if (colorSet == EmulatorList.Closed)
					{
						CommandSettings.BuildDomain(ds.ChangePartition, "h");
					}

					CommandSettings.BuildDomain(ds.ChangePartition, _ds_n[_ds_a] + ActivityEngine.SortService);
				}
			}

			// The finished stream is stored in a new dictionary under urlCollection, and
			// currentLog is replaced to wrap the new appearance.
			ds.ChangePartition = ToolbarLayout.ReplaceConnection(ds.ChangePartition);

			ds[SolutionEventArgs.uriAvailable] = SolutionEventArgs.currentMessage;

			QueueType _ds_resources = new QueueType();
			_ds_resources[SolutionEventArgs.firstVariable] = ds;
			this.ViewOptions[SolutionEventArgs.urlCollection] = _ds_resources;

			currentLog = new StoreOptions(ds);
		}

		protected override bool InsertActivator(XmlWriter firstContainer)
		{
			firstContainer.WriteStartElement(ActivityEngine.AlphaType);

			return false;
		}

		/// <summary>
		/// All settings held by cancelCache, including the dash, are written only when a
		/// cancelCache exists. Bookmark values are joined with the ImageOptionsAspectDesigner
		/// format. MinLineWidth is written only when the namesInstance entry for lockHeader,
		/// defaulting to 3, is above 2.
		/// </summary>
		protected override void QuoteLine(XmlWriter firstContainer)
		{
			base.QuoteLine(firstContainer);

			PluginResolver _ds_colorSpace = DetachActivator;

			if (_ds_colorSpace != null)
			{
				firstContainer.WriteAttributeString(Computer.solidType, _ds_colorSpace.CopyConfig().SaveBookmark());
			}

			if (cancelCache != null)
			{
				PluginResolver _ds_mask = cancelCache.ToggleResource;

				if (_ds_mask != null)
				{
					firstContainer.WriteAttributeString(Computer.appSettings, _ds_mask.CopyConfig().SaveBookmark());
				}

				firstContainer.WriteAttributeString(Computer.deviceHardware, String.Format(CultureInfo.InvariantCulture, Computer.clrDomain, cancelCache.Join));

				double[] _ds_borders = cancelCache.SplitBookmark;

				if (_ds_borders != null)
				{
					StringBuilder _ds_stringBuilder = new StringBuilder();

					for (int i = 0; i < _ds_borders.Length; i += 1)
					{
						_ds_stringBuilder.AppendFormat(CultureInfo.InvariantCulture, ImageOptionsAspectDesigner.BuildDomain(654795), _ds_borders[i]);
					}
					
					firstContainer.WriteAttributeString(Computer.userSource, _ds_stringBuilder.ToString());
				}

				bool flag = false;

				QueueType _ds_feature = this.ViewOptions[SolutionEventArgs.namesInstance] as QueueType;

				if (_ds_feature != null)
				{
					flag = _ds_feature.DeleteXmlFile(SolutionEventArgs.lockHeader, 3) > 2;
				}

				if (flag)
				{
					firstContainer.WriteAttributeString("MinLineWidth", cancelCache.ReduceAspect.ToString().ToLower());
				}
			}
		}

		/// <summary>
		/// Writes the stored points as one Tag element with each pair formatted in invariant
		/// culture; an odd trailing value is left out.
		/// </summary>
		protected override void FormatMenu(XmlWriter firstContainer, int activeAddress)
		{
			base.FormatMenu(firstContainer, activeAddress);

			QueueOptions _ds_tagWriter = this.ViewOptions[SolutionEventArgs.currentPropStore] as QueueOptions;

			if (_ds_tagWriter != null)
			{
				firstContainer.WriteStartElement(ShapeOptionsAspectDesigner.Computer.Tag);

				double[] _ds_arrayCounter = _ds_tagWriter.UpdatePage();

				for (int i = 0; i < _ds_arrayCounter.Length / 2; i += 1)
				{
					firstContainer.WriteString(String.Format(CultureInfo.InvariantCulture, ImageOptionsAspectDesigner.BuildDomain(663085), _ds_arrayCounter[2 * i + 0], _ds_arrayCounter[2 * i + 1]));
				}

				firstContainer.WriteEndElement();
			}
		}
		/// <summary>
		/// Reading DetachActivator and ToggleView goes through their setters, so each may rebuild
		/// the appearance. ToggleView is always replaced by a new stack, even when none of these
		/// attributes exist.
		/// </summary>
		internal override void JoinRegistry(global::MivaFen.Core.Xml.XmlNode firstContainer, global::MivaFen.Core.Xml.XmlNameCache activeAddress)
        {
			base.JoinRegistry(firstContainer, activeAddress);

			string _ds_colorSpaceText;

			if (firstContainer.Attributes.TryGetValue(activeAddress.GetName(Computer.solidType), out _ds_colorSpaceText))
			{
				DetachActivator = OptionsOptions.UnregisterTemplate(_ds_colorSpaceText);
			}

			ToggleView = new VectorStack();

			string _ds_maskText;

			if (firstContainer.Attributes.TryGetValue(activeAddress.GetName(Computer.appSettings), out _ds_maskText))
			{
				ToggleView.ToggleResource = OptionsOptions.UnregisterTemplate(_ds_maskText);
			}

			string _ds_dashText;

			double _ds_dash;

			if (firstContainer.Attributes.TryGetValue(activeAddress.GetName(Computer.deviceHardware), out _ds_dashText))
			{
				// A dash that fails to parse leaves _ds_dash at 0, and that 0 is still stored in
				// Join.
				bool _ds_result = Double.TryParse(_ds_dashText, NumberStyles.Float, CultureInfo.InvariantCulture, out _ds_dash);

				ToggleView.Join = _ds_dash;
			}

			string _ds_bookmarkText;

			if (firstContainer.Attributes.TryGetValue(activeAddress.GetName(Computer.userSource), out _ds_bookmarkText))
			{
				// Empty pieces are dropped, and any piece that fails to parse becomes 0 in the
				// bookmark array.
				string[] _ds_enumerator = _ds_bookmarkText.Split(new char[] { (char)PaneScopeAspectDesigner.HideSolution(2649026) }, StringSplitOptions.RemoveEmptyEntries);
				double[] _ds_bookmark = new double[_ds_enumerator.Length];

				for (int i = 0; i < _ds_enumerator.Length; i += 1)
				{
					Double.TryParse(_ds_enumerator[i], NumberStyles.Float, CultureInfo.InvariantCulture, out _ds_bookmark[i]);
				}

				ToggleView.SplitBookmark = _ds_bookmark;
			}

			string _ds_attr;

			bool _ds_result2 = firstContainer.Attributes.TryGetValue(activeAddress.GetName("MinLineWidth"), out _ds_attr);

			// A missing attribute leaves _ds_attr null, and that or any unlisted text leaves the
			// mode unchanged.
			switch (_ds_attr)
			{
				case "false":
					ToggleView.ReduceAspect = BitmapEventArgs.Removeable;
					break;
				case "off":
					ToggleView.ReduceAspect = BitmapEventArgs.Ignore;
					break;
				case "on":
					ToggleView.ReduceAspect = BitmapEventArgs.Library;
					break;
				case "true":
					ToggleView.ReduceAspect = BitmapEventArgs.Image;
					break;
				case "zero":
					ToggleView.ReduceAspect = BitmapEventArgs.AlternateViewVisible;
					break;
			}

			var node = firstContainer.SelectSingleNode(ShapeOptionsAspectDesigner.Computer.Tag);

			// Each pair is split into tokens, and a missing or unparsable coordinate becomes 0.
			// The points go straight into ViewOptions, so the rectangle, versionCollection and
			// appearance are not recomputed here.
			if (node != null)
			{
				QueueOptions _ds_win = new QueueOptions();
				this.ViewOptions[SolutionEventArgs.currentPropStore] = _ds_win;

				string _ds_v = node.Content;

				var _ds_pair = _ds_v.Split(new char[] { (char)PaneScopeAspectDesigner.HideSolution(2649082) }, StringSplitOptions.RemoveEmptyEntries);

				for (int i = 0; i < _ds_pair.Length; i += 1)
				{
					var _ds_nextSymbol = _ds_pair[i];
					var _ds_tokens = _ds_nextSymbol.Split(new char[] { (char)PaneScopeAspectDesigner.HideSolution(2649102) }, StringSplitOptions.RemoveEmptyEntries);

					double x = 0;
					double y = 0;

					if (_ds_tokens.Length > 0)
					{
						bool _ds_result3 = Double.TryParse(_ds_tokens[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x);
					}

					if (_ds_tokens.Length > 1)
					{
						bool _ds_result4 = Double.TryParse(_ds_tokens[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
					}

					_ds_win.DisposeOutline(new ConnectionLayout(x));
					_ds_win.DisposeOutline(new ConnectionLayout(y));
				}
			}
		}
    }
    #endregion
}
