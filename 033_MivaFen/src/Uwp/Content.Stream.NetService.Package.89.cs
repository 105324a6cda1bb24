/*
 * ConfigStream is an AssemblyStream subclass with three jobs: it fills a planner's DisableToolbox
 * with the tagged entries in nameToken, decides which code point pairs split or merge, and writes
 * two property bytes onto each glyph. DisableStub and JoinDirectory only register entries and
 * groups, in a fixed order. FormatReference later walks the buffer and writes ShowStub and
 * UpdateToolbox, which the static predicates and DeviceTree then read. HideDatabase and
 * DisableLine handle a few fixed code points themselves and pass everything else to
 * SolutionStream.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    internal class ConfigStream : AssemblyStream
    {
        /// <summary>
        /// These constants are indexes into nameToken, running 0 to 16 in table order; reasonCount
        /// is 17, the number of entries in that table.
        /// </summary>
        internal const int containerSet = 0;

        internal const int firstVersion = 1;

        internal const int handlerHeader = 2;

        internal const int logToken = 3;

        internal const int optionsHeader = 4;

        internal const int uriInstance = 5;

        internal const int uriAvailable = 6;

        internal const int currentSyncObject = 7;

        internal const int userDataLength = 8;

        internal const int captionAvailable = 9;

        internal const int parentCategory = 10;

        internal const int nodeToken = 11;

        internal const int lastUrl = 12;

        internal const int currentUri = 13;

        internal const int nodePosition = 14;

        internal const int idAvailable = 15;

        internal const int idHeader = 16;

        internal const int reasonCount = 17;

        /// <summary>
        /// windowPosition shares the value 11 with nodeToken, and 11 is also the index at which
        /// DisableStub's first loop stops.
        /// </summary>
        internal const int windowPosition = 11;

        /// <summary>
        /// Each entry pairs a tag from PluginEditor.JoinComponent with a combination of PaneSet
        /// flags; entries 2, 4, 5, 6, 7, 8 and 11 leave out PaneSet.currentHandler, and the rest
        /// carry all four flags. DisableStub registers the entries in array order, so reordering
        /// the array changes the order of registration.
        /// </summary>
        internal static StreamService[] nameToken = new StreamService[]
        {
            new StreamService(PluginEditor.JoinComponent(110U, 117U, 107U, 116U), PaneSet.currentHandler | PaneSet.pathMap | PaneSet.handlerList | PaneSet.timerInstance),
            new StreamService(PluginEditor.JoinComponent(97U, 107U, 104U, 110U), PaneSet.currentHandler | PaneSet.pathMap | PaneSet.handlerList | PaneSet.timerInstance),
            new StreamService(PluginEditor.JoinComponent(114U, 112U, 104U, 102U), PaneSet.pathMap | PaneSet.handlerList | PaneSet.timerInstance),
            new StreamService(PluginEditor.JoinComponent(114U, 107U, 114U, 102U), PaneSet.currentHandler | PaneSet.pathMap | PaneSet.handlerList | PaneSet.timerInstance),
            new StreamService(PluginEditor.JoinComponent(112U, 114U, 101U, 102U), PaneSet.pathMap | PaneSet.handlerList | PaneSet.timerInstance),
            new StreamService(PluginEditor.JoinComponent(98U, 108U, 119U, 102U), PaneSet.pathMap | PaneSet.handlerList | PaneSet.timerInstance),
            new StreamService(PluginEditor.JoinComponent(97U, 98U, 118U, 102U), PaneSet.pathMap | PaneSet.handlerList | PaneSet.timerInstance),
            new StreamService(PluginEditor.JoinComponent(104U, 97U, 108U, 102U), PaneSet.pathMap | PaneSet.handlerList | PaneSet.timerInstance),
            new StreamService(PluginEditor.JoinComponent(112U, 115U, 116U, 102U), PaneSet.pathMap | PaneSet.handlerList | PaneSet.timerInstance),
            new StreamService(PluginEditor.JoinComponent(118U, 97U, 116U, 117U), PaneSet.currentHandler | PaneSet.pathMap | PaneSet.handlerList | PaneSet.timerInstance),
            new StreamService(PluginEditor.JoinComponent(99U, 106U, 99U, 116U), PaneSet.currentHandler | PaneSet.pathMap | PaneSet.handlerList | PaneSet.timerInstance),
            new StreamService(PluginEditor.JoinComponent(105U, 110U, 105U, 116U), PaneSet.pathMap | PaneSet.handlerList | PaneSet.timerInstance),
            new StreamService(PluginEditor.JoinComponent(112U, 114U, 101U, 115U), PaneSet.currentHandler | PaneSet.pathMap | PaneSet.handlerList | PaneSet.timerInstance),
            new StreamService(PluginEditor.JoinComponent(97U, 98U, 118U, 115U), PaneSet.currentHandler | PaneSet.pathMap | PaneSet.handlerList | PaneSet.timerInstance),
            new StreamService(PluginEditor.JoinComponent(98U, 108U, 119U, 115U), PaneSet.currentHandler | PaneSet.pathMap | PaneSet.handlerList | PaneSet.timerInstance),
            new StreamService(PluginEditor.JoinComponent(112U, 115U, 116U, 115U), PaneSet.currentHandler | PaneSet.pathMap | PaneSet.handlerList | PaneSet.timerInstance),
            new StreamService(PluginEditor.JoinComponent(104U, 97U, 108U, 110U), PaneSet.currentHandler | PaneSet.pathMap | PaneSet.handlerList | PaneSet.timerInstance)
        };

        /// <summary>
        /// Sets switches inherited from AssemblyStream; addressList and firstSyncObject are the
        /// only two turned off, and the last two lines take their values from XmlFileOptions and
        /// QueueToken.
        /// </summary>
        internal ConfigStream()
        {
            this.handlerList = true;
            this.timerList = true;
            this.currentOutput = true;
            this.parentManager = true;
            this.addressList = false;
            this.propStore = true;
            this.timerInstance = true;
            this.firstSyncObject = false;
            this.nextData = true;
            this.containerInstance = XmlFileOptions.pathMap;
            this.currentHandler = QueueToken.nameMap;
        }

        /// <summary>
        /// Registration runs in a fixed order: a ReferenceQueue group with two tagged entries, then
        /// a ReferenceHelper group holding nameToken entries 0 to 10, then a ServerService group
        /// holding entries 11 to 16.
        /// </summary>
        internal override void DisableStub(PathService planner)
        {
            planner.DisableToolbox.DisconnectGroup(new ReferenceQueue());
            planner.DisableToolbox.PrintDrive(PluginEditor.JoinComponent(108U, 111U, 99U, 108U), PaneSet.timerInstance, 1U);
            planner.DisableToolbox.PrintDrive(PluginEditor.JoinComponent(99U, 99U, 109U, 112U), PaneSet.timerInstance, 1U);
            int featureIndex = 0;
            planner.DisableToolbox.DisconnectGroup(new ReferenceHelper());
            // featureIndex carries over into the second loop, which therefore starts at 11;
            // resetting it to 0 would register the first eleven entries a second time.
            while (featureIndex < 11)
            {
                planner.DisableToolbox.ExitTextFile(ConfigStream.nameToken[featureIndex].ShowDirectory, ConfigStream.nameToken[featureIndex].CleanSymbol, 1U);
                // Each of the first eleven entries is followed by DisconnectGroup(null), while the
                // second loop makes no such call between its six entries.
                planner.DisableToolbox.DisconnectGroup(null);
                featureIndex++;
            }

            planner.DisableToolbox.DisconnectGroup(new ServerService());
            while (featureIndex < ConfigStream.nameToken.Length)
            {
                planner.DisableToolbox.ExitTextFile(ConfigStream.nameToken[featureIndex].ShowDirectory, ConfigStream.nameToken[featureIndex].CleanSymbol, 1U);
                featureIndex++;
            }
        }

        /// <summary>
        /// Adds one tagged entry and then a PackageSerializer group to the same DisableToolbox that
        /// DisableStub fills.
        /// </summary>
        internal override void JoinDirectory(PathService planner)
        {
            planner.DisableToolbox.CopyStream(PluginEditor.JoinComponent(108U, 105U, 103U, 97U));
            planner.DisableToolbox.DisconnectGroup(new AssemblyStream.PackageSerializer());
        }

        /// <summary>
        /// Builds a new StubLoader from the context on every call; nothing is cached on this
        /// instance.
        /// </summary>
        internal override object ListQueue(AddinToken context)
        {
            return new StubLoader(context);
        }

        internal override void ViewDeployment(AddinToken context, ToolbarAttribute buffer, OtfFont font)
        {
            object shaperData = context.PrintIcon;
            this.RemoveCommand(context, buffer, font);
        }

        /// <summary>
        /// Both outputs are zeroed first, so a false result from the switch always leaves first and
        /// second at 0. For example, codepoint 2353 returns false at once and
        /// SolutionStream.CopyStream is never called; any codepoint outside the four cases goes to
        /// CopyStream, which then sets both outputs.
        /// </summary>
        internal override bool HideDatabase(StreamSettings unicode, int codepoint, out int first, out int second)
        {
            first = (second = 0);
            switch (codepoint)
            {
                case 2353:
                case 2524:
                case 2525:
                case 2964:
                    return false;
            }

            return SolutionStream.CopyStream(unicode, codepoint, out first, out second);
        }

        /// <summary>
        /// The tests run in this order: the DriveDictionary check on first blocks any merge, the
        /// fixed pair 2479 and 2492 gives 2527, and only other pairs reach
        /// SolutionStream.DisconnectGroup. Example: with first 2479 and second 2492, if JoinGroup
        /// is false for EditContext(2479), composed becomes 2527 and the result is true.
        /// </summary>
        internal override bool DisableLine(StreamSettings unicode, int first, int second, out int composed)
        {
            composed = 0;
            if (DriveDictionary.JoinGroup(SolutionStream.EditContext(first)))
            {
                return false;
            }

            if (2479 == first && 2492 == second)
            {
                composed = 2527;
                return true;
            }

            return SolutionStream.DisconnectGroup(unicode, first, second, out composed);
        }

        /// <summary>
        /// The loop is bounded by OpenProcess rather than by the length of ShowBitmap, so only the
        /// first count glyphs receive property bytes.
        /// </summary>
        internal override void FormatReference(AddinToken context, ToolbarAttribute buffer, OtfFont font)
        {
            int count = buffer.OpenProcess;
            ReferenceInfo[] glyphs = buffer.ShowBitmap;
            for (int i = 0; i < count; i++)
            {
                this.ConnectReference(glyphs[i]);
            }
        }

        /// <summary>
        /// Splits the int from LineType.UpdateClient: the low 8 bits go to ShowStub, the next 8
        /// bits go to UpdateToolbox, and any higher bits are dropped by the byte cast. For example,
        /// 773 (0x0305) gives ShowStub 5 and UpdateToolbox 3.
        /// </summary>
        private void ConnectReference(ReferenceInfo glyph)
        {
            int properties = LineType.UpdateClient(glyph.ExitTextFile);
            glyph.ShowStub = (byte)(properties & 255);
            glyph.UpdateToolbox = (byte)(properties >> 8);
        }

        /// <summary>
        /// Returns true only when AllocateStore returns false and the category that
        /// AddinSet.CheckNode gives for ShowStub shares at least one bit with categoryMask; a mask
        /// of 0 always gives false.
        /// </summary>
        internal static bool GenerateMenuItem(ReferenceInfo glyph, int categoryMask)
        {
            return !glyph.AllocateStore() && (AddinSet.CheckNode(glyph.ShowStub) & categoryMask) != 0;
        }

        /// <summary>
        /// Each of these predicates passes GenerateMenuItem a mask built by OR-ing
        /// AddinSet.JoinComponent values, and they differ only in which numbers they combine.
        /// </summary>
        internal static bool NavigateDeployment(ReferenceInfo glyph)
        {
            return ConfigStream.GenerateMenuItem(glyph, AddinSet.JoinComponent(6) | AddinSet.JoinComponent(5));
        }

        /// <summary>
        /// Seven values are combined here, so a glyph matches if its category shares a bit with any
        /// one of them.
        /// </summary>
        internal static bool CheckQueue(ReferenceInfo glyph)
        {
            return ConfigStream.GenerateMenuItem(glyph, AddinSet.JoinComponent(1) | AddinSet.JoinComponent(18) | AddinSet.JoinComponent(15) | AddinSet.JoinComponent(16) | AddinSet.JoinComponent(2) | AddinSet.JoinComponent(10) | AddinSet.JoinComponent(11));
        }

        internal static bool AttachClient(ReferenceInfo glyph)
        {
            // The mask is built from a single value, so only categories sharing a bit with
            // JoinComponent(4) match.
            return ConfigStream.GenerateMenuItem(glyph, AddinSet.JoinComponent(4));
        }

        /// <summary>
        /// Orders glyphs by position byte alone. Equal positions return 0.
        /// </summary>
        internal class DeviceTree : IComparer<ReferenceInfo>
        {
            public DeviceTree()
            {
            }

            /// <summary>
            /// Sorts in ascending order of UpdateToolbox, the high byte that ConnectReference
            /// writes. List&lt;T&gt;.Sort and Array.Sort are not stable, so glyphs with equal bytes
            /// may change their relative order.
            /// </summary>
            public int Compare(ReferenceInfo x, ReferenceInfo y)
            {
                byte xPosition = x.UpdateToolbox;
                int yPosition = (int)y.UpdateToolbox;
                if (xPosition == yPosition)
                {
                    return 0;
                }

                if (xPosition < yPosition)
                {
                    return -1;
                }

                return 1;
            }
        }
    }
}
