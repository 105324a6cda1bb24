/*
 * Defines a file attachment annotation pane whose attachments live in ShowEditor as entries
 * carrying a selected flag and a name. The public constructor seeds ShowMenu with fresh entries.
 * The internal one adopts an existing FormSet and always calls ToggleProcess. Two booleans map
 * onto bits 0 and 1 of ClearFunction. Selection is exposed three ways: as an index (OpenIcon), as
 * a name (CheckDirectory) and as an object through RemoveAspect. DetachWindow and UncheckServer
 * set the selection with DisconnectTreeNode forced true, then restore its previous value.
 */
using System;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents the annotation attachment editor.
    /// </summary>
    public class SymbolConverter : Pane
    {

        public SymbolConverter(string logID)
            : base(logID)
        {
            AddEditor(logID);

            DisableEditor = DialogTree.FileAttachmentAnnotation;

            ShowMenu[TextFileConverter.previousFilter] = TextFileConverter.wrapperHandle;
            ShowMenu[TextFileConverter.activeHandler] = new IconInvoker(logID);
            ShowMenu[TextFileConverter.nextReason] = TextFileConverter.namesToken;
            ShowMenu[TextFileConverter.keywordsList] = new WindowInfo();
            ShowMenu[TextFileConverter.activeVersion] = new StoreStack(0);

            // Computed only after every seeded entry is in place.
            NavigateFunction = PageToken.ClearFile(ShowMenu);
        }

        internal SymbolConverter(string logID, FormSet firstContainer, bool nodeInstance)
            : base(logID)
        {
            AddEditor(logID);

            DisableEditor = DialogTree.FileAttachmentAnnotation;

            // The supplied set replaces ShowMenu outright. lineEnabled and NavigateFunction are
            // set only when nodeInstance is true.
            this.ShowMenu = firstContainer;

            if (nodeInstance == true)
            {
                lineEnabled = logID;
                NavigateFunction = PageToken.ClearFile(ShowMenu);
            }

            ToggleProcess();
        }

        public bool UpdateCommand
        {
            get
            {
                int flags = ClearFunction;
                // Bit 0 of ClearFunction. With flags 3, both this and TestControl read true.
                return (flags & 0x0001) == 0x0001;
            }
            set
            {
                int flags = ClearFunction;

                if (value == true)
                {
                    flags |= 0x0001;
                }
                else
                {
                    // Read-modify-write keeps the other bits, so flags 3 become 2.
                    flags &= ~0x0001;
                }

                ClearFunction = flags;
            }
        }

        public bool TestControl
        {
            get
            {
                int flags = ClearFunction;
                return (flags & 0x0002) == 0x0002;
            }
            set
            {
                int flags = ClearFunction;

                if (value == true)
                {
                    flags |= 0x0002;
                }
                else
                {
                    // Clears only bit 1, so flags 3 become 1.
                    flags &= ~0x0002;
                }

                ClearFunction = flags;
            }
        }

        /// <summary>
        /// Gets or sets the selected attachment index.
        /// </summary>
        public int OpenIcon
        {
            get
            {
                // Returns the first selected entry, or -1 when none is selected or the list is
                // empty.
                int index = -1;
                for (int i = 0; i < ShowEditor.Count; i++)
                {
                    DialogOptions fa = ShowEditor[i] as DialogOptions;
                    if (fa.UnregisterProject == true)
                    {
                        index = i;
                        break;
                    }
                }
                return index;
            }
            set
            {
                // The valid range is -1 through Count-1. With three entries, 3 throws and -1
                // clears the selection.
                if (value < -1 || value >= ShowEditor.Count)
                    throw new ArgumentOutOfRangeException("value", "Specified attachment index is out of range.");

                if (value == -1)
                {
                    UpdateView = false;
                }
                else
                {
                    UpdateView = false;
                    DialogOptions fa = ShowEditor[value] as DialogOptions;
                    // Setting an index clears all entries first, then marks that entry.
                    fa.UnregisterProject = true;
                }
            }
        }

        internal string CheckDirectory
        {
            get
            {
                // OpenIcon rescans the list on each call, and the entry is read here as an
                // ActivityList.
                if (OpenIcon != -1)
                {
                    string path = (ShowEditor[OpenIcon] as ActivityList).DeleteMenu;
                    return path;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                // Delegates to RemoveAspect, so null clears the selection and a name with no match
                // leaves nothing selected.
                RemoveAspect(value);
            }
        }

        /// <summary>
        /// Sets the selected state of current attachments.
        /// </summary>
        public bool UpdateView
        {
            // Write-only. It sets the same flag on every entry.
            set
            {
                for (int i = 0; i < ShowEditor.Count; i++)
                {
                    DialogOptions fa = ShowEditor[i] as DialogOptions;
                    fa.UnregisterProject = value;
                }
            }
        }

        protected override object EnableToolbar()
        {
            for (int i = 0; i < ShowEditor.Count; i++)
            {
                DialogOptions fa = ShowEditor[i] as DialogOptions;
                if (fa.UnregisterProject == true)
                {
                    return fa.DeleteMenu;
                }
            }

            // Returns "" when nothing is selected, whereas CheckDirectory returns null.
            return "";
        }

        protected override void RemoveAspect(object logID)
        {
            if (logID == null)
            {
                this.UpdateView = false;
                return;
            }

            // Only an exact bool is handled here: true selects every entry and false clears them
            // all.
            if (logID.GetType() == typeof(bool))
            {
                this.UpdateView = (bool)logID;
                return;
            }

            // Any other object is matched by its ToString text, so 42 matches "42". The selection
            // is cleared first and only the first match is marked.
            string name = logID.ToString();
            this.UpdateView = false;

            for (int i = 0; i < ShowEditor.Count; i++)
            {
                DialogOptions fa = ShowEditor[i] as DialogOptions;

                if (fa.DeleteMenu == name)
                {
                    fa.UnregisterProject = true;
                    break;
                }
            }
        }

        protected override void GenerateEmulator(object logID)
        {
            if (logID == SplitSymbol)
            {
                // Uses object == here. When both sides are null, an empty path is stored.
                string path = logID != null ? logID.ToString() : "";
                ShowMenu[TextFileConverter.categoryCollection] = new ImageLayout(path);
            }
        }

        internal override void DetachWindow(EmulatorHelper logID)
        {
            // Saves DisconnectTreeNode and forces it true while the selection changes. It is
            // restored before the base call, so the base runs with the caller's setting.
            bool disableEvents = DisconnectTreeNode;
            DisconnectTreeNode = true;

            if (logID.DisconnectConnection.Length > 3)
            {
                // Strips a 4-character ".../" prefix, or otherwise the first 3 characters.
                // ".../a.pdf" becomes "a.pdf" and "abcfile" becomes "file". Texts of 3 characters
                // or fewer are skipped.
                int start = logID.DisconnectConnection.StartsWith(".../") ? 4 : 3;

                CheckDirectory = logID.DisconnectConnection.Substring(start);
            }

            DisconnectTreeNode = disableEvents;

            base.DetachWindow(logID);

            // A PrintActivity value other than -1 takes precedence. Otherwise LoadDialog is
            // applied after UnregisterQueue and inverted, so UnregisterQueue 1 with LoadDialog 1
            // ends false.
            if (logID.PrintActivity != -1)
            {
                UpdateCommand = (logID.PrintActivity & 0x0001) == 0x0001;
            }
            else
            {
                if (logID.UnregisterQueue != -1)
                {
                    UpdateCommand = (logID.UnregisterQueue & 0x0001) == 0x0001;
                }

                if (logID.LoadDialog != -1)
                {
                    UpdateCommand = ((logID.LoadDialog & 0x0001) == 0x0001) == false;
                }
            }
        }

        internal override void UncheckServer(Package logID)
        {
            // Same save, force and restore pattern around setting the selection by name.
            bool disableEvents = DisconnectTreeNode;
            DisconnectTreeNode = true;

            CheckDirectory = logID.DetachDirectory;

            DisconnectTreeNode = disableEvents;
        }
    }
}
