/*
 * Turns a font request into a FormQueue stored in activeCancel, then copies that object's metrics
 * into the inherited fields. One UnregisterFile overload reads the FormQueue from a stream and
 * returns raw bytes instead when a FormResolver entry exists. The other resolves a name to an
 * installed family through a static map, built once from the system fonts plus fixed aliases, and
 * builds the FormQueue from a GDI+ Font. GenerateDrive does the copying and ends with EditStore.
 * DeleteFunction, RemoveProject and QuoteControl all read activeCancel, so one of the overloads
 * must run before them.
 */
namespace MivaFen.Inspector {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.Threading;

    internal class StoreList : VectorAttribute {

        private FormQueue activeCancel;
        /// <summary>
        /// Maps a lowercased, space-free family name to the installed family name, plus fixed
        /// aliases; the map is shared by all instances.
        /// </summary>
        private static Dictionary<string, string> generatorID;

        internal StoreList() {
            generatorSet = ProcessConverter.BuildFileList;
        }

        static StoreList() {
            CultureInfo originalUICulture = Thread.CurrentThread.CurrentUICulture;
            CultureInfo originalCulture = Thread.CurrentThread.CurrentCulture;
            StoreList.generatorID = new Dictionary<string, string>();
            try {
                // Under the invariant culture, ToLower does not apply the thread's
                // culture-specific casing while the keys are built; the finally block restores
                // both cultures even if font enumeration throws.
                Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
                Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
                System.Drawing.Text.InstalledFontCollection collection;
                collection = new System.Drawing.Text.InstalledFontCollection();
                FontFamily[] families = collection.Families;
                for (int i = 0; i < families.Length; i += 1) {
                    StoreList.generatorID[ families[i].Name.Replace(" ", "").ToLower()] = families[i].Name;
                }
                // These aliases are set after the installed fonts, so they replace any installed
                // key with the same text. Keys containing spaces can only match lookups that keep
                // spaces.
                StoreList.generatorID["lucidatypewriternewregular"] = "Lucida Console";
                StoreList.generatorID["mshtmltathoma"] = "Tahoma";
                StoreList.generatorID["mshtmlctathoma"] = "Tahoma";
                StoreList.generatorID["mshtmltacourier"] = "Courier New";
                StoreList.generatorID["mshtmltatimes new roman"] = "Times New Roman";
                StoreList.generatorID["mshtmlcttimes new roman"] = "Times New Roman";
                if (!StoreList.generatorID.ContainsKey("tms rmn")) {
                    StoreList.generatorID["tms rmn"] = "MS Serif";
                }
            } finally {
                Thread.CurrentThread.CurrentUICulture = originalUICulture;
                Thread.CurrentThread.CurrentCulture = originalCulture;
            }
        }

        internal FormQueue ViewPlugin {
            get {
                return activeCancel;
            }
        }

        internal override ActivityDesigner[] DeleteFunction {
            get {
                // This throws until an UnregisterFile overload has set activeCancel; a null
                // ShowMenu yields null.
                return activeCancel.ShowMenu != null ? activeCancel.ShowMenu.Connect : null;
            }
        }

        internal static bool QuoteAspect(System.IO.Stream reasonMap) {
            long value = SymbolInvoker.ToggleSolution(reasonMap, new byte[12]);
            // The result is true only for 0x766D656D; the five values listed first, and every
            // other value, give false.
            return
                value == 0x73747078 ||
                value == 0x006C6F63 ||
                value == 0x63736964 ||
                value == 0x67616D69 ||
                value == 0x6A626F61 ?
                    false : value == 0x766D656D ?
                                true : false;
        }

        internal byte[] UnregisterFile(System.IO.Stream reasonMap, int childGenerator) {
            int[] switchControl = new int[17];
            AssemblyTypePageScope.DisposeView(switchControl, 1052056);
            ControlHelper waveReader = new ControlHelper(reasonMap, childGenerator, switchControl);
            this.activeCancel = waveReader.ClearAssistant();
            FormResolver wav = this.activeCancel.DetachActivator(AssemblyTypePageScope.ToggleSolution(1052101)) as FormResolver;
            // When a FormResolver entry exists, its PublishAction bytes are returned and
            // GenerateDrive is skipped, so the metric fields keep their earlier values; a null
            // return means they were refreshed.
            if (wav != null) {
                return wav.PublishAction;
            }
            GenerateDrive();
            return null;
        }

        private void GenerateDrive() {
            // SplitBookmark, BatchBuildOptions and ToggleXmlFile on activeCancel must be non-null,
            // since each is dereferenced here.
            BatchBuildSolution = activeCancel.SplitBookmark.DisposeTextFile;
            SymbolQueue options = activeCancel.BatchBuildOptions;
            variableHeader = new StreamService(
                (int)options.OrderImage,
                (int)options.IncreaseFile,
                (int)options.DeleteTextFile,
                (int)options.BuildSolution);
            messageEnabled = options.JoinDrive;
            AspectLoader wave = activeCancel.ToggleXmlFile;
            handlerHeader = wave.RegisterBookmark;
            querySet = wave.DeployDockingPane;
            // The cast to short wraps any result outside -32768..32767 instead of failing.
            ResolveVector = (short)(handlerHeader - querySet + wave.OpenStore);
            PageConverter limited = activeCancel.TestResource;
            // The override runs unless handlerHeader is 0 and querySet is not 0. For example, 0
            // and 0 gives 1 and enters, while 0 and 5 gives 0 and skips.
            if ((byte)((handlerHeader != 0) ? 60U : ((int)querySet == 0) ? 1U : 0U) != 0) {
                if (limited != null) {
                    // The uint cast also sends a negative DetachAssistant into this branch, since
                    // -1 becomes 4294967295.
                    if ((byte)((limited.OrderWindow != 0) ? 18U : ((uint)limited.DetachAssistant > 2U) ? 1U : 0U) != 0) {
                        handlerHeader = limited.OrderWindow;
                        querySet = limited.DetachAssistant;
                        previousKeywords = (short)(handlerHeader - querySet + limited.UpdateToolbar);
                    } else {
                        handlerHeader = (short)limited.CloseActivity;
                        // Example: CloseActivity 800 and AddImage 200 give querySet -200 and
                        // previousKeywords 800 - (-200) = 1000.
                        querySet = (short)-limited.AddImage;
                        previousKeywords = (short)(handlerHeader - querySet);
                    }
                }
            }
            // ResolveVector was computed from the values before the override, so it does not
            // follow these branches. When no branch ran, previousKeywords keeps its earlier value,
            // which categoryAvailable then copies.
            activeLock = (short)wave.ReplaceDrive;
            categoryAvailable = previousKeywords;
            PaneHelper csTags = activeCancel.CheckImage;
            if (csTags != null) {
                previousWrapper = (short)(csTags.JoinDeployment - csTags.ReplaceProject / 2);
                variableLength = csTags.ReplaceProject;
            }
            EditStore();
        }

        protected override DeploymentFactory RegisterSolution(int reasonMap, double childGenerator) {
            ProjectService taggingWriter = new ProjectService(this);
            // Forces mode 2 only when bit 2 of HideDrive is set, the requested mode is 0 and
            // CheckImage is true; HideDrive 3 passes the bit test, 1 does not.
            if (((SelectControl.HideDrive & 2) == 2) && reasonMap == 0 && (SelectControl.CheckImage)) {
                reasonMap = 2;
            }
            DeploymentFactory symbolFormat = taggingWriter.ToggleSolution(reasonMap, SelectControl.CheckImage, childGenerator);
            return symbolFormat;
        }

        internal override int RemoveProject(int reasonMap) {
            int widths = 0;
            ProjectLoader cft = activeCancel.BuildAspect;
            // The entry is returned only for an index from 0 to ResolveTextFile.Length - 1 with
            // BuildAspect present; -1, the length itself or a null BuildAspect all give 0.
            if ((byte)((cft != null && reasonMap >= 0) ? (reasonMap < cft.ResolveTextFile.Length) ? 12U : 0U : 0U) != 0) {
                widths = cft.ResolveTextFile[reasonMap];
            }
            return widths;
        }

        internal override int QuoteControl(string reasonMap) {
            int val = 0;
            if (activeCancel.CheckImage != null) {
                val = Array.IndexOf<string>(activeCancel.CheckImage.UnregisterCommand, reasonMap);
                if (val == -1) {
                    val = 255;
                    int enc = ActivityFactory.ToggleSolution(reasonMap);
                    // The uint cast sends negative codes as well as codes above 255 to AddAction;
                    // codes from 0 to 255 keep the default 255.
                    if ((uint)enc > 255U) {
                        // The ushort cast keeps the low 16 bits, so an AddAction result of 70000
                        // becomes 4464.
                        val = (ushort)AddAction(enc);
                    }
                }
            }
            return val;
        }

        [System.Security.SecuritySafeCritical]
        internal void UnregisterFile(string reasonMap) {
            // A null name throws here. An "s_" prefix is dropped before anything else.
            if (reasonMap.StartsWith("s_")) { reasonMap = reasonMap.Substring(2); }
            // text, ming and hei keep the style words and are tried as lookup keys before the
            // cut-down family name.
            string text = reasonMap.ToLower();
            string ming = text.Replace("-", "");
            string hei = text.Replace(" ", "");
            reasonMap = reasonMap.Replace('_', ' ');
            // The style test runs on the lowercase full name, so "Bold" in capitals also sets the
            // flag here.
            bool bold = text.IndexOf("bold") != -1;
            bool italic = text.IndexOf("italic") != -1 || text.IndexOf("oblique") != -1;
            int num = reasonMap.IndexOf(",");
            if (num != -1) {
                reasonMap = reasonMap.Substring(0, num);
            }
            // Keeps only the family text before the first hyphen, dropping the style part.
            num = reasonMap.IndexOf("-");
            if (num != -1) {
                reasonMap = reasonMap.Substring(0, num);
            }
            if (reasonMap.EndsWith(VectorTypePageScope.PrintDrive(42193))) {
                reasonMap = reasonMap.Remove(reasonMap.Length - 4, 4);
            }
            if (reasonMap.EndsWith("Oblique")) {
                // Unlike the Italic and Bold steps, this one does not Trim. A family that reaches
                // it as "Arial Oblique" becomes "Arial " with a trailing space, which jp ignores
                // but the final lowercase lookup keeps.
                reasonMap = reasonMap.Remove(reasonMap.Length - 7, 7);
            }
            if (reasonMap.EndsWith("Italic")) {
                reasonMap = reasonMap.Remove(reasonMap.Length - 6, 6).Trim();
            }
            // Italic is removed before Bold, so a family that reaches these steps as
            // "ArialBoldItalic" ends as "Arial", while "ArialItalicBold" ends as "ArialItalic".
            if (reasonMap.EndsWith("Bold")) {
                reasonMap = reasonMap.Remove(reasonMap.Length - 4, 4).Trim();
            }
            string jp = reasonMap.Replace(" ", "").ToLower();
            FontStyle style = FontStyle.Regular;
            if (bold) {
                style = style | FontStyle.Bold;
            }
            if (italic) {
                style = style | FontStyle.Italic;
            }
            if (reasonMap == "") {
                // A name made only of style words ends empty, so "Bold" falls back to Helvetica.
                reasonMap = "Helvetica";
            } else {
                // Lookups try the full lowercase name, then that name without hyphens, then
                // without spaces, then the cut-down family without spaces, then the family
                // lowercased. With no match, the family becomes Times New Roman.
                if (StoreList.generatorID.ContainsKey(text)) {
                    reasonMap = StoreList.generatorID[text];
                } else {
                    if (StoreList.generatorID.ContainsKey(ming)) {
                        reasonMap = StoreList.generatorID[ming];
                    } else {
                        if (StoreList.generatorID.ContainsKey(hei)) {
                            reasonMap = StoreList.generatorID[hei];
                        } else {
                            if (StoreList.generatorID.ContainsKey(jp)) {
                                reasonMap = StoreList.generatorID[jp];
                            } else {
                                if (StoreList.generatorID.ContainsKey(reasonMap.ToLower())) {
                                    reasonMap = StoreList.generatorID[reasonMap.ToLower()];
                                } else {
                                    reasonMap = "Times New Roman";
                                }
                            }
                        }
                    }
                }
            }
            using (System.Drawing.Font caption =
                new System.Drawing.Font(reasonMap,
                14.25f, style)) {
                System.Drawing.Font albumCaption = caption;
                int[] switchControl = new int[14];
                AssemblyTypePageScope.DisposeView(switchControl, 1052293);
                int[] ins =
                    switchControl;
                BookmarkOptions ctrlConfigure =
                    new BookmarkOptions(
                        albumCaption,
                        ins);
                this.activeCancel = ctrlConfigure.ClearAssistant();
                // GenerateDrive runs inside the using block, so the font is not yet disposed while
                // the FormQueue built from it is read.
                GenerateDrive();
            }
        }
    }
}
