/*
 * Builds and writes numbered messages. childGenerator holds a code, CleanConfig turns that code
 * into a format string through the BuilderManager cases, and ReduceStub formats it with the
 * arguments in propStoreAvailable. RebuildPackage writes the resulting text to the console.
 * PublishAddin writes it and then throws it inside an Exception. UnregisterIcon decides from a
 * level and two counters whether to write it. Every member is virtual, so a subclass can replace
 * the lookup, the formatting or the output.
 */
using System;
using System.Globalization;

namespace MivaFen.Inspector
{
    class ResourceProvider
    {
        /// <summary>
        /// Message code that ReduceStub passes to CleanConfig, where it is cast to BuilderManager.
        /// </summary>
        internal int childGenerator;
        /// <summary>
        /// Arguments for string.Format in ReduceStub. That method replaces them when the code has
        /// no message of its own.
        /// </summary>
        internal object[] propStoreAvailable;
        /// <summary>
        /// Threshold exposed read/write through the reasonMap property and compared against levels
        /// in UnregisterIcon.
        /// </summary>
        internal int previousId;
        /// <summary>
        /// Advanced by UnregisterIcon below its threshold and reset by InsertSolution; outside code
        /// can only read it, through optionsMap.
        /// </summary>
        internal int outputMap;

        public ResourceProvider() { }

        /// <summary>
        /// Read/write view of previousId, the threshold that UnregisterIcon compares levels
        /// against.
        /// </summary>
        public int reasonMap
        {
            get { return previousId; }
            set { previousId = value; }
        }

        /// <summary>
        /// Read-only view of outputMap, so callers cannot reset it except through InsertSolution.
        /// </summary>
        public int optionsMap
        {
            get { return outputMap; }
        }

        /// <summary>
        /// ReduceStub runs twice here, once inside RebuildPackage for the console line and once for
        /// the exception text. Both calls give the same text because the code does not change
        /// between them. Execution never returns normally from this method.
        /// </summary>
        public virtual void PublishAddin()
        {
            RebuildPackage();
            throw new Exception(ReduceStub());
        }
        /// <summary>
        /// A level below the first ToggleSolution threshold prints when outputMap is still zero or
        /// previousId has reached a second threshold, and advances outputMap either way. Any other
        /// level prints only when previousId is at least that level. For example, with previousId 5
        /// and both levels at or above the first threshold, level 5 prints and level 7 does not.
        /// </summary>
        public virtual void UnregisterIcon(int level)
        {
            if (level < AssemblyTypePageScope.ToggleSolution(2690812))
            {
                if (outputMap == 0 || previousId >= AssemblyTypePageScope.ToggleSolution(2690816))
                    RebuildPackage();
                // Advanced even when nothing was printed, so after the first low-level call,
                // printing on this branch can depend on previousId alone.
                outputMap += AssemblyTypePageScope.ToggleSolution(2690820);
            }
            else
            {
                if (previousId >= level)
                    RebuildPackage();
            }
        }
        public virtual void RebuildPackage()
        {
            // Formats again on every call, so the output reflects the current code and arguments.
            System.Console.WriteLine(ReduceStub());
        }
        public virtual string ReduceStub()
        {
            // CleanConfig returns null for any code without a case.
            string message = CleanConfig(childGenerator);
            if (message == null)
            {
                // Fallback for an unmatched code: a new argument array holds the original code at
                // a ToggleSolution index, replaces propStoreAvailable, and a fallback code's
                // message is loaded to be formatted with it.
                object[] args = new Object[AssemblyTypePageScope.ToggleSolution(2690824)];
                args[AssemblyTypePageScope.ToggleSolution(2690828)] = childGenerator;
                propStoreAvailable = args;
                message = CleanConfig(AssemblyTypePageScope.ToggleSolution(2690832));
            }
            // propStoreAvailable must be non-null here, because string.Format throws
            // ArgumentNullException for a null argument array. It also needs an entry for every
            // placeholder in the message, or string.Format throws FormatException.
            return string.Format(CultureInfo.CurrentCulture, message, propStoreAvailable);
        }
        public virtual void InsertSolution()
        {
            // Resets the counter and the code to ToggleSolution values, which changes both the
            // next UnregisterIcon decision and the message ReduceStub builds.
            outputMap = AssemblyTypePageScope.ToggleSolution(2690836);
            childGenerator = AssemblyTypePageScope.ToggleSolution(2690840);
        }
        /// <summary>
        /// The int is cast to BuilderManager without a range check, and each case returns the
        /// string stored at its own PrintDrive index. A code with no case, including one that
        /// matches no enum member, falls through to null, which ReduceStub handles with its
        /// fallback.
        /// </summary>
        protected virtual string CleanConfig(int code)
        {
            switch ((BuilderManager)code)
            {
                // The same code, BuilderManager.reasonMap, is sent to owner.lastUri by
                // PartitionLoader and to stream.lastUri by TemplateDesigner.
                case BuilderManager.reasonMap:
                    return VectorTypePageScope.PrintDrive(694552);
                case BuilderManager.childGenerator:
                    return VectorTypePageScope.PrintDrive(694597);
                case BuilderManager.propStoreAvailable:
                    return VectorTypePageScope.PrintDrive(694648);
                case BuilderManager.previousId:
                    return VectorTypePageScope.PrintDrive(694711);
                case BuilderManager.outputMap:
                    return VectorTypePageScope.PrintDrive(694752);
                case BuilderManager.optionsMap:
                    return VectorTypePageScope.PrintDrive(694809);
                case BuilderManager.lastUri:
                    return VectorTypePageScope.PrintDrive(694910);
                case BuilderManager.cancelPosition:
                    return VectorTypePageScope.PrintDrive(695050);
                case BuilderManager.managerSet:
                    return VectorTypePageScope.PrintDrive(695111);
                case BuilderManager.pathCollection:
                    return VectorTypePageScope.PrintDrive(695156);
                case BuilderManager.userDataAvailable:
                    return VectorTypePageScope.PrintDrive(695199);
                case BuilderManager.wrapperSet:
                    return VectorTypePageScope.PrintDrive(695238);
                case BuilderManager.wrapperAvailable:
                    return VectorTypePageScope.PrintDrive(695333);
                case BuilderManager.firstGenerator:
                    return VectorTypePageScope.PrintDrive(695404);
                case BuilderManager.logAvailable:
                    return VectorTypePageScope.PrintDrive(695521);
                // Each remaining case follows the same pattern: one enum member maps to one string
                // index, so adding a message needs both a BuilderManager member and a case here.
                case BuilderManager.filterHandle:
                    return VectorTypePageScope.PrintDrive(695632);
                case BuilderManager.userData:
                    return VectorTypePageScope.PrintDrive(695677);
                case BuilderManager.variableCount:
                    return VectorTypePageScope.PrintDrive(695742);
                // TemplateDesigner.reasonMap uses this same PrintDrive index for its
                // InvalidOperationException text, so both show the same string.
                case BuilderManager.generatorSet:
                    return VectorTypePageScope.PrintDrive(695827);
                case BuilderManager.cancelCollection:
                    return VectorTypePageScope.PrintDrive(695880);
                case BuilderManager.firstVariable:
                    return VectorTypePageScope.PrintDrive(695965);
                case BuilderManager.currentGenerator:
                    return VectorTypePageScope.PrintDrive(696020);
                case BuilderManager.wrapperCache:
                    return VectorTypePageScope.PrintDrive(696093);
                case BuilderManager.captionCount:
                    return VectorTypePageScope.PrintDrive(696172);
                case BuilderManager.colorPosition:
                    return VectorTypePageScope.PrintDrive(696245);
                case BuilderManager.currentData:
                    return VectorTypePageScope.PrintDrive(696284);
                case BuilderManager.colorDisposed:
                    return VectorTypePageScope.PrintDrive(696327);
                case BuilderManager.caption:
                    return VectorTypePageScope.PrintDrive(696366);
                case BuilderManager.cancelCache:
                    return VectorTypePageScope.PrintDrive(696405);
                case BuilderManager.variableHeader:
                    return VectorTypePageScope.PrintDrive(696478);
                case BuilderManager.messageEnabled:
                    return VectorTypePageScope.PrintDrive(696543);
                case BuilderManager.handlerHeader:
                    return VectorTypePageScope.PrintDrive(696636);
                case BuilderManager.querySet:
                    return VectorTypePageScope.PrintDrive(696715);
                case BuilderManager.previousKeywords:
                    return VectorTypePageScope.PrintDrive(696780);
                case BuilderManager.activeLock:
                    return VectorTypePageScope.PrintDrive(696845);
                case BuilderManager.categoryAvailable:
                    return VectorTypePageScope.PrintDrive(696940);
                case BuilderManager.previousWrapper:
                    return VectorTypePageScope.PrintDrive(696973);
                case BuilderManager.variableLength:
                    return VectorTypePageScope.PrintDrive(697028);
                case BuilderManager.urlCollection:
                    return VectorTypePageScope.PrintDrive(697153);
                case BuilderManager.firstReason:
                    return VectorTypePageScope.PrintDrive(697230);
                case BuilderManager.reasonList:
                    return VectorTypePageScope.PrintDrive(697307);
                case BuilderManager.keywords:
                    return VectorTypePageScope.PrintDrive(697346);
                case BuilderManager.timerMap:
                    return VectorTypePageScope.PrintDrive(697437);
                case BuilderManager.optionsHeader:
                    return VectorTypePageScope.PrintDrive(697520);
                case BuilderManager.lockAvailable:
                    return VectorTypePageScope.PrintDrive(697597);
                case BuilderManager.currentReason:
                    return VectorTypePageScope.PrintDrive(697664);
                case BuilderManager.lockHeader:
                    return VectorTypePageScope.PrintDrive(697751);
                case BuilderManager.activeVariable:
                    return VectorTypePageScope.PrintDrive(697844);
                case BuilderManager.handlerCache:
                    return VectorTypePageScope.PrintDrive(697905);
                case BuilderManager.outputHandle:
                    return VectorTypePageScope.PrintDrive(697998);
                case BuilderManager.generatorLength:
                    return VectorTypePageScope.PrintDrive(698079);
                case BuilderManager.lastOptions:
                    return VectorTypePageScope.PrintDrive(698158);
                case BuilderManager.pathEnabled:
                    return VectorTypePageScope.PrintDrive(698245);
                case BuilderManager.messageToken:
                    return VectorTypePageScope.PrintDrive(698334);
                case BuilderManager.idEnabled:
                    return VectorTypePageScope.PrintDrive(698429);
                case BuilderManager.parentLog:
                    return VectorTypePageScope.PrintDrive(698516);
                case BuilderManager.parentSyncObject:
                    return VectorTypePageScope.PrintDrive(698605);
                case BuilderManager.propStoreSet:
                    return VectorTypePageScope.PrintDrive(698692);
                case BuilderManager.childVersion:
                    return VectorTypePageScope.PrintDrive(698775);
                case BuilderManager.wrapperInstance:
                    return VectorTypePageScope.PrintDrive(698840);
                case BuilderManager.namesCache:
                    return VectorTypePageScope.PrintDrive(698917);
                case BuilderManager.lineMap:
                    return VectorTypePageScope.PrintDrive(699040);
                case BuilderManager.dataDisposed:
                    return VectorTypePageScope.PrintDrive(699184);
                case BuilderManager.uriMap:
                    return VectorTypePageScope.PrintDrive(699269);
                case BuilderManager.reasonHandle:
                    return VectorTypePageScope.PrintDrive(699358);
                case BuilderManager.parentPath:
                    return VectorTypePageScope.PrintDrive(699443);
                case BuilderManager.parentQuery:
                    return VectorTypePageScope.PrintDrive(699502);
                case BuilderManager.fontCount:
                    return VectorTypePageScope.PrintDrive(699589);
                case BuilderManager.previousSyncObject:
                    return VectorTypePageScope.PrintDrive(699644);
                case BuilderManager.lastFilter:
                    return VectorTypePageScope.PrintDrive(699669);
                case BuilderManager.nextHandler:
                    return VectorTypePageScope.PrintDrive(699796);
                case BuilderManager.lastReason:
                    return VectorTypePageScope.PrintDrive(699913);
                case BuilderManager.sessionSet:
                    return VectorTypePageScope.PrintDrive(700034);
                case BuilderManager.captionToken:
                    return VectorTypePageScope.PrintDrive(700131);
                case BuilderManager.filterCollection:
                    return VectorTypePageScope.PrintDrive(700200);
                case BuilderManager.previousGenerator:
                    return VectorTypePageScope.PrintDrive(700283);
                case BuilderManager.containerCache:
                    return VectorTypePageScope.PrintDrive(700336);
                case BuilderManager.containerMap:
                    return VectorTypePageScope.PrintDrive(700463);
                case BuilderManager.messageInitialized:
                    return VectorTypePageScope.PrintDrive(700540);
                case BuilderManager.lineSet:
                    return VectorTypePageScope.PrintDrive(700589);
                case BuilderManager.lastVariable:
                    return VectorTypePageScope.PrintDrive(700662);
                case BuilderManager.addressHeader:
                    return VectorTypePageScope.PrintDrive(700741);
                case BuilderManager.namesDisposed:
                    return VectorTypePageScope.PrintDrive(700754);
                case BuilderManager.dataPosition:
                    return VectorTypePageScope.PrintDrive(700867);
                case BuilderManager.lastMessage:
                    return VectorTypePageScope.PrintDrive(700992);
                case BuilderManager.activeCancel:
                    return VectorTypePageScope.PrintDrive(701061);
                case BuilderManager.generatorID:
                    return VectorTypePageScope.PrintDrive(701090);
                case BuilderManager.node:
                    return VectorTypePageScope.PrintDrive(701149);
                case BuilderManager.userDataToken:
                    return VectorTypePageScope.PrintDrive(701214);
                case BuilderManager.nodeInstance:
                    return VectorTypePageScope.PrintDrive(701279);
                case BuilderManager.lineList:
                    return VectorTypePageScope.PrintDrive(701413);
                case BuilderManager.queryList:
                    return VectorTypePageScope.PrintDrive(701530);
                case BuilderManager.lastLock:
                    return VectorTypePageScope.PrintDrive(701639);
                case BuilderManager.nodePosition:
                    return VectorTypePageScope.PrintDrive(701748);
                case BuilderManager.line:
                    return VectorTypePageScope.PrintDrive(701825);
                case BuilderManager.namesPosition:
                    return VectorTypePageScope.PrintDrive(701902);
                case BuilderManager.versionHandle:
                    return VectorTypePageScope.PrintDrive(702038);
                case BuilderManager.namesCount:
                    return VectorTypePageScope.PrintDrive(702163);
                case BuilderManager.timerAvailable:
                    return VectorTypePageScope.PrintDrive(702260);
                case BuilderManager.childWindow:
                    return VectorTypePageScope.PrintDrive(702331);
                case BuilderManager.cancelHandle:
                    return VectorTypePageScope.PrintDrive(702428);
                case BuilderManager.windowMap:
                    return VectorTypePageScope.PrintDrive(702481);
                case BuilderManager.parentCaption:
                    return VectorTypePageScope.PrintDrive(702598);
                case BuilderManager.parentReason:
                    return VectorTypePageScope.PrintDrive(702683);
                case BuilderManager.previousSession: 
                    return VectorTypePageScope.PrintDrive(702768);
            }

            // Reached for any code not listed above, and ReduceStub relies on this null to trigger
            // its fallback.
            return null;
        }
    }
}
