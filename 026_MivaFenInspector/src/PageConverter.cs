/*
 * Adds page-level and field-level operations to a document loaded, with an optional password, from
 * a path or a stream. Field work goes through currentName, a collection that ExtractSelection
 * builds once from the list under the root entry, linking each item back to that root. SavePage
 * removes those links again before ListControl writes the document. QuoteWindow goes through every
 * page, folds matching annotations into one content object and rewraps the page's content list.
 * BatchBuildNetwork maps a widget's box through the page's box and rotation into an axis-aligned
 * rectangle.
 */
#pragma warning disable 1591

namespace MivaFen.Inspector
{
	using System;
	using System.IO;

	public class PageConverter : DialogProvider
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the PageConverter class from the specified file.
		/// </summary>
		public PageConverter(string path, string password = null)
		{
			using (FileStream stream = File.OpenRead(path))
			{
				this.ResolveImage(stream, password, null);
			}
		}

		/// <summary>
		/// Initializes a new instance of the PageConverter class from the specified stream.
		/// </summary>
		public PageConverter(Stream stream, string password = null)
			: base(stream, password, (ProjectTree)null)
		{
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// For each page, it finds or creates a marker content object and moves every annotation
		/// with the matching subtype into it. It then clears the field collection and the root
		/// entry. When needed, it surrounds the content list with prefix and suffix objects and
		/// appends the marker.
		/// </summary>
		public void QuoteWindow()
		{
			bool canWrap = PaneManagerContextEditor.SaveLine(1668937) != 0;
			for (int pageCount = CleanComponent, pageIndex = PaneManagerContextEditor.SaveLine(1668941); pageIndex < pageCount; pageIndex += PaneManagerContextEditor.SaveLine(1669009))
			{
				WindowType marker = null;
				// Reset for every page, so one page's result never carries into the next.
				canWrap = PaneManagerContextEditor.SaveLine(1668937) != 0;
				AddinHelper pageObject = ViewVector.AddMethod(pageIndex);
				// A page may hold a single content object instead of a list, so it is wrapped into
				// a new list before the scan.
				SolutionList contentStreams = pageObject[SelectionLoader.pathPosition] as SolutionList;
				if (contentStreams == null)
				{
					contentStreams = new SolutionList();
					contentStreams.ExtractOutline(pageObject[SelectionLoader.pathPosition]);
				}
				for (int i = PaneManagerContextEditor.SaveLine(1668945); i < contentStreams.OpenQueue; i += PaneManagerContextEditor.SaveLine(1668953))
				{
					WindowType contentStreamObject = contentStreams[i] as WindowType;
					// A content object whose entry equals the expected value becomes the marker
					// and changes canWrap, which takes part in the wrap decision below.
					if (contentStreamObject.CleanPackage(ViewTree.activeMessage, "") == ViewTree.activeManager.AddMethod)
					{
						marker = contentStreamObject;
						canWrap = PaneManagerContextEditor.SaveLine(1668949) != 0;
					}
				}
				if (marker == null)
				{
					marker = new WindowType();
					marker[ViewTree.activeMessage] = ViewTree.activeManager;
					marker.RemoveImage = new DirectoryContext();
				}

				bool modified = PaneManagerContextEditor.SaveLine(1668957) != 0;
				int annotationIndex = PaneManagerContextEditor.SaveLine(1668961);
				SolutionList annotations = pageObject[SelectionLoader.timerPosition] as SolutionList;
				// The annotation loop runs only when the lookup produced a list that passes this
				// test.
				if ((annotations == null ? PaneManagerContextEditor.SaveLine(1668969) : (annotations.OpenQueue > PaneManagerContextEditor.SaveLine(1668965) ? 1 : 0)) != 0)
				{
					// The index advances only past entries that are kept; a matched entry is
					// removed, so the next one moves into the same index.
					while (annotationIndex < annotations.OpenQueue)
					{
						AddinHelper annotation = annotations[annotationIndex] as AddinHelper;
						if (annotation != null)
						{
							string subtype = annotation.CleanPackage(SelectionLoader.messageID, "");
							if (subtype == IconConverterContextEditor.NavigateXmlFile(14634))
							{
								// Folds the annotation's appearance into the marker's content
								// before the annotation is removed from the list.
								PluginList.AttachNetwork(null, annotation, marker.RemoveImage, PaneManagerContextEditor.SaveLine(1668973) != 0, PaneManagerContextEditor.SaveLine(1668977) != 0);
								modified = PaneManagerContextEditor.SaveLine(1668981) != 0;
								annotations.QuoteWindow(annotation);
							}
							else
							{
								annotationIndex += PaneManagerContextEditor.SaveLine(1668985);
							}
						}
						else
						{
							annotationIndex += PaneManagerContextEditor.SaveLine(1668989);
						}
					}
				}

				if (currentName != null)
				{
					// Removes the first entry over and over until the count falls to the bound
					// compared here.
					while (currentName.AttachNetwork.Count > PaneManagerContextEditor.SaveLine(1668997))
					{
						currentName.AttachNetwork.ToggleDatabase(currentName.AttachNetwork[PaneManagerContextEditor.SaveLine(1668993)]);
					}
				}
				// Removing the root entry, together with keeping currentName non-null, means a
				// later ExtractSelection call does not rebuild the collection.
				ViewVector.FormatTeltanex[SelectionLoader.nodeCount] = null;

				// The non-short-circuit & evaluates both flags; wrapping needs annotations to have
				// been moved and canWrap to allow it.
				if (modified & canWrap)
				{
					WindowType prefix = new WindowType();
					prefix.RemoveImage = new DirectoryContext();
					BookmarkLoader.NavigateXmlFile(prefix.RemoveImage, IconConverterContextEditor.NavigateXmlFile(496480));
					// The prefix is inserted at the position passed to AddAspect, while the suffix
					// and then the marker are appended at the end, so the marker follows the
					// suffix.
					contentStreams.AddAspect(PaneManagerContextEditor.SaveLine(1669001), prefix);

					WindowType suffix = new WindowType();
					suffix.RemoveImage = new DirectoryContext();
					BookmarkLoader.NavigateXmlFile(suffix.RemoveImage, IconConverterContextEditor.NavigateXmlFile(496487));
					contentStreams.ExtractOutline(suffix);

					contentStreams.ExtractOutline(marker);
					// The marker's content is replaced with what StubService.DisposeMethod
					// returns, and its key is set before the list is written back.
					marker.RemoveImage = StubService.DisposeMethod(marker.RemoveImage);
					marker[SelectionLoader.queryHandle] = SelectionLoader.activeOutput;
				}
				// The list is written back to the page only when its count exceeds the bound
				// compared here.
				if (contentStreams.OpenQueue > PaneManagerContextEditor.SaveLine(1669005))
				{
					pageObject[SelectionLoader.pathPosition] = contentStreams;
				}
			}
		}

		/// <summary>
		/// Makes sure the field collection exists before attaching the options.
		/// </summary>
		public void AttachBitmap(ActivityOptions options)
		{
			ExtractSelection();
			currentName.DisposeMethod = options;
		}

		/// <summary>
		/// An unknown field name is ignored, and nothing is thrown.
		/// </summary>
		public void PublishPane(string name, object value)
		{
			ExtractSelection();
			NodeProvider field = currentName.AttachNetwork[name];
			if (field != null)
			{
				field.ResolveImage = value;
			}
		}

		/// <summary>
		/// Returns null when the field is missing, when its widget has no dictionary or no box, or
		/// when the page has no box. An index outside the widget list throws.
		/// </summary>
		public NetworkScope BatchBuildNetwork(string name, int managerInitialized)
		{
			NetworkScope _message = null;

			ExtractSelection();

			NodeProvider _pageObject = this.currentName.AttachNetwork[name];
			if (_pageObject != null)
			{
				if ((managerInitialized < PaneManagerContextEditor.SaveLine(1669013) ? PaneManagerContextEditor.SaveLine(1669021) : (managerInitialized < _pageObject.QuoteComponent.Count ? 1 : 0) == PaneManagerContextEditor.SaveLine(1669017) ? 1 : 0) != 0)
				{
					throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(497054));
				}

				ResourceTree bounds = (_pageObject.QuoteComponent[managerInitialized].UnregisterTreeNode);
				AddinHelper contentsDictionary = _pageObject.QuoteComponent[managerInitialized].BatchBuildQueue[SelectionLoader.addressDisposed] as AddinHelper;
				if ((contentsDictionary == null ? PaneManagerContextEditor.SaveLine(1669025) : (bounds != null ? 1 : 0)) != 0)
				{
					int textRotation = PaneManagerContextEditor.SaveLine(1669029);
					// The page box from OutlineSite.RemoveProcess; without it the method returns
					// null.
					var contentStreams = OutlineSite.RemoveProcess(contentsDictionary);
					var contentStream = OutlineSite.EditConfig(contentsDictionary, SelectionLoader.cancelPosition) as Component;
					if (contentStream != null)
					{
						textRotation = (int)contentStream.AddMethod;
						// C# % keeps the sign of the dividend, so a negative remainder is shifted
						// back into range by the addition below.
						textRotation = (textRotation % PaneManagerContextEditor.SaveLine(1669033));
						if (textRotation < PaneManagerContextEditor.SaveLine(1669037))
						{
							textRotation = (textRotation + PaneManagerContextEditor.SaveLine(1669041));
						}
					}
					if (contentStreams != null)
					{
						var nb = new ResourceTree(contentStreams);
						var first = bounds.ReplaceComponent;
						var second = bounds.EditConfig;
						// Both corners of the widget box are mapped through the page box and
						// rotation before the rectangle is built.
						OutlineSite.OrderPartition(first, nb.SaveLine, nb.RebuildAddin, nb.AttachDrive, nb.ToggleDatabase, textRotation);
						OutlineSite.OrderPartition(second, nb.SaveLine, nb.RebuildAddin, nb.AttachDrive, nb.ToggleDatabase, textRotation);

						// The mapped corners can swap sides, so min and absolute differences
						// rebuild the rectangle; for example, (10,20) and (4,30) give left 4, top
						// 20, width 6, height 10.
						var left = Math.Min(first.SaveLine, second.SaveLine);
						var top = Math.Min(first.RebuildAddin, second.RebuildAddin);
						var width = Math.Abs(second.SaveLine - first.SaveLine);
						var height = Math.Abs(second.RebuildAddin - first.RebuildAddin);

						_message = new NetworkScope(left, top, width, height);
					}
				}
			}

			return _message;
		}

		/// <summary>
		/// Returns what ViewVector.SavePage gives for the widget's DetachForm, or the starting
		/// value when the field is missing or its entry is not an AspectStack. An index outside the
		/// widget list throws.
		/// </summary>
		public Int32 AddStub(string name, int managerInitialized)
		{
			Int32 _message = PaneManagerContextEditor.SaveLine(1669045);

			ExtractSelection();

			NodeProvider _pageObject = this.currentName.AttachNetwork[name];
			if (_pageObject != null)
			{
				if ((managerInitialized < PaneManagerContextEditor.SaveLine(1669049) ? PaneManagerContextEditor.SaveLine(1669057) : (managerInitialized < _pageObject.QuoteComponent.Count ? 1 : 0) == PaneManagerContextEditor.SaveLine(1669053) ? 1 : 0) != 0)
				{
					throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(497054));
				}

				AspectStack data = _pageObject.QuoteComponent[managerInitialized].ChangeDeployment[SelectionLoader.addressDisposed] as AspectStack;
				if (data != null)
				{
					_message = ViewVector.SavePage(data.DetachForm);
				}
			}

			return _message;
		}

		/// <summary>
		/// Checks that page lies inside the page count, loads that single page object through a
		/// one-element index array, runs ShowProject on a PaneInvoker built over it and returns
		/// that invoker's FindPartition. If the page object is not an AspectStack, PaneInvoker
		/// receives null.
		/// </summary>
		public PageContext DetachClient(Int32 page, AssemblyInfo managerInitialized)
		{
			if ((page < PaneManagerContextEditor.SaveLine(1669061) ? PaneManagerContextEditor.SaveLine(1669069) : (page < ViewVector.ExtractTemplate ? 1 : 0) == PaneManagerContextEditor.SaveLine(1669065) ? 1 : 0) != 0)
			{
				throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(19528));
			}

			ConfigResolver resolver = ViewVector;
			int[] pageIndices = new int[PaneManagerContextEditor.SaveLine(1669073)];
			pageIndices[PaneManagerContextEditor.SaveLine(1669077)] = page;
			AddinHelper[] pageObjects = resolver.ViewVector(pageIndices, PaneManagerContextEditor.SaveLine(1669081) != 0, PaneManagerContextEditor.SaveLine(1669085) != 0);
			PaneInvoker _pageContextSet = new PaneInvoker(pageObjects[PaneManagerContextEditor.SaveLine(1669089)] as AspectStack, PaneManagerContextEditor.SaveLine(1669093), PaneManagerContextEditor.SaveLine(1669097) != 0, PaneManagerContextEditor.SaveLine(1669101) != 0);
			_pageContextSet.ShowProject(managerInitialized);

			return _pageContextSet.FindPartition;
		}

		/// <summary>
		/// Same range check and single-page lookup as DetachClient, returning the raw page object.
		/// </summary>
		public AddinHelper ViewPane(Int32 page)
		{
			if ((page < PaneManagerContextEditor.SaveLine(1669105) ? PaneManagerContextEditor.SaveLine(1669113) : (page < ViewVector.ExtractTemplate ? 1 : 0) == PaneManagerContextEditor.SaveLine(1669109) ? 1 : 0) != 0)
			{
				throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(19528));
			}

			ConfigResolver resolver = ViewVector;
			int[] pageIndices = new int[PaneManagerContextEditor.SaveLine(1669117)];
			pageIndices[PaneManagerContextEditor.SaveLine(1669121)] = page;
			AddinHelper[] pageObjects = resolver.ViewVector(pageIndices, PaneManagerContextEditor.SaveLine(1669125) != 0, PaneManagerContextEditor.SaveLine(1669129) != 0);
			return pageObjects[PaneManagerContextEditor.SaveLine(1669133)];
		}

		/// <summary>
		/// File.Create makes the file or truncates an existing one before the document is written.
		/// </summary>
		public void ListControl(string path, QueueDictionary waiting = null, bool activeMessage = false)
		{
			using (FileStream stream = File.Create(path))
			using (BufferedStream bufferedStream = new BufferedStream(stream, PaneManagerContextEditor.SaveLine(1669137)))
			{
				ListControl(stream, waiting, activeMessage);
				bufferedStream.Flush();
				stream.Flush();
			}
		}

		/// <summary>
		/// One random byte array is passed as both identifier arguments. When a QueueDictionary is
		/// given, it receives the same bytes and ResolveNetwork runs on it before writing. SavePage
		/// strips the links that ExtractSelection added before anything is written.
		/// </summary>
		public void ListControl(Stream lineAvailable, QueueDictionary managerInitialized = null, bool activeMessage = false)
		{
			Random random = ClearResource();
			byte[] idBytes1 = new byte[PaneManagerContextEditor.SaveLine(1669141)];
			random.NextBytes(idBytes1);

			if (managerInitialized != null)
			{
				managerInitialized.SelectIcon = idBytes1;
				managerInitialized.ResolveNetwork();
			}

			SavePage();

			AttachCommand(
				lineAvailable,
				idBytes1,
				idBytes1,
				managerInitialized,
				activeMessage,
				random.Next());
		}

		/// <summary>
		/// Builds the field collection only on the first call; every later call does nothing
		/// because currentName is never set back to null.
		/// </summary>
		private void ExtractSelection()
		{
			if (currentName == null)
			{
				currentName = new DatabaseAttribute(null, new AddinHelper());
				var rootVersion = ViewVector.FormatTeltanex[SelectionLoader.nodeCount] as AddinHelper;
				if (rootVersion != null)
				{
					SolutionList queueQuery = rootVersion[SelectionLoader.pathInitialized] as SolutionList;
					for (int i = PaneManagerContextEditor.SaveLine(1669145); queueQuery != null && i < queueQuery.OpenQueue; i += PaneManagerContextEditor.SaveLine(1669153))
					{
						AddinHelper pathManager = queueQuery[i] as AddinHelper;
						if (pathManager != null)
						{
							// Only items without a parent link get the root as parent, and their
							// flag is changed so SavePage can undo the link.
							if (pathManager[SelectionLoader.urlSet] == null)
							{
								pathManager[SelectionLoader.urlSet] = rootVersion;
								pathManager.FreeActivator = PaneManagerContextEditor.SaveLine(1669149) != 0;
							}
						}
					}
					if (queueQuery != null)
					{
						// Fills the field collection from the list after all parent links are in
						// place.
						PluginList.AttachDrive(queueQuery, currentName.AttachNetwork, PaneManagerContextEditor.SaveLine(1669157) != 0);
					}
				}
			}
		}

		/// <summary>
		/// Clears the parent link and resets the flag on every item in the list, including items
		/// that already had a link before ExtractSelection ran.
		/// </summary>
		private void SavePage()
		{
			AddinHelper rootVersion = ViewVector.FormatTeltanex[SelectionLoader.nodeCount] as AddinHelper;
			if (rootVersion != null)
			{
				SolutionList queueQuery = rootVersion[SelectionLoader.pathInitialized] as SolutionList;
				for (int i = PaneManagerContextEditor.SaveLine(1669161); queueQuery != null && i < queueQuery.OpenQueue; i += PaneManagerContextEditor.SaveLine(1669169))
				{
					AddinHelper pathManager = queueQuery[i] as AddinHelper;
					if (pathManager != null)
					{
						pathManager[SelectionLoader.urlSet] = null;
						pathManager.FreeActivator = PaneManagerContextEditor.SaveLine(1669165) != 0;
					}
				}
			}
		}

		#endregion Methods

		/// <summary>
		/// Field collection built lazily by ExtractSelection; QuoteWindow empties it but keeps the
		/// object.
		/// </summary>
		private DatabaseAttribute currentName;
	}
}

#pragma warning restore 1591
