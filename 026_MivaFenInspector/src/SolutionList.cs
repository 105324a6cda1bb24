/*
 * Keeps an ordered list of OptionsConverter elements, which may include nested SolutionList
 * instances, along with a changed flag. The mutators set this flag, and FreeActivator reports it
 * by also looking through nested lists and certain AddinHelper elements. ExtractTemplate pushes a
 * flag and a number down the same tree. FormatTeltanex and ToString write an opening text, then
 * each element followed by a text, then a closing text. AspectStack elements are written by number
 * instead of recursively.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MivaFen.Inspector
{
    public class SolutionList : OptionsConverter
    {

		/// <summary>
		/// Holds the number last applied by ExtractTemplate. It starts at 0, so a call with 0 on a
		/// fresh list returns at once.
		/// </summary>
		private int lineAvailable;
		/// <summary>
		/// This is the changed flag. It starts true because every constructor ends up running the
		/// list constructor.
		/// </summary>
		private bool managerInitialized;
		private List<OptionsConverter> activeMessage;

		public SolutionList()
            : this(new List<OptionsConverter>())
		{
		}

		public SolutionList(params double[] lineAvailable)
			: this()
		{
			if (lineAvailable == null)
			{
				throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(650195));
			}
			for (int index = 0; index < lineAvailable.Length; index += 1)
			{
				activeMessage.Add(new Component(lineAvailable[index]));
			}
		}

		internal SolutionList(params OptionsConverter[] lineAvailable)
			: this()
		{
			if (lineAvailable == null)
			{
				throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(650195));
            }
			activeMessage.AddRange(lineAvailable);
		}

		/// <summary>
		/// Uses the given list itself rather than a copy, so later changes made through either
		/// reference are seen by both.
		/// </summary>
		internal SolutionList(List<OptionsConverter> lineAvailable)
		{
			if (lineAvailable == null)
			{
				throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(650195));
            }
			activeMessage = lineAvailable;
			managerInitialized = true;
			lastUrl = ProcessDesigner.childVariable;
		}
		internal SolutionList(int[] lineAvailable)
			: this()
		{
			if (lineAvailable == null)
			{
				throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(650195));
			}
			for (int index = 0; index < lineAvailable.Length; index += 1)
			{
				activeMessage.Add(new Component(lineAvailable[index]));
			}
		}

		internal bool FreeActivator
		{
			get
			{
				// When its own flag is set, the list answers true without scanning its elements.
				if (managerInitialized)
				{
					return managerInitialized;
				}
				for (int index = 0; index < activeMessage.Count; index += 1)
				{
					AddinHelper helper = activeMessage[index] as AddinHelper;
                    // Only AddinHelper elements of the kind given by this SaveLine value are
                    // asked. Every other element, including an AddinHelper of another kind, is
                    // checked as a nested list.
                    if (helper != null && (int)helper.ShowServer == PaneManagerContextEditor.SaveLine(2626989))
					{
						if (helper.FreeActivator)
						{
							return helper.FreeActivator;
						}
					}
					else
					{
						SolutionList list = activeMessage[index] as SolutionList;
                        if (list != null)
						{
							if (list.FreeActivator)
							{
								return list.FreeActivator;
							}
						}
					}
				}
				return false;
			}
			// Setting the flag affects only this list; nested elements keep their own flags.
			set
			{
				managerInitialized = value;
			}
		}

		internal void ExtractTemplate(bool lineAvailable, int managerInitialized)
		{
			// An equal number stops the walk before the flag changes. For example, a list already
			// at 5 ignores a later call with (true, 5). The same check ends the walk when a list
			// is reached a second time.
			if (this.lineAvailable == managerInitialized)
			{
                return;
            }
            this.managerInitialized = lineAvailable;
			this.lineAvailable = managerInitialized;
			for (int index = 0; index < activeMessage.Count; index += 1)
			{
				AddinHelper helper = activeMessage[index] as AddinHelper;
                if (helper != null)
				{
					helper.ExtractTemplate(lineAvailable, managerInitialized);
				}
				else
				{
					SolutionList list = activeMessage[index] as SolutionList;
                    if (list != null)
					{
						list.ExtractTemplate(lineAvailable, managerInitialized);
					}
				}
			}
		}

		public int OpenQueue
		{
			get
			{
				return activeMessage.Count;
			}
		}

		/// <summary>
		/// IndexerName sets the name the compiled indexer property carries, as seen from other .NET
		/// languages.
		/// </summary>
		[System.Runtime.CompilerServices.IndexerName("TestOutline")]
		public OptionsConverter this[int lineAvailable]
		{
			get
			{
				if (lineAvailable < 0 || lineAvailable >= activeMessage.Count) 
				{
					throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(181577));
				}
				return activeMessage[lineAvailable];
			}
			set
			{
				if (lineAvailable < 0 || lineAvailable >= activeMessage.Count) 
				{
					throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(181577));
				}
				// Assigning the list into itself is skipped, which leaves both the slot and the
				// flag unchanged.
				if (this != value)
				{
					activeMessage[lineAvailable] = value;
					managerInitialized = true;
				}
			}
		}

		public void ExtractOutline(OptionsConverter lineAvailable)
		{
			if (lineAvailable == null)
			{
				throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(15828), IconConverterContextEditor.NavigateXmlFile(650074));
			}
			// Uses the same self check as the indexer setter. When it matches, nothing is added
			// and the flag stays as it was.
			if (this != lineAvailable)
			{
				activeMessage.Add(lineAvailable);
				managerInitialized = true;
			}
		}

		public void ExitImage(SolutionList lineAvailable)
		{
			if (lineAvailable == null)
			{
				throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(650115), IconConverterContextEditor.NavigateXmlFile(650126));
			}
			// The count is read once before the loop. Passing this list therefore appends each of
			// its current elements once instead of looping without end.
			int count = lineAvailable.OpenQueue;
			for (int index = 0; index < count; index += 1)
			{
				ExtractOutline(lineAvailable[index]);
			}
			managerInitialized = true;
		}

		public void AddAspect(int lineAvailable, OptionsConverter managerInitialized)
		{
			if (managerInitialized == null)
			{
				throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(15828), IconConverterContextEditor.NavigateXmlFile(650074));
			}
			if (this != managerInitialized)
			{
				// List.Insert accepts indexes 0 up to Count, where Count appends, and throws for
				// any other index.
				activeMessage.Insert(lineAvailable, managerInitialized);
				this.managerInitialized = true;
			}
		}

		public void DeployNode()
		{
			// Unlike the other removals, this leaves the changed flag as it is.
			activeMessage.Clear();
		}

		public void TestSelection(int lineAvailable)
		{
			if (lineAvailable < 0 || lineAvailable >= activeMessage.Count) 
			{
				throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(181577));
			}
			activeMessage.RemoveAt(lineAvailable);
			managerInitialized = true;
		}

		public void QuoteWindow(OptionsConverter lineAvailable)
		{
			// List.Remove drops only the first element equal to the argument. The flag is set even
			// when nothing matched.
			activeMessage.Remove(lineAvailable);
			managerInitialized = true;
		}

		public int AttachBitmap(OptionsConverter lineAvailable)
		{
			return activeMessage.IndexOf(lineAvailable);
		}

		internal OptionsConverter PublishPane(int lineAvailable)
		{
			if (lineAvailable < 0 || lineAvailable >= activeMessage.Count) 
			{
				throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(181577));
			}
			return activeMessage[lineAvailable];
		}

		public double BatchBuildNetwork(int lineAvailable)
		{
			// An index out of range throws in PublishPane. An element that is not a Component
			// reads as 0.
			Component number = PublishPane(lineAvailable) as Component;
			return number != null ? number.AddMethod : 0.0;
		}

		/// <summary>
		/// Non-boolean elements read as false, as BatchBuildNetwork reads them as 0.
		/// </summary>
		internal bool ViewPane(int lineAvailable)
		{
			StubResolver flag = PublishPane(lineAvailable) as StubResolver;
			return flag != null && flag.AddMethod;
		}

		internal int AddStub(int lineAvailable)
		{
			Component number = PublishPane(lineAvailable) as Component;
			return number != null ? (int)number.AddMethod : 0;
		}

		public string DetachClient(int lineAvailable)
		{
			// A null element gives null instead of a text.
			OptionsConverter item = PublishPane(lineAvailable);
			if (item != null)
			{
				return item.ToString();
			}
			return null;
		}

		internal void ListControl(int lineAvailable, OptionsConverter managerInitialized, bool activeMessage)
		{
			if (managerInitialized == null)
			{
				throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(15828), IconConverterContextEditor.NavigateXmlFile(650074));
			}
			// A negative index also takes this branch and throws in the indexer setter.
			if (lineAvailable < this.activeMessage.Count)
			{
				this[lineAvailable] = managerInitialized;
			}
			else
			{
				if (lineAvailable == this.activeMessage.Count)
				{
					ExtractOutline(managerInitialized);
				}
				else
				{
					// Pads with WindowTree.PublishNode up to and including the target index, then
					// overwrites that slot. With 2 elements and index 5, positions 2 to 5 get four
					// fillers, making 6 elements, and slot 5 is then replaced.
					for (int position = this.activeMessage.Count; position <= lineAvailable; position += 1)
					{
						ExtractOutline(WindowTree.PublishNode);
					}
					this[lineAvailable] = managerInitialized;
				}
			}
		}

		internal int[] ExtractSelection() 
		{
			int[] result = new int[activeMessage.Count];
			for (int index = 0; index < result.Length; index += 1)
			{
				Component number = activeMessage[index] as Component;
                // An element that is not a Component leaves the default 0 in its slot.
                if (number != null)
				{
					result[index] = (int)number.AddMethod;
				}
			}
			return result;
		}

		internal double[] SavePage()
		{
			double[] result = new double[activeMessage.Count];
			for (int index = 0; index < result.Length; index += 1)
			{
				Component number = activeMessage[index] as Component;
                if (number != null)
				{
					result[index] = number.AddMethod;
				}
			}
			return result;
		}

		internal override void FormatTeltanex(DeviceStream lineAvailable, long managerInitialized)
		{
			BookmarkLoader.NavigateXmlFile(lineAvailable.DisposeMethod, IconConverterContextEditor.NavigateXmlFile(21407));
			for (int index = 0; index < activeMessage.Count; index += 1)
			{
				AspectStack reference = activeMessage[index] as AspectStack;
				if (reference != null)
				{
					// An AspectStack is written as its SaveComponent number through RebuildAddin,
					// not through its own FormatTeltanex.
					BookmarkLoader.RebuildAddin(lineAvailable.DisposeMethod, new long[] { reference.SaveComponent });
					BookmarkLoader.NavigateXmlFile(lineAvailable.DisposeMethod, IconConverterContextEditor.NavigateXmlFile(650169));
				}
				else
				{
					activeMessage[index].FormatTeltanex(lineAvailable, managerInitialized);
					// The separator text follows every element, including the last one.
					BookmarkLoader.NavigateXmlFile(lineAvailable.DisposeMethod, IconConverterContextEditor.NavigateXmlFile(1317));
				}
			}
			BookmarkLoader.NavigateXmlFile(lineAvailable.DisposeMethod, IconConverterContextEditor.NavigateXmlFile(21410));
		}

		internal override void LoadCommand()
		{
			for (int index = 0; index < activeMessage.Count; index += 1)
			{
				activeMessage[index].LoadCommand();
			}
			// Each element runs its own LoadCommand before the list is emptied. The flag is left
			// unchanged.
			activeMessage.Clear();
		}

		internal override OptionsConverter IncreaseDockingPane()
		{
			SolutionList copy = new SolutionList();
			for (int index = 0; index < activeMessage.Count; index += 1)
			{
				// Each element is copied through its own IncreaseDockingPane, so nested lists are
				// copied too. The copy's flag is true, set by its constructor and again by
				// ExtractOutline.
				copy.ExtractOutline(activeMessage[index].IncreaseDockingPane());
			}
			return copy;
		}

		protected internal override bool CheckAddin(OptionsConverter lineAvailable)
		{
			SolutionList other = lineAvailable as SolutionList;
			// Any argument that is not a SolutionList, null included, is unequal.
			if (other == null)
			{
				return false;
			}
			else if (other.OpenQueue != OpenQueue)
			{
				return false;
			}
			for (int index = 0; index < OpenQueue; index += 1)
			{
				OptionsConverter otherItem = other.PublishPane(index);
				OptionsConverter item = PublishPane(index);
				// Elements are compared in order, with this list's element as the receiver. Two
				// empty lists compare equal, and a list that holds a FileSettings never does.
				if (!item.CheckAddin(otherItem))
				{
					return false;
				}
			}
			return true;
		}

		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			builder.Append(IconConverterContextEditor.NavigateXmlFile(21407));
			for (int index = 0; index < activeMessage.Count; index += 1)
			{
				AspectStack reference = activeMessage[index] as AspectStack;
				if (reference != null)
				{
					// An AspectStack shows SaveComponent, or SelectMenu when SaveComponent is 0.
					// The invariant culture keeps number formatting independent of the current
					// locale.
					builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(650178), new object[] { reference.SaveComponent != 0L ? reference.SaveComponent : reference.SelectMenu });
				}
				else
				{
					builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(34588), new object[] { activeMessage[index].ToString() });
				}
			}
			builder.Append(IconConverterContextEditor.NavigateXmlFile(21410));
			return builder.ToString();
		}
	}
} 
