/*
 * Cuts a polyline into dashes. Callers first load ink/gap pairs with SearchPlugin and a phase with
 * FormatMenuItem. Each subpath is then fed as LoadStub, a series of DisconnectProcess vertices and
 * DisableStub, and after that FreePlugin is pulled for output points until it returns 0. The
 * vertices live in a CommandSite, and the walk moves two cursors together, one over the polyline
 * segments and one over the dash array, advancing whichever runs out first. Each output point is
 * tagged 1 when it ends a gap or opens the subpath, and 2 when it ends an ink stretch.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    using System;

    internal class DeviceTable : DriveContext
    {
        /// <summary>
        /// States of the walk: dashing while vertices are still being collected, start once the
        /// list is finished, closed while a walk is running, counting when the subpath is
        /// exhausted.
        /// </summary>
        private enum SolutionLoader
        {
            dashing = 0,
            start,
            closed,
            counting
        }

        private const int dashMaxCount = 32;

        /// <summary>
        /// Dash lengths as SearchPlugin writes them, ink at even indices and gap at odd ones; 32
        /// slots hold at most 16 pairs.
        /// </summary>
        private double[] windowID;

        private double messageLength;

        /// <summary>
        /// Number of filled dash slots; it stays even because SearchPlugin writes in pairs.
        /// </summary>
        private uint firstUserData;

        /// <summary>
        /// Signed phase from FormatMenuItem; FreePlugin rewinds to it at each subpath only when it
        /// is not negative.
        /// </summary>
        private double idInstance;

        /// <summary>
        /// Length trimmed from the end of each subpath in DisableStub; the constructor sets 0,
        /// which SearchDialog treats as no trimming.
        /// </summary>
        private double variableInitialized;

        /// <summary>
        /// Distance already consumed inside the current dash entry.
        /// </summary>
        private double versionHeader;

        /// <summary>
        /// Index of the current dash entry; wraps to 0 after the last filled slot.
        /// </summary>
        private uint pathID;

        /// <summary>
        /// Length of the current segment not yet emitted.
        /// </summary>
        private double lastKeywords;

        /// <summary>
        /// Vertex where the current segment starts; its firstUserData is used as the segment
        /// length.
        /// </summary>
        private OptionsSet generatorDisposed;

        private OptionsSet rootData;

        private CommandSite managerList;

        /// <summary>
        /// Non-zero for a closed subpath, which lets the walk run one extra segment back to vertex
        /// 0.
        /// </summary>
        private int parentUserData;

        private SolutionLoader userDataMap;

        /// <summary>
        /// Index of the vertex the walk is heading for.
        /// </summary>
        private int lastContainer;

        internal DeviceTable()
        {
            this.windowID = new double[32];
            this.managerList = new CommandSite();
            this.userDataMap = SolutionLoader.dashing;
            this.variableInitialized = 0.0;
        }

        internal void ReduceAspect()
        {
            this.messageLength = 0.0;
            this.firstUserData = 0u;
            this.versionHeader = 0.0;
            this.pathID = 0u;
        }

        /// <summary>
        /// Adds one ink/gap pair; once all 32 slots are filled, further pairs are ignored.
        /// </summary>
        internal void SearchPlugin(double ink, double skip)
        {
            if (this.firstUserData < 32u)
            {
                this.messageLength += ink + skip;
                this.windowID[(int)this.firstUserData++] = ink;
                this.windowID[(int)this.firstUserData++] = skip;
            }
        }

        /// <summary>
        /// Keeps the signed phase for later rewinds and places the dash cursor at its absolute
        /// value.
        /// </summary>
        internal void FormatMenuItem(double offset)
        {
            this.idInstance = offset;
            this.ConnectConnection(Math.Abs(offset));
        }

        /// <summary>
        /// Moves the dash cursor offset units into the pattern, wrapping as needed. Example with
        /// pattern {3, 2} and offset 4: 4 exceeds 3, so offset becomes 1 and the index moves to 1;
        /// 1 fits within 2, so the cursor stops one unit into the gap.
        /// </summary>
        internal void ConnectConnection(double offset)
        {
            this.pathID = 0u;
            this.versionHeader = 0.0;
            while (offset > 0.0)
            {
                if (offset <= this.windowID[(int)this.pathID])
                {
                    this.versionHeader = offset;
                    offset = 0.0;
                    continue;
                }
                offset -= this.windowID[(int)this.pathID];
                this.pathID += 1u;
                this.versionHeader = 0.0;
                if (this.pathID >= this.firstUserData)
                {
                    this.pathID = 0u;
                }
            }
        }

        internal override void LoadStub()
        {
            this.userDataMap = SolutionLoader.dashing;
            this.managerList.idLength.Clear();
            this.parentUserData = 0;
        }

        /// <summary>
        /// Commands for which FreeStub holds and those for which BuildProject holds reach the
        /// vertex list through different CommandSite calls; any other command only sets the closed
        /// flag.
        /// </summary>
        internal override void DisconnectProcess(double x0, double y0, int flag)
        {
            this.userDataMap = SolutionLoader.dashing;
            if (FunctionSettings.FreeStub(flag))
            {
                this.managerList.RemoveMethod(new OptionsSet(x0, y0));
            }
            else if (FunctionSettings.BuildProject(flag))
            {
                this.managerList.QuoteXmlFile(new OptionsSet(x0, y0));
            }
            else
            {
                this.parentUserData = FunctionSettings.DisconnectProcess(flag);
            }
        }

        /// <summary>
        /// Finishes collection only once: the list is finalized with the closed flag and trimmed. A
        /// later call skips that step and just resets the walk to the first vertex.
        /// </summary>
        internal override void DisableStub(int pad_end)
        {
            if (this.userDataMap == SolutionLoader.dashing)
            {
                this.managerList.ReduceResource(this.parentUserData != 0);
                this.SearchDialog(this.managerList, this.variableInitialized, this.parentUserData);
            }
            this.userDataMap = SolutionLoader.start;
            this.lastContainer = 0;
        }

        /// <summary>
        /// Shortens the polyline by ink from its end. Whole trailing segments are dropped while
        /// their stored length fits in what is left, then the last vertex slides back along the
        /// remaining last segment. Example: a last segment of length 10 with 4 left gives (10 - 4)
        /// / 10 = 0.6, so the vertex lands 60% of the way from the previous vertex.
        /// </summary>
        internal void SearchDialog(CommandSite mp, double ink, int pad_end = 0)
        {
            if (ink > 0.0 && mp.idLength.Count > 1)
            {
                for (int num = mp.idLength.Count - 2; num >= 0; num--)
                {
                    double firstUserData = mp.idLength[num].firstUserData;
                    if (firstUserData > ink)
                    {
                        break;
                    }
                    mp.idLength.RemoveAt(mp.idLength.Count - 1);
                    ink -= firstUserData;
                }
                // Too little is left to form a segment, so the whole list is emptied.
                if (mp.idLength.Count < 2)
                {
                    mp.idLength.Clear();
                    return;
                }
                int num2 = mp.idLength.Count - 1;
                OptionsSet optionsSet = mp.idLength[num2 - 1];
                OptionsSet optionsSet2 = mp.idLength[num2];
                double firstUserData2 = optionsSet.firstUserData;
                double num3 = (firstUserData2 - ink) / firstUserData2;
                double windowID = optionsSet.windowID + (optionsSet2.windowID - optionsSet.windowID) * num3;
                double messageLength = optionsSet.messageLength + (optionsSet2.messageLength - optionsSet.messageLength) * num3;
                optionsSet2.windowID = windowID;
                optionsSet2.messageLength = messageLength;
                // When the ClearImage check between the two end vertices fails, the moved vertex
                // is removed.
                if (!optionsSet.ClearImage(optionsSet2))
                {
                    mp.idLength.RemoveAt(mp.idLength.Count - 1);
                }
                mp.ReduceResource(pad_end != 0);
            }
        }

        internal override int FreePlugin(ref double x, ref double y)
        {
            int num = 1;
            while (!FunctionSettings.CheckDevice(num))
            {
                switch (this.userDataMap)
                {
                    case SolutionLoader.dashing:
                    case SolutionLoader.start:
                        if (this.userDataMap == SolutionLoader.dashing)
                        {
                            this.DisableStub(0);
                        }
                        // With no complete ink/gap pair or fewer than two vertices there is
                        // nothing to dash, and the call ends with 0.
                        if (this.firstUserData < 2u || this.managerList.idLength.Count < 2)
                        {
                            num = 0;
                            break;
                        }
                        this.userDataMap = SolutionLoader.closed;
                        this.lastContainer = 1;
                        this.generatorDisposed = this.managerList.idLength[0];
                        this.rootData = this.managerList.idLength[1];
                        this.lastKeywords = this.generatorDisposed.firstUserData;
                        x = this.generatorDisposed.windowID;
                        y = this.generatorDisposed.messageLength;
                        // Each subpath restarts the pattern at the phase; with a negative phase
                        // the pattern carries on from where the previous subpath left it.
                        if (this.idInstance >= 0.0)
                        {
                            this.ConnectConnection(this.idInstance);
                        }
                        return 1;
                    case SolutionLoader.closed:
                        {
                            // num2 is what remains of the current dash entry; the code is 1 when
                            // that entry is a gap (odd index) and 2 when it is ink.
                            double num2 = this.windowID[(int)this.pathID] - this.versionHeader;
                            int result = ((this.pathID & 1u) != 0u) ? 1 : 2;
                            // The segment outlasts the dash entry, so the point where the entry
                            // ends is interpolated back from rootData by the remaining length.
                            // Example: segment (0,0)-(10,0), pattern {3, 2} from its start: calls
                            // yield x = 3 (code 2), 5 (code 1), 8 (code 2), then the vertex at 10
                            // (code 1) with the gap fully consumed.
                            if (this.lastKeywords > num2)
                            {
                                this.lastKeywords -= num2;
                                this.pathID += 1u;
                                if (this.pathID >= this.firstUserData)
                                {
                                    this.pathID = 0u;
                                }
                                this.versionHeader = 0.0;
                                x = this.rootData.windowID - (this.rootData.windowID - this.generatorDisposed.windowID) * this.lastKeywords / this.generatorDisposed.firstUserData;
                                y = this.rootData.messageLength - (this.rootData.messageLength - this.generatorDisposed.messageLength) * this.lastKeywords / this.generatorDisposed.firstUserData;
                                return result;
                            }
                            // The segment ends inside the dash entry: its end vertex is emitted
                            // and the next segment starts, carrying the partial dash offset.
                            this.versionHeader += this.lastKeywords;
                            x = this.rootData.windowID;
                            y = this.rootData.messageLength;
                            this.lastContainer++;
                            this.generatorDisposed = this.rootData;
                            this.lastKeywords = this.generatorDisposed.firstUserData;
                            if (this.parentUserData == 0)
                            {
                                if (this.lastContainer >= this.managerList.idLength.Count)
                                {
                                    this.userDataMap = SolutionLoader.counting;
                                    return result;
                                }
                                this.rootData = this.managerList.idLength[this.lastContainer];
                                return result;
                            }
                            else
                            {
                                // For a closed subpath lastContainer may reach Count, and that
                                // segment then ends at vertex 0.
                                if (this.lastContainer > this.managerList.idLength.Count)
                                {
                                    this.userDataMap = SolutionLoader.counting;
                                    return result;
                                }
                                this.rootData = this.managerList.idLength[(this.lastContainer >= this.managerList.idLength.Count) ? 0 : this.lastContainer];
                                return result;
                            }
                        }
                    case SolutionLoader.counting:
                        num = 0;
                        break;
                }
            }
            return 0;
        }
    }
}
