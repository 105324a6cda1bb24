/*
 * Resolves a level for each character of a paragraph, then reorders the characters by those levels
 * and can group them into direction-tagged runs. ReduceOutline sets the level ceiling in
 * PublishActivity and calls ConnectServer, which runs the stages in a fixed order on the shared
 * MethodManager. The order is paragraph level, explicit levels, removal of explicit codes, level
 * runs, isolating sequences, the table-driven type rules, implicit levels, whitespace reset and
 * reordering. Most stages clear CloneDomain on entry and set it when they change something, and
 * each records a MenuLoader stage marker in RemoveServer. The type rules run on one isolating
 * sequence at a time through a StubTable that is reused for every call. JoinImage separately packs
 * a paragraph's kept characters into runs, and ShowDomain tests code points against three classes.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.Android
{
internal class IconType 
{
 public IconType(){}
/// <summary>
/// Rule table read by ApplyRule. Each entry wraps one per-sequence rule method in a
/// DirectoryResolver, together with three TextFileStack.ShowDomain values. ApplyRule picks an entry
/// by the integer value of its SelectionContext argument, so this order must stay aligned with the
/// SelectionContext values the callers pass. Reordering or inserting an entry makes a caller run a
/// different rule without any error. SkipRule sits last and changes nothing.
/// </summary>
private static PageCollection[] rules = new PageCollection[]{new PageCollection(new DirectoryResolver(ResolveNonSpacingMarks), TextFileStack.ShowDomain(82763), TextFileStack.ShowDomain(82806), TextFileStack.ShowDomain(82811)),new PageCollection(new DirectoryResolver(ResolveEuropeanNumbersAfterArabic), TextFileStack.ShowDomain(82862), TextFileStack.ShowDomain(82907), TextFileStack.ShowDomain(82912)),new PageCollection(new DirectoryResolver(ResolveArabicLetters), TextFileStack.ShowDomain(82965), TextFileStack.ShowDomain(82984), TextFileStack.ShowDomain(82989)),new PageCollection(new DirectoryResolver(ResolveSeparators), TextFileStack.ShowDomain(83014), TextFileStack.ShowDomain(83049), TextFileStack.ShowDomain(83054)),new PageCollection(new DirectoryResolver(ResolveTerminators), TextFileStack.ShowDomain(83095), TextFileStack.ShowDomain(83132), TextFileStack.ShowDomain(83137)),new PageCollection(new DirectoryResolver(ResolveRemainingSeparators), TextFileStack.ShowDomain(83180), TextFileStack.ShowDomain(83207), TextFileStack.ShowDomain(83212)),new PageCollection(new DirectoryResolver(ResolveEuropeanNumbersAfterLeft), TextFileStack.ShowDomain(83253), TextFileStack.ShowDomain(83272), TextFileStack.ShowDomain(83277)),new PageCollection(new DirectoryResolver(ResolvePairedBrackets), TextFileStack.ShowDomain(83302), TextFileStack.ShowDomain(83345), TextFileStack.ShowDomain(83350)),new PageCollection(new DirectoryResolver(ResolveNeutralsBySurrounding), TextFileStack.ShowDomain(83401), TextFileStack.ShowDomain(83450), TextFileStack.ShowDomain(83455)),new PageCollection(new DirectoryResolver(ResolveNeutralsByLevel), TextFileStack.ShowDomain(83514), TextFileStack.ShowDomain(83559), TextFileStack.ShowDomain(83564)),new PageCollection(new DirectoryResolver(SkipRule), TextFileStack.ShowDomain(83619), TextFileStack.ShowDomain(83630), TextFileStack.ShowDomain(83635))
};internal static System.Boolean ShowDomain(System.Int32[] codePoints)
    {for (System.Int32 index = 0; index < codePoints.Length;index += 1)
    {System.Byte info = TreeNodeConverter.SplitXmlFile(codePoints[index]);
                        // Only the low five bits of the byte from TreeNodeConverter.SplitXmlFile
                        // are taken as the class; the upper three bits are ignored.
                        DriveSerializer type = (DriveSerializer)(info & 31);
                        // Returns true at the first code point whose class is containerPosition,
                        // sessionSet or previousTimer. An empty array, or one with none of these
                        // classes, falls through to false.
                        if (type == DriveSerializer.containerPosition || type == DriveSerializer.sessionSet || type == DriveSerializer.previousTimer)
                        {return true;}
                    }
                    return false;
    }
/// <summary>
/// Groups the paragraph's kept characters into runs of equal level, in array order. Characters at
/// level -1 are skipped: they get no slot in the packed buffer and do not end the current run,
/// because lastLevel still holds the level of the last kept character. Each run records its offset
/// in the buffer (versionCache), its length (currentHandler) and a direction from level parity:
/// even gives LeftToRight, odd gives RightToLeft. Example: levels 0,0,-1,1,1,0 give runs at offset
/// 0 length 2 LTR, offset 2 length 2 RTL, and offset 4 length 1 LTR.
/// </summary>
internal static System.Collections.Generic.List<TreeNodeAttribute> JoinImage(MethodManager paragraph,MivaFen.Graphics.Text.PdfTextDirection direction)
    {System.Int32[] codePoints = new System.Int32[paragraph.ReduceIcon.Length];TreeNodeAttribute run = null;System.Collections.Generic.List<TreeNodeAttribute> runs = new System.Collections.Generic.List<TreeNodeAttribute>();System.Int32 count = 0;System.Int32 lastLevel = -1;System.Int32 index = 0;for (; index < paragraph.ReduceIcon.Length; index += 1)
    { if (paragraph.ReduceIcon[index].UncheckPane != -1)
        {if (lastLevel != paragraph.ReduceIcon[index].UncheckPane)
            {run = new TreeNodeAttribute();runs.Add(run);run.versionCache = count;run.currentHandler = 1;run.activeTimer = paragraph.ReduceIcon[index].UncheckPane % 2 == 0 ? MivaFen.Graphics.Text.PdfTextDirection.LeftToRight : MivaFen.Graphics.Text.PdfTextDirection.RightToLeft;lastLevel = paragraph.ReduceIcon[index].UncheckPane;}else{run.currentHandler += 1;}codePoints[count] = paragraph.ReduceIcon[index].FindDisk;count += 1;}
                } 
    // Buffer.BlockCopy counts bytes, so offset and length are both multiplied by four, the size of
    // an Int32; the second run in the example copies bytes 8 to 15. Only the first count slots of
    // codePoints were written, and every run lies inside them.
    for (System.Int32 runIndex = 0; runIndex < runs.Count;runIndex += 1)
    {runs[runIndex].optionsCount = new System.Int32[runs[runIndex].currentHandler];System.Buffer.BlockCopy(codePoints,4 * runs[runIndex].versionCache,runs[runIndex].optionsCount,0,4 * runs[runIndex].currentHandler);}
                    // A right-to-left request reverses only the order of the runs in the list; the
                    // values inside each run keep their stored order. An empty paragraph yields an
                    // empty list.
                    if (direction == MivaFen.Graphics.Text.PdfTextDirection.RightToLeft)
                    {runs.Reverse();}
                    return runs;
    }
/// <summary>
/// Entry point for a full resolution. It stores 125 in PublishActivity, the ceiling that
/// NextOddLevel and NextEvenLevel test against, and then runs the stage chain. A caller that uses
/// ConnectServer directly must set that ceiling itself.
/// </summary>
internal static System.Int32 ReduceOutline(MethodManager paragraph)
    {paragraph.PublishActivity = 125;System.Int32 result = ConnectServer(paragraph);return result;
    }
/// <summary>
/// Runs the stages in order, each reading what the previous one left in the paragraph. Explicit
/// levels need the paragraph level, level runs need the explicit codes marked -1, and sequences
/// need the runs. The type rules need the sequences with their boundary types. Returns 1 when all
/// stages succeed. The first stage that returns anything else makes this return -4 and leaves the
/// paragraph partly processed.
/// </summary>
internal static System.Int32 ConnectServer(MethodManager paragraph)
    {System.Int32 result = DetermineParagraphLevel(paragraph);
                        if (result != 1){return -4;}
                        result = ResolveExplicitLevels(paragraph);
                        if (result != 1){return -4;}
                        // This must follow ResolveExplicitLevels, which still reads the explicit
                        // characters' types; only afterwards are they set to level -1 so that runs
                        // and rules step over them.
                        result = RemoveExplicitCodes(paragraph);
                        if (result != 1){return -4;}
                        result = BuildLevelRuns(paragraph);
                        if (result != 1){return -4;}
                        // Sequences get their start and end boundary types here, and every rule
                        // pass below reads those types through ApplyRule.
                        result = BuildIsolatingSequences(paragraph);
                        if (result != 1){return -4;}
                        result = ResolveWeakTypes(paragraph);
                        if (result != 1){return -4;}
                        // These three passes start only after all seven weak-type passes have run
                        // on every sequence, so they see the fully weak-resolved types.
                        result = ApplyRule(paragraph, SelectionContext.lineDisposed);
                        if (result != 1){return -4;}
                        result = ApplyRule(paragraph, SelectionContext.containerPosition);
                        if (result != 1){return -4;}
                        result = ApplyRule(paragraph, SelectionContext.messageHandle);
                        if (result != 1){return -4;}
                        // Levels are raised from the resolved types only after all rule passes.
                        // The whitespace reset runs after this so its paragraph-level resets are
                        // not raised again, and reordering then reads the final levels.
                        result = ResolveImplicitLevels(paragraph);
                        if (result != 1){return -4;}
                        result = ResetWhitespaceLevels(paragraph);
                        if (result != 1){return -4;}
                        result = ReorderLevels(paragraph);
                        if (result != 1){return -4;}
                        return 1;
    }
/// <summary>
/// Runs one table rule over every isolating sequence in list order, starting at PrintTreeNode and
/// following PrintImage. A single StubTable is refilled before each call with the sequence's
/// character array, its count, its DisconnectCommand and its start and end boundary types, so a
/// rule must not keep that object. A rule result of 1 sets paragraph.CloneDomain and -1 stops the
/// loop; other values, such as 0 for no change, are passed over. Returns 0 only when the last call
/// returned -1, otherwise 1, including when there are no sequences.
/// </summary>
private static System.Int32 ApplyRule(MethodManager paragraph,SelectionContext ruleId)
    {PageCollection rule;StubTable sequenceData = new StubTable();rule = IconType.rules[(System.Int32)ruleId];paragraph.CloneDomain = 0;System.Int32 result = 1;for (ActivityLayout sequence = paragraph.PrintTreeNode; sequence != null ; sequence = sequence.PrintImage)
    {sequenceData.EditComponent = sequence.SplitXmlFile;sequenceData.PrintDockingPane = sequence.OpenPackage;sequenceData.UpdateQueue = sequence.DisconnectCommand;sequenceData.FindCommand = sequence.RemoveServer;sequenceData.PrintImage = sequence.CloneDomain;result = rule.ChangePage.Invoke(sequenceData);if (result == 1){paragraph.CloneDomain = 1;}
                    else if (result == -1){break;}
                    }
                    // Maps the rule just applied to its MenuLoader stage marker in
                    // paragraph.RemoveServer. A ruleId outside these ten cases leaves the previous
                    // marker in place.
                    switch (ruleId)
                    { case SelectionContext.versionCache: paragraph.RemoveServer = MenuLoader.lineDisposed; break;case SelectionContext.currentHandler: paragraph.RemoveServer = MenuLoader.containerPosition; break;case SelectionContext.activeTimer: paragraph.RemoveServer = MenuLoader.messageHandle; break;case SelectionContext.optionsCount: paragraph.RemoveServer = MenuLoader.rootCancel; break;case SelectionContext.sessionSet: paragraph.RemoveServer = MenuLoader.rootReason; break;case SelectionContext.nodeCache: paragraph.RemoveServer = MenuLoader.currentCategory; break;case SelectionContext.lastWrapper: paragraph.RemoveServer = MenuLoader.previousTimer; break;case SelectionContext.lineDisposed: paragraph.RemoveServer = MenuLoader.idPosition; break;case SelectionContext.containerPosition: paragraph.RemoveServer = MenuLoader.windowPosition; break;case SelectionContext.messageHandle: paragraph.RemoveServer = MenuLoader.valuesHeader; break;
            }return !(result == -1) ? 1 : 0;
    }
/// <summary>
/// Applies seven weak-type passes in this SelectionContext order. Each pass runs across all
/// sequences before the next one begins, so a later pass reads the types that earlier passes wrote.
/// Stops with -4 at the first pass that reports failure.
/// </summary>
private static System.Int32 ResolveWeakTypes(MethodManager paragraph)
    {System.Int32 result = ApplyRule(paragraph,SelectionContext.versionCache);if (result != 1){return -4;}
    result = ApplyRule(paragraph,SelectionContext.currentHandler);if (result != 1){return -4;}
    result = ApplyRule(paragraph,SelectionContext.activeTimer);if (result != 1){return -4;}
    result = ApplyRule(paragraph,SelectionContext.optionsCount);if (result != 1){return -4;}
    result = ApplyRule(paragraph,SelectionContext.sessionSet);if (result != 1){return -4;}
    result = ApplyRule(paragraph,SelectionContext.nodeCache);if (result != 1){return -4;}
    result = ApplyRule(paragraph,SelectionContext.lastWrapper);if (result != 1){return -4;}
    return 1;
    }
/// <summary>
/// Sets the paragraph base level in SortResource from the paragraph's UncheckPane setting, and
/// always returns 1. ActivatorTable.currentHandler forces 1. ActivatorTable.activeTimer scans for
/// the first deciding type: activeTimer ends the scan without touching SortResource, while
/// sessionSet or previousTimer sets it to 1. Any other setting leaves SortResource as it was.
/// </summary>
private static System.Int32 DetermineParagraphLevel(MethodManager paragraph)
    {if (paragraph.UncheckPane == ActivatorTable.currentHandler)
        {paragraph.SortResource = 1;}else if (paragraph.UncheckPane == ActivatorTable.activeTimer)
        { DriveSerializer type;System.Int32 matchIndex;System.Boolean hasMatch;System.Int32 index = 0;while (index < paragraph.ReduceIcon.Length)
    {type = paragraph.ReduceIcon[index].OpenPackage;if (type == DriveSerializer.activeTimer)
    {break;}
    if (type == DriveSerializer.sessionSet || type == DriveSerializer.previousTimer)
    {paragraph.SortResource = 1;break;}
    // A character flagged RemoveServer is skipped together with everything up to its matching
    // categoryCache, so types inside are not consulted; an unmatched one ends the scan. Example:
    // flagged character at 0, sessionSet at 1, categoryCache at 2, activeTimer at 3: the scan
    // resumes at 3 and stops on activeTimer.
    if (paragraph.ReduceIcon[index].RemoveServer)
    {hasMatch = FindMatchingIsolateEnd(index, paragraph.ReduceIcon, out matchIndex);if (!hasMatch)
            {break;}
        index = matchIndex + 1;}else{index += 1;}
            }
        }
        paragraph.CloneDomain = 1;paragraph.RemoveServer = MenuLoader.activeTimer;return 1;
    }
/// <summary>
/// Makes the same decision as DetermineParagraphLevel, but scans linearly up to
/// paragraph.CleanMethod without skipping flagged characters, so types inside them count.
/// </summary>
private static System.Int32 DetermineParagraphLevelIgnoringIsolates(MethodManager paragraph)
    {if (paragraph.UncheckPane == ActivatorTable.currentHandler)
        {paragraph.SortResource = 1;}else if (paragraph.UncheckPane == ActivatorTable.activeTimer)
        { DriveSerializer type;RegistryOptions[] chars = paragraph.ReduceIcon;for (System.Int32 index = 0, length = paragraph.CleanMethod; index < length; index = index + 1)
    {type = chars[index].OpenPackage;if (type == DriveSerializer.activeTimer)
    {break;}
    if (type == DriveSerializer.sessionSet || type == DriveSerializer.previousTimer)
    {paragraph.SortResource = 1;break;}
            }
        }
        paragraph.CloneDomain = 1;paragraph.RemoveServer = MenuLoader.activeTimer;return 1;
    }
/// <summary>
/// Searches forward from the character after index for the categoryCache that closes it, counting
/// depth. Every later character with RemoveServer set adds one and every categoryCache removes one.
/// Example: flagged characters at 2 and 3, categoryCache at 5 and 7: depth goes 2, 1, 0, so
/// matchIndex is 7. Returns false with matchIndex -1 when the array ends first. categoryCache is
/// tested before the flag, so a categoryCache character never raises depth.
/// </summary>
private static System.Boolean FindMatchingIsolateEnd(System.Int32 index,RegistryOptions[] chars,out System.Int32 matchIndex)
    {matchIndex = -1; DriveSerializer type;System.Int32 depth = 1;index += 1;for (; index < chars.Length; index += 1)
    {type = chars[index].OpenPackage;if (type == DriveSerializer.categoryCache)
    {depth -= 1;if (depth == 0)
        {matchIndex = index;return true;}
        
                           }else if (chars[index].RemoveServer){depth += 1;}
                    }
                    return false;
    }
/// <summary>
/// Walks backward over positions start to position-1, looking for a windowList, pathToken,
/// optionsDisposed or userDataDisposed that is not already closed. Each valuesHeader seen adds one
/// to depth and each of those four types removes one; reaching zero returns true. Returns false
/// when no such character remains, including when position equals start.
/// </summary>
private static System.Boolean HasMatchingEmbedding(RegistryOptions[] chars,System.Int32 position,System.Int32 start)
    {DriveSerializer type;System.Int32 depth = 1;System.Int32 index = position;while (index > start)
    {index -= 1;type = chars[index].OpenPackage;if (type == DriveSerializer.valuesHeader)
    {depth += 1;}
    else if (type == DriveSerializer.windowList || type == DriveSerializer.pathToken || type == DriveSerializer.optionsDisposed || type == DriveSerializer.userDataDisposed)
    {depth -= 1; 
     if (depth == 0){return true;}
    }
        }
        return false;
    }
/// <summary>
/// Assigns levels with a stack of level and override pairs and no handling of flagged characters.
/// pathToken moves to the next odd level and windowList to the next even level, both with override
/// versionCache. userDataDisposed moves odd with activeTimer, and optionsDisposed moves even with
/// currentHandler. An opener whose next level passes the ceiling is ignored. valuesHeader restores
/// the saved pair only when HasMatchingEmbedding finds an earlier opener still open.
/// </summary>
private static System.Int32 ResolveEmbeddingLevels(MethodManager paragraph)
    {paragraph.CloneDomain = 0;DriveSerializer type;RegistryOptions character;System.Int32 nextLevel;System.Int32 level = paragraph.SortResource;ResourceSet overrideStatus = ResourceSet.versionCache;DriveSite entry;SymbolStream stack = new SymbolStream();System.Int32 index = 0;for (; index < paragraph.ReduceIcon.Length; index += 1)
    {character = paragraph.ReduceIcon[index];type = character.OpenPackage;switch (type)
    {case DriveSerializer.pathToken:nextLevel = NextOddLevel(paragraph,level);if (nextLevel == -1)
            {break;}
        entry = stack.JoinImage(level,overrideStatus);stack.ConnectServer(paragraph,entry);level = nextLevel;overrideStatus = ResourceSet.versionCache;break;case DriveSerializer.windowList:nextLevel = NextEvenLevel(paragraph,level);if (nextLevel == -1)
            {break;}
        entry = stack.JoinImage(level,overrideStatus);stack.ConnectServer(paragraph,entry);level = nextLevel;overrideStatus = ResourceSet.versionCache;break;case DriveSerializer.userDataDisposed:nextLevel = NextOddLevel(paragraph,level);if (nextLevel == -1)
            {break;}
        entry = stack.JoinImage(level,overrideStatus);stack.ConnectServer(paragraph,entry);level = nextLevel;overrideStatus = ResourceSet.activeTimer;break;case DriveSerializer.optionsDisposed:nextLevel = NextEvenLevel(paragraph,level);if (nextLevel == -1)
            {break;}
        entry = stack.JoinImage(level,overrideStatus);stack.ConnectServer(paragraph,entry);level = nextLevel;overrideStatus = ResourceSet.currentHandler;break;case DriveSerializer.valuesHeader:if (!HasMatchingEmbedding(paragraph.ReduceIcon,index,0))
            {break;}
        // rootCancel characters take the paragraph level whatever the stack holds, and
        // windowPosition characters keep their level.
        entry = stack.ChangePage();level = entry.ReduceOutline;overrideStatus = entry.ConnectServer;break;case DriveSerializer.rootCancel:character.UncheckPane = paragraph.SortResource;paragraph.CloneDomain = 1;break;case DriveSerializer.windowPosition:
    break;default:
    character.UncheckPane = level;if (overrideStatus == ResourceSet.activeTimer)
    {character.OpenPackage = DriveSerializer.sessionSet;character.DisconnectCommand = false;}else if (overrideStatus == ResourceSet.currentHandler){character.OpenPackage = DriveSerializer.activeTimer;character.DisconnectCommand = false;}
    paragraph.CloneDomain = 1;break;}
            }
            paragraph.RemoveServer = MenuLoader.optionsCount;return 1;
    }
/// <summary>
/// Assigns explicit levels with an entry stack seeded by the paragraph level. overflowIsolates and
/// overflowEmbeddings count openers that could not be pushed, and validIsolates counts pushes made
/// with true as the last argument. An opener pushes only when its next level is within the ceiling
/// and no overflow is pending. A failing embedding opener is counted only while overflowIsolates is
/// 0. The four embedding openers and valuesHeader get no level here; RemoveExplicitCodes marks them
/// -1 next.
/// </summary>
private static System.Int32 ResolveExplicitLevels(MethodManager paragraph)
    {paragraph.CloneDomain = 0;DriveSerializer type;System.Int32 nextLevel,overflowIsolates,overflowEmbeddings,validIsolates;DriveSite entry;SymbolStream stack = new SymbolStream();entry = stack.ReduceOutline(paragraph.SortResource,ResourceSet.versionCache,false);stack.ConnectServer(paragraph,entry);overflowIsolates = 0; overflowEmbeddings = 0; validIsolates = 0;for (System.Int32 index = 0; index < paragraph.ReduceIcon.Length; index += 1)
    {type = paragraph.ReduceIcon[index].OpenPackage;switch (type)
    {case DriveSerializer.pathToken:entry = stack.EditComponent();nextLevel = NextOddLevel(paragraph,entry.ReduceOutline);if (nextLevel != -1 && overflowIsolates == 0 && overflowEmbeddings == 0)
        {entry = stack.ReduceOutline(nextLevel,ResourceSet.versionCache, false);stack.ConnectServer(paragraph,entry);
                        }
                        else if (overflowIsolates == 0){overflowEmbeddings += 1;}
                        break;
                    case DriveSerializer.windowList: 
                        entry = stack.EditComponent();nextLevel = NextEvenLevel(paragraph,entry.ReduceOutline);if (nextLevel != -1 && overflowIsolates == 0 && overflowEmbeddings == 0)
        {entry = stack.ReduceOutline(nextLevel,ResourceSet.versionCache, false);stack.ConnectServer(paragraph,entry);
                        }
                        else if (overflowIsolates == 0){overflowEmbeddings += 1;}
                        break;
                    case DriveSerializer.userDataDisposed: 
                        entry = stack.EditComponent();nextLevel = NextOddLevel(paragraph,entry.ReduceOutline);if (nextLevel != -1 && overflowIsolates == 0 && overflowEmbeddings == 0)
        {entry = stack.ReduceOutline(nextLevel,ResourceSet.activeTimer, false);stack.ConnectServer(paragraph,entry);
    } 
else if (overflowIsolates == 0){overflowEmbeddings += 1;}
break;case DriveSerializer.optionsDisposed:
entry = stack.EditComponent();nextLevel = NextEvenLevel(paragraph,entry.ReduceOutline);if (nextLevel != -1 && overflowIsolates == 0 && overflowEmbeddings == 0)
{entry = stack.ReduceOutline(nextLevel,ResourceSet.currentHandler, false);stack.ConnectServer(paragraph,entry);
}else if (overflowIsolates == 0)
{overflowEmbeddings += 1;}
// The initiator itself takes the level of the entry it appears in, not the new one. It is retyped
// when that entry carries an override: currentHandler gives activeTimer, and any other nonzero
// override gives sessionSet. Only then is the new entry pushed at the next odd level. When it
// cannot be pushed, overflowIsolates rises and blocks all later pushes until a categoryCache
// brings it back down.
break;case DriveSerializer.lockLength:
entry = stack.EditComponent();paragraph.ReduceIcon[index].UncheckPane = entry.ReduceOutline;if (entry.ConnectServer != 0){paragraph.ReduceIcon[index].OpenPackage = entry.ConnectServer == ResourceSet.currentHandler ? DriveSerializer.activeTimer : DriveSerializer.sessionSet;}
paragraph.CloneDomain = 1;nextLevel = NextOddLevel(paragraph,entry.ReduceOutline);if (nextLevel != -1 && overflowIsolates == 0 && overflowEmbeddings == 0)
{validIsolates += 1;entry = stack.ReduceOutline(nextLevel,ResourceSet.versionCache, true);stack.ConnectServer(paragraph,entry);}
else
{overflowIsolates += 1;}
// Same as the case above, but the new entry uses the next even level.
break;case DriveSerializer.parentFont:
entry = stack.EditComponent();paragraph.ReduceIcon[index].UncheckPane = entry.ReduceOutline;if (entry.ConnectServer != 0){paragraph.ReduceIcon[index].OpenPackage = entry.ConnectServer == ResourceSet.currentHandler ? DriveSerializer.activeTimer : DriveSerializer.sessionSet;}
paragraph.CloneDomain = 1;nextLevel = NextEvenLevel(paragraph,entry.ReduceOutline);if (nextLevel != -1 && overflowIsolates == 0 && overflowEmbeddings == 0)
{validIsolates += 1;entry = stack.ReduceOutline(nextLevel,ResourceSet.versionCache, true);stack.ConnectServer(paragraph,entry);}
else
{overflowIsolates += 1;}
// The direction comes from this character's own contents, from the next character up to its
// matching categoryCache, or to the end of the paragraph when there is none. A result of 1 picks
// the next odd level; anything else picks the next even level.
break;case DriveSerializer.childOutput:System.Int32 matchIndex;System.Boolean hasMatch = FindMatchingIsolateEnd(index,paragraph.ReduceIcon,out matchIndex);System.Int32 direction;if (hasMatch)
{direction = DetermineIsolateDirection(paragraph.ReduceIcon,index + 1,matchIndex);}
else{direction = DetermineIsolateDirection(paragraph.ReduceIcon,index + 1,paragraph.ReduceIcon.Length);}
entry = stack.EditComponent();paragraph.ReduceIcon[index].UncheckPane = entry.ReduceOutline;if (entry.ConnectServer != 0){paragraph.ReduceIcon[index].OpenPackage = entry.ConnectServer == ResourceSet.currentHandler ? DriveSerializer.activeTimer : DriveSerializer.sessionSet;}
paragraph.CloneDomain = 1;if (direction == 1)
{nextLevel = NextOddLevel(paragraph,entry.ReduceOutline);}
else{nextLevel = NextEvenLevel(paragraph,entry.ReduceOutline);}
if (nextLevel != -1 && overflowIsolates == 0 && overflowEmbeddings == 0)
{validIsolates += 1;entry = stack.ReduceOutline(nextLevel,ResourceSet.versionCache, true);stack.ConnectServer(paragraph,entry);}
else
{overflowIsolates += 1;}
// A categoryCache that closes an overflowed initiator only decrements overflowIsolates. Otherwise,
// when validIsolates is nonzero, embedding overflow is cleared, entries pushed with false are
// popped, and then the entry pushed with true is popped. The character then takes the level
// outside. Example: paragraph level 0, lockLength pushes 1, windowList inside pushes 2; the
// categoryCache pops 2 and 1 and gets level 0.
break;case DriveSerializer.categoryCache:
if (overflowIsolates > 0){overflowIsolates -= 1;}
else if (validIsolates != 0)
{overflowEmbeddings = 0;System.Boolean popping = true;for (; popping;)
{entry = stack.EditComponent();if (!entry.ChangePage)
{entry = stack.ChangePage();}
else { popping = false;}
                            }
                            entry = stack.ChangePage();validIsolates -= 1;}
                        entry  = stack.EditComponent();paragraph.ReduceIcon[index].UncheckPane = entry.ReduceOutline;if (entry.ConnectServer != 0){paragraph.ReduceIcon[index].OpenPackage = entry.ConnectServer == ResourceSet.currentHandler ? DriveSerializer.activeTimer : DriveSerializer.sessionSet;}
                        // valuesHeader is ignored while overflowIsolates is positive, and cancels
                        // one overflowed embedding if any. Otherwise it pops only an entry whose
                        // ChangePage flag is false, and only while stack.ShowDomain is at least 2,
                        // which leaves the seeded paragraph entry in place.
                        paragraph.CloneDomain = 1;break;case DriveSerializer.valuesHeader:if (overflowIsolates <= 0){if (overflowEmbeddings > 0){overflowEmbeddings -= 1;}
                            else
                        {entry  = stack.EditComponent();
                            if (!entry.ChangePage)
                            {if (stack.ShowDomain >= 2)
                            {entry  = stack.ChangePage();}}}}break;case DriveSerializer.windowPosition:
                        if (index > 0)
                        {if (paragraph.ReduceIcon[index].FindDisk != 8204)
                            {if (paragraph.ReduceIcon[index].FindDisk != 8205)
                        {break;}}
                        // Reached only for index above 0 and a FindDisk equal to one of the two
                        // values tested; the character copies the previous character's level.
                        // Other windowPosition characters keep their level and are marked -1 by
                        // RemoveExplicitCodes.
                        paragraph.ReduceIcon[index].UncheckPane = paragraph.ReduceIcon[index - 1].UncheckPane;}
                        break;
                    // rootCancel characters take the paragraph level whatever entry is current.
                    case DriveSerializer.rootCancel: 
                        paragraph.ReduceIcon[index].UncheckPane = paragraph.SortResource;paragraph.CloneDomain = 1;break;
                    // Every remaining character takes the current entry's level. An activeTimer
                    // override retypes it to sessionSet and a currentHandler override retypes it
                    // to activeTimer, clearing DisconnectCommand in both cases.
                    default: 
                        entry = stack.EditComponent();paragraph.ReduceIcon[index].UncheckPane = entry.ReduceOutline;if (entry.ConnectServer == ResourceSet.activeTimer)
        {paragraph.ReduceIcon[index].OpenPackage = DriveSerializer.sessionSet;paragraph.ReduceIcon[index].DisconnectCommand = false;}
    else if (entry.ConnectServer == ResourceSet.currentHandler)
    {paragraph.ReduceIcon[index].OpenPackage = DriveSerializer.activeTimer;paragraph.ReduceIcon[index].DisconnectCommand = false;}
// Always returns 1: overflow is handled by counting, never by failing.
paragraph.CloneDomain = 1;break;}}paragraph.RemoveServer = MenuLoader.optionsCount;return 1;
    }
/// <summary>
/// Sets UncheckPane to -1 on characters that later stages must step over: the five types pathToken,
/// windowList, userDataDisposed, optionsDisposed and valuesHeader, and windowPosition characters
/// whose FindDisk is neither of the two values kept earlier. Every character at level -1
/// afterwards, whether marked here or before, also gets CleanMethod and ReduceIcon set to -1. The
/// neighbour scans in the rules skip level -1 characters, and JoinImage leaves them out.
/// </summary>
private static System.Int32 RemoveExplicitCodes(MethodManager paragraph)
    {paragraph.CloneDomain = 0; DriveSerializer type;System.Int32 index = 0; for (; index < paragraph.ReduceIcon.Length; index += 1)
{type = paragraph.ReduceIcon[index].OpenPackage;if (type != DriveSerializer.windowPosition)
{if (type == DriveSerializer.pathToken || type == DriveSerializer.windowList || type == DriveSerializer.userDataDisposed || type == DriveSerializer.optionsDisposed || type == DriveSerializer.valuesHeader)
{paragraph.ReduceIcon[index].UncheckPane = -1;paragraph.CloneDomain = 1;}
}else if (paragraph.ReduceIcon[index].FindDisk != 8204)
{if (paragraph.ReduceIcon[index].FindDisk != 8205)
{paragraph.ReduceIcon[index].UncheckPane = -1;paragraph.CloneDomain = 1;}
}if (paragraph.ReduceIcon[index].UncheckPane == -1)
{paragraph.ReduceIcon[index].CleanMethod = -1;paragraph.ReduceIcon[index].ReduceIcon = -1;}
}paragraph.RemoveServer = MenuLoader.sessionSet;return 1;
    }
/// <summary>
/// Probes brackets.ConnectServer at depths 1 through 63, and a probe returning 0 ends the search
/// with 0. An entry matches when its JoinImage equals codePoint, or when the two fixed values
/// tested form the pair in either order. On a match it adds a pair of the entry's ReduceOutline and
/// this position to pairs, calls brackets.ReduceOutline with that depth, and returns 1. Returns 0
/// when no probe matches within 63 depths.
/// </summary>
private static System.Int32 MatchBracket(MenuItemInvoker brackets,PathScope pairs,System.Int32 codePoint,System.Int32 position)
    {System.Int32 result,depth;ImageSite pair;CommandProvider opening = null;for (depth = 1; depth <= 63; depth += 1)
{result = brackets.ConnectServer(ref opening,depth);if (result == 0){return 0;}
if (opening.JoinImage != codePoint)
{if (opening.JoinImage != 9002 || codePoint != 12297)
    {if (opening.JoinImage != 12297 || codePoint != 9002){continue;}}
}pair = new ImageSite(opening.ReduceOutline, position);pairs.ShowDomain(pair);brackets.ReduceOutline(depth);return 1;}
                    return 0;
    }
/// <summary>
/// Considers only characters of type optionsCount whose SplitXmlFile differs from
/// WindowConverter.activeTimer. Position equals the index because the scan starts at 0. A
/// SplitXmlFile of 0 records the character through brackets.JoinImage with its CloneDomain value
/// and position, and a failure there ends the rule with 0. Any other value goes to MatchBracket.
/// </summary>
private static System.Int32 ResolvePairedBrackets(StubTable sequence)
    {System.Int32 result;MenuItemInvoker brackets = new MenuItemInvoker();PathScope pairs = new PathScope();RegistryOptions[] chars = sequence.EditComponent;System.Int32 start = 0;System.Int32 end = sequence.PrintDockingPane - 1;System.Boolean matchAll = false;for (System.Int32 index = start, position = 0; index <= end; index += 1, position += 1)
    {if ((chars[index].SplitXmlFile != WindowConverter.activeTimer && chars[index].OpenPackage == DriveSerializer.optionsCount) ||  matchAll)
{if (chars[index].SplitXmlFile == 0)
{result = brackets.JoinImage(chars[index].CloneDomain,position);if (result == 0){return 0;}
}else{result = MatchBracket(brackets,pairs,chars[index].FindDisk,position);}
}}
    // If pairs.ReduceOutline is true the rule returns 0, which ApplyRule passes over, since only
    // -1 stops it. Otherwise pairs.ConnectServer, pairs.ChangePage on the sequence and
    // pairs.JoinImage run in that order.
    if (pairs.ReduceOutline){return 0;}
    pairs.ConnectServer();pairs.ChangePage(sequence);pairs.JoinImage();return 1;
    }
/// <summary>
/// Gives each neutral or isolate-control character the type found on both sides of it. The side
/// tests skip level -1 characters and other neutrals, and fall back to the start boundary
/// (FindCommand) or end boundary (PrintImage) at the edges. activeTimer on both sides gives
/// activeTimer. Otherwise sessionSet, or a DisconnectCommand-flagged character, on both sides gives
/// sessionSet. Mixed sides are left for ResolveNeutralsByLevel. Example: activeTimer, optionsCount,
/// optionsCount, activeTimer turns both middle characters into activeTimer.
/// </summary>
private static System.Int32 ResolveNeutralsBySurrounding(StubTable sequence)
    {System.Int32 changed = 0;RegistryOptions[] chars = sequence.EditComponent;System.Int32 start = 0;System.Int32 end = sequence.PrintDockingPane - 1;for (System.Int32 index = start; index <= end; index += 1)
    {if (IsNeutralOrIsolate(chars[index].OpenPackage))
        { if (FreeTreeNode(chars,start,index,sequence.FindCommand) && HasLeftAfter(chars,end,index,sequence.PrintImage))
            {chars[index].OpenPackage = DriveSerializer.activeTimer;changed = 1;}
            else if (RebuildGroup(chars,start,index,sequence.FindCommand))
{if (HasRightOrNumberAfter(chars,end,index,sequence.PrintImage))
{chars[index].OpenPackage = DriveSerializer.sessionSet;changed = 1;}
}}
}return changed;
    }
/// <summary>
/// Resolves every neutral or isolate-control character still left by level parity: even gives
/// activeTimer and odd gives sessionSet. Returns 1 when at least one character changed.
/// </summary>
private static System.Int32 ResolveNeutralsByLevel(StubTable sequence)
    {System.Int32 changed = 0;RegistryOptions[] chars = sequence.EditComponent;System.Int32 start = 0;System.Int32 end = sequence.PrintDockingPane - 1;for (System.Int32 index = start; index <= end; index += 1)
    {if (IsNeutralOrIsolate(chars[index].OpenPackage))
        {if (chars[index].UncheckPane % 2 == 0)
            {chars[index].OpenPackage = DriveSerializer.activeTimer;}else{chars[index].OpenPackage = DriveSerializer.sessionSet;}
                        changed = 1;}
    }
    return changed;
    }
/// <summary>
/// Changes nothing but returns 1, so ApplyRule sets paragraph.CloneDomain whenever at least one
/// sequence exists.
/// </summary>
private static System.Int32 SkipRule(StubTable sequence)
    {return 1;
    }
/// <summary>
/// Raises levels from the resolved types, skipping level -1 characters. At an odd level,
/// activeTimer or a DisconnectCommand flag adds 1. At an even level, sessionSet adds 1, and
/// otherwise a DisconnectCommand flag adds 2. Examples: sessionSet at 0 becomes 1, a flagged
/// nodeCache at 0 becomes 2, activeTimer at 1 becomes 2, and sessionSet at 1 stays 1.
/// </summary>
private static System.Int32 ResolveImplicitLevels(MethodManager paragraph)
    {paragraph.CloneDomain = 0;System.Boolean isOdd;System.Int32 index = 0;for (; index < paragraph.ReduceIcon.Length; index += 1)
    {if (paragraph.ReduceIcon[index].UncheckPane != -1)
        {isOdd = paragraph.ReduceIcon[index].UncheckPane % 2 == 1;if (isOdd)
            {if (paragraph.ReduceIcon[index].OpenPackage == DriveSerializer.activeTimer  || paragraph.ReduceIcon[index].DisconnectCommand)
            {paragraph.ReduceIcon[index].UncheckPane += 1;paragraph.CloneDomain = 1;}}else{if (paragraph.ReduceIcon[index].OpenPackage == DriveSerializer.sessionSet)
            {paragraph.ReduceIcon[index].UncheckPane += 1;paragraph.CloneDomain = 1;
                            }
                            else if (paragraph.ReduceIcon[index].DisconnectCommand)
            {paragraph.ReduceIcon[index].UncheckPane += 2;paragraph.CloneDomain = 1;}}}
        }
        paragraph.RemoveServer = MenuLoader.windowList;return 1;
    }
/// <summary>
/// Builds each sequence's own character array from its chained run items, starting at TestAction
/// and following JoinImage. The size is the sum of the runs' SplitXmlFile counts and is stored in
/// sequence.OpenPackage. Each run contributes its OpenPackage entries from RebuildIcon to
/// RemoveServer, so each run's count must equal that span for the positions to line up. A sequence
/// totalling zero returns 0 at once, leaving later sequences without arrays. A null list returns 1.
/// </summary>
private static System.Int32 FillSequenceCharacters(ActivityLayout firstSequence)
    {if (firstSequence == null){return 1;}
{ System.Int32 count;ActivityLayout sequence = firstSequence;for (; sequence != null ; sequence = sequence.PrintImage)
    {count = 0;QueueDictionary item = sequence.TestAction;for (; item != null ; item = item.JoinImage) {count += item.ReduceOutline.SplitXmlFile;}
                    sequence.OpenPackage = count;if (count == 0){return 0;}
                    SymbolDesigner run;RegistryOptions[] chars = new RegistryOptions[count]; System.Int32 position = 0;for (item = sequence.TestAction; item != null; item = item.JoinImage)
                        {run = item.ReduceOutline;for (System.Int32 index = run.RebuildIcon; index <= run.RemoveServer; index += 1){chars[position] = run.OpenPackage[index];position += 1;}
                        }
                        sequence.SplitXmlFile = chars;
                    }
                }
    return 1;
    }
/// <summary>
/// Splits the paragraph into level runs with FindLevelRunEnd and chains them through ViewLine
/// (head), SortClient (tail) and FindDisk. A segment made only of level -1 characters gets no run
/// but still uses up a run number. Example: levels 0,0,1,-1,1 give run 1 over 0..1 at level 0 and
/// run 2 over 2..4 at level 1, with the -1 character inside run 2.
/// </summary>
private static System.Int32 BuildLevelRuns(MethodManager paragraph)
    {paragraph.CloneDomain = 0;System.Int32 result;SymbolDesigner run;System.Int32 runNumber = 1;System.Boolean done = false;System.Int32 level,runLength;System.Int32 start = 0;System.Int32 next = 0;while (!done)
    {done = FindLevelRunEnd(paragraph.ReduceIcon,start,paragraph.ReduceIcon.Length - 1,out next,out level,out runLength);if (level != -1)
        {if (done){run = CreateLevelRun(runNumber,paragraph.ReduceIcon,start,paragraph.ReduceIcon.Length - 1,level,runLength);}
            else{run = CreateLevelRun(runNumber,paragraph.ReduceIcon,start,next - 1,level,runLength);}
                        if (run == null){return 0;}
                        AppendLevelRun(paragraph,run);}
        if (!done)
        {start = next;runNumber += 1;}
    }
    // Per-run arrays and boundary types are set only after the whole chain exists, because
    // SetRunBoundaryTypes reads each run's successor.
    result = CopyRunCharacters(paragraph.ViewLine);if (result != 1){return result;}
    SetRunBoundaryTypes(paragraph);paragraph.CloneDomain = 1;paragraph.RemoveServer = MenuLoader.nodeCache;return 1;
    }
/// <summary>
/// Groups level runs into sequences. Each run still untagged (SortResource 0) starts a new
/// sequence, numbered from 1. When that run's CloneDomain character has RemoveServer set, later
/// untagged runs at the same level whose first kept character is categoryCache are appended to it.
/// The characters and boundary types of all sequences are filled in after every run has been
/// placed.
/// </summary>
private static System.Int32 BuildIsolatingSequences(MethodManager paragraph)
    {paragraph.CloneDomain = 0;ActivityLayout sequence;SymbolDesigner nextRun;System.Int32 level;System.Int32 result = 1;System.Int32 sequenceCount = 0;{SymbolDesigner run = paragraph.ViewLine;for (; run != null; run = run.FindDisk)
    {if (run.SortResource == 0)
            {sequenceCount += 1;sequence = new ActivityLayout(sequenceCount,run);
                        // The run is tagged before the scan, so the outer loop never starts a
                        // second sequence from it.
                        AppendSequence(paragraph, sequence);run.SortResource = sequenceCount;if (run.CloneDomain.RemoveServer)
            {nextRun = run; level = run.CleanMethod;while (nextRun.FindDisk != null)
            {nextRun = nextRun.FindDisk;if (nextRun.SortResource == 0)
            {if (nextRun.CleanMethod == level && DeployStore(nextRun) == DriveSerializer.categoryCache)
        {QueueDictionary item = new QueueDictionary();
        // Appended runs get the same number, so the outer loop passes over them. The chain stops
        // at the first appended run whose CloneDomain character is not flagged; a flagged one
        // keeps the scan going for the next match.
        nextRun.SortResource = sequenceCount;item.ReduceOutline = nextRun;AppendRunToSequence(sequence, item);if (!nextRun.CloneDomain.RemoveServer){break;}
}}
}}
}
}}
// SetSequenceBoundaryTypes reads each sequence's first and last run item, so it must follow the
// linking above.
result = FillSequenceCharacters(paragraph.PrintTreeNode);SetSequenceBoundaryTypes(paragraph);paragraph.CloneDomain = 1;paragraph.RemoveServer = MenuLoader.lastWrapper;return 1;
    }
/// <summary>
/// True for optionsCount, currentCategory, rootReason and rootCancel and for the four
/// isolate-control types. These are the types the neutral rules resolve and the side scans step
/// over.
/// </summary>
private static System.Boolean IsNeutralOrIsolate(DriveSerializer type)
    {if (type == DriveSerializer.optionsCount || type == DriveSerializer.currentCategory || type == DriveSerializer.rootReason || type == DriveSerializer.rootCancel)
    {return true;}
    if (IsIsolateControl(type))
    {return true;}
    return false;
    }
/// <summary>
/// Checks whether the nearest character before position, skipping only level -1 characters, has the
/// given type. The type test comes before the level test, so a level -1 character of that type also
/// counts. Returns false at the start, or when a kept character of another type comes first.
/// </summary>
private static System.Boolean IsPrecededBy(RegistryOptions[] chars,System.Int32 start,System.Int32 position,DriveSerializer type)
    {if (position == start){return false;}
{ System.Int32 index = position - 1;
    for (; index >= start ; index -= 1)
    {if (chars[index].OpenPackage == type){return true;}
    if (chars[index].UncheckPane == -1){}
        else{return false;}
    }
                    }
    return false;
    }
/// <summary>
/// Mirror of IsPrecededBy, scanning forward up to end.
/// </summary>
private static System.Boolean IsFollowedBy(RegistryOptions[] chars,System.Int32 end,System.Int32 position,DriveSerializer type)
    {if (position == end){return false;}
{ System.Int32 index = position + 1;
    for (; index <= end ; index += 1)
    {if (chars[index].OpenPackage == type){return true;}
    if (chars[index].UncheckPane == -1){}
        else{return false;}
    }
                    }
    return false;
    }
/// <summary>
/// Each idPosition character takes the type of the last kept character before it, starting from the
/// start boundary type. previousType is updated only from characters not changed here and not at
/// level -1, so a chain of idPosition characters all copy the same type. When that type is
/// containerPosition or nodeCache, the copies are also flagged DisconnectCommand. Example:
/// nodeCache, idPosition, idPosition gives three nodeCache, the last two flagged.
/// </summary>
private static System.Int32 ResolveNonSpacingMarks(StubTable sequence)
    {DriveSerializer previousType;System.Int32 changed = 0;previousType = sequence.FindCommand;RegistryOptions[] chars = sequence.EditComponent;
                        System.Int32 index = 0;System.Int32 length = sequence.PrintDockingPane;for (; index < length; index += 1)
    {if (chars[index].OpenPackage == DriveSerializer.idPosition)
{chars[index].OpenPackage = previousType;if (previousType == DriveSerializer.containerPosition || previousType == DriveSerializer.nodeCache)
{chars[index].DisconnectCommand = true;}
changed = 1;}else if (chars[index].UncheckPane != -1){previousType = chars[index].OpenPackage;}
    }
    return changed;
    }
/// <summary>
/// For each nodeCache, looks back for the nearest activeTimer, sessionSet or previousTimer,
/// defaulting to the start boundary type, and turns it into containerPosition when that type is
/// previousTimer. The search does not skip level -1 characters. Walking from the end gives the same
/// result as walking from the start, because containerPosition is not a type the search stops at.
/// Example: previousTimer, optionsCount, nodeCache gives containerPosition at index 2.
/// </summary>
private static System.Int32 ResolveEuropeanNumbersAfterArabic(StubTable sequence)
    {DriveSerializer strongType;System.Int32 changed = 0;RegistryOptions[] chars = sequence.EditComponent;System.Int32 last = sequence.PrintDockingPane - 1;for (System.Int32 index = last; index >= 0; index -= 1)
    {if (chars[index].OpenPackage == DriveSerializer.nodeCache)
{strongType = sequence.FindCommand;if (index > 0)
{for (System.Int32 previous = index - 1; previous >= 0; previous -= 1)
{if (chars[previous].OpenPackage != DriveSerializer.activeTimer)
{if (chars[previous].OpenPackage != DriveSerializer.sessionSet)
{if (chars[previous].OpenPackage != DriveSerializer.previousTimer)
{continue;}
}
}strongType = chars[previous].OpenPackage;break;}
}if (strongType == DriveSerializer.previousTimer)
{chars[index].OpenPackage = DriveSerializer.containerPosition;changed = 1;}
}}
    return changed;
    }
/// <summary>
/// Turns every previousTimer into sessionSet. A windowPosition character after index 0 whose
/// FindDisk is one of the two values tested copies the type of the character before it. That
/// neighbour may already have been changed by this left-to-right pass, so previousTimer followed by
/// such a character gives two sessionSet.
/// </summary>
private static System.Int32 ResolveArabicLetters(StubTable sequence)
    {System.Int32 changed = 0;RegistryOptions[] chars = sequence.EditComponent;for (System.Int32 last = sequence.PrintDockingPane - 1, index = 0; index <= last; index += 1)
    {if (chars[index].OpenPackage == DriveSerializer.previousTimer)
{chars[index].OpenPackage = DriveSerializer.sessionSet;changed = 1;}else if (chars[index].OpenPackage == DriveSerializer.windowPosition)
{if (index > 0)
{if (chars[index].FindDisk != 8204)
{if (chars[index].FindDisk != 8205)
{continue;}
}chars[index].OpenPackage = chars[index - 1].OpenPackage;changed = 1;
}}
}
return changed;
    }
/// <summary>
/// Converts a single separator standing between two characters of the same kind. lastWrapper
/// becomes nodeCache only between two nodeCache characters. messageHandle becomes nodeCache between
/// two nodeCache characters, and containerPosition between two containerPosition characters.
/// Converted characters are flagged DisconnectCommand. The neighbour tests step over only level -1
/// characters, so two separators in a row are never converted. Example: nodeCache, lastWrapper,
/// nodeCache gives three nodeCache.
/// </summary>
private static System.Int32 ResolveSeparators(StubTable sequence)
    {System.Int32 changed = 0;RegistryOptions[] chars = sequence.EditComponent; 
System.Int32 start = 0;System.Int32 end = sequence.PrintDockingPane - 1;for (System.Int32 index = start; index <= end; index += 1)
    {if (chars[index].OpenPackage == DriveSerializer.lastWrapper)
    {if (IsPrecededBy(chars,start,index,DriveSerializer.nodeCache) && IsFollowedBy(chars,end,index,DriveSerializer.nodeCache))
{chars[index].OpenPackage = DriveSerializer.nodeCache;chars[index].DisconnectCommand = true;changed = 1;}
}else if (chars[index].OpenPackage == DriveSerializer.messageHandle)
{if (IsPrecededBy(chars,start,index,DriveSerializer.nodeCache))
{if (IsFollowedBy(chars,end,index,DriveSerializer.nodeCache))
{chars[index].OpenPackage = DriveSerializer.nodeCache;chars[index].DisconnectCommand = true;changed = 1;continue;}
}if (IsPrecededBy(chars,start,index,DriveSerializer.containerPosition))
{if (IsFollowedBy(chars,end,index,DriveSerializer.containerPosition))
{chars[index].OpenPackage = DriveSerializer.containerPosition;chars[index].DisconnectCommand = true;changed = 1;}
}}
}return  changed;
    }
/// <summary>
/// Spreads nodeCache into adjacent lineDisposed characters on both sides, stepping over level -1
/// characters and stopping at any other kept type. Converted characters become nodeCache flagged
/// DisconnectCommand. After the forward spread the scan jumps to the character that stopped it, so
/// newly converted characters are not processed again. Example: lineDisposed, lineDisposed,
/// nodeCache, lineDisposed, activeTimer gives four nodeCache and leaves activeTimer.
/// </summary>
private static System.Int32 ResolveTerminators(StubTable sequence)
    {System.Int32 changed = 0;RegistryOptions[] chars = sequence.EditComponent;System.Int32 start = 0; System.Int32 end = sequence.PrintDockingPane - 1;System.Int32 index = start;while (index <= end)
    {if (chars[index].OpenPackage == DriveSerializer.nodeCache)
{System.Int32 neighbour;if (index > 0)
{neighbour = index - 1;for (; neighbour >= start; neighbour -= 1)
{if (chars[neighbour].OpenPackage == DriveSerializer.lineDisposed)
{chars[neighbour].OpenPackage = DriveSerializer.nodeCache;chars[neighbour].DisconnectCommand = true;changed = 1;}
else if (chars[neighbour].UncheckPane != -1){break;}
}}
// A nodeCache at the last position has nothing after it to spread into, so the scan just moves on.
if (index < end)
{neighbour = index + 1;for (; neighbour <= end; neighbour += 1)
{if (chars[neighbour].OpenPackage == DriveSerializer.lineDisposed)
{chars[neighbour].OpenPackage = DriveSerializer.nodeCache;chars[neighbour].DisconnectCommand = true;changed = 1;}
else if (chars[neighbour].UncheckPane != -1){break;}
}index = neighbour;}
else{index += 1;}
}else{index += 1;}
}return changed;
}
    /// <summary>
    /// Any lastWrapper, messageHandle or lineDisposed left by the earlier passes becomes
    /// optionsCount, a type IsNeutralOrIsolate accepts, so the neutral rules resolve it.
    /// </summary>
    private static System.Int32 ResolveRemainingSeparators(StubTable sequence)
    {System.Int32 changed = 0;RegistryOptions[] chars = sequence.EditComponent;System.Int32 start = 0;System.Int32 end = sequence.PrintDockingPane - 1;for (System.Int32 index = start; index <= end; index += 1)
    {if (chars[index].OpenPackage  == DriveSerializer.lastWrapper  || chars[index].OpenPackage == DriveSerializer.messageHandle || chars[index].OpenPackage == DriveSerializer.lineDisposed)
{chars[index].OpenPackage = DriveSerializer.optionsCount;changed = 1;}
}return changed;
    }
/// <summary>
/// Walking from the end, turns a nodeCache into activeTimer, clearing its flag, when the nearest
/// activeTimer or sessionSet before it is activeTimer. When the nodeCache is at the start, or none
/// is found, the start boundary type decides. Example with start boundary activeTimer:
/// optionsCount, nodeCache gives activeTimer at index 1, while sessionSet, nodeCache leaves it
/// unchanged.
/// </summary>
private static System.Int32 ResolveEuropeanNumbersAfterLeft(StubTable sequence)
    {DriveSerializer strongType;System.Int32 changed = 0;RegistryOptions[] chars = sequence.EditComponent;System.Int32 start = 0;System.Int32 end = sequence.PrintDockingPane - 1;for (System.Int32 index = end; index >= start; index -= 1)
    {if (chars[index].OpenPackage == DriveSerializer.nodeCache)
{strongType = DriveSerializer.versionCache;if (index == start)
{strongType = sequence.FindCommand;}
else{for (System.Int32 previous = index - 1; previous >= start; previous -= 1)
{strongType = chars[previous].OpenPackage;if (strongType == DriveSerializer.activeTimer || strongType == DriveSerializer.sessionSet)
{break;}
// The start character is tested before this fallback, so a deciding type at the start still wins.
if (previous == start)
{strongType = sequence.FindCommand;break;}
}
}if (strongType == DriveSerializer.activeTimer)
{chars[index].OpenPackage = DriveSerializer.activeTimer;chars[index].DisconnectCommand = false;changed = 1;}
}}return changed;
    }
/// <summary>
/// True when the nearest character before position, skipping level -1 characters and neutrals, is
/// activeTimer. When none remains, or position is start, the start boundary type decides. Any other
/// kept type returns false at once.
/// </summary>
internal static System.Boolean FreeTreeNode(RegistryOptions[] chars,System.Int32 start,System.Int32 position,DriveSerializer boundaryType)
    {if (position == start){return boundaryType == DriveSerializer.activeTimer;}
{ System.Int32 index = position - 1; for (; index >= start ; index -= 1)
     {if (chars[index].OpenPackage == DriveSerializer.activeTimer){return true;}
     if (chars[index].UncheckPane == -1){}
     else if (IsNeutralOrIsolate(chars[index].OpenPackage)){}
     else{return false;}
     }
    }
    return boundaryType == DriveSerializer.activeTimer;
    }
/// <summary>
/// Forward counterpart of FreeTreeNode up to end, falling back to the end boundary type.
/// </summary>
private static System.Boolean HasLeftAfter(RegistryOptions[] chars,System.Int32 end,System.Int32 position,DriveSerializer boundaryType)
    {if (position == end){return boundaryType == DriveSerializer.activeTimer;}
{ System.Int32 index = position + 1; for (; index <= end ; index += 1)
     {if (chars[index].OpenPackage == DriveSerializer.activeTimer){return true;}
     if (chars[index].UncheckPane == -1){}
     else if (IsNeutralOrIsolate(chars[index].OpenPackage)){}
else{return false;}
}
    }
    return boundaryType == DriveSerializer.activeTimer;
    }
/// <summary>
/// Like FreeTreeNode, but testing for sessionSet.
/// </summary>
private static System.Boolean HasRightBefore(RegistryOptions[] chars,System.Int32 start,System.Int32 position,DriveSerializer boundaryType)
    {if (position == start){return boundaryType == DriveSerializer.sessionSet;}
{ System.Int32 index = position - 1; for (; index >= start ; index -= 1)
     {if (chars[index].OpenPackage == DriveSerializer.sessionSet){return true;}
     if (chars[index].UncheckPane == -1){}
     else if (IsNeutralOrIsolate(chars[index].OpenPackage)){}
     else{return false;}
     }
    }
    return boundaryType == DriveSerializer.sessionSet;
    }
/// <summary>
/// Forward version of HasRightBefore, falling back to the end boundary type.
/// </summary>
private static System.Boolean HasRightAfter(RegistryOptions[] chars,System.Int32 end,System.Int32 position,DriveSerializer boundaryType)
    {if (position == end){return boundaryType == DriveSerializer.sessionSet;}
{ System.Int32 index = position + 1; for (; index <= end ; index += 1)
     {if (chars[index].OpenPackage == DriveSerializer.sessionSet){return true;}
     if (chars[index].UncheckPane == -1){}
     else if (IsNeutralOrIsolate(chars[index].OpenPackage)){}
     else{return false;}
     }
    }
    return boundaryType == DriveSerializer.sessionSet;
    }
/// <summary>
/// Left-side test for sessionSet in which any DisconnectCommand-flagged character also counts, so
/// characters flagged by the weak-type passes act like sessionSet for neutrals. Skips level -1
/// characters and neutrals, and falls back to the start boundary type.
/// </summary>
internal static System.Boolean RebuildGroup(RegistryOptions[] chars,System.Int32 start,System.Int32 position,DriveSerializer boundaryType)
    {if (position == start){return boundaryType == DriveSerializer.sessionSet;}
{ System.Int32 index = position - 1; for (; index >= start ; index -= 1)
     {if (chars[index].OpenPackage == DriveSerializer.sessionSet || chars[index].DisconnectCommand){return true;}
     if (chars[index].UncheckPane == -1){}
     else if (IsNeutralOrIsolate(chars[index].OpenPackage)){}
    else{return false;}
    }
    }
    return boundaryType == DriveSerializer.sessionSet;
    }
/// <summary>
/// Forward counterpart of RebuildGroup up to end, falling back to the end boundary type.
/// </summary>
private static System.Boolean HasRightOrNumberAfter(RegistryOptions[] chars,System.Int32 end,System.Int32 position,DriveSerializer boundaryType)
    {if (position == end){return boundaryType == DriveSerializer.sessionSet;}
{ System.Int32 index = position + 1; for (; index <= end ; index += 1)
     {if (chars[index].OpenPackage == DriveSerializer.sessionSet || chars[index].DisconnectCommand){return true;}
     if (chars[index].UncheckPane == -1){}
     else if (IsNeutralOrIsolate(chars[index].OpenPackage)){}
else{return false;}
}
    }
    return boundaryType == DriveSerializer.sessionSet;
    }
/// <summary>
/// Appends to the paragraph's run chain, with ViewLine as head, SortClient as tail and FindDisk as
/// link. SortClient must point at the last run whenever ViewLine is set.
/// </summary>
private static void AppendLevelRun(MethodManager paragraph,SymbolDesigner run)
    {if (paragraph.ViewLine == null){paragraph.ViewLine = run;}
            else{paragraph.SortClient.FindDisk = run;}
    paragraph.SortClient = run;
            
    }
/// <summary>
/// Same tail-append for sequences, with PrintTreeNode as head, RebuildToolbox as tail and
/// PrintImage as link; ApplyRule walks this chain.
/// </summary>
private static void AppendSequence(MethodManager paragraph,ActivityLayout sequence)
    {if (paragraph.PrintTreeNode == null)
{paragraph.PrintTreeNode = sequence;}
else{paragraph.RebuildToolbox.PrintImage = sequence;}
paragraph.RebuildToolbox = sequence;
}
/// <summary>
/// Tail-append of a run item, with TestAction as head, FindDisk as tail and JoinImage as link.
/// Whenever TestAction is set, FindDisk must point at the last item.
/// </summary>
private static void AppendRunToSequence(ActivityLayout sequence,QueueDictionary item)
{if (sequence.TestAction == null)
{sequence.TestAction = item;}
else{sequence.FindDisk.JoinImage = item;}
sequence.FindDisk = item;
}
/// <summary>
/// Scans from start for the end of one level run. The first kept character sets the level. The run
/// ends before the first kept character at another level, or just after a kept character with
/// RemoveServer set, so a flagged character always closes its run. Level -1 characters join the
/// current run and are counted in runLength. runLevel stays -1 when no kept character was seen.
/// </summary>
private static System.Boolean FindLevelRunEnd(RegistryOptions[] chars,System.Int32 start,System.Int32 end,out System.Int32 nextStart,out System.Int32 runLevel,out System.Int32 runLength)
{System.Int32 level,charLevel;System.Boolean endsWithIsolate;System.Int32 index = start; level = -1;while (index <= end)
{charLevel = chars[index].UncheckPane;endsWithIsolate = false;if (charLevel != -1)
{if (chars[index].RemoveServer)
{endsWithIsolate = true;}
if (level == -1)
{level = charLevel;}
else if (charLevel != level)
{break;}
}
index += 1;if (endsWithIsolate)
{break;}
}
// Returns true with nextStart -1 once the scan has passed end. Example: levels 2,2,1 from start 0
// stop at index 2, giving runLength 2, nextStart 2 and false.
runLevel = level;runLength = index - start;if (index > end)
{nextStart = -1;return true;}
nextStart = index;return false;
}
/// <summary>
/// Gives each run a start type (ReduceIcon) and an end type (ViewLine) from the higher of its level
/// and its neighbour's: odd gives sessionSet and even gives activeTimer. The paragraph level stands
/// in before the first run and after the last. Example with paragraph level 0 and run levels 0, 1,
/// 2: the start types are activeTimer, sessionSet, activeTimer and the end types are sessionSet,
/// activeTimer, activeTimer.
/// </summary>
private static void SetRunBoundaryTypes(MethodManager paragraph)
{System.Int32 previousLevel,nextLevel,higherLevel;SymbolDesigner run = paragraph.ViewLine; if (run == null){return;}
previousLevel = paragraph.SortResource; for (; run != null; run = run.FindDisk)
{if (run.FindDisk == null)
{nextLevel = paragraph.SortResource;}
else{nextLevel = run.FindDisk.CleanMethod;}
higherLevel = previousLevel > run.CleanMethod ? previousLevel : run.CleanMethod;run.ReduceIcon = higherLevel % 2 == 1 ? DriveSerializer.sessionSet : DriveSerializer.activeTimer;higherLevel = nextLevel > run.CleanMethod ? nextLevel : run.CleanMethod;run.ViewLine = higherLevel % 2 == 1 ? DriveSerializer.sessionSet : DriveSerializer.activeTimer;previousLevel = run.CleanMethod;}
}
/// <summary>
/// Takes each sequence's start type from its first run and its end type from its last run. When the
/// last run's CloneDomain character has RemoveServer set, the end type is recomputed from the
/// higher of the paragraph level and sequence.DisconnectCommand. For example, 0 and 1 give
/// sessionSet. Every sequence needs at least one run item, with TestAction and FindDisk set.
/// </summary>
private static void SetSequenceBoundaryTypes(MethodManager paragraph)
{System.Int32 paragraphLevel,higherLevel;for (ActivityLayout sequence = paragraph.PrintTreeNode; sequence != null; sequence = sequence.PrintImage)
{sequence.RemoveServer = sequence.TestAction.ReduceOutline.ReduceIcon;sequence.CloneDomain = sequence.FindDisk.ReduceOutline.ViewLine;if (sequence.FindDisk.ReduceOutline.CloneDomain.RemoveServer)
{paragraphLevel = paragraph.SortResource;higherLevel = paragraphLevel > sequence.DisconnectCommand ? paragraphLevel : sequence.DisconnectCommand;sequence.CloneDomain = higherLevel % 2 == 1 ? DriveSerializer.sessionSet : DriveSerializer.activeTimer;}
}}
    private static SymbolDesigner CreateLevelRun(System.Int32 runNumber,RegistryOptions[] chars,System.Int32 start,System.Int32 end,System.Int32 level,System.Int32 length)
    {SymbolDesigner run = new SymbolDesigner(runNumber,chars,start,end,level,length);return run;
    }
private static System.Boolean IsIsolateControl(DriveSerializer type)
    {if (type == DriveSerializer.parentFont || type == DriveSerializer.lockLength || type == DriveSerializer.childOutput || type == DriveSerializer.categoryCache)
    {return true;}
    return false;
    }
/// <summary>
/// Returns the type of the run's first kept character between RebuildIcon and RemoveServer, or
/// versionCache when all of them are at level -1. BuildIsolatingSequences uses it to find runs that
/// open with categoryCache.
/// </summary>
internal static DriveSerializer DeployStore(SymbolDesigner run)
    {for (System.Int32 index = run.RebuildIcon; index <= run.RemoveServer; index += 1)
    {if (run.OpenPackage[index].UncheckPane != -1){return run.OpenPackage[index].OpenPackage;}
}return DriveSerializer.versionCache;
    }
/// <summary>
/// Smallest odd level above level: odd adds 2 and even adds 1. Returns -1 past PublishActivity.
/// With the ceiling of 125 from ReduceOutline, 124 gives 125 and 125 gives -1.
/// </summary>
private static System.Int32 NextOddLevel(MethodManager paragraph,System.Int32 level)
{System.Int32 next;if (level % 2 == 1)
{next = level + 2;}
else{next = level + 1;}
if (next <= paragraph.PublishActivity)
{return next;}
return -1;
}
/// <summary>
/// Smallest even level above level, allowed up to PublishActivity - 1. With a ceiling of 125, 123
/// gives 124, and 124 gives -1 because 126 is above 124.
/// </summary>
private static System.Int32 NextEvenLevel(MethodManager paragraph,System.Int32 level)
{System.Int32 next;if (level % 2 == 0)
{next = level + 2;}
else{next = level + 1;}
if (next <= paragraph.PublishActivity - 1)
{return next;
}else{return -1;
}}
/// <summary>
/// Finds the first deciding type from start up to but not including end: activeTimer gives 0, and
/// sessionSet or previousTimer gives 1. Flagged characters are skipped along with their contents up
/// to the matching categoryCache. An unmatched flagged character, or no deciding type at all, gives
/// 0.
/// </summary>
private static System.Int32 DetermineIsolateDirection(RegistryOptions[] chars,System.Int32 start,System.Int32 end)
{DriveSerializer type;System.Int32 index = start;
            while (index < end)
{type = chars[index].OpenPackage;if (type == DriveSerializer.activeTimer)
{return 0;}
else { if (type == DriveSerializer.sessionSet || type == DriveSerializer.previousTimer)
{return 1;}
else if (chars[index].RemoveServer)
{System.Int32 matchIndex;System.Boolean hasMatch = FindMatchingIsolateEnd(index,chars,out matchIndex);if (hasMatch)
{index = matchIndex + 1;}
else{return 0;}
}else{index += 1;}
}}return 0;
}
/// <summary>
/// Gives each run in the chain an array SortClient, sized by the run's SplitXmlFile and filled from
/// its entries RebuildIcon to RemoveServer. A null chain returns 1.
/// </summary>
private static System.Int32 CopyRunCharacters(SymbolDesigner run)
{if (run == null){return 1;}
{ while (run != null)
    {run.SortClient = new RegistryOptions[run.SplitXmlFile];System.Int32 index = run.RebuildIcon;for (; index <= run.RemoveServer; index += 1){run.SortClient[index - run.RebuildIcon] = run.OpenPackage[index];}
    run = run.FindDisk;
    }
    }
    return 1;
    }
/// <summary>
/// Resets levels using each character's RebuildIcon type rather than the resolved OpenPackage type,
/// over the first paragraph.CleanMethod characters. A rootReason or rootCancel character takes the
/// paragraph level. So do the currentCategory and isolate-control characters directly before it,
/// back to the first character whose SortResource is not -1; those resets do not set CloneDomain.
/// At the last character, trailing currentCategory and isolate-control characters, including the
/// last one itself, take the paragraph level too. That walk stops at the first kept character of
/// another type.
/// </summary>
private static System.Int32 ResetWhitespaceLevels(MethodManager paragraph)
{paragraph.CloneDomain = 0;
RegistryOptions[] chars = paragraph.ReduceIcon;
{ System.Int32 previous;
    System.Int32 index = 0; System.Int32 length = paragraph.CleanMethod; for (; index < length; index += 1)
    {if (chars[index].RebuildIcon == DriveSerializer.rootReason || chars[index].RebuildIcon == DriveSerializer.rootCancel)
{if (chars[index].UncheckPane != paragraph.SortResource)
{chars[index].UncheckPane = paragraph.SortResource;paragraph.CloneDomain = 1;}
if (index > 0)
{previous = index - 1;for (; previous >= 0; previous -= 1)
{if (chars[previous].RebuildIcon == DriveSerializer.currentCategory)
{chars[previous].UncheckPane = paragraph.SortResource;}
else if (IsIsolateControl(chars[previous].RebuildIcon))
{chars[previous].UncheckPane = paragraph.SortResource;}
else if (chars[previous].SortResource != -1){break;}
}}
}if (index == length - 1)
{previous = index;for (; previous >= 0; previous -= 1)
{if (chars[previous].RebuildIcon == DriveSerializer.currentCategory)
{chars[previous].UncheckPane = paragraph.SortResource;paragraph.CloneDomain = 1;}
else if (IsIsolateControl(chars[previous].RebuildIcon))
{chars[previous].UncheckPane = paragraph.SortResource;paragraph.CloneDomain = 1;}
else if (chars[previous].UncheckPane != -1){break;}
}}
}
}
        paragraph.RemoveServer = MenuLoader.optionsDisposed;return 1;
        }
/// <summary>
/// Reverses the per-character CleanMethod values in start..end, using ReduceIcon as scratch. The
/// first loop writes each mirrored value into ReduceIcon and the second copies them back, so no
/// value is read after being overwritten. Example: CleanMethod values 5,6,7 at positions 2 to 4
/// become 7,6,5. Level -1 characters in the range are moved like any other.
/// </summary>
private static void ReverseRange(MethodManager paragraph,System.Int32 start,System.Int32 end)
{System.Int32 left = start, right = end;while (left <= end)
{ paragraph.ReduceIcon[left].ReduceIcon = paragraph.ReduceIcon[right].CleanMethod;left += 1;right -= 1;}
left = start;for (; left <= end; left += 1)
{paragraph.ReduceIcon[left].CleanMethod = paragraph.ReduceIcon[left].ReduceIcon;}
}
/// <summary>
/// Finds the highest level and the lowest odd level among kept characters. When none is kept it
/// only sets the stage marker. lowestOddLevel starts at 126, so levels 0,2,2 reverse nothing.
/// Example: levels 0,1,1,2 with CleanMethod 0,1,2,3: pass 2 reverses nothing, and pass 1 reverses
/// positions 1 to 3, giving 0,3,2,1.
/// </summary>
private static System.Int32 ReorderLevels(MethodManager paragraph)
{paragraph.CloneDomain = 0;System.Int32 position,level;System.Boolean inRun,hasMultiple;System.Int32 runStart,runEnd;RegistryOptions[] chars = paragraph.ReduceIcon;System.Int32 index = 0;System.Int32 length = paragraph.CleanMethod;System.Int32 highestLevel = 0;System.Int32 lowestOddLevel = 126;System.Boolean allRemoved = true;for (; index < length; index += 1)
{if (chars[index].UncheckPane != -1)
{allRemoved = false;if (chars[index].UncheckPane > highestLevel)
{highestLevel = chars[index].UncheckPane;}
if (chars[index].UncheckPane % 2 == 1)
{if (chars[index].UncheckPane < lowestOddLevel)
{lowestOddLevel = chars[index].UncheckPane;}
}}
}
if (allRemoved)
{paragraph.RemoveServer = MenuLoader.pathToken;return 1;}
// For each level from the highest down to the lowest odd one, every stretch of characters at that
// level or above is reversed.
for (level = highestLevel; level >= lowestOddLevel; level -= 1)
{position = 0;
// A stretch starts at a kept character at or above the current level. Level -1 characters extend
// an open stretch but never start one. A lower kept character closes it, and a stretch is reversed
// only if it reached a second position.
chars = paragraph.ReduceIcon;index = 0;inRun = false;hasMultiple = false;runStart = -1;runEnd = -1;while (position < paragraph.CleanMethod)
{if (chars[index].UncheckPane >= level)
{if (!inRun)
{inRun = true;runStart = position;}
else{hasMultiple = true;runEnd = position;}
}
else if (chars[index].UncheckPane == -1)
{if (inRun)
{runEnd = position;}
}else{inRun = false;if (runEnd > runStart & hasMultiple)
{ReverseRange(paragraph,runStart,runEnd);paragraph.CloneDomain = 1;}
runStart = -1;runEnd = -1;}
position += 1;index += 1;}
// A stretch still open at the end of the paragraph is reversed here.
if (inRun && runEnd > runStart & hasMultiple)
{ReverseRange(paragraph,runStart,runEnd);paragraph.CloneDomain = 1;}
}paragraph.RemoveServer = MenuLoader.pathToken;return 1;
}
}
}
