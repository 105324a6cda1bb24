/*
 * Maintains an item defined by a start point and an end point, kept as four numbers (left, top,
 * right, bottom) under SelectionLoader.logMap in BatchBuildQueue. Setters that change the points,
 * the end decorations or the border settings recompute a padded bounding rectangle under
 * activePropStore, and most of them also call SortRegistry to rebuild the drawing stream. Points
 * given in caller space are converted through OutlineSite with keywordsLength or FormatPartition.
 * When no context exists, the points are only cached in propStoreEnabled and lastNames until
 * RebuildAssistant or SaveMemory applies them. SortRegistry writes the option and border commands
 * first, then lets PublishLine and ViewReference draw each end through NavigateDockingPane or
 * ClearMenuItem, then writes the start-to-end commands. SelectMenu and ResolveXmlFile write and
 * read the same attribute names to persist the item as XML.
 */
using System;
using System.Xml;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Relies on base members BatchBuildQueue, keywordsLength, FormatPartition, UnregisterTreeNode
	/// and rootWindow. After its rootWindow check, SortRegistry reads generatorMap.EditConfig, so
	/// generatorMap must be assigned before any redraw.
	/// </summary>
	public class EditorList: ToolbarTree
	{
		/// <summary>
		/// Border settings used by the drawing code. EditConfig pads the bounds by 9.75 times its
		/// value, caps the arrow sizes and is written into the stream when positive. RemoveProcess
		/// supplies the first of the two options counted in SortRegistry.
		/// </summary>
		private ResourceDictionary	generatorMap;

		/// <summary>
		/// Start point as last given by a caller, before conversion. SearchControl shifts it, and
		/// SaveMemory converts it into entries 0 and 1 of the logMap list.
		/// </summary>
		private ActionList			propStoreEnabled;
		/// <summary>
		/// End point as last given by a caller, before conversion. SearchControl shifts it, and
		/// SaveMemory converts it into entries 2 and 3 of the logMap list.
		/// </summary>
		private ActionList			lastNames;

		/// <summary>
		/// Builds a fresh item with default entries, then draws once. generatorMap is created
		/// before SortRegistry is called because SortRegistry reads its EditConfig.
		/// </summary>
		public								EditorList	()
		{
			this.BatchBuildQueue[SelectionLoader.messageID]		= SelectionLoader.reasonInitialized;

			double[]	borderValues	= new double[PaneManagerContextEditor.SaveLine(2648303)];
			borderValues[PaneManagerContextEditor.SaveLine(2648307)]	= PaneManagerContextEditor.AttachDrive(2648311);
			this.BatchBuildQueue[SelectionLoader.valuesSet]		= new SolutionList(borderValues);

			double[]	rectValues		= new double[PaneManagerContextEditor.SaveLine(2648319)];
			rectValues[PaneManagerContextEditor.SaveLine(2648323)]		= PaneManagerContextEditor.AttachDrive(2648327);
			rectValues[PaneManagerContextEditor.SaveLine(2648335)]		= PaneManagerContextEditor.AttachDrive(2648339);
			this.BatchBuildQueue[SelectionLoader.activePropStore]= new SolutionList(rectValues);

			// Default endpoints are a start at (0, 1) and an end at (1, 0), in the left, top,
			// right, bottom order that every member reading logMap uses.
			this.BatchBuildQueue[SelectionLoader.logMap]			= new SolutionList(new double[] { 0.0, 1.0, 1.0, 0.0 });

			this.sessionDisposed	= (StoreContext) 0;

			this.generatorMap		= new ResourceDictionary();
			this.generatorMap.ReplaceComponent	= this;

			this.SortRegistry(false);
		}

		/// <summary>
		/// Rebuilds an item from loaded data, with base(info) filling the shared state first.
		/// Unlike the public constructor, it does not call SortRegistry.
		/// </summary>
		internal							EditorList  (AddinHelper info): base(info)
		{
			this.sessionDisposed	= (StoreContext) 0;

			// The border dictionary is rebuilt from the loaded entry when one exists. Otherwise
			// generatorMap is set up as a new empty dictionary.
			AddinHelper dictionaryByKey	= info[SelectionLoader.timerHandle] as AddinHelper;

			this.generatorMap					= (dictionaryByKey != null ? new ResourceDictionary(dictionaryByKey) : new ResourceDictionary());
			// The back-reference is set on both branches, for a loaded dictionary and for a new
			// one.
			this.generatorMap.ReplaceComponent	= this;
		}

		/// <summary>
		/// Second option, stored as raw component numbers under wrapperMap. The getter rebuilds a
		/// MenuType from the number count: 1 gives a ReferenceFactory, 3 a PackageSerializer with
		/// byte components, and 4 a SolutionDictionary. Any other count, or no entry, gives null.
		/// </summary>
		public		MenuType				AttachOptions
		{
			get
			{
				MenuType	deviceAvailable			= null;

				SolutionList	gridConfig				= this.BatchBuildQueue[SelectionLoader.wrapperMap] as SolutionList;

				if (gridConfig != null)
				{
					double[]	updateManager	= gridConfig.SavePage();
					int			activeWindow	= updateManager.Length;

					switch (activeWindow)
					{
						case 1:
							deviceAvailable	= new ReferenceFactory(updateManager[0]);
							break;
						case 3:
							// Rounds each component to the nearest byte: 0.5 gives 255 * 0.5 + 0.5
							// = 128, and 1.0 gives 255.5, which truncates to 255.
							deviceAvailable	= new PackageSerializer((byte) (255.0 * updateManager[0] + 0.5), (byte) (255.0 * updateManager[1] + 0.5), (byte) (255.0 * updateManager[2] + 0.5));
							break;
						case 4:
							deviceAvailable	= new SolutionDictionary(updateManager[0], updateManager[1], updateManager[2], updateManager[3]);
							break;
					}
				}

				return deviceAvailable;
			}

			set
			{
				// Nothing is stored or redrawn when the value is equal, by !=, to the object the
				// getter builds.
				if (this.AttachOptions != value)
				{
					if (value != null)
					{
						// A value whose EditBuilder.ResolveNetwork is any of these three
						// PaneLoader kinds is rejected before anything is stored.
						if (value.EditBuilder.ResolveNetwork == PaneLoader.lastPropStore || value.EditBuilder.ResolveNetwork == PaneLoader.managerInitialized || value.EditBuilder.ResolveNetwork == PaneLoader.activeMessage)
						{
							throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(654867), IconConverterContextEditor.NavigateXmlFile(654894));
						}

						// Only the FreeView numbers are kept, and the getter later rebuilds a
						// MenuType from how many there are.
						double[]	updateManager		= value.FreeView;

						this.BatchBuildQueue[SelectionLoader.wrapperMap]		= new SolutionList(updateManager);
					}
					else
					{
						this.BatchBuildQueue[SelectionLoader.wrapperMap]		= null;
					}
			
					// Redraws so that SortRegistry counts the option in sizeOptionIndex and writes
					// it into the stream.
					this.SortRegistry(true);
				}
			}
		}

		/// <summary>
		/// Exposes generatorMap. Setting a dictionary stores its RebuildAddin under timerHandle,
		/// the key the loading constructor reads from its AddinHelper, then links the dictionary
		/// back and redraws. Setting null only calls QuoteWindow on BatchBuildQueue with a fixed
		/// key and does not redraw.
		/// </summary>
		public		ResourceDictionary		HideNetwork
		{
			get
			{
				return this.generatorMap;
			}

			set
			{
				this.generatorMap	= value;
				
				if (this.generatorMap != null)
				{
					this.BatchBuildQueue[SelectionLoader.timerHandle]		= this.generatorMap.RebuildAddin;
					this.generatorMap.ReplaceComponent						= this;
					this.SortRegistry(true);
				}
				else
				{
					this.BatchBuildQueue.QuoteWindow(IconConverterContextEditor.NavigateXmlFile(30631));
				}
			}
		}

		/// <summary>
		/// Decoration style of the start, read from element 0 of a two-element name list. Four
		/// known names map to MenuSerializer values. A missing list or an unmatched name gives
		/// lastPropStore, which PublishLine treats as no decoration.
		/// </summary>
		public		MenuSerializer			BatchBuildAssistant
		{
			get
			{
				MenuSerializer	transform	= MenuSerializer.lastPropStore;
				
				SolutionList	managerActive	= this.BatchBuildQueue.UncheckDirectory(IconConverterContextEditor.NavigateXmlFile(502059), null);

				if (managerActive != null)
				{
					DriveLoader	valueContext	= managerActive[0] as DriveLoader;

					string		updateWindow	= valueContext.AddMethod;

					if (updateWindow == IconConverterContextEditor.NavigateXmlFile(3441))
					{
						transform	= MenuSerializer.lastPropStore;
					}
					else if (updateWindow == IconConverterContextEditor.NavigateXmlFile(23019))
					{
						transform	= MenuSerializer.activeMessage;
					}
					else if (updateWindow == IconConverterContextEditor.NavigateXmlFile(663423))
					{
						transform	= MenuSerializer.lineAvailable;
					}
					else if (updateWindow == IconConverterContextEditor.NavigateXmlFile(663448))
					{
						transform	= MenuSerializer.managerInitialized;
					}
				}

				return transform;
			}

			set
			{
				// Writes only when the style differs from the current one.
				if (value != this.BatchBuildAssistant)
				{
					SolutionList	managerActive	= this.BatchBuildQueue[SelectionLoader.valuesHeader] as SolutionList;

					// A missing list is created with two default-named slots, so index 0 and index
					// 1 both exist before either one is replaced.
					if (managerActive == null)
					{
						managerActive	= new SolutionList();
						managerActive.ExtractOutline(new DriveLoader(IconConverterContextEditor.NavigateXmlFile(3441)));
						managerActive.ExtractOutline(new DriveLoader(IconConverterContextEditor.NavigateXmlFile(3441)));
						this.BatchBuildQueue[SelectionLoader.valuesHeader]	= managerActive;
					}

					// The stored name is a fixed prefix followed by the enum's ToString text.
					managerActive[0]	= new DriveLoader(IconConverterContextEditor.NavigateXmlFile(1671) + value.ToString());

					this.SortRegistry(true);
				}
			}
		}

		/// <summary>
		/// Same scheme as BatchBuildAssistant, applied to the end decoration through element 1.
		/// ViewReference reads this property.
		/// </summary>
		public		MenuSerializer			UpdateImage
		{
			get
			{
				MenuSerializer	transform	= MenuSerializer.lastPropStore;
				
				SolutionList	managerActive	= this.BatchBuildQueue.UncheckDirectory(IconConverterContextEditor.NavigateXmlFile(502059), null);

				if (managerActive != null)
				{
					DriveLoader	valueContext	= managerActive[1] as DriveLoader;

					string		updateWindow	= valueContext.AddMethod;

					if (updateWindow == IconConverterContextEditor.NavigateXmlFile(3441))
					{
						transform	= MenuSerializer.lastPropStore;
					}
					else if (updateWindow == IconConverterContextEditor.NavigateXmlFile(23019))
					{
						transform	= MenuSerializer.activeMessage;
					}
					else if (updateWindow == IconConverterContextEditor.NavigateXmlFile(663423))
					{
						transform	= MenuSerializer.lineAvailable;
					}
					else if (updateWindow == IconConverterContextEditor.NavigateXmlFile(663448))
					{
						transform	= MenuSerializer.managerInitialized;
					}
				}

				return transform;
			}

			set
			{
				if (value != this.UpdateImage)
				{
					SolutionList	managerActive	= this.BatchBuildQueue[SelectionLoader.valuesHeader] as SolutionList;

					// Both slots are created when the list is absent, so writing index 1 works on
					// a fresh item.
					if (managerActive == null)
					{
						managerActive	= new SolutionList();
						managerActive.ExtractOutline(new DriveLoader(IconConverterContextEditor.NavigateXmlFile(3441)));
						managerActive.ExtractOutline(new DriveLoader(IconConverterContextEditor.NavigateXmlFile(3441)));
						this.BatchBuildQueue[SelectionLoader.valuesHeader]	= managerActive;
					}

					managerActive[1]	= new DriveLoader(IconConverterContextEditor.NavigateXmlFile(1671) + value.ToString());

					this.SortRegistry(true);
				}
			}
		}

		
		/// <summary>
		/// Moves the item. The setter takes the difference between the new value and the current
		/// base value on both axes, shifts both cached points and all four logMap numbers by that
		/// difference, then rebuilds the padded bounds.
		/// </summary>
		public override NetworkScope	SearchControl
		{
			get
			{
				return base.SearchControl;
			}

			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(21631));
				}

				// Example: a current value of (10, 20) and a new value of (15, 18) give
				// widthWindow 5 and heightWindow -2, so a start at (100, 50) moves to (105, 48).
				double	widthWindow		= value.ReplaceComponent - base.SearchControl.ReplaceComponent;
				double	heightWindow		= value.AttachDrive - base.SearchControl.AttachDrive;

				if (this.propStoreEnabled != null)
				{
					this.propStoreEnabled.SaveLine		+= widthWindow;
					this.propStoreEnabled.RebuildAddin		+= heightWindow;
				}

				if (this.lastNames != null)
				{
					this.lastNames.SaveLine		+= widthWindow;
					this.lastNames.RebuildAddin		+= heightWindow;
				}

				SolutionList	managerActive			= this.BatchBuildQueue[SelectionLoader.logMap] as SolutionList;

				// A missing list, or one without exactly four entries, is replaced by four zeros
				// so the arithmetic below has values to shift.
				if (managerActive == null || managerActive.OpenQueue != 4)
				{
					managerActive	= new SolutionList();

					managerActive.ExtractOutline(new Component(0.0F));
					managerActive.ExtractOutline(new Component(0.0F));
					managerActive.ExtractOutline(new Component(0.0F));
					managerActive.ExtractOutline(new Component(0.0F));
				}

				double			coordLeft				= managerActive.BatchBuildNetwork(0) + widthWindow;
				managerActive[0]	= new Component(coordLeft);

				double			coordTop				= managerActive.BatchBuildNetwork(1) + heightWindow;
				managerActive[1]	= new Component(coordTop);
				
				double			coordRight				= managerActive.BatchBuildNetwork(2) + widthWindow;
				managerActive[2]	= new Component(coordRight);

				double			coordBottom				= managerActive.BatchBuildNetwork(3) + heightWindow;
				managerActive[3]	= new Component(coordBottom);

				// Padding example: borderRadius 2 pads by 19.5, so endpoints (105, 48) and (205,
				// 148) give {85.5, 28.5, 224.5, 167.5}. Min and Max keep the rectangle ordered
				// when the end lies left of or above the start.
				double			borderRadius			= this.generatorMap.EditConfig;

				this.BatchBuildQueue[SelectionLoader.activePropStore]	= new SolutionList(new double[] { Math.Min(coordRight, coordLeft) - 9.75 * borderRadius, 
																									  Math.Min(coordBottom, coordTop) - 9.75 * borderRadius,
																									  Math.Max(coordRight, coordLeft) + 9.75 * borderRadius,
																									  Math.Max(coordBottom, coordTop) + 9.75 * borderRadius });
			}
		}

		/// <summary>
		/// Start point in caller space. When the list holds four entries and keywordsLength is set,
		/// the getter recomputes the point from entries 0 and 1 through OutlineSite.OrderPartition
		/// with FormatPartition. Otherwise it returns the cached value, which may be null.
		/// </summary>
		public				ActionList		ViewMenuItem
		{
			get
			{
				SolutionList	managerActive	= this.BatchBuildQueue[SelectionLoader.logMap] as SolutionList;

				if (managerActive != null && managerActive.OpenQueue == 4 && this.keywordsLength != null)
				{
					this.propStoreEnabled				= new ActionList();
					this.propStoreEnabled.SaveLine		= managerActive.BatchBuildNetwork(0);
					this.propStoreEnabled.RebuildAddin		= managerActive.BatchBuildNetwork(1);
					
					this.propStoreEnabled				= OutlineSite.OrderPartition(this.propStoreEnabled, this.FormatPartition);
				}

				return this.propStoreEnabled;
			}

			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(663469));
				}

				// The point is cached first, so it is kept even without a context, and
				// RebuildAssistant or SaveMemory can apply it later.
				this.propStoreEnabled	= value;

				if (this.keywordsLength != null)
				{
					SolutionList	managerActive			= this.BatchBuildQueue[SelectionLoader.logMap] as SolutionList;

					if (managerActive == null || managerActive.OpenQueue != 4)
					{
						managerActive	= new SolutionList();
						managerActive.ExtractOutline(new Component(0.0F));
						managerActive.ExtractOutline(new Component(0.0F));
						managerActive.ExtractOutline(new Component(0.0F));
						managerActive.ExtractOutline(new Component(0.0F));
					}
						
					// Converts the point to stored coordinates and leaves entries 2 and 3 alone,
					// so the bounds combine the new start with the existing end.
					ActionList	gridContext		= OutlineSite.NavigateXmlFile(this.propStoreEnabled, this.FormatPartition);
					
					managerActive[0]			= new Component(gridContext.SaveLine);
					managerActive[1]			= new Component(gridContext.RebuildAddin);
					
					double		coordRight				= managerActive.BatchBuildNetwork(2);
					double		coordBottom				= managerActive.BatchBuildNetwork(3);

					double		borderRadius			= this.generatorMap.EditConfig;

					this.BatchBuildQueue[SelectionLoader.activePropStore]	= new SolutionList(new double[] { Math.Min(gridContext.SaveLine, coordRight) - 9.75 * borderRadius, 
																										  Math.Min(gridContext.RebuildAddin, coordBottom) - 9.75 * borderRadius,
																										  Math.Max(gridContext.SaveLine, coordRight) + 9.75 * borderRadius,
																										  Math.Max(gridContext.RebuildAddin, coordBottom) + 9.75 * borderRadius });
					this.SortRegistry(true);
				}
			}
		}

		/// <summary>
		/// End-point counterpart of ViewMenuItem, using entries 2 and 3. The setter converts with
		/// keywordsLength, and the getter, when FormatPartition is set, converts back with
		/// FormatPartition.
		/// </summary>
		public				ActionList		UpdateSolution
		{
			get
			{
				SolutionList	managerActive	= this.BatchBuildQueue[SelectionLoader.logMap] as SolutionList;

				if (managerActive != null && managerActive.OpenQueue == 4 && this.FormatPartition != null)
				{
					this.lastNames	= new ActionList(managerActive.BatchBuildNetwork(2), managerActive.BatchBuildNetwork(3));
					this.lastNames	= OutlineSite.OrderPartition(this.lastNames, this.FormatPartition);
				}

				return this.lastNames;
			}

			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(663490));
				}

				this.lastNames	= value;

				if (this.keywordsLength != null)
				{
					SolutionList	managerActive			= this.BatchBuildQueue[SelectionLoader.logMap] as SolutionList;

					if (managerActive == null || managerActive.OpenQueue != 4)
					{
						managerActive	= new SolutionList();
						managerActive.ExtractOutline(new Component(0.0F));
						managerActive.ExtractOutline(new Component(0.0F));
						managerActive.ExtractOutline(new Component(0.0F));
						managerActive.ExtractOutline(new Component(0.0F));
					}
						
					ActionList	gridContext		= OutlineSite.NavigateXmlFile(this.lastNames, this.keywordsLength);
					
					managerActive[2]			= new Component(gridContext.SaveLine);
					managerActive[3]			= new Component(gridContext.RebuildAddin);
					
					double		coordLeft				= managerActive.BatchBuildNetwork(0);
					double		coordTop				= managerActive.BatchBuildNetwork(1);

					double		borderRadius			= this.generatorMap.EditConfig;

					this.BatchBuildQueue[SelectionLoader.activePropStore]	= new SolutionList(new double[] { Math.Min(gridContext.SaveLine, coordLeft) - 9.75 * borderRadius, 
																										  Math.Min(gridContext.RebuildAddin, coordTop) - 9.75 * borderRadius,
																										  Math.Max(gridContext.SaveLine, coordLeft) + 9.75 * borderRadius,
																										  Math.Max(gridContext.RebuildAddin, coordTop) + 9.75 * borderRadius });
					this.SortRegistry(true);
				}
			}
		}
		

		/// <summary>
		/// Sets both points in one call. Both arguments are checked before either field changes, so
		/// a null leaves the old points in place. When keywordsLength exists, SaveMemory converts
		/// and stores both points and redraws once.
		/// </summary>
		public						void			RebuildAssistant	(ActionList lineAvailable, ActionList managerInitialized)
		{
			if (lineAvailable == null)
			{
				throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(663507));
			}

			if (managerInitialized == null)
			{
				throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(663548));
			}
				
			this.propStoreEnabled	= lineAvailable;
			this.lastNames	= managerInitialized;

			if (this.keywordsLength != null)
			{
				this.SaveMemory(this.keywordsLength);
			}
		}
		
		
		/// <summary>
		/// Converts each cached point with the given context into its logMap slots. When one point
		/// is null, the other pair of slots is left untouched. It then recomputes the padded bounds
		/// and redraws. With neither point cached, nothing changes and no redraw happens.
		/// </summary>
		protected override	void			SaveMemory	(PaneInvoker info)
		{
			if (this.propStoreEnabled != null || this.lastNames != null)
			{
				SolutionList	managerActive			= this.BatchBuildQueue[SelectionLoader.logMap] as SolutionList;

				if (managerActive == null || managerActive.OpenQueue != 4)
				{
					managerActive	= new SolutionList();

					managerActive.ExtractOutline(new Component(0.0F));
					managerActive.ExtractOutline(new Component(0.0F));
					managerActive.ExtractOutline(new Component(0.0F));
					managerActive.ExtractOutline(new Component(0.0F));
				}

				if (this.propStoreEnabled != null)
				{
					ActionList	gridContext			= OutlineSite.NavigateXmlFile(this.propStoreEnabled, info);

					managerActive[0]			= new Component(gridContext.SaveLine);
					managerActive[1]			= new Component(gridContext.RebuildAddin);
				}

				if (this.lastNames != null)
				{
					ActionList	gridContext			= OutlineSite.NavigateXmlFile(this.lastNames, info);

					managerActive[2]			= new Component(gridContext.SaveLine);
					managerActive[3]			= new Component(gridContext.RebuildAddin);
				}
				
				double	coordLeft		= managerActive.BatchBuildNetwork(0);
				double	coordTop		= managerActive.BatchBuildNetwork(1);
				double	coordRight		= managerActive.BatchBuildNetwork(2);
				double	coordBottom		= managerActive.BatchBuildNetwork(3);

				double	borderRadius	= this.generatorMap.EditConfig;

				this.BatchBuildQueue[SelectionLoader.activePropStore]	= new SolutionList(new double[] { Math.Min(coordRight, coordLeft) - 9.75 * borderRadius, 
																									  Math.Min(coordBottom, coordTop) - 9.75 * borderRadius,
																									  Math.Max(coordRight, coordLeft) + 9.75 * borderRadius,
																									  Math.Max(coordBottom, coordTop) + 9.75 * borderRadius });
				this.SortRegistry(true);
			}
		}

		/// <summary>
		/// Rebuilds the appearance from scratch. It writes commands into a new DirectoryContext in
		/// a fixed order: the CleanSolution option, the direction swap, the two options, the border
		/// value, the end decorations and then the start-to-end commands. It finishes the stream
		/// with StubService.DisposeMethod and publishes it under lastWindow and as managerHandle.
		/// </summary>
		internal override	void			SortRegistry	(bool layoutCorrupted)
		{
			if (this.rootWindow == true)
			{
				return;
			}

			WindowType				stream					= new WindowType();

			stream[SelectionLoader.categoryHandle]	= SelectionLoader.valuesCollection;
			stream[SelectionLoader.messageID]	= SelectionLoader.categoryInitialized;
			stream[SelectionLoader.nameInstance]	= new Component(12.0F);
			
			SolutionList	gridConfig				= new SolutionList();
			gridConfig.ExtractOutline(SelectionLoader.filterInstance);
			
			AddinHelper		attributes				= new AddinHelper();
			attributes[SelectionLoader.previousVariable]	= gridConfig;

			string			additionalOptions		= "";

			// CleanSolution counts only in the range [0, 1). A value of 0.4 adds the settings,
			// while 1.0 or a negative value skips them and leaves additionalOptions empty.
			if (this.CleanSolution < 1.0 && this.CleanSolution >= 0.0)
			{
				AspectStack	settings				= new AspectStack();

				settings[SelectionLoader.categoryHandle]	= SelectionLoader.namesDisposed;
				settings[SelectionLoader.logInitialized]= new Component(this.CleanSolution);
				settings[SelectionLoader.outputDisposed]= new Component(this.CleanSolution);

				AddinHelper	attributesColorSpace	= new AddinHelper();
				attributesColorSpace[IconConverterContextEditor.NavigateXmlFile(654975)]= settings;
				attributes[SelectionLoader.namesDisposed]= attributesColorSpace;

				additionalOptions		= IconConverterContextEditor.NavigateXmlFile(654992);
			}

			stream[SelectionLoader.previousKeywords]	= attributes;

			stream.RemoveImage	= new DirectoryContext();
			// Written before any drawing command, so the option chosen above comes first in the
			// stream.
			BookmarkLoader.NavigateXmlFile(stream.RemoveImage, additionalOptions);
				
			ResourceTree	boundingBox				= this.UnregisterTreeNode;
				
			double			width					= boundingBox.RemoveProcess;
			double			height					= boundingBox.DisposeMethod;
				
			int				direction				= this.FindPartition;

			// Direction 7 swaps width and height. Example: a 200 by 100 box becomes width 100 and
			// height 200, so aspectRatio is 200 / 100 = 2 and height2Width is 100 / 200 = 0.5,
			// written as {0, 0.5, 2, 0}.
			if (direction == 7)
			{
				width	= boundingBox.DisposeMethod;
				height	= boundingBox.RemoveProcess;

				double		aspectRatio				= boundingBox.RemoveProcess / width;
				double		height2Width			= boundingBox.DisposeMethod / height;

				BookmarkLoader.SaveLine(stream.RemoveImage, new double[] { 0.0, height2Width, aspectRatio, 0.0 });
				BookmarkLoader.NavigateXmlFile(stream.RemoveImage, IconConverterContextEditor.NavigateXmlFile(655191));
			}

			double[]	boundaries				= new double[] { width, height };

			stream[SelectionLoader.namesCache]	= new SolutionList(boundaries);
			// cancelEnabled holds the size as transformed by SelectionLayout for the same
			// direction.
			stream[SelectionLoader.cancelEnabled]	= new SolutionList(SelectionLayout.SaveLine(boundaries, direction));
			
			double		borderRadius			= this.generatorMap.EditConfig;
			
			string[]	sizeOptions				= new string[] { "", IconConverterContextEditor.NavigateXmlFile(21785), IconConverterContextEditor.NavigateXmlFile(35112), IconConverterContextEditor.NavigateXmlFile(13887)};

			// sizeOptionIndex acts as a two-bit choice. It gets 1 when generatorMap.RemoveProcess
			// is set and the radius is positive, plus 2 when AttachOptions is set. Both together
			// give 3, the last suffix in sizeOptions, and neither gives the empty first entry.
			int			sizeOptionIndex			= 0;
		
			if (this.generatorMap.RemoveProcess != null && borderRadius > 0.0)
			{
				// PublishReference is called with idAvailable and slot 0 here, and with slot 1 for
				// AttachOptions below. Its result goes to BookmarkLoader.OrderPartition.
				int		imageOptionIndex		= this.generatorMap.RemoveProcess.PublishReference(this.idAvailable, 0);

				BookmarkLoader.OrderPartition(stream.RemoveImage, this.idAvailable, PaneManagerContextEditor.SaveLine(2647815), imageOptionIndex, true);

				sizeOptionIndex	= 1;
			}
		
			if (this.AttachOptions != null)
			{
				int		foregroundOptionIndex	= this.AttachOptions.PublishReference(this.idAvailable, 1);

				BookmarkLoader.OrderPartition(stream.RemoveImage, this.idAvailable, PaneManagerContextEditor.SaveLine(2647831), foregroundOptionIndex, true);

				sizeOptionIndex			+= 2;
			}
			
			if (borderRadius > 0.0)
			{
				BookmarkLoader.SaveLine(stream.RemoveImage, new double[] { borderRadius });
				BookmarkLoader.NavigateXmlFile(stream.RemoveImage, IconConverterContextEditor.NavigateXmlFile(31227));
			}
				
			// Without a complete four-entry list, no decorations or start-to-end commands are
			// written.
			SolutionList	managerActive			= this.BatchBuildQueue[SelectionLoader.logMap] as SolutionList;

			if (managerActive != null && managerActive.OpenQueue == 4)
			{
				// Endpoints are made relative to the bounding box origin. Example: a start at
				// (150, 80) with a box origin of (100, 50) becomes (50, 30).
				ActionList	currentFocus			= new ActionList(managerActive.BatchBuildNetwork(0) - boundingBox.SaveLine, 
																		 managerActive.BatchBuildNetwork(1) - boundingBox.RebuildAddin);
				
				ActionList	transformAbsolute		= new ActionList(managerActive.BatchBuildNetwork(2) - boundingBox.SaveLine, 
																		 managerActive.BatchBuildNetwork(3) - boundingBox.RebuildAddin);

				// Decorations are written before the start-to-end commands. Each call returns
				// either the endpoint itself or a point pulled back by the arrow length, and those
				// returned points are what the following commands use.
				ActionList	toRelative				= this.PublishLine(stream.RemoveImage, currentFocus, transformAbsolute);
				ActionList	toAbsolute				= this.ViewReference(stream.RemoveImage, currentFocus, transformAbsolute);

				BookmarkLoader.SaveLine(stream.RemoveImage, new double[] { toRelative.SaveLine, toRelative.RebuildAddin });
				BookmarkLoader.NavigateXmlFile(stream.RemoveImage, IconConverterContextEditor.NavigateXmlFile(31393));

				BookmarkLoader.SaveLine(stream.RemoveImage, new double[] { toAbsolute.SaveLine, toAbsolute.RebuildAddin });
				// The suffix picked by sizeOptionIndex is appended to the final command.
				BookmarkLoader.NavigateXmlFile(stream.RemoveImage, IconConverterContextEditor.NavigateXmlFile(97214) + sizeOptions[sizeOptionIndex] + IconConverterContextEditor.NavigateXmlFile(31324));
			}

			// Runs once every command is already in RemoveImage.
			stream.RemoveImage	= StubService.DisposeMethod(stream.RemoveImage);

			stream[SelectionLoader.queryHandle]	= SelectionLoader.activeOutput;
				
			AddinHelper	attributeLayout	= new AddinHelper();
			attributeLayout[SelectionLoader.parentSyncObject]	= stream;

			this.BatchBuildQueue[SelectionLoader.lastWindow]		= attributeLayout;

			// managerHandle is rebuilt from the finished stream on each redraw.
			this.managerHandle	= new ContextSettings(stream);
		}

		/// <summary>
		/// Draws the start decoration chosen by BatchBuildAssistant and returns the point the
		/// start-to-end commands begin from. lastPropStore draws nothing and returns the start.
		/// lineAvailable uses ClearMenuItem. activeMessage and managerInitialized use
		/// NavigateDockingPane with true and false. Any other value returns null.
		/// </summary>
		private						ActionList		PublishLine	(System.IO.Stream lineAvailable, ActionList managerInitialized, ActionList activeMessage)
		{
			MenuSerializer	directionCommit		= this.BatchBuildAssistant;
				
			ActionList		vectorCommit		= null;

			switch (directionCommit)
			{
				case MenuSerializer.lastPropStore:
					vectorCommit	= managerInitialized;
					break;
				case MenuSerializer.lineAvailable:
					vectorCommit	= this.ClearMenuItem(lineAvailable, managerInitialized, activeMessage);
					break;
				case MenuSerializer.activeMessage:
					vectorCommit	= this.NavigateDockingPane(lineAvailable, managerInitialized, activeMessage, true);
					break;
				case MenuSerializer.managerInitialized:
					vectorCommit	= this.NavigateDockingPane(lineAvailable, managerInitialized, activeMessage, false);
					break;
			}

			return vectorCommit;
		}

		/// <summary>
		/// Mirror of PublishLine for the end, driven by UpdateImage. The arguments are swapped, so
		/// the decoration is built around the end point and oriented toward the start.
		/// </summary>
		private						ActionList		ViewReference (System.IO.Stream lineAvailable, ActionList managerInitialized, ActionList activeMessage)
		{
			MenuSerializer	directionCommit		= this.UpdateImage;
				
			ActionList		vectorCommit		= null;

			switch (directionCommit)
			{
				case MenuSerializer.lastPropStore:
					vectorCommit	= activeMessage;
					break;
				case MenuSerializer.lineAvailable:
					vectorCommit	= this.ClearMenuItem(lineAvailable, activeMessage, managerInitialized);
					break;
				case MenuSerializer.activeMessage:
					vectorCommit	= this.NavigateDockingPane(lineAvailable, activeMessage, managerInitialized, true);
					break;
				case MenuSerializer.managerInitialized:
					vectorCommit	= this.NavigateDockingPane(lineAvailable, activeMessage, managerInitialized, false);
					break;
			}

			return vectorCommit;
		}
			
		/// <summary>
		/// Writes a three-point shape with its tip on the first point. The base centre lies
		/// arrowLength along the way to the second point, and the two base corners sit arrowLength
		/// / 5 to either side of it.
		/// </summary>
		private						ActionList		NavigateDockingPane(System.IO.Stream lineAvailable, ActionList managerInitialized, ActionList activeMessage, bool lastPropStore)
		{
			double		borderRadius		= this.generatorMap.EditConfig;
				
			double		vectorSize			= Math.Sqrt((managerInitialized.SaveLine - activeMessage.SaveLine) * (managerInitialized.SaveLine - activeMessage.SaveLine) + (managerInitialized.RebuildAddin - activeMessage.RebuildAddin) * (managerInitialized.RebuildAddin - activeMessage.RebuildAddin));
			// arrowLength is the smaller of one eighth of the distance and 6/37 of the radius.
			// Distance 80 and radius 37 give min(10, 6) = 6. A zero distance gives 0 and collapses
			// every point onto the first point.
			double		arrowLength			= Math.Min(vectorSize / 8.0, borderRadius * 6.0F / 37.0);

			// The y difference is taken first-minus-second while the x difference is
			// second-minus-first, so adding cos and subtracting sin both move toward the second
			// point. Example: from (0, 0) toward (80, 0) the angle is 0, the base centre is (6, 0)
			// and the corners are (6, -1.2) and (6, 1.2).
			double		vectorAngle			= Math.Atan2(managerInitialized.RebuildAddin - activeMessage.RebuildAddin, activeMessage.SaveLine - managerInitialized.SaveLine);

			double		arrowSegmentX		= managerInitialized.SaveLine + arrowLength * Math.Cos(vectorAngle);
			double		arrowSegmentY		= managerInitialized.RebuildAddin - arrowLength * Math.Sin(vectorAngle);

			double		arrowBottomX		= arrowSegmentX - arrowLength / 5.0 * Math.Sin(vectorAngle);
			double		arrowBottomY		= arrowSegmentY - arrowLength / 5.0 * Math.Cos(vectorAngle);

			double		arrowTopX			= arrowSegmentX + arrowLength / 5.0 * Math.Sin(vectorAngle);
			double		arrowTopY			= arrowSegmentY + arrowLength / 5.0 * Math.Cos(vectorAngle);

			// The order is first corner, then tip, then second corner, so the tip sits between the
			// corners in the written path.
			BookmarkLoader.SaveLine(lineAvailable, new double[] { arrowBottomX, arrowBottomY });
			BookmarkLoader.NavigateXmlFile(lineAvailable, IconConverterContextEditor.NavigateXmlFile(97219));

			BookmarkLoader.SaveLine(lineAvailable, new double[] { managerInitialized.SaveLine, managerInitialized.RebuildAddin });
			BookmarkLoader.NavigateXmlFile(lineAvailable, IconConverterContextEditor.NavigateXmlFile(97214));

			BookmarkLoader.SaveLine(lineAvailable, new double[] { arrowTopX, arrowTopY });
			BookmarkLoader.NavigateXmlFile(lineAvailable, IconConverterContextEditor.NavigateXmlFile(97214));

			// The extra command is written only in the true case, after all three points.
			if (lastPropStore == true)
			{
				BookmarkLoader.NavigateXmlFile(lineAvailable, IconConverterContextEditor.NavigateXmlFile(97177));
			}

			// In the true case the start-to-end commands run to the tip, and in the false case
			// they stop at the base centre.
			ActionList	transformTopLeft			= lastPropStore ? managerInitialized : new ActionList(arrowSegmentX, arrowSegmentY);
			
			return transformTopLeft;
		}

		/// <summary>
		/// Writes a closed shape around the first point as four six-number segments. It starts at
		/// (x + L, y) and passes (x, y + L), (x - L, y) and (x, y - L) before returning, where L is
		/// the same capped length as in NavigateDockingPane. With glyphSize 1, every inner pair
		/// lies on a corner of the surrounding square.
		/// </summary>
		private						ActionList		ClearMenuItem	(System.IO.Stream lineAvailable, ActionList managerInitialized, ActionList activeMessage)
		{
			double		borderRadius		= this.generatorMap.EditConfig;
				
			double		euclideanDistance	= Math.Sqrt((managerInitialized.SaveLine - activeMessage.SaveLine) * (managerInitialized.SaveLine - activeMessage.SaveLine) + (managerInitialized.RebuildAddin - activeMessage.RebuildAddin) * (managerInitialized.RebuildAddin - activeMessage.RebuildAddin));
			double		arrowLength			= Math.Min(euclideanDistance / 8.0, borderRadius * 6.0F / 37.0);
			
			double		lineAngle			= Math.Atan2(managerInitialized.RebuildAddin - activeMessage.RebuildAddin, activeMessage.SaveLine - managerInitialized.SaveLine);
			double		arrowSegmentX		= managerInitialized.SaveLine + arrowLength * Math.Cos(lineAngle);
			double		arrowSegmentY		= managerInitialized.RebuildAddin - arrowLength * Math.Sin(lineAngle);

			float		glyphSize			= 1.0F;
			
			BookmarkLoader.SaveLine(lineAvailable, new double[] { managerInitialized.SaveLine + arrowLength, managerInitialized.RebuildAddin });
			BookmarkLoader.NavigateXmlFile(lineAvailable, IconConverterContextEditor.NavigateXmlFile(31393));

			BookmarkLoader.SaveLine(lineAvailable, new double[] { managerInitialized.SaveLine + arrowLength, managerInitialized.RebuildAddin + arrowLength * glyphSize,
																  managerInitialized.SaveLine + arrowLength * glyphSize, managerInitialized.RebuildAddin + arrowLength,
																  managerInitialized.SaveLine, managerInitialized.RebuildAddin + arrowLength });
			BookmarkLoader.NavigateXmlFile(lineAvailable, IconConverterContextEditor.NavigateXmlFile(31403));
			
			BookmarkLoader.SaveLine(lineAvailable, new double[] { managerInitialized.SaveLine - arrowLength * glyphSize, managerInitialized.RebuildAddin + arrowLength,
																  managerInitialized.SaveLine - arrowLength, managerInitialized.RebuildAddin + arrowLength * glyphSize,
																  managerInitialized.SaveLine - arrowLength, managerInitialized.RebuildAddin });
			BookmarkLoader.NavigateXmlFile(lineAvailable, IconConverterContextEditor.NavigateXmlFile(31403));

			BookmarkLoader.SaveLine(lineAvailable, new double[] { managerInitialized.SaveLine - arrowLength, managerInitialized.RebuildAddin - arrowLength * glyphSize,
																  managerInitialized.SaveLine - arrowLength * glyphSize, managerInitialized.RebuildAddin - arrowLength,
																  managerInitialized.SaveLine, managerInitialized.RebuildAddin - arrowLength });
			BookmarkLoader.NavigateXmlFile(lineAvailable, IconConverterContextEditor.NavigateXmlFile(31403));

			BookmarkLoader.SaveLine(lineAvailable, new double[] { managerInitialized.SaveLine + arrowLength * glyphSize, managerInitialized.RebuildAddin - arrowLength,
																  managerInitialized.SaveLine + arrowLength, managerInitialized.RebuildAddin - arrowLength * glyphSize,
																  managerInitialized.SaveLine + arrowLength, managerInitialized.RebuildAddin });
			BookmarkLoader.NavigateXmlFile(lineAvailable, IconConverterContextEditor.NavigateXmlFile(31403));
			
			// Returns the point at distance L toward the second point, where the start-to-end
			// commands begin.
			return new ActionList(arrowSegmentX, arrowSegmentY);
		}

		protected override	bool			CleanAssistant	(XmlWriter info)
		{
			// Writes only the start tag, under a fixed name, and reports true.
			info.WriteStartElement(IconConverterContextEditor.NavigateXmlFile(104169));
			
			return true;
		}

		/// <summary>
		/// Writes the base attributes first, then this item's own. These are
		/// generatorMap.RemoveProcess and AttachOptions when non-null, the radius, the start and
		/// end pairs when logMap is complete, and both decoration styles as enum names.
		/// ResolveXmlFile reads the same attribute names back.
		/// </summary>
		protected override	void			SelectMenu		(XmlWriter info)
		{
			base.SelectMenu(info);
			
			MenuType	deviceAvailable			= this.generatorMap.RemoveProcess;

			if (deviceAvailable != null)
			{
				info.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(655048), deviceAvailable.ProcessMenu().IncreaseDrive());
			}

			MenuType	devicePending			= this.AttachOptions;

			if (devicePending != null)
			{
				info.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(655019), devicePending.ProcessMenu().IncreaseDrive());
			}

			// InvariantCulture keeps a period as the decimal separator, matching the culture
			// ResolveXmlFile parses with, whatever the machine's locale.
			info.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(98321), string.Format(System.Globalization.CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(655059), this.generatorMap.EditConfig));

			SolutionList	gridConfig				= this.BatchBuildQueue[SelectionLoader.logMap] as SolutionList;

			if (gridConfig != null && gridConfig.OpenQueue == 4)
			{
				info.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(104514), string.Format(System.Globalization.CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(663585), gridConfig.BatchBuildNetwork(0), gridConfig.BatchBuildNetwork(1)));
				info.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(104538), string.Format(System.Globalization.CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(663585), gridConfig.BatchBuildNetwork(2), gridConfig.BatchBuildNetwork(3)));
			}

			info.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(663628), this.BatchBuildAssistant.ToString());
			info.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(663637), this.UpdateImage.ToString());
		}

		/// <summary>
		/// Applies attributes in order. AttachOptions, BatchBuildAssistant and UpdateImage go
		/// through their setters, so each value that differs also calls SortRegistry.
		/// </summary>
		internal override	void			ResolveXmlFile	(MivaFen.Core.Xml.XmlNode node, MivaFen.Core.Xml.XmlNameCache cache)
		{
			base.ResolveXmlFile(node, cache);

			string	lastColor;

			if (node.Attributes.TryGetValue(cache.GetName(IconConverterContextEditor.NavigateXmlFile(655048)), out lastColor) == true)
			{
				this.generatorMap.RemoveProcess	= PackageSerializer.QuoteStore(lastColor);
			}

			string screenFrame;

			if (node.Attributes.TryGetValue(cache.GetName(IconConverterContextEditor.NavigateXmlFile(655019)), out screenFrame) == true)
			{
				this.AttachOptions	= PackageSerializer.QuoteStore(screenFrame);
			}

			string borderText;
			double borderRadius;
			if (node.Attributes.TryGetValue(cache.GetName(IconConverterContextEditor.NavigateXmlFile(98321)), out borderText) == true)
			{
				// Only AllowDecimalPoint is allowed, so a leading sign makes parsing fail. On
				// failure TryParse yields 0 and EditConfig is still assigned, so an unreadable
				// value becomes 0.
				bool					parsed			= double.TryParse(borderText, System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out borderRadius);

				this.generatorMap.EditConfig	= borderRadius;
			}

			string startText;
			if (node.Attributes.TryGetValue(cache.GetName(IconConverterContextEditor.NavigateXmlFile(104514)), out startText) == true)
			{
				// Expects two comma-separated numbers, such as "12.5,-3". Empty pieces are
				// dropped, and a piece that fails to parse becomes 0. Fewer than two pieces throws
				// IndexOutOfRangeException at positionList[1].
				string[]				positionList	= startText.Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries);
				bool					nothingChanged	= double.TryParse(positionList[0], System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowLeadingSign, System.Globalization.CultureInfo.InvariantCulture, out var left);
				bool					grayLevelCorrect= double.TryParse(positionList[1], System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowLeadingSign, System.Globalization.CultureInfo.InvariantCulture, out var top);

				// Writes straight into the existing logMap list. The cached points and the padded
				// bounds are not touched here.
				SolutionList			managerActive	= this.BatchBuildQueue[SelectionLoader.logMap] as SolutionList;

				managerActive[0]			= new Component(left);
				managerActive[1]			= new Component(top);
			}

			string endText;
			if (node.Attributes.TryGetValue(cache.GetName(IconConverterContextEditor.NavigateXmlFile(104538)), out endText) == true)
			{
				string[]				positionList	= endText.Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries);
				bool					nothingChanged	= double.TryParse(positionList[0], System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowLeadingSign, System.Globalization.CultureInfo.InvariantCulture, out var right);
				bool					grayLevelCorrect= double.TryParse(positionList[1], System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowLeadingSign, System.Globalization.CultureInfo.InvariantCulture, out var bottom);
				
				SolutionList			managerActive	= this.BatchBuildQueue[SelectionLoader.logMap] as SolutionList;

				managerActive[2]			= new Component(right);
				managerActive[3]			= new Component(bottom);
			}

			string type;
			if (node.Attributes.TryGetValue(cache.GetName(IconConverterContextEditor.NavigateXmlFile(663628)), out type) == true)
			{
				// An unknown name leaves the current style unchanged.
				if (Enum.TryParse(type, out MenuSerializer transform) == true)
				{
					this.BatchBuildAssistant	= transform;
				}
			}
			
			string text;
			if (node.Attributes.TryGetValue(cache.GetName(IconConverterContextEditor.NavigateXmlFile(663637)), out text) == true)
			{
				if (Enum.TryParse(text, out MenuSerializer transform) == true)
				{
					this.UpdateImage	= transform;
				}
			}
		}
	}
}
