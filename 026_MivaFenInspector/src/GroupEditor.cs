namespace MivaFen.Inspector
{
    /// <summary>
    /// Numbering-style option stored under a single key as a short code.
    /// </summary>
    public class GroupEditor
    {
        private AddinHelper lineAvailable;
        public GroupEditor()
        {
            lineAvailable              = new AddinHelper();
            // Assigning XLong here writes the key, so a new instance does not rely on the getter
            // fallback.
            SaveLine = PageManager.XLong;
        }

        internal GroupEditor(AddinHelper lineAvailable)
        {
            this.lineAvailable = lineAvailable;
        }

        internal AddinHelper NavigateXmlFile
        {
            get { return lineAvailable;  }
            set { lineAvailable = value; }
        }

        public PageManager SaveLine
        {
            get
            {
                PageManager xShort = PageManager.XShort;
                // With the fallback "s", a missing key reads as XShort, and so does any
                // unrecognised code.
                string re = lineAvailable.CleanPackage(MivaFen.Inspector.SelectionLoader.messageID, "s");
                if (re != "s")
                {
                    if (re == "i")
                    {
                        xShort = PageManager.XShort;
                    }
                    else if (re == "t")
                    {
                        xShort = PageManager.XLong;
                    }
                    else if (re == "x")
                    {
                        xShort = PageManager.XShortExt;
                    }
                    else if (re == "xi")
                    {
                        xShort = PageManager.XShortExtInternal;
                    }
                    else if (re == "l")
                    {
                        xShort = PageManager.XLines;
                    }
                    else if (re == "li")
                    {
                        xShort = PageManager.XLinesInternal;
                    }
                    else if (re == "n")
                    {
                        xShort = PageManager.XNumbers;
                    }
                    else if (re == "ni")
                    {
                        xShort = PageManager.XNumbersInternal;
                    }
                    else if (re == "d")
                    {
                        xShort = PageManager.XDates;
                    }
                    else if (re == "di")
                    {
                        xShort = PageManager.XDatesInternal;
                    }
                    else if (re == "dt")
                    {
                        xShort = PageManager.XDateTime;
                    }
                }
                else
                {
                    xShort = PageManager.XShort;
                }
                return xShort;
            }
            set
            {
                // Stores the enum member's name as text, produced by string concatenation.
                lineAvailable[MivaFen.Inspector.SelectionLoader.messageID] = new DriveLoader("" + value);
            }
        }
    }
}
