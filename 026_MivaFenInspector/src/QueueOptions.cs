/*
 * Ordered list of WindowLoader items acting as an array value: numbers, nested arrays, keyed
 * objects and numbered ActivityAttribute objects. Constructors wrap doubles and ints as
 * ConnectionLayout items, and the accessors check index ranges and read numbers back, treating
 * non-number items as 0. DisablePane writes, and ToString formats, the items between the same
 * opening and closing text, giving ActivityAttribute items by number and every other item inline.
 * ShowBookmark and BuildDialog walk nested arrays and keyed objects recursively, with BuildDialog
 * guarded by a pass id, and OpenDeployment copies the array item by item.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Globalization;

namespace MivaFen.Inspector
{
    public class QueueOptions : WindowLoader
    {
        /// <summary>
        /// Last pass handled by BuildDialog; a repeat call with the same pass stops at once, so an
        /// item reached twice in one pass is visited once.
        /// </summary>
        private int passId;
        /// <summary>
        /// The array's own change flag; ShowBookmark also looks at nested items.
        /// </summary>
        private bool modified;
        private List<WindowLoader> items;

	    public QueueOptions()
            : this(new List<WindowLoader>())
        {
        }

        public QueueOptions(params double[] values)
            : this()
        {
            if (values == null)
            {
                throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(649888));
            }

            for (int index = 0; index < values.Length; index++)
            {
                this.items.Add(new ConnectionLayout(values[index]));
            }
        }

        internal QueueOptions(params WindowLoader[] values)
            : this()
        {
            if (values == null)
            {
                throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(649888));
            }

            this.items.AddRange(values);
        }

        /// <summary>
        /// Keeps the given list itself as storage, so later changes made through either reference
        /// are seen by both.
        /// </summary>
        internal QueueOptions(List<WindowLoader> values)
        {
            if (values == null)
            {
                throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(649888));
            }

            this.items = values;
            this.modified = false;
            log = FileScope.ShowPartition;
        }

        /// <summary>
        /// Each int becomes a ConnectionLayout holding the same value as a double.
        /// </summary>
        internal QueueOptions(int[] values)
            : this()
        {
            if (values == null)
            {
                throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(649888));
            }

            for (int index = 0; index < values.Length; index++)
            {
                this.items.Add(new ConnectionLayout((double)values[index]));
            }
        }

        /// <summary>
        /// Reads true when the own flag is set or, scanning in order, an item is flagged: a keyed
        /// item counts only when its CopyAssembly equals a fixed value, and other items count when
        /// they are arrays. An empty array with a clear flag reads false; the setter changes only
        /// the own flag.
        /// </summary>
        internal bool ShowBookmark
        {
            get
            {
                if (this.modified) 
                    return this.modified;

                for (int index = 0; index < this.items.Count; index++)
                {
                    QueueType dictionary = this.items[index] as QueueType;
                    if (dictionary != null && (int)dictionary.CopyAssembly == PaneScopeAspectDesigner.HideSolution(2626484))
                    {
                        if (dictionary.ShowBookmark)
                        {
                            return dictionary.ShowBookmark;
                        }
                    }
                    else
                    {
                        QueueOptions array = this.items[index] as QueueOptions;
                        if (array != null)
                        {
                            if (array.ShowBookmark)
                            {
                                return array.ShowBookmark;
                            }
                        }
                    }
                }

                return false;
            }
            set { this.modified = value; }
        }

        /// <summary>
        /// Sets the flag on this array and, recursively, on every keyed or array item. Example: two
        /// calls with pass 3 apply once; the second stops at the guard even if isModified differs.
        /// </summary>
        internal void BuildDialog(bool isModified, int pass)
        {
            if (this.passId == pass)
                return;

            this.modified = isModified;
            this.passId = pass;
            for (int index = 0; index < this.items.Count; index++)
            {
                QueueType dictionary = this.items[index] as QueueType;
                if (dictionary != null)
                {
                    dictionary.BuildDialog(isModified, pass);
                }
                else
                {
                    QueueOptions array = this.items[index] as QueueOptions;
                    if (array != null)
                    {
                        array.BuildDialog(isModified, pass);
                    }
                }
            }
        }

        public int AttachAspect
        {
            get { return this.items.Count; }
        }

        /// <summary>
        /// The IndexerName attribute makes the indexer appear under the name RemoveToolbar to other
        /// .NET languages.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("RemoveToolbar")]
        public WindowLoader this[int index]
        {
            get
            {
                // Valid indexes run from 0 to AttachAspect - 1; any other index throws
                // ArgumentOutOfRangeException.
                if (index < 0 || index >= this.items.Count)
                {
                    throw new ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(181253));
                }

                return this.items[index];
            }
            set
            {
                if (index < 0 || index >= this.items.Count)
                {
                    throw new ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(181253));
                }

                // Storing the array in itself is skipped, so the recursive walks cannot reach this
                // array directly through its own items.
                if (this != value)
                {
                    this.items[index] = value;
                    this.modified = false;
                }
            }
        }

        /// <summary>
        /// Appends at the end; null throws, and adding the array to itself does nothing.
        /// </summary>
        public void DisposeOutline(WindowLoader item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(15828), ImageOptionsAspectDesigner.BuildDomain(649767));
            }

            if (this != item)
            {
                this.items.Add(item);
                this.modified = false;
            }
        }

        /// <summary>
        /// Items go through the same self-check as single adds; the count is read once, so an
        /// array appended to itself gains a copy of its items.
        /// </summary>
        public void BatchBuildDeployment(QueueOptions array)
        {
            if (array == null)
            {
                throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(649808), ImageOptionsAspectDesigner.BuildDomain(649819));
            }

            int count = array.AttachAspect;
            for (int index = 0; index < count; index++)
            {
                this.DisposeOutline(array[index]);
            }

            this.modified = false;
        }

        /// <summary>
        /// Inserts before index; List.Insert accepts 0 through AttachAspect and throws outside that
        /// range.
        /// </summary>
        public void DeleteProject(int index, WindowLoader item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(15828), ImageOptionsAspectDesigner.BuildDomain(649767));
            }

            if (this != item)
            {
                this.items.Insert(index, item);
                this.modified = false;
            }
        }

        /// <summary>
        /// Empties the list without calling CopyAddin on the items, unlike CopyAddin.
        /// </summary>
        public void DeployPartition()
        {
            this.items.Clear();
        }

        public void ReplaceTemplate(int index)
        {
            if (index < 0 || index >= this.items.Count)
            {
                throw new ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(181253));
            }

            this.items.RemoveAt(index);
            this.modified = false;
        }

        /// <summary>
        /// Removes the first item equal to item; an absent item leaves the list as it is.
        /// </summary>
        public void JoinForm(WindowLoader item)
        {
            this.items.Remove(item);
            this.modified = false;
        }

        /// <summary>
        /// Returns -1 when item is absent.
        /// </summary>
        public int SortConfig(WindowLoader item)
        {
            return this.items.IndexOf(item);
        }

        internal WindowLoader FindQueue(int index)
        {
            if (index < 0 || index >= this.items.Count)
            {
                throw new ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(181253));
            }

            return this.items[index];
        }

        /// <summary>
        /// Items that are not ConnectionLayout read as 0; an out-of-range index throws through
        /// FindQueue.
        /// </summary>
        public double IncreaseDevice(int index)
        {
            ConnectionLayout number = this.FindQueue(index) as ConnectionLayout;
            return number != null ? number.DisconnectToolbar : 0;
        }

        /// <summary>
        /// The cast truncates toward zero: 2.9 gives 2 and -2.9 gives -2.
        /// </summary>
        internal int DisableAspect(int index)
        {
            ConnectionLayout number = this.FindQueue(index) as ConnectionLayout;
            return number != null ? (int)number.DisconnectToolbar : 0;
        }

        /// <summary>
        /// Returns null only for a null item; the range is checked by FindQueue.
        /// </summary>
        public string ChangeVector(int index)
        {
            WindowLoader item = this.FindQueue(index);
            if (item != null)
            {
                return item.ToString();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Sets, appends or pads as needed. Example: with 2 items and index 4, the loop appends
        /// CommandStack.ViewDeployment at positions 2, 3 and 4, then slot 4 is replaced with item,
        /// leaving 5 items. A negative index goes to the indexer and throws.
        /// </summary>
        internal void ReplaceServer(int index, WindowLoader item, bool replace)
        {
            if (item == null)
            {
                throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(15828), ImageOptionsAspectDesigner.BuildDomain(649767));
            }

            if (index < this.items.Count)
            {
                this[index] = item;
            }
            else
            {
                if (index == this.items.Count)
                {
                    this.DisposeOutline(item);
                }
                else
                {
                    for (int position = this.items.Count; position <= index; position++)
                    {
                        this.DisposeOutline(CommandStack.ViewDeployment);
                    }

                    this[index] = item;
                }
            }
        }

        /// <summary>
        /// Non-number items leave 0 at their position; numbers are truncated to int.
        /// </summary>
        internal int[] HidePartition()
        {
            int[] result = new int[this.items.Count];
            for (int index = 0; index < result.Length; index++)
            {
                ConnectionLayout number = this.items[index] as ConnectionLayout;
                if (number != null)
                {
                    result[index] = (int)number.DisconnectToolbar;
                }
            }

            return result;
        }

        /// <summary>
        /// Same as HidePartition, but keeps the double values.
        /// </summary>
        internal double[] UpdatePage()
        {
            double[] result = new double[this.items.Count];
            for (int index = 0; index < result.Length; index++)
            {
                ConnectionLayout number = this.items[index] as ConnectionLayout;
                if (number != null)
                {
                    result[index] = number.DisconnectToolbar;
                }
            }

            return result;
        }

        /// <summary>
        /// Writes the opening text, then each item in turn, then the closing text. An
        /// ActivityAttribute is written as its ListReference plus fixed text, so it must already be
        /// numbered; any other item is written inline with the same objectNumber and followed by a
        /// separator.
        /// </summary>
        internal override void DisablePane(TextFileProvider writer, long objectNumber)
        {
            CommandSettings.BuildDomain(writer.ReplaceConnection, ImageOptionsAspectDesigner.BuildDomain(30946));
            for (int index = 0; index < this.items.Count; index++)
            {
                ActivityAttribute reference = this.items[index] as ActivityAttribute;
                if (reference != null)
                {
                    CommandSettings.OrderPackage(writer.ReplaceConnection, new long[] { reference.ListReference });
                    CommandSettings.BuildDomain(writer.ReplaceConnection, ImageOptionsAspectDesigner.BuildDomain(649862));
                    continue;
                }

                this.items[index].DisablePane(writer, objectNumber);
                CommandSettings.BuildDomain(writer.ReplaceConnection, ImageOptionsAspectDesigner.BuildDomain(1317));
            }

            CommandSettings.BuildDomain(writer.ReplaceConnection, ImageOptionsAspectDesigner.BuildDomain(96763));
        }

        /// <summary>
        /// Clears each item before emptying the list, so nested items are cleared too.
        /// </summary>
        internal override void CopyAddin()
        {
            for (int i = 0; i < this.items.Count; i++)
            {
                this.items[i].CopyAddin();
            }

            this.items.Clear();
        }

        /// <summary>
        /// Builds a new array holding each item's OpenDeployment copy, in the same order.
        /// </summary>
        internal override WindowLoader OpenDeployment()
        {
            QueueOptions container = new QueueOptions();
            for (int i = 0; i < this.items.Count; i++)
            {
                container.DisposeOutline(this.items[i].OpenDeployment());
            }

            return container;
        }

        /// <summary>
        /// Equal only to another array with the same count whose items compare equal pairwise in
        /// order; an empty array equals any other empty one.
        /// </summary>
        protected internal override bool DisposeDirectory(WindowLoader other)
        {
            QueueOptions array = other as QueueOptions;
            if (array == null)
            {
                return false;
            }

            if (array.AttachAspect != this.AttachAspect)
            {
                return false;
            }

            for (int i = 0; i < this.AttachAspect; i++)
            {
                WindowLoader otherItem = array.FindQueue(i);
                WindowLoader ownItem = this.FindQueue(i);
                if (!ownItem.DisposeDirectory(otherItem))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Builds the text between the same opening and closing text as DisablePane, formatting
        /// each item through a fixed pattern.
        /// </summary>
        public override String ToString()
        {
            StringBuilder container = new StringBuilder();
            container.Append(ImageOptionsAspectDesigner.BuildDomain(30946));
            for (int i = 0; i < this.items.Count; i++)
            {
                // References are shown by ListReference, or by QuoteLine while ListReference is
                // still 0, so objects not yet numbered still show a number.
                ActivityAttribute reference = this.items[i] as ActivityAttribute;
                if (reference != null)
                {
                    container.AppendFormat(CultureInfo.InvariantCulture,
                        ImageOptionsAspectDesigner.BuildDomain(649871), reference.ListReference != 0L ? reference.ListReference : reference.QuoteLine);
                }
                else
                {
                    container.AppendFormat(CultureInfo.InvariantCulture,
                        ImageOptionsAspectDesigner.BuildDomain(34275), this.items[i].ToString());
                }
            }

            container.Append(ImageOptionsAspectDesigner.BuildDomain(96763));
            return container.ToString();
        }
    }
}
