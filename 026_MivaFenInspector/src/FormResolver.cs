/*
 * Wraps an AspectStack and reads or writes typed values through nested AddinHelper entries:
 * addressDisposed, then captionID, then outputLength and previousTimer below it. Getters start
 * from a default taken from PaneManagerContextEditor and replace it only when every level they
 * need exists, so an empty or partly built stack yields the default. Setters create missing levels
 * before writing. The attached EmulatorLoader is mirrored under valuesSet, and the public
 * constructor sets that loader before it writes AttachDrive.
 */
namespace MivaFen.Inspector
{
    internal class FormResolver
    {
        private AspectStack dictionary;
        private EmulatorLoader loader;

        /// <summary>
        /// Chains to the wrapping constructor so the field is set before any entry is written, then
        /// seeds two markers, attaches a new EmulatorLoader and pushes a configured flag through
        /// the AttachDrive setter, which may create the nested helpers.
        /// </summary>
        internal FormResolver()
            : this(new AspectStack())
        {
            this.dictionary[SelectionLoader.categoryHandle] = SelectionLoader.managerID;
            this.dictionary[SelectionLoader.userDataPosition] = SelectionLoader.timerHeader;
            this.ReplaceComponent = new EmulatorLoader();
            this.AttachDrive = PaneManagerContextEditor.SaveLine(1074127) != 0;
        }

        /// <summary>
        /// Wraps an existing stack with no seeding, so loader stays null until ReplaceComponent is
        /// assigned, even if the stack already holds a valuesSet entry.
        /// </summary>
        internal FormResolver(AspectStack dictionary)
        {
            this.dictionary = dictionary;
        }

        internal AspectStack SaveLine
        {
            get
            {
                return this.dictionary;
            }
        }

        internal string RebuildAddin
        {
            get
            {
                return this.dictionary.CleanPackage(IconConverterContextEditor.NavigateXmlFile(22737), "");
            }
            set
            {
                // A null value stores null under parentSyncObject instead of being wrapped, unlike
                // EmulatorLoader.RebuildAddin, which always wraps.
                if (value != null)
                {
                    this.dictionary[SelectionLoader.parentSyncObject] = new BuilderResolver(value);
                }
                else
                {
                    this.dictionary[SelectionLoader.parentSyncObject] = null;
                }
            }
        }

        internal EmulatorLoader ReplaceComponent
        {
            get
            {
                return this.loader;
            }
            set
            {
                this.loader = value;
                if (this.loader != null)
                {
                    this.dictionary[SelectionLoader.valuesSet] = this.loader.SaveLine;
                }
                else
                {
                    this.dictionary[SelectionLoader.valuesSet] = null;
                }
            }
        }

        internal bool AttachDrive
        {
            get
            {
                // Overrides the configured default only when both the addressDisposed and
                // captionID helpers exist; SaveMemory then reads under a looked-up key with a
                // second configured fallback.
                bool a = PaneManagerContextEditor.SaveLine(1074035) != 0;
                AddinHelper v = this.dictionary[SelectionLoader.addressDisposed] as AddinHelper;
                if (v != null)
                {
                    AddinHelper s = v[SelectionLoader.captionID] as AddinHelper;
                    if (s != null)
                    {
                        a = s.SaveMemory(IconConverterContextEditor.NavigateXmlFile(14654), PaneManagerContextEditor.SaveLine(1074039) != 0);
                    }
                }
                return a;
            }
            set
            {
                // The getter runs before every write, and the write proceeds only when comparing
                // the new value with the current one gives a configured result.
                if ((value == this.AttachDrive ? 1 : 0) == PaneManagerContextEditor.SaveLine(1074043))
                {
                    AddinHelper v = this.dictionary[SelectionLoader.addressDisposed] as AddinHelper;
                    if (v == null)
                    {
                        v = new AddinHelper();
                        this.dictionary[SelectionLoader.addressDisposed] = v;
                    }
                    AddinHelper s = v[SelectionLoader.captionID] as AddinHelper;
                    if (s == null)
                    {
                        s = new AddinHelper();
                        v[SelectionLoader.captionID] = s;
                    }
                    s[SelectionLoader.valuesSet] = new StubResolver(value);
                }
            }
        }

        internal double ToggleDatabase
        {
            get
            {
                // Walks three nested levels, then branches on a string read from the third with an
                // empty fallback: one looked-up value reads a number from the previousTimer helper
                // via UnregisterWindow, another gives a configured number, and any other value or
                // missing level keeps the default.
                double d = PaneManagerContextEditor.AttachDrive(1074047);
                AddinHelper v = this.dictionary[SelectionLoader.addressDisposed] as AddinHelper;
                if (v != null)
                {
                    AddinHelper s = v[SelectionLoader.captionID] as AddinHelper;
                    if (s != null)
                    {
                        AddinHelper e = s[SelectionLoader.outputLength] as AddinHelper;
                        if (e != null)
                        {
                            string t = e.CleanPackage(IconConverterContextEditor.NavigateXmlFile(2131), "");
                            if (t == IconConverterContextEditor.NavigateXmlFile(30349))
                            {
                                AddinHelper n = e[SelectionLoader.previousTimer] as AddinHelper;
                                if (n != null)
                                {
                                    d = n.UnregisterWindow(IconConverterContextEditor.NavigateXmlFile(49149), PaneManagerContextEditor.AttachDrive(1074055));
                                }
                            }
                            else if (t == IconConverterContextEditor.NavigateXmlFile(2003))
                            {
                                d = PaneManagerContextEditor.AttachDrive(1074063);
                            }
                        }
                    }
                }
                return d;
            }
            set
            {
                // When value is below one configured bound, equality with a second configured
                // number decides rejection; otherwise a configured flag decides. A rejected value
                // throws before any entry changes.
                if (value < PaneManagerContextEditor.AttachDrive(1074071) ? (value == PaneManagerContextEditor.AttachDrive(1074079) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1074087) : PaneManagerContextEditor.SaveLine(1074091) != 0)
                {
                    throw new System.ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(49691), IconConverterContextEditor.NavigateXmlFile(49708));
                }
                if ((value == this.ToggleDatabase ? 1 : 0) == PaneManagerContextEditor.SaveLine(1074095))
                {
                    AddinHelper v = this.dictionary[SelectionLoader.addressDisposed] as AddinHelper;
                    if (v == null)
                    {
                        v = new AddinHelper();
                        this.dictionary[SelectionLoader.addressDisposed] = v;
                    }
                    AddinHelper s = v[SelectionLoader.captionID] as AddinHelper;
                    if (s == null)
                    {
                        s = new AddinHelper();
                        v[SelectionLoader.captionID] = s;
                    }
                    AddinHelper e = s[SelectionLoader.outputLength] as AddinHelper;
                    // A missing outputLength helper is created only under a configured condition
                    // on value; an existing one is passed out through QuoteWindow on s when value
                    // equals a configured number, leaving e null so nothing below is written.
                    if (e == null)
                    {
                        if ((value == PaneManagerContextEditor.AttachDrive(1074099) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1074107))
                        {
                            e = new AddinHelper();
                            s[SelectionLoader.outputLength] = e;
                        }
                    }
                    else
                    {
                        if (value == PaneManagerContextEditor.AttachDrive(1074111))
                        {
                            e = null;
                            s.QuoteWindow(IconConverterContextEditor.NavigateXmlFile(30344));
                        }
                    }
                    if (e != null)
                    {
                        // One configured number marks the helper with uriCache and clears
                        // previousTimer; any other value marks it with previousTimer, creates the
                        // inner helper seeded with userDataPosition if absent, and stores the
                        // number as a Component under parentVariable.
                        if (value == PaneManagerContextEditor.AttachDrive(1074119))
                        {
                            e[SelectionLoader.userDataPosition] = SelectionLoader.uriCache;
                            e[SelectionLoader.previousTimer] = null;
                        }
                        else
                        {
                            e[SelectionLoader.userDataPosition] = SelectionLoader.previousTimer;
                            AddinHelper n = e[SelectionLoader.previousTimer] as AddinHelper;
                            if (n == null)
                            {
                                n = new AddinHelper();
                                n[SelectionLoader.userDataPosition] = SelectionLoader.userDataPosition;
                                e[SelectionLoader.previousTimer] = n;
                            }
                            n[SelectionLoader.parentVariable] = new Component(value);
                        }
                    }
                }
            }
        }
    }
}
