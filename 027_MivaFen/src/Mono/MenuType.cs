/*
 * Holds a fixed table of byte/short triples, two read-only holder classes, and two types that edit
 * a tree's item array. XmlFileSettings wraps each record of an AssemblyCollection in a handler
 * chosen by the record's ChangeSelection code. On Register it offers the SolutionDesigner to those
 * handlers in order until one accepts. GroupFactory is the handler built for code 3: it looks up a
 * pair of queues for two positions in the designer's tree, aligns the start and end items to the
 * coordinates those queues report, and links the two items before advancing the tree's
 * CloseDockingPane counter.
 */
using System;
using VectorService;

namespace MivaFen.Mono
{
	internal class MenuType
	{
		/// <summary>
		/// Two bytes and a short, set once by the constructor and only read back through the
		/// properties.
		/// </summary>
		internal class DockingPaneEventArgs
		{
			private byte state;
			private byte kind;
			private short code;
			internal DockingPaneEventArgs(byte state, byte kind, short code)
			{
				this.state = state;
				this.kind = kind;
				this.code = code;
			}
			internal byte DeployDatabase
			{
				get
				{
					return this.state;
				}
			}
			internal byte AddOutline
			{
				get
				{
					return this.kind;
				}
			}
			internal short ListPage
			{
				get
				{
					return this.code;
				}
			}
		}
		/// <summary>
		/// Seven rows of six entries each, read as syncObjectHandle[row][column]; every row begins
		/// with the same two entries, so rows differ only in their last four.
		/// </summary>
		internal static MenuType.DockingPaneEventArgs[][] syncObjectHandle = new MenuType.DockingPaneEventArgs[][]
		{
			new MenuType.DockingPaneEventArgs[]
			{
				new MenuType.DockingPaneEventArgs(7, 7, 0),
				new MenuType.DockingPaneEventArgs(7, 0, 2),
				new MenuType.DockingPaneEventArgs(7, 0, 1),
				new MenuType.DockingPaneEventArgs(7, 0, 2),
				new MenuType.DockingPaneEventArgs(7, 0, 1),
				new MenuType.DockingPaneEventArgs(7, 0, 6)
			},
			new MenuType.DockingPaneEventArgs[]
			{
				new MenuType.DockingPaneEventArgs(7, 7, 0),
				new MenuType.DockingPaneEventArgs(7, 0, 2),
				new MenuType.DockingPaneEventArgs(7, 0, 1),
				new MenuType.DockingPaneEventArgs(7, 0, 2),
				new MenuType.DockingPaneEventArgs(7, 2, 5),
				new MenuType.DockingPaneEventArgs(7, 0, 6)
			},
			new MenuType.DockingPaneEventArgs[]
			{
				new MenuType.DockingPaneEventArgs(7, 7, 0),
				new MenuType.DockingPaneEventArgs(7, 0, 2),
				new MenuType.DockingPaneEventArgs(6, 1, 1),
				new MenuType.DockingPaneEventArgs(6, 1, 3),
				new MenuType.DockingPaneEventArgs(6, 1, 4),
				new MenuType.DockingPaneEventArgs(6, 1, 6)
			},
			new MenuType.DockingPaneEventArgs[]
			{
				new MenuType.DockingPaneEventArgs(7, 7, 0),
				new MenuType.DockingPaneEventArgs(7, 0, 2),
				new MenuType.DockingPaneEventArgs(4, 1, 1),
				new MenuType.DockingPaneEventArgs(4, 1, 3),
				new MenuType.DockingPaneEventArgs(4, 1, 4),
				new MenuType.DockingPaneEventArgs(4, 1, 6)
			},
			new MenuType.DockingPaneEventArgs[]
			{
				new MenuType.DockingPaneEventArgs(7, 7, 0),
				new MenuType.DockingPaneEventArgs(7, 0, 2),
				new MenuType.DockingPaneEventArgs(5, 0, 1),
				new MenuType.DockingPaneEventArgs(5, 0, 2),
				new MenuType.DockingPaneEventArgs(5, 2, 5),
				new MenuType.DockingPaneEventArgs(5, 0, 6)
			},
			new MenuType.DockingPaneEventArgs[]
			{
				new MenuType.DockingPaneEventArgs(7, 7, 0),
				new MenuType.DockingPaneEventArgs(7, 0, 2),
				new MenuType.DockingPaneEventArgs(0, 0, 1),
				new MenuType.DockingPaneEventArgs(0, 0, 2),
				new MenuType.DockingPaneEventArgs(0, 2, 5),
				new MenuType.DockingPaneEventArgs(0, 0, 6)
			},
			new MenuType.DockingPaneEventArgs[]
			{
				new MenuType.DockingPaneEventArgs(7, 7, 0),
				new MenuType.DockingPaneEventArgs(7, 0, 2),
				new MenuType.DockingPaneEventArgs(7, 0, 1),
				new MenuType.DockingPaneEventArgs(7, 0, 2),
				new MenuType.DockingPaneEventArgs(7, 3, 5),
				new MenuType.DockingPaneEventArgs(7, 0, 6)
			}
		};
	}
	/// <summary>
	/// Read-only bundle of three converter/value pairs; each property returns one constructor
	/// argument unchanged.
	/// </summary>
	internal class MethodCollection
	{
		private VectorConverter firstConverter;
		private object firstValue;
		private VectorConverter secondConverter;
		private object secondValue;
		private VectorConverter thirdConverter;
		private object thirdValue;
		internal VectorConverter DisconnectFile
		{
			get
			{
				return this.firstConverter;
			}
		}
		internal object DisposeMethod
		{
			get
			{
				return this.firstValue;
			}
		}
		internal VectorConverter SelectTreeNode
		{
			get
			{
				return this.secondConverter;
			}
		}
		internal object UncheckNode
		{
			get
			{
				return this.secondValue;
			}
		}
		internal VectorConverter DeleteNode
		{
			get
			{
				return this.thirdConverter;
			}
		}
		internal object CloneTextFile
		{
			get
			{
				return this.thirdValue;
			}
		}
		internal MethodCollection(VectorConverter firstConverter, object firstValue, VectorConverter secondConverter, object secondValue, VectorConverter thirdConverter, object thirdValue)
		{
			this.firstConverter = firstConverter;
			this.firstValue = firstValue;
			this.secondConverter = secondConverter;
			this.secondValue = secondValue;
			this.thirdConverter = thirdConverter;
			this.thirdValue = thirdValue;
		}
	}
	internal class XmlFileSettings : TeltanexList
	{
		/// <summary>
		/// One handler per PublishRegistry record at the same index; a ChangeSelection outside 1 to
		/// 9 leaves its slot null.
		/// </summary>
		private TeltanexInfo[] entries;
		public XmlFileSettings(AssemblyCollection collection)
		{
			// Kept so DeployDatabase can forward to the same collection.
			this.firstNode = collection;
			this.entries = new TeltanexInfo[collection.PublishRegistry.Length];
			for (int i = 0; i < this.entries.Length; i++)
			{
				switch (collection.PublishRegistry[i].ChangeSelection)
				{
				case 1:
					this.entries[i] = new PaneInvoker((PaneResolver)collection.PublishRegistry[i]);
					break;
				case 2:
					this.entries[i] = new StubLayout((DeviceProvider)collection.PublishRegistry[i]);
					break;
				case 3:
					this.entries[i] = new GroupFactory((ProcessOptions)collection.PublishRegistry[i]);
					break;
				case 4:
					this.entries[i] = new TreeNodeStream((DirectorySite)collection.PublishRegistry[i]);
					break;
				case 5:
					this.entries[i] = new ToolbarScope((IconTable)collection.PublishRegistry[i]);
					break;
				case 6:
					this.entries[i] = new ActivatorOptions((ActionCollection)collection.PublishRegistry[i]);
					break;
				case 7:
					this.entries[i] = new IconSet((NetworkResolver)collection.PublishRegistry[i]);
					break;
				case 8:
					this.entries[i] = RegistryDictionary.DisableDevice((OptionsInfo)collection.PublishRegistry[i]);
					break;
				case 9:
					// Code 9 does not use the record itself; it builds a FileLayout from a fixed
					// ClientSettings lookup.
					this.entries[i] = new FileLayout(ClientSettings.CloneDirectory(82034));
					break;
				}
			}
		}
		/// <summary>
		/// Calls AddOutline on each handler in array order and stops at the first true, so later
		/// handlers never see a designer that an earlier one accepted; an empty array yields false.
		/// </summary>
		internal override bool Register(SolutionDesigner designer)
		{
			bool result = false;
			for (int i = 0; i < this.entries.Length; i++)
			{
				result = this.entries[i].AddOutline(designer);
				if (result)
				{
					break;
				}
			}
			return result;
		}
		internal override bool DeployDatabase(int value)
		{
			return this.firstNode.GenerateStore(value);
		}
	}
	internal class GroupFactory : FileLayout
	{
		private ProcessOptions options;
		internal GroupFactory(ProcessOptions options) : base(ClientSettings.CloneDirectory(82075))
		{
			this.options = options;
		}
		public override bool AddOutline(SolutionDesigner designer)
		{
			TeltanexTree tree = designer.CloneReference;
			int firstIndex = this.options.UncheckBitmap.DisposeGroup(tree.IncreasePackage().ResolveActivity);
			// ExitDrive stores queues in pairs: slot 2*i serves the first lookup and slot 2*i+1
			// the second, so index 3 uses slots 6 and 7. An index of -1, a slot past the end or a
			// null slot all reject.
			if (firstIndex == -1 || 2 * firstIndex >= this.options.ExitDrive.Length || this.options.ExitDrive[2 * firstIndex] == null)
			{
				return false;
			}
			PartitionQueue firstQueue = this.options.ExitDrive[2 * firstIndex];
			ContextQueue context = designer.NavigatePage;
			context.ReplaceGroup(tree.CloseDockingPane);
			int[] found = new int[1];
			// On failure, found[0] gives the position from which the work started by ReplaceGroup
			// is rolled back, up to CloseDockingPane.
			if (!context.NavigateLine(found))
			{
				tree.UnregisterActivator(found[0], tree.CloseDockingPane + 1);
				return false;
			}
			int secondIndex = this.options.UncheckBitmap.DisposeGroup(tree.ClearServer[context.DisposeMethod].ResolveActivity);
			if (secondIndex == -1 || 2 * secondIndex + 1 >= this.options.ExitDrive.Length || this.options.ExitDrive[2 * secondIndex + 1] == null)
			{
				tree.UnregisterActivator(context.DisposeMethod, tree.CloseDockingPane + 1);
				return false;
			}
			PartitionQueue secondQueue = this.options.ExitDrive[2 * secondIndex + 1];
			int start = context.DisposeMethod;
			int end = tree.CloseDockingPane;
			tree.FindDeployment(start, end + 1);
			double firstX;
			double firstY;
			double secondX;
			double secondY;
			// The second queue's point anchors the start item and the first queue's point anchors
			// the end item.
			secondQueue.UncheckDockingPane(designer.TestAction, out secondX, out secondY);
			firstQueue.UncheckDockingPane(designer.TestAction, out firstX, out firstY);
			DialogQueue[] items = tree.ResolveAspect;
			LineInfo direction = designer.ListBuilder;
			// Each direction moves one axis: two directions change X (DisposeMethod, UncheckNode)
			// and two change Y (SelectTreeNode, DeleteNode). One item gets an absolute position;
			// the other has both fields shifted by one delta, which keeps their difference.
			// Example: UncheckNode 4 and firstX 10.4 give delta 14, so DisposeMethod 20 becomes 6
			// and UncheckNode becomes -10, and the difference stays 16. Any other direction
			// changes nothing.
			if (direction != LineInfo.firstNode)
			{
				if (direction != LineInfo.nodeInstance)
				{
					if (direction != LineInfo.handlerID)
					{
						if (direction == LineInfo.nodeID)
						{
							int delta = (int)System.Math.Round(secondY) + items[start].DeleteNode;
							items[start].SelectTreeNode -= delta;
							items[start].DeleteNode -= delta;
							items[end].SelectTreeNode = (int)System.Math.Round(firstY);
						}
					}
					else
					{
						items[start].SelectTreeNode = (int)System.Math.Round(secondY) + items[start].DeleteNode;
						int delta = (int)System.Math.Round(firstY) + items[end].DeleteNode;
						items[end].SelectTreeNode -= delta;
						items[end].DeleteNode -= delta;
					}
				}
				else
				{
					int delta = (int)System.Math.Round(secondX) + items[start].UncheckNode;
					items[start].DisposeMethod -= delta;
					items[start].UncheckNode -= delta;
					items[end].DisposeMethod = (int)System.Math.Round(firstX) + items[end].UncheckNode;
				}
			}
			else
			{
				items[start].DisposeMethod = (int)System.Math.Round(secondX) + items[start].UncheckNode;
				int delta = (int)System.Math.Round(firstX) + items[end].UncheckNode;
				items[end].DisposeMethod -= delta;
				items[end].UncheckNode -= delta;
			}
			int from = start;
			int to = end;
			int offsetX = (int)System.Math.Round(firstX - secondX);
			int offsetY = (int)System.Math.Round(firstY - secondY);
			// When bit 0 of ReduceResource is clear, the link runs from end back to start, so the
			// endpoints swap and the offsets flip sign. Start 5, end 9 and offsetX 3 become from
			// 9, to 5 and offsetX -3.
			if ((designer.ReduceResource & 1) == 0)
			{
				int swap = from;
				from = to;
				to = swap;
				offsetX = -offsetX;
				offsetY = -offsetY;
			}
			// Any chain already leaving from is reversed first, because the next lines overwrite
			// the link fields of from.
			this.ReverseLink(items, from, designer.ListBuilder, to);
			// Flag 2 marks a link source for ReverseLink, and CloneTextFile holds the signed
			// distance to the target, for example -4 for from 9 and to 5.
			items[from].ReplaceGroup = 2;
			items[from].CloneTextFile = (short)(to - from);
			tree.activeColor |= 8;
			// PackageConverter.DeleteNode decides whether the Y field or the X field carries the
			// link offset for this direction.
			if (PackageConverter.DeleteNode(designer.ListBuilder))
			{
				items[from].DeleteNode = offsetY;
			}
			else
			{
				items[from].UncheckNode = offsetX;
			}
			// If the target already links straight back to from, its back link and offset are
			// cleared so the two items do not point at each other.
			if (items[to].CloneTextFile == -items[from].CloneTextFile)
			{
				items[to].CloneTextFile = 0;
				if (PackageConverter.DeleteNode(designer.ListBuilder))
				{
					items[to].DeleteNode = 0;
				}
				else
				{
					items[to].UncheckNode = 0;
				}
			}
			tree.CloseDockingPane++;
			return true;
		}
		/// <summary>
		/// Follows CloneTextFile from index while flag bit 2 is set and reverses the chain,
		/// stopping before stop. It recurses before writing to next because the call must read the
		/// old link and flags of next first. Example: if item 2 links +3 to item 5 and 5 is not
		/// stop, item 2 ends unlinked and item 5 links -3 back to it, taking the flags and negated
		/// offset of item 2. Recursion depth equals the chain length.
		/// </summary>
		private void ReverseLink(DialogQueue[] items, int index, LineInfo direction, int stop)
		{
			int offset = (int)items[index].CloneTextFile;
			int flags = (int)items[index].ReplaceGroup;
			if (offset == 0 || (flags & 2) == 0)
			{
				return;
			}
			items[index].CloneTextFile = 0;
			int next = index + offset;
			if (next == stop)
			{
				return;
			}
			this.ReverseLink(items, next, direction, stop);
			if (PackageConverter.DeleteNode(direction))
			{
				items[next].DeleteNode = -(int)items[index].DeleteNode;
			}
			else
			{
				items[next].UncheckNode = -(int)items[index].UncheckNode;
			}
			items[next].CloneTextFile = (short)(-offset);
			items[next].ReplaceGroup = (byte)flags;
		}
	}
}
