/*
 * Keeps input and output buffer positions for a stream-style transform and drives one of two
 * engines over them. ExitTemplate starts a DriveSerializer and SplitClient starts a SolutionSite.
 * Starting one while the other exists throws BuilderSettings, and so does calling on an engine
 * that is absent. CloseNode forwards to whichever engine exists. SelectMemory hands input bytes to
 * a caller's array, and ClearClient copies the DriveSerializer's pending output into sessionSet.
 */
using System;

namespace MivaFen.Win
{
    internal sealed class OptionsType
    {
        /// <summary>
        /// Input side, as SelectMemory uses it: source bytes, read offset, bytes still available
        /// and running total read.
        /// </summary>
        internal byte[] previousFont;
        internal int containerToken;
        internal int reasonSet;
        internal long idInitialized;
        /// <summary>
        /// Output side, as ClearClient uses it: buffer, write offset, free space and running total
        /// written.
        /// </summary>
        internal byte[] sessionSet;
        internal int queryMap;
        internal int outputMap;
        internal long idEnabled;
        internal string currentVersion;
        internal DriveSerializer lastMessage;
        internal SolutionSite reasonCount;
        /// <summary>
        /// Running value that SelectMemory updates over input bytes when the DriveSerializer's
        /// InsertServer flag is set.
        /// </summary>
        internal uint versionAvailable;
        internal GroupHelper rootLog;

        internal Node addressSet = Node.currentVersion;
        internal int rootUserData = 15;

        internal OptionsType() { }

        /// <summary>
        /// OptionsTable value 0 starts a DriveSerializer with the default settings, and
        /// OptionsTable.containerToken starts a SolutionSite. Any other value, or a nonzero result
        /// from the start, throws BuilderSettings.
        /// </summary>
        internal OptionsType(OptionsTable previousFont)
        {
            if (previousFont == 0)
            {
                if (this.ExitTemplate() != 0)
                {
                    throw new BuilderSettings(BitmapOptions.ListMethod(540238));
                }
            }
            else if (previousFont == OptionsTable.containerToken)
            {
                if (this.SplitClient() != 0)
                {
                    throw new BuilderSettings(BitmapOptions.ListMethod(540299));
                }
            }
            else
            {
                throw new BuilderSettings(BitmapOptions.ListMethod(540360));
            }
        }

        internal int FormatToolbox => (int)versionAvailable;

        internal int SplitClient()
        {
            return this.SplitClient(rootUserData);
        }

        internal int SplitClient(bool previousFont)
        {
            return this.SplitClient(rootUserData, previousFont);
        }

        internal int SplitClient(int previousFont)
        {
            rootUserData = previousFont;
            return this.SplitClient(previousFont, true);
        }

        /// <summary>
        /// Refuses to start while a DriveSerializer exists. Otherwise it replaces reasonCount with
        /// a new SolutionSite and returns that engine's FormatToolbox result. The shorter overloads
        /// reuse rootUserData, and the int overload passes true.
        /// </summary>
        internal int SplitClient(int previousFont, bool containerToken)
        {
            rootUserData = previousFont;
            if (this.lastMessage != null)
            {
                throw new BuilderSettings(BitmapOptions.ListMethod(539716));
            }

            reasonCount = new SolutionSite(containerToken);
            return reasonCount.FormatToolbox(this, previousFont);
        }

        internal int LoadActivator(NetworkConverter previousFont)
        {
            if (reasonCount == null)
            {
                throw new BuilderSettings(BitmapOptions.ListMethod(539860));
            }

            return reasonCount.SplitClient(previousFont);
        }

        /// <summary>
        /// Returns the SolutionSite's ClearPartition result and clears reasonCount, so either
        /// engine may be started again.
        /// </summary>
        internal int DetachControl()
        {
            if (this.reasonCount == null)
            {
                throw new BuilderSettings(BitmapOptions.ListMethod(539860));
            }

            int finished = this.reasonCount.ClearPartition();
            reasonCount = null;

            return finished;
        }

        internal int CleanProcess()
        {
            if (this.reasonCount == null)
            {
                throw new BuilderSettings(BitmapOptions.ListMethod(539860));
            }

            return reasonCount.DetachControl();
        }

        /// <summary>
        /// The overloads store the given Node and int into addressSet and rootUserData and then
        /// start a DriveSerializer. The bool becomes InsertServer and defaults to true.
        /// </summary>
        internal int ExitTemplate()
        {
            return this.ProcessOutline(true);
        }

        internal int ExitTemplate(Node previousFont)
        {
            addressSet = previousFont;
            return this.ProcessOutline(true);
        }

        internal int ExitTemplate(Node previousFont, bool containerToken)
        {
            addressSet = previousFont;
            return this.ProcessOutline(containerToken);
        }

        internal int ExitTemplate(Node previousFont, int containerToken)
        {
            addressSet = previousFont;
            rootUserData = containerToken;
            return this.ProcessOutline(true);
        }

        internal int ExitTemplate(Node previousFont, int containerToken, bool reasonSet)
        {
            addressSet = previousFont;
            rootUserData = containerToken;
            return this.ProcessOutline(reasonSet);
        }

        private int ProcessOutline(bool previousFont)
        {
            if (this.reasonCount != null)
            {
                throw new BuilderSettings(BitmapOptions.ListMethod(539895));
            }

            lastMessage = new DriveSerializer();
            lastMessage.InsertServer = previousFont;

            return this.lastMessage.PrintFile(this, addressSet, rootUserData, rootLog);
        }

        internal int ListImage(NetworkConverter previousFont)
        {
            if (this.lastMessage == null)
            {
                throw new BuilderSettings(BitmapOptions.ListMethod(540039));
            }

            return lastMessage.DisableStore(previousFont);
        }

        /// <summary>
        /// Drops the DriveSerializer without calling into it and always returns 0.
        /// </summary>
        internal int SortClient()
        {
            if (this.lastMessage == null)
            {
                throw new BuilderSettings(BitmapOptions.ListMethod(540039));
            }

            lastMessage = null;

            return 0;
        }

        internal void ListTextFile()
        {
            if (this.lastMessage == null)
            {
                throw new BuilderSettings(BitmapOptions.ListMethod(540039));
            }

            this.lastMessage.ToggleDomain();
        }

        internal int SearchSelection(Node previousFont, GroupHelper containerToken)
        {
            if (this.lastMessage == null)
            {
                throw new BuilderSettings(BitmapOptions.ListMethod(540039));
            }

            return lastMessage.LoadBuilder(previousFont, containerToken);
        }

        internal int CloseNode(byte[] previousFont)
        {
            if (this.reasonCount != null)
            {
                return reasonCount.LoadActivator(previousFont);
            }

            if (this.lastMessage != null)
            {
                return lastMessage.CloneOptions(previousFont);
            }

            throw new BuilderSettings(BitmapOptions.ListMethod(540074));
        }

        /// <summary>
        /// Needs an active DriveSerializer. Copies as much of its pending output as fits in the
        /// free space, then advances both offsets and the total. Example: with 100 pending and 40
        /// free, it copies 40, leaving 60 pending and no space. Once nothing is pending, the read
        /// offset returns to 0.
        /// </summary>
        internal void ClearClient()
        {
            int copyLen = this.lastMessage.syncObjectInitialized;

            if (copyLen > this.outputMap)
            {
                copyLen = this.outputMap;
            }

            if (copyLen == 0)
            {
                return;
            }

            // Both buffers must hold the start offset and the whole copy. The message reports the
            // pending buffer length and the pending count.
            if (lastMessage.timerSet.Length <= this.lastMessage.lastUrl ||
                this.sessionSet.Length <= queryMap ||
                lastMessage.timerSet.Length < lastMessage.lastUrl + copyLen ||
                this.sessionSet.Length < queryMap + copyLen)
            {
                throw new BuilderSettings(string.Format(BitmapOptions.ListMethod(540131),
                                                             (object)lastMessage.timerSet.Length,
                                                             (object)lastMessage.syncObjectInitialized));
            }

            Array.Copy(lastMessage.timerSet, this.lastMessage.lastUrl, this.sessionSet, queryMap, copyLen);

            queryMap += copyLen;
            this.lastMessage.lastUrl += copyLen;
            idEnabled += copyLen;
            outputMap -= copyLen;
            this.lastMessage.syncObjectInitialized -= copyLen;

            if (lastMessage.syncObjectInitialized == 0)
            {
                lastMessage.lastUrl = 0;
            }
        }

        /// <summary>
        /// Copies up to the requested count of available input and returns how many bytes it
        /// copied. It returns 0 when the input is exhausted or the request is 0. It needs an active
        /// DriveSerializer, whose InsertServer flag decides whether versionAvailable is updated
        /// over these bytes.
        /// </summary>
        internal int SelectMemory(byte[] previousFont, int containerToken, int reasonSet)
        {
            int copyLen = this.reasonSet;
            if (copyLen > reasonSet)
            {
                copyLen = reasonSet;
            }

            if (copyLen == 0)
            {
                return 0;
            }

            this.reasonSet -= copyLen;

            if (lastMessage.InsertServer)
            {
                versionAvailable = TextFileEditor.DisconnectToolbar(versionAvailable, this.previousFont, this.containerToken, copyLen);
            }

            Array.Copy(this.previousFont, this.containerToken, previousFont, containerToken, copyLen);

            this.containerToken += copyLen;
            idInitialized += copyLen;

            return copyLen;
        }
    }
}
