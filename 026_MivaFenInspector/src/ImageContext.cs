/*
 * Wraps an AddinHelper and exposes two array properties stored as lists: booleans under
 * namePosition as StubResolver items, strings under userDataPosition as DriveLoader items. Each
 * getter accepts either a SolutionList or a single bare item, which it wraps in a temporary list,
 * so one stored value reads back as a one-element array, while any other entry, or none, reads as
 * null. Each setter builds a fresh list and replaces the whole entry. Loop starts, steps and
 * defaults come from PaneManagerContextEditor.SaveLine.
 */
namespace MivaFen.Inspector
{
    using System;

    public class ImageContext
    {
        private AddinHelper dictionary;

        /// <summary>
        /// Initializes a new instance of the ImageContext class.
        /// </summary>
        public ImageContext()
        {
            // A new instance is marked with nextReason under categoryHandle; the wrapping
            // constructor leaves the given helper unmarked.
            this.dictionary = new AddinHelper();
            this.dictionary[SelectionLoader.categoryHandle] = SelectionLoader.nextReason;
        }

        internal ImageContext(AddinHelper dictionary)
        {
            this.dictionary = dictionary;
        }

        internal AddinHelper NavigateXmlFile
        {
            get
            {
                return this.dictionary;
            }
        }

        public bool[] SaveLine
        {
            get
            {
                bool[] array = null;
                SolutionList v = this.dictionary[SelectionLoader.namePosition] as SolutionList;
                if (v == null)
                {
                    StubResolver s = this.dictionary[SelectionLoader.namePosition] as StubResolver;
                    if (s != null)
                    {
                        v = new SolutionList();
                        v.ExtractOutline(s);
                    }
                }
                if (v != null)
                {
                    // The array is sized from the list's OpenQueue; an item that is not a
                    // StubResolver becomes a configured default rather than failing.
                    array = new bool[v.OpenQueue];
                    for (int i = PaneManagerContextEditor.SaveLine(1073979); i < array.Length; i += PaneManagerContextEditor.SaveLine(1073987))
                    {
                        StubResolver s = v[i] as StubResolver;
                        if (s != null)
                        {
                            array[i] = s.AddMethod;
                        }
                        else
                        {
                            array[i] = PaneManagerContextEditor.SaveLine(1073983) != 0;
                        }
                    }
                }
                return array;
            }
            set
            {
                // Depending on configured values, a null array or one of a given length clears the
                // entry by storing null; otherwise every element is wrapped in its own
                // StubResolver.
                if (value == null ? PaneManagerContextEditor.SaveLine(1073995) != 0 : value.Length == PaneManagerContextEditor.SaveLine(1073991))
                {
                    this.dictionary[SelectionLoader.namePosition] = null;
                }
                else
                {
                    SolutionList v = new SolutionList();
                    for (int i = PaneManagerContextEditor.SaveLine(1073999); i < value.Length; i += PaneManagerContextEditor.SaveLine(1074003))
                    {
                        v.ExtractOutline(new StubResolver(value[i]));
                    }
                    this.dictionary[SelectionLoader.namePosition] = v;
                }
            }
        }

        public string[] RebuildAddin
        {
            get
            {
                string[] array = null;
                SolutionList v = this.dictionary[SelectionLoader.userDataPosition] as SolutionList;
                if (v == null)
                {
                    DriveLoader n = this.dictionary[SelectionLoader.userDataPosition] as DriveLoader;
                    if (n != null)
                    {
                        v = new SolutionList();
                        v.ExtractOutline(n);
                    }
                }
                if (v != null)
                {
                    array = new string[v.OpenQueue];
                    for (int i = PaneManagerContextEditor.SaveLine(1074007); i < array.Length; i += PaneManagerContextEditor.SaveLine(1074015))
                    {
                        String s = v.DetachClient(i);
                        // Text starting with the looked-up prefix the setter adds loses a leading
                        // part of configured length, and every item then passes through
                        // VectorAttribute.ToggleDatabase.
                        if (s.StartsWith(IconConverterContextEditor.NavigateXmlFile(1671)))
                        {
                            s = s.Substring(PaneManagerContextEditor.SaveLine(1074011));
                        }
                        s = VectorAttribute.ToggleDatabase(s);
                        array[i] = s;
                    }
                }
                return array;
            }
            set
            {
                // The same null-or-length test as the bool setter throws ArgumentNullException
                // here instead of clearing, so this setter never removes the entry.
                if (value == null ? PaneManagerContextEditor.SaveLine(1074023) != 0 : value.Length == PaneManagerContextEditor.SaveLine(1074019))
                {
                    throw new System.ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(49553), IconConverterContextEditor.NavigateXmlFile(49574));
                }
                SolutionList v = new SolutionList();
                for (int i = PaneManagerContextEditor.SaveLine(1074027); i < value.Length; i += PaneManagerContextEditor.SaveLine(1074031))
                {
                    // Each string is encoded with VectorAttribute.AttachDrive and given the prefix
                    // before it is wrapped as a DriveLoader.
                    String s = IconConverterContextEditor.NavigateXmlFile(1671) + VectorAttribute.AttachDrive(value[i]);
                    v.ExtractOutline(new DriveLoader(s));
                }
                this.dictionary[SelectionLoader.userDataPosition] = v;
            }
        }
    }
}
