/*
 * Walks content-stream operators through the ExitRegistry callback and turns some of them into
 * DatabaseCollection records, which are appended to a list exposed as BuildStream. A stack of
 * PageResolver states in reasonHandle follows save and restore operators, and each matrix operator
 * is merged into the state on top. Painting an XObject either builds one record from the named
 * resource or, for a second subtype, runs a nested GroupQueue over that resource's stream and
 * copies its records in. Showing text builds one record with fixed corner points. The CloneAction
 * flag picks how XObject records are filled in, and it is passed on to nested visitors.
 */
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;

namespace MivaFen.Inspector
{
	internal class GroupQueue : SolutionType
	{
		/// <summary>
		/// Backs CloneAction. When true, GroupOptions.FormatPackage fills an XObject record; when
		/// false, its fields are read one by one. The flag is also copied to each nested visitor
		/// and passed to EditStore for text records.
		/// </summary>
		private bool validBuilderCache;
		/// <summary>
		/// Collects records in the order their operators arrive. A nested visitor's records are
		/// appended at the point where its XObject was painted.
		/// </summary>
		private List<DatabaseCollection> statusQueue;

		internal GroupQueue(PartitionSerializer pagePath, byte[] attributeCount)
			: base(pagePath, attributeCount)
		{
			this.statusQueue = new List<DatabaseCollection>();
		}

		/// <summary>
		/// Takes an initial PageResolver state as well. The nested visitor in the XObject branch is
		/// built this way with the current state, so that state is where its operators start.
		/// </summary>
		internal GroupQueue(PartitionSerializer pagePath, PageResolver attributeCount, byte[] childMap)
			: base(pagePath, attributeCount, childMap)
		{
			this.statusQueue = new List<DatabaseCollection>();
		}

		internal bool CloneAction
		{
			get { return this.validBuilderCache; }
			set { this.validBuilderCache = value; }
		}

		internal List<DatabaseCollection> BuildStream
		{
			get { return this.statusQueue; }
		}

		/// <summary>
		/// fileSerializer is the operator type, spaceCount holds its numeric operands and goalMap
		/// holds its other operands. Operators not tested here are ignored.
		/// </summary>
		public override void ExitRegistry(PdfContentStreamOperatorType fileSerializer, double[] spaceCount, List<WindowOptions> goalMap)
		{
			if (fileSerializer == PdfContentStreamOperatorType.BeginGraphicsState)
			{
				// The new state is seeded from the current top through HideMenu and then pushed.
				// Changes made before the matching EndGraphicsState go to this new entry and are
				// discarded when it is popped.
				PageResolver stateUri = new PageResolver();
				stateUri.HideMenu(this.reasonHandle.Peek());
				this.reasonHandle.Push(stateUri);
			}
			else if (fileSerializer == PdfContentStreamOperatorType.EndGraphicsState)
			{
				PageResolver leftStateUri = this.reasonHandle.Pop();
			}
			else if (fileSerializer == PdfContentStreamOperatorType.ConcatenateMatrix)
			{
				// The six numeric operands are used in order as the matrix entries. The operator
				// needs at least six operands, or the array index throws IndexOutOfRangeException.
				ActivatorInfo transclude = new ActivatorInfo(spaceCount[0], spaceCount[1], spaceCount[2], spaceCount[3], spaceCount[4], spaceCount[5]);
				PageResolver stateUri = this.reasonHandle.Peek();
				// The matrix is merged into the top state in place, so it applies to every later
				// operator until that state is popped.
				stateUri.SearchQueue.OrderMenuItem(transclude);
			}
			else if (fileSerializer == PdfContentStreamOperatorType.PaintXObject)
			{
				SymbolResolver baseVolume = goalMap[0] as SymbolResolver;
				// Looks up the first operand among this content's resources. If the operand is not
				// a SymbolResolver, or the entry found is not a GroupHelper, drivePath is null and
				// the operator adds nothing.
				GroupHelper drivePath = PartitionSerializer.EditReference(this.fontCount as DriveSerializer, DiskScope.activeColor, baseVolume) as GroupHelper;
				if (drivePath != null)
				{
					PageResolver stateUri = this.reasonHandle.Peek();
					// Reads the subtype entry, with an empty string as the default. That empty
					// default matches neither branch below, so a resource with no subtype adds no
					// record.
					string kindType = drivePath.OrderDisk(VectorTypePageScope.PrintDrive(1979), "");
					if (kindType == VectorTypePageScope.PrintDrive(14370))
					{
						DatabaseCollection layoutStream = null;
						if (this.validBuilderCache)
						{
							layoutStream = GroupOptions.FormatPackage(drivePath, AssemblyTypePageScope.ToggleSolution(2395917) != 0, AssemblyTypePageScope.ToggleSolution(2395921) != 0, AssemblyTypePageScope.ToggleSolution(2395925) != 0, null);
						}
						else
						{
							// Fills the record by hand: first the entry under valuesMap, then the
							// optional queryHandle entry converted by
							// ActivatorTree.DetachConnection, then a flag. The resource itself is
							// kept in DeployBuilder.
							layoutStream = new DatabaseCollection();
							layoutStream.UncheckBookmark = drivePath.RemoveTextFile(DiskScope.valuesMap, AssemblyTypePageScope.ToggleSolution(2395929));

							WindowOptions matrixQueue = drivePath[DiskScope.queryHandle];
							if (matrixQueue != null)
							{
								layoutStream.UpdateDockingPane = ActivatorTree.DetachConnection(matrixQueue);
							}

							layoutStream.OrderMenuItem = drivePath.ToggleMenuItem(DiskScope.syncObjectEnabled, AssemblyTypePageScope.ToggleSolution(2395933) != 0);
							layoutStream.DeployBuilder = drivePath;
						}

						// Set on both paths, so the record keeps the resource name it was painted
						// under.
						layoutStream.CheckImage = baseVolume.ViewClient;

						// Four corner points are built from constants and passed to the top
						// state's SearchQueue.BuildAspect. The same array instance is then stored
						// in ReduceEditor and also in TestBookmark below, so all three refer to
						// the same elements.
						AssistantContext[] transmitUri = new AssistantContext[4];
						transmitUri[0] = new AssistantContext(AssemblyTypePageScope.OrderVector(2395945), AssemblyTypePageScope.OrderVector(2395953));
						transmitUri[1] = new AssistantContext(AssemblyTypePageScope.OrderVector(2395965), AssemblyTypePageScope.OrderVector(2395973));
						transmitUri[2] = new AssistantContext(AssemblyTypePageScope.OrderVector(2395985), AssemblyTypePageScope.OrderVector(2395993));
						transmitUri[3] = new AssistantContext(AssemblyTypePageScope.OrderVector(2396005), AssemblyTypePageScope.OrderVector(2396013));

						stateUri.SearchQueue.BuildAspect(transmitUri);
						layoutStream.ReduceEditor = transmitUri;

						layoutStream.SplitBookmark = drivePath.RemoveTextFile(VectorTypePageScope.PrintDrive(25347), AssemblyTypePageScope.ToggleSolution(2396021));

						layoutStream.BuildAspect = drivePath.RemoveTextFile(VectorTypePageScope.PrintDrive(25360), AssemblyTypePageScope.ToggleSolution(2396025));

						// The derived value is SplitBookmark times a constant factor, divided by
						// ShowMenu. For example, with SplitBookmark 300 and ShowMenu 150 it comes
						// to twice that factor. The guard compares a test on ShowMenu with a
						// constant flag.
						if ((layoutStream.ShowMenu == AssemblyTypePageScope.OrderVector(2396029)) == (AssemblyTypePageScope.ToggleSolution(2396037) != 0))
						{
							layoutStream.ToggleXmlFile = layoutStream.SplitBookmark * AssemblyTypePageScope.ToggleSolution(2396041) / layoutStream.ShowMenu;
						}

						if ((layoutStream.BatchBuildOptions == AssemblyTypePageScope.OrderVector(2396045)) == (AssemblyTypePageScope.ToggleSolution(2396053) != 0))
						{
							layoutStream.TestResource = layoutStream.SplitBookmark * AssemblyTypePageScope.ToggleSolution(2396057) / layoutStream.ShowMenu;
						}

						// An optional secondary record. It receives the primary's ShowMenu,
						// BatchBuildOptions and corner array, and then the same two values are
						// derived from its own SplitBookmark.
						if (layoutStream.TestBookmark != null)
						{
							layoutStream.TestBookmark.ShowMenu = layoutStream.ShowMenu;
							layoutStream.TestBookmark.BatchBuildOptions = layoutStream.BatchBuildOptions;
							layoutStream.TestBookmark.ReduceEditor = transmitUri;
							if ((layoutStream.TestBookmark.ShowMenu == AssemblyTypePageScope.OrderVector(2396061)) == (AssemblyTypePageScope.ToggleSolution(2396069) != 0))
							{
								layoutStream.TestBookmark.ToggleXmlFile = layoutStream.TestBookmark.SplitBookmark * AssemblyTypePageScope.ToggleSolution(2396073) / layoutStream.TestBookmark.ShowMenu;
							}

							if ((layoutStream.TestBookmark.BatchBuildOptions == AssemblyTypePageScope.OrderVector(2396077)) == (AssemblyTypePageScope.ToggleSolution(2396085) != 0))
							{
								layoutStream.TestBookmark.TestResource = layoutStream.TestBookmark.SplitBookmark * AssemblyTypePageScope.ToggleSolution(2396089) / layoutStream.TestBookmark.ShowMenu;
							}
						}

						this.statusQueue.Add(layoutStream);
					}
					else if (kindType == VectorTypePageScope.PrintDrive(15369))
					{
						// When the resource carries this dictionary entry, a matrix is built from
						// it. The local state is first replaced by the result of
						// PageResolver.TestWindow, and the matrix is then applied to that result.
						// Whichever state stateUri refers to at this point is the one handed to
						// the nested visitor.
						ServerDictionary resourcePool = drivePath[DiskScope.firstKeywords] as ServerDictionary;
						ActivatorInfo layerManager;
						if (resourcePool != null)
						{
							layerManager = new ActivatorInfo(resourcePool.EditMenuItem());
							stateUri = PageResolver.TestWindow(stateUri);
							stateUri.SearchQueue.OrderMenuItem(layerManager);
						}

						GroupQueue visitor = new GroupQueue(this.uriMap, stateUri, this.sessionSet);
						drivePath[DiskScope.optionsInitialized] = (WindowOptions) (this.fontCount as DriveSerializer);
						visitor.PrintNetwork = drivePath;
						visitor.CloneAction = this.validBuilderCache;
						visitor.CopyPane(drivePath.BuildStream, AssemblyTypePageScope.ToggleSolution(2396093) != 0, AssemblyTypePageScope.ToggleSolution(2396097) != 0);
						drivePath[DiskScope.optionsInitialized] = null;
						// The loop's start index and step both come from constants. The records it
						// selects are appended after everything this visitor has already
						// collected.
						for (int i = AssemblyTypePageScope.ToggleSolution(2396101); i < visitor.BuildStream.Count; i += AssemblyTypePageScope.ToggleSolution(2396105))
						{
							this.statusQueue.Add(visitor.BuildStream[i]);
						}
					}
				}
			}
			else if (fileSerializer == PdfContentStreamOperatorType.ShowText)
			{
				// Gets the DriveSerializer from which this text record's values are read. It is
				// resolved through parentPath with sessionSet.
				DriveSerializer contentStreamClient = this.parentPath.RebuildPackage(this.sessionSet, AssemblyTypePageScope.ToggleSolution(2396113), AssemblyTypePageScope.ToggleSolution(2396117));
				DatabaseCollection layoutStream = new DatabaseCollection();
				// A text record has no resource name, unlike an XObject record.
				layoutStream.CheckImage = null;

				// arbitrary dimension values
				AssistantContext[] transmitUri = new AssistantContext[4];
				// These corners make a rectangle from x 50 to 150 and y 30 to 80, that is 100 wide
				// and 50 high. They go through the top state exactly as the XObject corners do.
				transmitUri[0] = new AssistantContext(50d, 30d);
				transmitUri[1] = new AssistantContext(150d, 30d);
				transmitUri[2] = new AssistantContext(150d, 80d);
				transmitUri[3] = new AssistantContext(50d, 80d);

				this.reasonHandle.Peek().SearchQueue.BuildAspect(transmitUri);
				layoutStream.ReduceEditor = transmitUri;

				layoutStream.SplitBookmark = contentStreamClient.RemoveTextFile(VectorTypePageScope.PrintDrive(25347), AssemblyTypePageScope.ToggleSolution(2396205));
				// When the first key gives back the constant used as its default, a second key is
				// read instead. BuildAspect and UncheckBookmark below use the same fallback
				// pattern.
				if (layoutStream.SplitBookmark == AssemblyTypePageScope.ToggleSolution(2396209))
				{
					layoutStream.SplitBookmark = contentStreamClient.RemoveTextFile(VectorTypePageScope.PrintDrive(14575), AssemblyTypePageScope.ToggleSolution(2396213));
				}

				layoutStream.BuildAspect = contentStreamClient.RemoveTextFile(VectorTypePageScope.PrintDrive(25360), AssemblyTypePageScope.ToggleSolution(2396217));
				if (layoutStream.BuildAspect == AssemblyTypePageScope.ToggleSolution(2396221))
				{
					layoutStream.BuildAspect = contentStreamClient.RemoveTextFile(VectorTypePageScope.PrintDrive(43036), AssemblyTypePageScope.ToggleSolution(2396225));
				}

				if ((layoutStream.ShowMenu == AssemblyTypePageScope.OrderVector(2396229)) == (AssemblyTypePageScope.ToggleSolution(2396237) != 0))
				{
					layoutStream.ToggleXmlFile = layoutStream.SplitBookmark * AssemblyTypePageScope.ToggleSolution(2396241) / layoutStream.ShowMenu;
				}

				if ((layoutStream.BatchBuildOptions == AssemblyTypePageScope.OrderVector(2396245)) == (AssemblyTypePageScope.ToggleSolution(2396253) != 0))
				{
					layoutStream.TestResource = layoutStream.SplitBookmark * AssemblyTypePageScope.ToggleSolution(2396257) / layoutStream.ShowMenu;
				}

				// Consumes one byte from the parentPath stream, and a second byte when the first
				// matches one constant and the next peeked byte matches another. This moves the
				// stream position past them.
				int bracketValue = this.parentPath.DeploySelection.ReadByte();
				if (bracketValue == AssemblyTypePageScope.ToggleSolution(2396261))
				{
					if (this.parentPath.DeploySelection.Peek() == AssemblyTypePageScope.ToggleSolution(2396265))
					{
						bracketValue = this.parentPath.DeploySelection.ReadByte();
					}
				}

				// When EditStore returns a record, its three fields are copied into this record.
				// Otherwise the same values are read straight from contentStreamClient, each with
				// a fallback key.
				DatabaseCollection editorLayout = this.EditStore(new PartitionSerializer(this.fontCount as MenuItemLayout), contentStreamClient, this.validBuilderCache, null);
				if (editorLayout != null)
				{
					layoutStream.GenerateAssistant = editorLayout.GenerateAssistant;
					layoutStream.UpdateDockingPane = editorLayout.UpdateDockingPane;
					layoutStream.UncheckBookmark = editorLayout.UncheckBookmark;
				}
				else
				{
					WindowOptions stateMap = contentStreamClient[DiskScope.queryHandle];
					if (stateMap == null)
					{
						stateMap = contentStreamClient[VectorTypePageScope.PrintDrive(421657)];
					}
					if (stateMap != null)
					{
						layoutStream.UpdateDockingPane = ActivatorTree.DetachConnection(stateMap);
					}

					layoutStream.UncheckBookmark = contentStreamClient.RemoveTextFile(DiskScope.valuesMap, AssemblyTypePageScope.ToggleSolution(2396269));
					if (layoutStream.UncheckBookmark == AssemblyTypePageScope.ToggleSolution(2396273))
					{
						layoutStream.UncheckBookmark = contentStreamClient.RemoveTextFile(VectorTypePageScope.PrintDrive(572546), AssemblyTypePageScope.ToggleSolution(2396277));
					}
				}

				this.statusQueue.Add(layoutStream);
			}
		}
	}
}
