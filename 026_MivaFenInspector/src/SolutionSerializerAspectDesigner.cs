/*
 * Turns a numeric DirectoryHelperAspectDesigner code plus format arguments into text, writes it to
 * the console and, for SplitBookmark, also throws it. activeAddress holds the code,
 * userDataDisposed the arguments, currentNode a level exposed by firstContainer, and addressSet a
 * count exposed by queryHeader. ToggleResource decides from level and count whether Join prints,
 * ReplaceConnection builds the text through the overridable FormatPackage lookup, and
 * DetachControl resets the count and the code.
 */
using System;
using System.Globalization;

namespace MivaFen.Inspector
{
    internal class SolutionSerializerAspectDesigner
    {
        /// <summary>
        /// The code FormatPackage looks up; being internal, other classes set it directly before
        /// asking for text.
        /// </summary>
        internal int activeAddress;
        /// <summary>
        /// Arguments for string.Format in ReplaceConnection; when the lookup succeeds they must be
        /// non-null, since string.Format throws ArgumentNullException on a null argument array.
        /// </summary>
        internal object[] userDataDisposed;
        internal int currentNode;
        internal int addressSet;

        public SolutionSerializerAspectDesigner() { }

        public int firstContainer { get { return currentNode; } set { currentNode = value; } }
        public int queryHeader { get { return addressSet; } }
        /// <summary>
        /// Prints the text through Join, then throws a plain Exception carrying a second, freshly
        /// built copy of it; both builds see the same code and arguments, so the two texts match
        /// unless an override changes them.
        /// </summary>
        public virtual void SplitBookmark() { Join(); throw new Exception(ReplaceConnection()); }
        /// <summary>
        /// Two regimes split by a HideSolution bound. Below it, the call prints whenever the count
        /// is zero or the level is at or above a fixed threshold, and the count grows either way.
        /// At or above it, the argument itself is the threshold and the count is untouched: if n =
        /// 5 lies there, level 7 prints and level 3 stays silent.
        /// </summary>
        public virtual void ToggleResource(int firstContainer)
        {
            if (firstContainer < PaneScopeAspectDesigner.HideSolution(2928515))
            {
                if (addressSet == 0 || currentNode >= PaneScopeAspectDesigner.HideSolution(2928519))
                    Join();
                // The increment comes after the print check, so the zero test sees the count from
                // before this call.
                addressSet += PaneScopeAspectDesigner.HideSolution(2928523);
                return;
            }

            if (currentNode >= firstContainer)
                Join();
        }

        public virtual void Join()
        {
            Console.WriteLine(ReplaceConnection());
        }

        /// <summary>
        /// Looks up the format for the current code; if the lookup yields null, the arguments are
        /// replaced by an array carrying the code and a fallback code's format is used instead.
        /// Formatting then uses the current culture, which decides how numeric arguments are
        /// rendered.
        /// </summary>
        public virtual string ReplaceConnection()
        {
            string text = FormatPackage(activeAddress);
            if (text == null)
            {
                object[] args = new object[PaneScopeAspectDesigner.HideSolution(2928527)];
                args[PaneScopeAspectDesigner.HideSolution(2928531)] = activeAddress;
                // This replaces the stored arguments for later calls too, so the same instance
                // keeps formatting with this array until a caller sets new ones.
                userDataDisposed = args;
                text = FormatPackage(PaneScopeAspectDesigner.HideSolution(2928535));
            }
            return string.Format(CultureInfo.CurrentCulture, text, userDataDisposed);
        }

        /// <summary>
        /// Resets the count and the code to fixed HideSolution values; the level and the arguments
        /// are kept.
        /// </summary>
        public virtual void DetachControl()
        {
            addressSet = PaneScopeAspectDesigner.HideSolution(2928539);
            activeAddress = PaneScopeAspectDesigner.HideSolution(2928543);
        }

        /// <summary>
        /// Maps each code, after the cast to DirectoryHelperAspectDesigner, to a format string from
        /// ImageOptionsAspectDesigner.BuildDomain; the cast accepts any int, and a value matching
        /// no member reaches the fallback at the end.
        /// </summary>
        protected virtual string FormatPackage(int firstContainer)
        {
            switch ((DirectoryHelperAspectDesigner)firstContainer)
            {
                // Unknown codes get this same text, so the output alone cannot tell this member
                // from an unmapped value.
                case DirectoryHelperAspectDesigner.firstContainer: return ImageOptionsAspectDesigner.BuildDomain(775829);
                case DirectoryHelperAspectDesigner.activeAddress: return ImageOptionsAspectDesigner.BuildDomain(775874);
                case DirectoryHelperAspectDesigner.userDataDisposed: return ImageOptionsAspectDesigner.BuildDomain(775925);
                case DirectoryHelperAspectDesigner.currentNode: return ImageOptionsAspectDesigner.BuildDomain(775988);
                case DirectoryHelperAspectDesigner.addressSet: return ImageOptionsAspectDesigner.BuildDomain(776029);
                case DirectoryHelperAspectDesigner.queryHeader: return ImageOptionsAspectDesigner.BuildDomain(776086);
                case DirectoryHelperAspectDesigner.addressMap: return ImageOptionsAspectDesigner.BuildDomain(776187);
                case DirectoryHelperAspectDesigner.timer: return ImageOptionsAspectDesigner.BuildDomain(776327);
                case DirectoryHelperAspectDesigner.managerInstance: return ImageOptionsAspectDesigner.BuildDomain(776388);
                case DirectoryHelperAspectDesigner.previousContainer: return ImageOptionsAspectDesigner.BuildDomain(776433);
                case DirectoryHelperAspectDesigner.generatorCache: return ImageOptionsAspectDesigner.BuildDomain(776476);
                case DirectoryHelperAspectDesigner.userDataID: return ImageOptionsAspectDesigner.BuildDomain(776515);
                case DirectoryHelperAspectDesigner.handler: return ImageOptionsAspectDesigner.BuildDomain(776610);
                case DirectoryHelperAspectDesigner.lockAvailable: return ImageOptionsAspectDesigner.BuildDomain(776681);
                case DirectoryHelperAspectDesigner.lastColor: return ImageOptionsAspectDesigner.BuildDomain(776798);
                case DirectoryHelperAspectDesigner.managerLength: return ImageOptionsAspectDesigner.BuildDomain(776909);
                case DirectoryHelperAspectDesigner.valuesPosition: return ImageOptionsAspectDesigner.BuildDomain(776954);
                case DirectoryHelperAspectDesigner.nameSet: return ImageOptionsAspectDesigner.BuildDomain(777019);
                // MenuOptionsAspectDesigner uses the same text id for the
                // InvalidOperationException it throws when a requested run of rows passes the end.
                case DirectoryHelperAspectDesigner.outputLength: return ImageOptionsAspectDesigner.BuildDomain(777104);
                case DirectoryHelperAspectDesigner.colorMap: return ImageOptionsAspectDesigner.BuildDomain(777157);
                case DirectoryHelperAspectDesigner.parentFont: return ImageOptionsAspectDesigner.BuildDomain(777242);
                case DirectoryHelperAspectDesigner.colorSet: return ImageOptionsAspectDesigner.BuildDomain(777297);
                case DirectoryHelperAspectDesigner.queryMap: return ImageOptionsAspectDesigner.BuildDomain(777370);
                case DirectoryHelperAspectDesigner.lastTimer: return ImageOptionsAspectDesigner.BuildDomain(777449);
                case DirectoryHelperAspectDesigner.versionToken: return ImageOptionsAspectDesigner.BuildDomain(777522);
                case DirectoryHelperAspectDesigner.reasonInstance: return ImageOptionsAspectDesigner.BuildDomain(777561);
                case DirectoryHelperAspectDesigner.userDataCount: return ImageOptionsAspectDesigner.BuildDomain(777604);
                case DirectoryHelperAspectDesigner.reasonHeader: return ImageOptionsAspectDesigner.BuildDomain(777643);
                case DirectoryHelperAspectDesigner.childId: return ImageOptionsAspectDesigner.BuildDomain(777682);
                case DirectoryHelperAspectDesigner.variableInstance: return ImageOptionsAspectDesigner.BuildDomain(777755);
                case DirectoryHelperAspectDesigner.log: return ImageOptionsAspectDesigner.BuildDomain(777820);
                case DirectoryHelperAspectDesigner.rootUserData: return ImageOptionsAspectDesigner.BuildDomain(777913);
                case DirectoryHelperAspectDesigner.timerID: return ImageOptionsAspectDesigner.BuildDomain(777992);
                case DirectoryHelperAspectDesigner.lockDisposed: return ImageOptionsAspectDesigner.BuildDomain(778057);
                case DirectoryHelperAspectDesigner.generatorCollection: return ImageOptionsAspectDesigner.BuildDomain(778122);
                case DirectoryHelperAspectDesigner.containerHandle: return ImageOptionsAspectDesigner.BuildDomain(778217);
                case DirectoryHelperAspectDesigner.currentLog: return ImageOptionsAspectDesigner.BuildDomain(778250);
                case DirectoryHelperAspectDesigner.cancelCache: return ImageOptionsAspectDesigner.BuildDomain(778305);
                case DirectoryHelperAspectDesigner.currentFont: return ImageOptionsAspectDesigner.BuildDomain(778430);
                case DirectoryHelperAspectDesigner.nextData: return ImageOptionsAspectDesigner.BuildDomain(778507);
                case DirectoryHelperAspectDesigner.previousLock: return ImageOptionsAspectDesigner.BuildDomain(778584);
                case DirectoryHelperAspectDesigner.previousNode: return ImageOptionsAspectDesigner.BuildDomain(778623);
                case DirectoryHelperAspectDesigner.handlerCount: return ImageOptionsAspectDesigner.BuildDomain(778714);
                case DirectoryHelperAspectDesigner.nextNames: return ImageOptionsAspectDesigner.BuildDomain(778797);
                case DirectoryHelperAspectDesigner.fontSet: return ImageOptionsAspectDesigner.BuildDomain(778874);
                case DirectoryHelperAspectDesigner.generatorInstance: return ImageOptionsAspectDesigner.BuildDomain(778941);
                case DirectoryHelperAspectDesigner.nodeID: return ImageOptionsAspectDesigner.BuildDomain(779028);
                case DirectoryHelperAspectDesigner.versionCollection: return ImageOptionsAspectDesigner.BuildDomain(779121);
                case DirectoryHelperAspectDesigner.handlerList: return ImageOptionsAspectDesigner.BuildDomain(779182);
                case DirectoryHelperAspectDesigner.timerLength: return ImageOptionsAspectDesigner.BuildDomain(779275);
                case DirectoryHelperAspectDesigner.uriMap: return ImageOptionsAspectDesigner.BuildDomain(779356);
                case DirectoryHelperAspectDesigner.addressList: return ImageOptionsAspectDesigner.BuildDomain(779435);
                case DirectoryHelperAspectDesigner.userDataToken: return ImageOptionsAspectDesigner.BuildDomain(779522);
                case DirectoryHelperAspectDesigner.outputPosition: return ImageOptionsAspectDesigner.BuildDomain(779611);
                case DirectoryHelperAspectDesigner.managerPosition: return ImageOptionsAspectDesigner.BuildDomain(779706);
                case DirectoryHelperAspectDesigner.childVersion: return ImageOptionsAspectDesigner.BuildDomain(779793);
                case DirectoryHelperAspectDesigner.sessionInstance: return ImageOptionsAspectDesigner.BuildDomain(779882);
                case DirectoryHelperAspectDesigner.reasonSet: return ImageOptionsAspectDesigner.BuildDomain(779969);
                case DirectoryHelperAspectDesigner.versionMap: return ImageOptionsAspectDesigner.BuildDomain(780052);
                case DirectoryHelperAspectDesigner.idCollection: return ImageOptionsAspectDesigner.BuildDomain(780117);
                case DirectoryHelperAspectDesigner.handlerHandle: return ImageOptionsAspectDesigner.BuildDomain(780194);
                case DirectoryHelperAspectDesigner.rootPropStore: return ImageOptionsAspectDesigner.BuildDomain(780317);
                case DirectoryHelperAspectDesigner.nextPropStore: return ImageOptionsAspectDesigner.BuildDomain(780461);
                case DirectoryHelperAspectDesigner.fontMap: return ImageOptionsAspectDesigner.BuildDomain(780546);
                case DirectoryHelperAspectDesigner.messageList: return ImageOptionsAspectDesigner.BuildDomain(780635);
                case DirectoryHelperAspectDesigner.propStorePosition: return ImageOptionsAspectDesigner.BuildDomain(780720);
                case DirectoryHelperAspectDesigner.previousReason: return ImageOptionsAspectDesigner.BuildDomain(780779);
                case DirectoryHelperAspectDesigner.nodeToken: return ImageOptionsAspectDesigner.BuildDomain(780866);
                case DirectoryHelperAspectDesigner.firstCaption: return ImageOptionsAspectDesigner.BuildDomain(780921);
                case DirectoryHelperAspectDesigner.activeReason: return ImageOptionsAspectDesigner.BuildDomain(780946);
                case DirectoryHelperAspectDesigner.syncObject: return ImageOptionsAspectDesigner.BuildDomain(781073);
                case DirectoryHelperAspectDesigner.colorToken: return ImageOptionsAspectDesigner.BuildDomain(781190);
                case DirectoryHelperAspectDesigner.currentManager: return ImageOptionsAspectDesigner.BuildDomain(781311);
                case DirectoryHelperAspectDesigner.previousVariable: return ImageOptionsAspectDesigner.BuildDomain(781408);
                case DirectoryHelperAspectDesigner.generatorLength: return ImageOptionsAspectDesigner.BuildDomain(781477);
                case DirectoryHelperAspectDesigner.nodePosition: return ImageOptionsAspectDesigner.BuildDomain(781560);
                case DirectoryHelperAspectDesigner.urlHandle: return ImageOptionsAspectDesigner.BuildDomain(781613);
                case DirectoryHelperAspectDesigner.outputSet: return ImageOptionsAspectDesigner.BuildDomain(781740);
                case DirectoryHelperAspectDesigner.colorID: return ImageOptionsAspectDesigner.BuildDomain(781817);
                case DirectoryHelperAspectDesigner.filterAvailable: return ImageOptionsAspectDesigner.BuildDomain(781866);
                case DirectoryHelperAspectDesigner.keywordsHeader: return ImageOptionsAspectDesigner.BuildDomain(781939);
                case DirectoryHelperAspectDesigner.timerMap: return ImageOptionsAspectDesigner.BuildDomain(782018);
                case DirectoryHelperAspectDesigner.currentOptions: return ImageOptionsAspectDesigner.BuildDomain(782031);
                case DirectoryHelperAspectDesigner.activeValues: return ImageOptionsAspectDesigner.BuildDomain(782144);
                case DirectoryHelperAspectDesigner.parentLog: return ImageOptionsAspectDesigner.BuildDomain(782269);
                case DirectoryHelperAspectDesigner.nextUrl: return ImageOptionsAspectDesigner.BuildDomain(782338);
                case DirectoryHelperAspectDesigner.currentNames: return ImageOptionsAspectDesigner.BuildDomain(782367);
                case DirectoryHelperAspectDesigner.versionDisposed: return ImageOptionsAspectDesigner.BuildDomain(782426);
                case DirectoryHelperAspectDesigner.optionsAvailable: return ImageOptionsAspectDesigner.BuildDomain(782491);
                case DirectoryHelperAspectDesigner.propStoreHeader: return ImageOptionsAspectDesigner.BuildDomain(782556);
                case DirectoryHelperAspectDesigner.wrapperToken: return ImageOptionsAspectDesigner.BuildDomain(782690);
                case DirectoryHelperAspectDesigner.nodeEnabled: return ImageOptionsAspectDesigner.BuildDomain(782807);
                case DirectoryHelperAspectDesigner.logPosition: return ImageOptionsAspectDesigner.BuildDomain(782916);
                case DirectoryHelperAspectDesigner.generatorHeader: return ImageOptionsAspectDesigner.BuildDomain(783025);
                case DirectoryHelperAspectDesigner.session: return ImageOptionsAspectDesigner.BuildDomain(783102);
                case DirectoryHelperAspectDesigner.firstSession: return ImageOptionsAspectDesigner.BuildDomain(783179);
                case DirectoryHelperAspectDesigner.captionAvailable: return ImageOptionsAspectDesigner.BuildDomain(783315);
                case DirectoryHelperAspectDesigner.sessionMap: return ImageOptionsAspectDesigner.BuildDomain(783440);
                case DirectoryHelperAspectDesigner.colorAvailable: return ImageOptionsAspectDesigner.BuildDomain(783537);
                case DirectoryHelperAspectDesigner.lastData: return ImageOptionsAspectDesigner.BuildDomain(783608);
                case DirectoryHelperAspectDesigner.parentData: return ImageOptionsAspectDesigner.BuildDomain(783705);
                case DirectoryHelperAspectDesigner.fontPosition: return ImageOptionsAspectDesigner.BuildDomain(783758);
                case DirectoryHelperAspectDesigner.handlerLength: return ImageOptionsAspectDesigner.BuildDomain(783875);
                case DirectoryHelperAspectDesigner.childKeywords: return ImageOptionsAspectDesigner.BuildDomain(783960);
                case DirectoryHelperAspectDesigner.nextColor: return ImageOptionsAspectDesigner.BuildDomain(784045);
            }
            // Unmatched codes, including any member without a case of its own, share the
            // firstContainer member's text; a new member needs its own case above to get distinct
            // text.
            return ImageOptionsAspectDesigner.BuildDomain(775829);
        }
    }
}
