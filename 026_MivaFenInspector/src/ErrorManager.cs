/*
 * Keeps a current message code with its format arguments, a trace level and a warning count, and
 * turns them into console output or an exception. EmitMessage decides from a severity level
 * whether to print, and it counts levels below its threshold as warnings. OutputMessage and
 * ErrorExit both go through FormatMessage, which looks up the text in GetMessageText and formats
 * it with messageParameters under the current culture. messageCode and messageParameters have no
 * property, so they are set through the internal fields before formatting. Reset puts the count
 * and code back to fixed values between runs. Every method is virtual, so a subclass can replace
 * the text table or the output target.
 */
namespace MivaFen.Inspector
{
    using System;
    using System.Globalization;

    internal class ErrorManager
    {
        /// <summary>
        /// Code looked up by GetMessageText. It is cast to DiskListContextEditor there without a
        /// check, so any int is accepted, and a value without a case yields the fallback text.
        /// </summary>
        internal int messageCode;

        /// <summary>
        /// Arguments for the numbered placeholders of the looked-up text. FormatMessage replaces
        /// this array when the code is unknown, so in that case the arguments set by the caller are
        /// discarded.
        /// </summary>
        internal object[] messageParameters;

        /// <summary>
        /// Verbosity threshold. EmitMessage prints a trace-level message only when this is at least
        /// the message level, so raising it prints more.
        /// </summary>
        internal int traceLevel;

        /// <summary>
        /// Counts every below-threshold message passed to EmitMessage, whether it was printed or
        /// not.
        /// </summary>
        internal int warningCount;

        public ErrorManager()
        {
        }

        public int TraceLevel
        {
            get
            {
                return this.traceLevel;
            }

            set
            {
                this.traceLevel = value;
            }
        }

        /// <summary>
        /// There is no setter; the count rises through EmitMessage and is set back through Reset.
        /// </summary>
        public int WarningCount
        {
            get
            {
                return this.warningCount;
            }
        }

        /// <summary>
        /// Prints the message and then throws it as a plain Exception, formatting twice. After the
        /// first call, an unknown code still fails the lookup on the second call, so both calls
        /// take the fallback path and produce the same text.
        /// </summary>
        public virtual void ErrorExit()
        {
            OutputMessage();
            throw new Exception(FormatMessage());
        }

        /// <summary>
        /// Levels at or above the threshold are traced only when traceLevel is at least that
        /// level. Levels below it are counted in warningCount, and only the first one, or every
        /// one once traceLevel is high enough, gets printed.
        /// </summary>
        public virtual void EmitMessage(int level)
        {
            // Trace branch: warningCount is left untouched here, whatever traceLevel is.
            if (level >= PaneManagerContextEditor.SaveLine(2930076))
            {
                if (traceLevel >= level)
                {
                    OutputMessage();
                }
            }
            else
            {
                // The count is tested before the increment below, so this check sees only earlier
                // warnings, not the current one.
                if (warningCount == 0 || traceLevel >= PaneManagerContextEditor.SaveLine(2930080))
                {
                    OutputMessage();
                }

                // The increment happens even when nothing was printed, so WarningCount also
                // includes suppressed warnings.
                warningCount += PaneManagerContextEditor.SaveLine(2930084);
            }
        }

        public virtual void OutputMessage()
        {
            // Output goes to standard output through Console, not to the error stream; a subclass
            // can override this method to send messages elsewhere.
            Console.WriteLine(FormatMessage());
        }

        /// <summary>
        /// Looks up the text for messageCode. An unknown code falls back to a generic text,
        /// with the code itself placed in the arguments so it still appears in the output.
        /// </summary>
        public virtual string FormatMessage()
        {
            // GetMessageText is virtual, so an override may return null; null is handled the same
            // as the built-in fallback text.
            string text = GetMessageText(messageCode);
            // An unknown code is detected by comparing against the same string id that
            // GetMessageText returns in its default branch, so any code whose own text equals that
            // string is treated as unknown too.
            if (text == null || text == IconConverterContextEditor.NavigateXmlFile(776923))
            {
                // The array size and the slot that receives the code both come from the lookup
                // table, and that slot must lie inside the new array or the assignment throws
                // IndexOutOfRangeException.
                messageParameters = new object[PaneManagerContextEditor.SaveLine(2930088)];
                messageParameters[PaneManagerContextEditor.SaveLine(2930092)] = messageCode;
                // The fallback text is itself fetched by a fixed code. If that code had no case in
                // the switch, the default string would be returned and formatted instead.
                text = GetMessageText(PaneManagerContextEditor.SaveLine(2930096));
            }

            // string.Format throws FormatException when the text has a placeholder index past the
            // end of messageParameters, and it throws ArgumentNullException when messageParameters
            // is null.
            return string.Format(CultureInfo.CurrentCulture, text, messageParameters);
        }

        public virtual void Reset()
        {
            // traceLevel and messageParameters are not touched here, so the verbosity setting and
            // the old arguments survive a reset.
            warningCount = PaneManagerContextEditor.SaveLine(2930100);
            messageCode = PaneManagerContextEditor.SaveLine(2930104);
        }

        /// <summary>
        /// Maps each message code to its text. Codes not listed fall through to the default text
        /// after the switch, which FormatMessage recognises as an unknown code.
        /// </summary>
        protected virtual string GetMessageText(int messageCode)
        {
            // The cast is unchecked, so any int reaches the switch; values without a case drop to
            // the return after it.
            switch ((DiskListContextEditor)messageCode)
            {
                // Each case returns one table string by its own id. When a text has numbered
                // placeholders, the caller must have set matching messageParameters, or
                // string.Format in FormatMessage throws.
                case DiskListContextEditor.managerInitialized:
                    return IconConverterContextEditor.NavigateXmlFile(776968);
                case DiskListContextEditor.activeMessage:
                    return IconConverterContextEditor.NavigateXmlFile(777019);
                case DiskListContextEditor.lastPropStore:
                    return IconConverterContextEditor.NavigateXmlFile(777082);
                case DiskListContextEditor.childVariable:
                    return IconConverterContextEditor.NavigateXmlFile(777123);
                case DiskListContextEditor.messageCollection:
                    return IconConverterContextEditor.NavigateXmlFile(777180);
                case DiskListContextEditor.activeManager:
                    return IconConverterContextEditor.NavigateXmlFile(777281);
                case DiskListContextEditor.addressAvailable:
                    return IconConverterContextEditor.NavigateXmlFile(777421);
                case DiskListContextEditor.lockMap:
                    return IconConverterContextEditor.NavigateXmlFile(777482);
                case DiskListContextEditor.rootUri:
                    return IconConverterContextEditor.NavigateXmlFile(777527);
                case DiskListContextEditor.currentName:
                    return IconConverterContextEditor.NavigateXmlFile(777570);
                case DiskListContextEditor.categoryEnabled:
                    return IconConverterContextEditor.NavigateXmlFile(777609);
                case DiskListContextEditor.childAddress:
                    return IconConverterContextEditor.NavigateXmlFile(777704);
                case DiskListContextEditor.logHeader:
                    return IconConverterContextEditor.NavigateXmlFile(777775);
                case DiskListContextEditor.sessionEnabled:
                    return IconConverterContextEditor.NavigateXmlFile(777892);
                case DiskListContextEditor.dataHeader:
                    return IconConverterContextEditor.NavigateXmlFile(778003);
                case DiskListContextEditor.categorySet:
                    return IconConverterContextEditor.NavigateXmlFile(778048);
                case DiskListContextEditor.nextWrapper:
                    return IconConverterContextEditor.NavigateXmlFile(778113);
                // This string id is also the message of the InvalidOperationException in
                // ActivityDictionaryContextEditor.lineAvailable, so that exception shows the same
                // text.
                case DiskListContextEditor.managerEnabled:
                    return IconConverterContextEditor.NavigateXmlFile(778198);
                case DiskListContextEditor.idAvailable:
                    return IconConverterContextEditor.NavigateXmlFile(778251);
                case DiskListContextEditor.rootWindow:
                    return IconConverterContextEditor.NavigateXmlFile(778336);
                case DiskListContextEditor.sessionDisposed:
                    return IconConverterContextEditor.NavigateXmlFile(778391);
                case DiskListContextEditor.firstPath:
                    return IconConverterContextEditor.NavigateXmlFile(778464);
                case DiskListContextEditor.lineHeader:
                    return IconConverterContextEditor.NavigateXmlFile(778543);
                case DiskListContextEditor.reasonPosition:
                    return IconConverterContextEditor.NavigateXmlFile(778616);
                case DiskListContextEditor.nameCount:
                    return IconConverterContextEditor.NavigateXmlFile(778655);
                case DiskListContextEditor.currentCategory:
                    return IconConverterContextEditor.NavigateXmlFile(778698);
                case DiskListContextEditor.currentSyncObject:
                    return IconConverterContextEditor.NavigateXmlFile(778737);
                case DiskListContextEditor.pathCount:
                    return IconConverterContextEditor.NavigateXmlFile(778776);
                case DiskListContextEditor.windowSet:
                    return IconConverterContextEditor.NavigateXmlFile(778849);
                case DiskListContextEditor.captionCache:
                    return IconConverterContextEditor.NavigateXmlFile(778914);
                case DiskListContextEditor.lastUrl:
                    return IconConverterContextEditor.NavigateXmlFile(779007);
                case DiskListContextEditor.childContainer:
                    return IconConverterContextEditor.NavigateXmlFile(779086);
                case DiskListContextEditor.keywordsLength:
                    return IconConverterContextEditor.NavigateXmlFile(779151);
                case DiskListContextEditor.generatorSet:
                    return IconConverterContextEditor.NavigateXmlFile(779216);
                case DiskListContextEditor.nextVariable:
                    return IconConverterContextEditor.NavigateXmlFile(779311);
                case DiskListContextEditor.managerHandle:
                    return IconConverterContextEditor.NavigateXmlFile(779344);
                case DiskListContextEditor.lastSyncObject:
                    return IconConverterContextEditor.NavigateXmlFile(779399);
                case DiskListContextEditor.variableAvailable:
                    return IconConverterContextEditor.NavigateXmlFile(779524);
                case DiskListContextEditor.currentUrl:
                    return IconConverterContextEditor.NavigateXmlFile(779601);
                case DiskListContextEditor.variableCollection:
                    return IconConverterContextEditor.NavigateXmlFile(779678);
                case DiskListContextEditor.fontInitialized:
                    return IconConverterContextEditor.NavigateXmlFile(779717);
                case DiskListContextEditor.currentLine:
                    return IconConverterContextEditor.NavigateXmlFile(779808);
                case DiskListContextEditor.containerCache:
                    return IconConverterContextEditor.NavigateXmlFile(779891);
                case DiskListContextEditor.caption:
                    return IconConverterContextEditor.NavigateXmlFile(779968);
                case DiskListContextEditor.containerToken:
                    return IconConverterContextEditor.NavigateXmlFile(780035);
                case DiskListContextEditor.timerDisposed:
                    return IconConverterContextEditor.NavigateXmlFile(780122);
                case DiskListContextEditor.firstCancel:
                    return IconConverterContextEditor.NavigateXmlFile(780215);
                case DiskListContextEditor.generatorInitialized:
                    return IconConverterContextEditor.NavigateXmlFile(780276);
                case DiskListContextEditor.generatorMap:
                    return IconConverterContextEditor.NavigateXmlFile(780369);
                case DiskListContextEditor.propStoreEnabled:
                    return IconConverterContextEditor.NavigateXmlFile(780450);
                case DiskListContextEditor.lastNames:
                    return IconConverterContextEditor.NavigateXmlFile(780529);
                case DiskListContextEditor.syncObject:
                    return IconConverterContextEditor.NavigateXmlFile(780616);
                case DiskListContextEditor.managerSet:
                    return IconConverterContextEditor.NavigateXmlFile(780705);
                case DiskListContextEditor.nextVersion:
                    return IconConverterContextEditor.NavigateXmlFile(780800);
                case DiskListContextEditor.activeWindow:
                    return IconConverterContextEditor.NavigateXmlFile(780887);
                case DiskListContextEditor.cancelSet:
                    return IconConverterContextEditor.NavigateXmlFile(780976);
                case DiskListContextEditor.keywordsCollection:
                    return IconConverterContextEditor.NavigateXmlFile(781063);
                case DiskListContextEditor.logAvailable:
                    return IconConverterContextEditor.NavigateXmlFile(781146);
                case DiskListContextEditor.uriLength:
                    return IconConverterContextEditor.NavigateXmlFile(781211);
                case DiskListContextEditor.reasonToken:
                    return IconConverterContextEditor.NavigateXmlFile(781288);
                case DiskListContextEditor.nextWindow:
                    return IconConverterContextEditor.NavigateXmlFile(781411);
                case DiskListContextEditor.lastQuery:
                    return IconConverterContextEditor.NavigateXmlFile(781555);
                case DiskListContextEditor.syncObjectID:
                    return IconConverterContextEditor.NavigateXmlFile(781640);
                case DiskListContextEditor.nextMessage:
                    return IconConverterContextEditor.NavigateXmlFile(781729);
                case DiskListContextEditor.captionInitialized:
                    return IconConverterContextEditor.NavigateXmlFile(781814);
                case DiskListContextEditor.currentPropStore:
                    return IconConverterContextEditor.NavigateXmlFile(781873);
                case DiskListContextEditor.namesLength:
                    return IconConverterContextEditor.NavigateXmlFile(781960);
                case DiskListContextEditor.versionInitialized:
                    return IconConverterContextEditor.NavigateXmlFile(782015);
                case DiskListContextEditor.timerEnabled:
                    return IconConverterContextEditor.NavigateXmlFile(782040);
                case DiskListContextEditor.parentManager:
                    return IconConverterContextEditor.NavigateXmlFile(782167);
                case DiskListContextEditor.pathDisposed:
                    return IconConverterContextEditor.NavigateXmlFile(782284);
                case DiskListContextEditor.activeLog:
                    return IconConverterContextEditor.NavigateXmlFile(782405);
                case DiskListContextEditor.variableCache:
                    return IconConverterContextEditor.NavigateXmlFile(782502);
                case DiskListContextEditor.variableHandle:
                    return IconConverterContextEditor.NavigateXmlFile(782571);
                case DiskListContextEditor.rootQuery:
                    return IconConverterContextEditor.NavigateXmlFile(782654);
                case DiskListContextEditor.valuesEnabled:
                    return IconConverterContextEditor.NavigateXmlFile(782707);
                case DiskListContextEditor.syncObjectCache:
                    return IconConverterContextEditor.NavigateXmlFile(782834);
                case DiskListContextEditor.parentSession:
                    return IconConverterContextEditor.NavigateXmlFile(782911);
                case DiskListContextEditor.windowInstance:
                    return IconConverterContextEditor.NavigateXmlFile(782960);
                case DiskListContextEditor.childLog:
                    return IconConverterContextEditor.NavigateXmlFile(783033);
                case DiskListContextEditor.urlPosition:
                    return IconConverterContextEditor.NavigateXmlFile(783112);
                case DiskListContextEditor.idSet:
                    return IconConverterContextEditor.NavigateXmlFile(783125);
                case DiskListContextEditor.nameDisposed:
                    return IconConverterContextEditor.NavigateXmlFile(783238);
                case DiskListContextEditor.node:
                    return IconConverterContextEditor.NavigateXmlFile(783363);
                case DiskListContextEditor.namesID:
                    return IconConverterContextEditor.NavigateXmlFile(783432);
                case DiskListContextEditor.syncObjectEnabled:
                    return IconConverterContextEditor.NavigateXmlFile(783461);
                case DiskListContextEditor.parentColor:
                    return IconConverterContextEditor.NavigateXmlFile(783520);
                case DiskListContextEditor.generatorID:
                    return IconConverterContextEditor.NavigateXmlFile(783585);
                case DiskListContextEditor.@lock:
                    return IconConverterContextEditor.NavigateXmlFile(783650);
                case DiskListContextEditor.captionDisposed:
                    return IconConverterContextEditor.NavigateXmlFile(783784);
                case DiskListContextEditor.managerCount:
                    return IconConverterContextEditor.NavigateXmlFile(783901);
                case DiskListContextEditor.rootLock:
                    return IconConverterContextEditor.NavigateXmlFile(784010);
                case DiskListContextEditor.previousNode:
                    return IconConverterContextEditor.NavigateXmlFile(784119);
                case DiskListContextEditor.categoryCollection:
                    return IconConverterContextEditor.NavigateXmlFile(784196);
                case DiskListContextEditor.lastOptions:
                    return IconConverterContextEditor.NavigateXmlFile(784273);
                case DiskListContextEditor.windowLength:
                    return IconConverterContextEditor.NavigateXmlFile(784409);
                case DiskListContextEditor.addressInstance:
                    return IconConverterContextEditor.NavigateXmlFile(784534);
                case DiskListContextEditor.optionsSet:
                    return IconConverterContextEditor.NavigateXmlFile(784631);
                case DiskListContextEditor.namesHeader:
                    return IconConverterContextEditor.NavigateXmlFile(784702);
                case DiskListContextEditor.childNode:
                    return IconConverterContextEditor.NavigateXmlFile(784799);
                case DiskListContextEditor.queryList:
                    return IconConverterContextEditor.NavigateXmlFile(784852);
                case DiskListContextEditor.wrapperID:
                    return IconConverterContextEditor.NavigateXmlFile(784969);
                case DiskListContextEditor.addressCollection:
                    return IconConverterContextEditor.NavigateXmlFile(785054);
                case DiskListContextEditor.activeLine:
                    return IconConverterContextEditor.NavigateXmlFile(785139);
            }

            // FormatMessage compares against this exact string id to detect an unknown code, so
            // changing one of the two ids without the other breaks that detection.
            return IconConverterContextEditor.NavigateXmlFile(776923);
        }
    }
}
