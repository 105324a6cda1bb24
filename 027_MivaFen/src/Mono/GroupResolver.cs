/*
 * Computes bidirectional embedding levels and a reordering for one paragraph of classified
 * characters held in a GroupFactory, following the rule labels (P2–P3, X1–X10, W1–W7, N0–N2,
 * I1–I2, L1–L2) written beside each step. ReduceSelection sets the depth limit, and UnregisterIcon
 * then runs the phases in a fixed order. Each phase reads what the previous one left in
 * state.SortPartition, so explicit levels must exist before codes are removed, level runs must
 * exist before isolating sequences, and weak types must be resolved before neutrals. Rules that
 * work on one isolating sequence go through RunRule and the static rules table, and each gets a
 * VectorSet view of that sequence. A level (ToggleDomain) of -1 marks a character as removed, and
 * every later step skips or bridges it. ShowEditor finally groups the levelled characters into
 * same-level pieces, each with a direction.
 */
using System;
using System.Collections.Generic;

using MivaFen.Graphics.Text;

namespace MivaFen.Mono
{
	/// <summary>
	/// Holds no instance state; all work is done by static methods that pass a GroupFactory or a
	/// VectorSet between them.
	/// </summary>
	internal class GroupResolver
	{
		#region TheBidiReordering

		public GroupResolver()
		{
		}

		/// <summary>
		/// Table of per-sequence rules. RunRule picks an entry by the integer value of a
		/// GroupHelper, so the position of each entry decides which rule a call runs.
		/// </summary>
		static ProjectDesigner[] rules;
		
		/// <summary>
		/// Fills the rules table once, before any static method runs. Its eleven entries, in order,
		/// are W1 to W7, then bracket pairs (N0), N1, N2, and a rule that does nothing.
		/// </summary>
		static GroupResolver()
		{
			// Moving an entry changes which rule a GroupHelper value selects in RunRule, so keep
			// this order.
			rules = new[] 
			{
			    new ProjectDesigner (new BookmarkCollection (ResolveNonspacingMarks), OutlineManager.ExitXmlFile (82333), OutlineManager.ExitXmlFile (82376), OutlineManager.ExitXmlFile (82381)),
			    new ProjectDesigner (new BookmarkCollection (ResolveNumbersAfterArabic), OutlineManager.ExitXmlFile (82432), OutlineManager.ExitXmlFile (82477), OutlineManager.ExitXmlFile (82482)),
			    new ProjectDesigner (new BookmarkCollection (ResolveArabicLetters), OutlineManager.ExitXmlFile (82535), OutlineManager.ExitXmlFile (82554), OutlineManager.ExitXmlFile (82559)),
			    new ProjectDesigner (new BookmarkCollection (ResolveSeparators), OutlineManager.ExitXmlFile (82584), OutlineManager.ExitXmlFile (82619), OutlineManager.ExitXmlFile (82624)),
			    new ProjectDesigner (new BookmarkCollection (ResolveTerminators), OutlineManager.ExitXmlFile (82665), OutlineManager.ExitXmlFile (82702), OutlineManager.ExitXmlFile (82707)),
			    new ProjectDesigner (new BookmarkCollection (ResolveRemainingSeparators), OutlineManager.ExitXmlFile (82750), OutlineManager.ExitXmlFile (82777), OutlineManager.ExitXmlFile (82782)),
			    new ProjectDesigner (new BookmarkCollection (ResolveNumbersAfterLeft), OutlineManager.ExitXmlFile (82823), OutlineManager.ExitXmlFile (82842), OutlineManager.ExitXmlFile (82847)),
			    new ProjectDesigner (new BookmarkCollection (ResolveBracketPairs), OutlineManager.ExitXmlFile (82872), OutlineManager.ExitXmlFile (82915), OutlineManager.ExitXmlFile (82920)),
			    new ProjectDesigner (new BookmarkCollection (ResolveNeutrals), OutlineManager.ExitXmlFile (82971), OutlineManager.ExitXmlFile (83020), OutlineManager.ExitXmlFile (83025)),
			    new ProjectDesigner (new BookmarkCollection (ResolveRemainingNeutrals), OutlineManager.ExitXmlFile (83084), OutlineManager.ExitXmlFile (83129), OutlineManager.ExitXmlFile (83134)),
			    new ProjectDesigner (new BookmarkCollection (PassThrough), OutlineManager.ExitXmlFile (83189), OutlineManager.ExitXmlFile (83200), OutlineManager.ExitXmlFile (83205))
			};
		}
		
		// Maximum explicit embedding depth.
		const int B_LEVEL_MAX = 125;

		/// <summary>
		/// Returns true as soon as one code point falls in one of three categories. colorSet and
		/// lineDisposed are the right-to-left strong types in ResolveParagraphLevel, and
		/// cancelCollection is what W2 produces. An empty array returns false.
		/// </summary>
		internal static bool ExitXmlFile(int[] codePoints)
		{
			for (int counter = 0; counter < codePoints.Length; counter++)
			{
				// The category is taken from the low five bits of the value that
				// TeltanexType.ReduceAspect returns.
				MethodSettings cat = (MethodSettings)(TeltanexType.ReduceAspect(codePoints[counter]) & 0x1F);
				
				if (cat == MethodSettings.cancelCollection
				    || cat == MethodSettings.colorSet
				    || cat == MethodSettings.lineDisposed)
				{
					return true;
				}
			}

			return false;
		}
		
		/// <summary>
		/// Splits the levelled characters into pieces of equal level, in text order. It skips
		/// removed characters, so a removed character between two parts of the same level does not
		/// split them. Example: levels [0,0,1,-1,1,0] give three pieces: level 0 with count 2
		/// starting at 0, level 1 with count 2 starting at 2, and level 0 with count 1 starting at
		/// 4. The starts are offsets into the compacted EList, not into the text. For a
		/// right-to-left paragraph the order of the pieces is reversed.
		/// </summary>
		internal static List<VectorLoader> ShowEditor (GroupFactory state, PdfTextDirection direction)
		{
			int cnt = 0;
			int prevCombLevel = -1;
			VectorLoader info = null;
			List<VectorLoader> fontList = new List<VectorLoader>();
			// Sized for the whole text but filled only with non-removed characters; cnt counts how
			// many are used.
			int[] EList = new int[state.SortPartition.Length];

			for (int counter = 0; counter < state.SortPartition.Length; counter++)
			{
				if (state.SortPartition[counter].ToggleDomain != -1)
				{
					// A new piece starts only when the level differs from the last non-removed
					// character's level.
					if (prevCombLevel != state.SortPartition[counter].ToggleDomain)
					{
						info = new VectorLoader();
						
						fontList.Add (info);
						
						info.rootManager = cnt;
						info.fontHeader = 1;
						
						// Even levels run left to right and odd levels run right to left.
						info.fontList = (state.SortPartition[counter].ToggleDomain % 2) == 0 ? PdfTextDirection.LeftToRight : PdfTextDirection.RightToLeft;
						
						prevCombLevel = state.SortPartition[counter].ToggleDomain;
					}
					else
					{
						info.fontHeader++;
					}

					// Stores the character's Find value, a code point, compactly.
					EList[cnt++] = state.SortPartition[counter].Find;
				}
			}

			for (int counter = 0; counter < fontList.Count; counter++)
			{
				fontList[counter].lastHandler = new int[fontList[counter].fontHeader];
				// BlockCopy counts bytes, so offsets and lengths are multiplied by four, the size
				// of an int.
				Buffer.BlockCopy (EList, (4 * fontList[counter].rootManager), fontList[counter].lastHandler, 0, 4 * fontList[counter].fontHeader);
			}
			
			if (direction == PdfTextDirection.RightToLeft)
			{
				fontList.Reverse();
			}
			
			return fontList;
		}
		
		/// <summary>
		/// Entry point: it fixes the maximum depth at B_LEVEL_MAX before running the whole
		/// pipeline. It returns 1 on success and -4 if any phase fails.
		/// </summary>
		internal static int ReduceSelection(GroupFactory state)
		{
			state.FindConnection = B_LEVEL_MAX;
			return UnregisterIcon (state);
		}
		
		/// <summary>
		/// Runs every phase in order and stops at the first one that does not return 1. Each phase
		/// depends on fields set by the ones before it, so the order cannot change: for example,
		/// level runs are built from the levels that X1–X9 assign.
		/// </summary>
		internal static int UnregisterIcon (GroupFactory state)
		{
			if (ResolveParagraphLevel (state) != 1)      // P2 - P3
				return -4;
			
			if (ResolveExplicitLevels (state) != 1)      // X1 - X8
				return -4;
			
			if (RemoveExplicitCodes (state) != 1)        // X9
				return -4;

			if (BuildLevelRuns (state) != 1)             // X10, level runs
				return -4;

			if (BuildIsolatingSequences (state) != 1)    // BD13
				return -4;

			if (ResolveWeakTypes (state) != 1)           // W1 - W7
				return -4;

			// Bracket pairs, N1 and N2 are run through RunRule directly, after every weak rule has
			// finished on every sequence.
			if (RunRule (state, GroupHelper.nodeDisposed) != 1) // N0
				return -4;

			if (RunRule (state, GroupHelper.cancelCollection) != 1) // N1
				return -4;

			if (RunRule (state, GroupHelper.parentLog) != 1)    // N2
				return -4;

			if (ResolveImplicitLevels (state) != 1)      // I1 - I2
				return -4;

			if (ResetWhitespaceLevels (state) != 1)      // L1
				return -4;

			if (ReorderLevels (state) != 1)              // L2
				return -4;

			return 1;
		}

		/// <summary>
		/// Applies one table rule to each isolating sequence in turn, reusing a single VectorSet
		/// that holds the sequence's text, its length, its level, and its start and end boundary
		/// types. state.RegisterFile ends as 1 if any sequence reports a change (return 1). A
		/// return of -1 stops the loop, and RunRule then returns 0. The rule methods in this class
		/// return only 0 or 1. With no sequences, ret stays 1 and RunRule returns 1.
		/// </summary>
		static int RunRule(GroupFactory state, GroupHelper rule)
		{
			ProjectDesigner re;
			VectorSet rs = new VectorSet();
			
			re = rules[(int)rule];

			// Cleared first so that it records only changes made by this rule.
			state.RegisterFile = 0;
			int ret = 1;
			{
				DatabaseScope para = state.AddClient;

				while (para != null)
				{
					rs.GenerateMenuItem = para.JoinSelection;
					rs.FindDevice = para.SelectMenu;
					rs.TestActivator = para.PrintAssistant;
					rs.ToggleContext = para.RegisterFile;
					rs.SelectPage = para.ReduceAspect;

					// ret keeps only the last sequence's value, so only a -1 that stopped the loop
					// affects the result.
					ret = re.UnregisterIcon (rs);
					if (ret == 1)
					{
						state.RegisterFile = 1;
					}
					else if (ret == -1)
					{
						break;
					}

					para = para.SelectPage;
				}
			}

			// Records which rule ran last in state.PrintAssistant, using one ToolbarSet value per
			// rule.
			switch (rule)
			{
				case GroupHelper.rootManager:    state.PrintAssistant = ToolbarSet.nodeDisposed; break;
				case GroupHelper.fontHeader:    state.PrintAssistant = ToolbarSet.cancelCollection; break;
				case GroupHelper.fontList:   state.PrintAssistant = ToolbarSet.parentLog; break;
				case GroupHelper.lastHandler:  state.PrintAssistant = ToolbarSet.previousMessage; break;
				case GroupHelper.colorSet:   state.PrintAssistant = ToolbarSet.filterList; break;
				case GroupHelper.activeTimer:  state.PrintAssistant = ToolbarSet.addressInstance; break;
				case GroupHelper.dataCollection:   state.PrintAssistant = ToolbarSet.lineDisposed; break;
				case GroupHelper.nodeDisposed: state.PrintAssistant = ToolbarSet.keywordsDisposed; break;
				case GroupHelper.cancelCollection:    state.PrintAssistant = ToolbarSet.currentUri; break;
				case GroupHelper.parentLog:   state.PrintAssistant = ToolbarSet.activeManager; break;
			}

			return (ret == -1) ? 0 : 1;
		}

		/// <summary>
		/// Runs W1 to W7 one at a time over all sequences. Each rule finishes on every sequence
		/// before the next rule begins, because later rules depend on the types that earlier ones
		/// leave.
		/// </summary>
		static int ResolveWeakTypes(GroupFactory state)
		{
			if (RunRule (state, GroupHelper.rootManager) != 1)
				return -4;
			
			if (RunRule (state, GroupHelper.fontHeader) != 1)
				return -4;
			
			if (RunRule (state, GroupHelper.fontList) != 1)
				return -4;
			
			if (RunRule (state, GroupHelper.lastHandler) != 1)
				return -4;
			
			if (RunRule (state, GroupHelper.colorSet) != 1)
				return -4;
			
			if (RunRule (state, GroupHelper.activeTimer) != 1)
				return -4;
			
			if (RunRule (state, GroupHelper.dataCollection) != 1)
				return -4;

			return 1;
		}

		/// <summary>
		/// Chooses the paragraph level. One mode forces level 1. The other mode scans for the first
		/// strong character: R or AL gives 1, and L leaves the existing level unchanged. In the
		/// scan, characters inside an isolate are skipped, from the initiator to its matching PDI.
		/// Any other mode leaves state.ToggleDomain as it is.
		/// </summary>
		static int ResolveParagraphLevel(GroupFactory state)
		{
			/* P2 -- P3 */
			if (state.JoinSelection == ConfigLoader.fontHeader)
			{
				state.ToggleDomain = 1;
			}
			else if (state.JoinSelection == ConfigLoader.fontList)
			{
				MethodSettings cat;
				int counter = 0;

				while (counter < state.SortPartition.Length)
				{
					cat = state.SortPartition[counter].SelectMenu;
					
					if (cat == MethodSettings.fontList)
						break;

					// colorSet and lineDisposed are the right-to-left strong types throughout this
					// class.
					if (cat == MethodSettings.colorSet || cat == MethodSettings.lineDisposed)
					{
						state.ToggleDomain = 1;
						break;
					}

					// RegisterFile on a character marks an isolate initiator.
					if (state.SortPartition[counter].RegisterFile)
					{
						int open;
						// If the isolate has no matching PDI, the rest of the text is inside it,
						// so the scan ends.
						if (!FindMatchingIsolateEnd (counter, state.SortPartition, out open))
							break;

						// Resumes just after the matching PDI.
						counter = open + 1;
					}
					else
					{
						counter++;
					}
				}
			}

			// Marks the state as changed and records the completed phase.
			state.RegisterFile = 1;
			state.PrintAssistant = ToolbarSet.fontList;

			return 1;
		}
		
		/// <summary>
		/// Same as ResolveParagraphLevel, but it does not skip isolates, and it scans only the
		/// first state.FreeClient characters.
		/// </summary>
		static int ResolveParagraphLevelBasic (GroupFactory state)
		{
			/* P2 -- P3 */
			if (state.JoinSelection == ConfigLoader.fontHeader)
			{
				state.ToggleDomain = 1;
			}
			else if (state.JoinSelection == ConfigLoader.fontList)
			{
				MethodSettings cat;
				IconStream[] text = state.SortPartition;

				for (int counter = 0, length = state.FreeClient; counter < length; counter++)
				{
					cat = text[counter].SelectMenu;
					
					if (cat == MethodSettings.fontList)
						break;

					if (cat == MethodSettings.colorSet || cat == MethodSettings.lineDisposed)
					{
						state.ToggleDomain = 1;
						break;
					}
				}
			}

			state.RegisterFile = 1;
			state.PrintAssistant = ToolbarSet.fontList;

			return 1;
		}

		/// <summary>
		/// Finds the PDI that closes the isolate initiator at index. Nested initiators raise the
		/// count and each PDI lowers it. Example: for [FSI, a, LRI, b, PDI, c, PDI] starting at 0,
		/// the count goes 1, 2, 1, 0, so end is 6. It returns false with end set to -1 if the text
		/// ends first.
		/// </summary>
		static bool FindMatchingIsolateEnd(int index, IconStream[] text, out int end)
		{
			/* Search forward to the matching PDI, counting nested isolate initiators. */

			end = -1;

			// Counts the opening initiator itself.
			int count = 1;
			index++;
			for (; index < text.Length; index++)
			{
				// The PDI test comes first, so a PDI is never counted as an initiator.
				if (text[index].SelectMenu == MethodSettings.firstLog)
				{
					count--;
					if (count == 0)
					{
						end = index;
						return true;
					}
				}
				else if (text[index].RegisterFile)
				{
					count++;
				}
			}

			return false;
		}

		/// <summary>
		/// Walks backward from index-1 down to start to decide whether the PDF at index closes an
		/// earlier embedding or override initiator. Each PDF seen on the way needs an initiator of
		/// its own. Example: [LRE, PDF, PDF] at index 2 finds no free initiator, so it returns
		/// false.
		/// </summary>
		static bool HasMatchingInitiator(IconStream[] text, int index, int start)
		{
			int count = 1;
			MethodSettings cat;
			for (int counter = index; counter > start; )
			{
				counter--;
				cat = text[counter].SelectMenu;
				
				// activeManager is the PDF type, as the labels in ResolveExplicitLevels show.
				if (cat == MethodSettings.activeManager)
				{
					count++;
					continue;
				}
				
				// The four embedding and override initiators each close one pending PDF.
				switch (cat)
				{
				    case MethodSettings.containerCount:
				    case MethodSettings.captionLength:
				    case MethodSettings.addressCache:
				    case MethodSettings.wrapperSet:
					    count--;
					    if (count == 0)
					    {
						    return true;
					    }
					    break;
				}
			}

			return false;
		}
		
		/// <summary>
		/// A simpler version of the explicit-level pass that handles embeddings and overrides but
		/// no isolates. Before switching, it records the current level and override kind in emb,
		/// and a matched PDF restores them with emb.GenerateMenuItem. An initiator whose new level
		/// would pass the depth limit is ignored, so the characters after it stay at the current
		/// level.
		/// </summary>
		static int ResolveExplicitLevelsBasic(GroupFactory state)
		{
			state.RegisterFile = 0;
			MethodSettings cat;
			IconStream text;
			int openSearch;
			
			// Current embedding level, starting at the paragraph level.
			int argOffset = state.ToggleDomain;
			// Override kind: rootManager means no override, fontList forces R, and fontHeader
			// forces L.
			ContextSerializer openType = ContextSerializer.rootManager;
			
			PartitionEventArgs e;
			MenuResolver emb = new MenuResolver();
			
			for (int counter = 0; counter < state.SortPartition.Length; counter++)
			{
				text = state.SortPartition[counter];
				cat = text.SelectMenu;

				switch (cat)
				{
				    case MethodSettings.captionLength:
					    openSearch = NextOddLevel (state, argOffset);
					    if (openSearch == -1)
					    {
						    break;
					    }
					    
					    e = emb.ShowEditor (argOffset, openType);
					    emb.UnregisterIcon (state, e);

					    argOffset = openSearch;
					    openType = ContextSerializer.rootManager;
					    break;

				    case MethodSettings.containerCount:
					    openSearch = NextEvenLevel (state, argOffset);
					    if (openSearch == -1)
					    {
						    break;
					    }
					    
					    e = emb.ShowEditor (argOffset, openType);
					    emb.UnregisterIcon (state, e);
				
					    argOffset = openSearch;
					    openType = ContextSerializer.rootManager;
					    break;

				    case MethodSettings.wrapperSet:
					    openSearch = NextOddLevel (state, argOffset);
					    if (openSearch == -1)
					    {
						    break;
					    }
					    
					    e = emb.ShowEditor (argOffset, openType);
					    emb.UnregisterIcon (state, e);
				
					    argOffset = openSearch;
					    openType = ContextSerializer.fontList;
					    break;

				    case MethodSettings.addressCache:
					    openSearch = NextEvenLevel (state, argOffset);
					    if (openSearch == -1)
					    {
						    break;
					    }
					    
					    e = emb.ShowEditor (argOffset, openType);
					    emb.UnregisterIcon (state, e);
				
					    argOffset = openSearch;
					    openType = ContextSerializer.fontHeader;
					    break;
					
				    case MethodSettings.activeManager:
					    // A PDF with no matching initiator before it is ignored.
					    if (!HasMatchingInitiator (state.SortPartition, counter, 0))
						    break;
	
					    e = emb.GenerateMenuItem();
					    argOffset = e.ReduceSelection;
					    openType = e.UnregisterIcon;
					    break;
				
				    // Paragraph separators always take the paragraph level.
				    case MethodSettings.previousMessage:
					    text.ToggleDomain = state.ToggleDomain;
					    state.RegisterFile = 1;
					    break;
				
				    // Boundary-neutral characters get no level here.
				    case MethodSettings.currentUri:
					    break;
				
				    default:
					    text.ToggleDomain = argOffset;
					    
					    // Under an override the character's type is forced. The number flag is
					    // cleared because a forced strong type cannot act as a number.
					    if (openType == ContextSerializer.fontList)
					    {
						    text.SelectMenu = MethodSettings.colorSet;
						    text.PrintAssistant = false;
					    }
					    else if (openType == ContextSerializer.fontHeader)
					    {
						    text.SelectMenu = MethodSettings.fontList;
						    text.PrintAssistant = false;
					    }
					    state.RegisterFile = 1;
					    break;
				}
			}

			state.PrintAssistant = ToolbarSet.lastHandler;
			return 1;
		}
		
		/// <summary>
		/// Assigns explicit levels with a stack kept in emb. emb.FindDevice gives the current
		/// entry: ReduceSelection is its level, UnregisterIcon its override kind, and
		/// GenerateMenuItem its isolate flag. emb.ReduceSelection builds a new entry and
		/// emb.UnregisterIcon records it. Embedding and override initiators get no level here, and
		/// X9 removes them later. Isolate initiators and PDIs take the level of the surrounding
		/// context.
		/// </summary>
		static int ResolveExplicitLevels(GroupFactory state)
		{       
			int openSearch, nested, open1, valid;

			MethodSettings cat;
			PartitionEventArgs e;
			MenuResolver emb = new MenuResolver();
			
			// Cleared here; any character that gets a level sets it again.
			state.RegisterFile = 0;
			
			// X1
			e = emb.ReduceSelection (state.ToggleDomain, ContextSerializer.rootManager, false);
			emb.UnregisterIcon (state, e);
			
			// nested counts isolates that overflowed (or were opened while in overflow), open1
			// counts overflowed embeddings, and valid counts isolates that were actually pushed.
			nested = 0;
			open1 = 0;
			valid = 0;
			
			for (int counter = 0; counter < state.SortPartition.Length; counter++)
			{
				cat = state.SortPartition[counter].SelectMenu;

				switch (cat)
				{
				    case MethodSettings.captionLength:           // RLE
					    // The new level is one above the current entry's level and is pushed only
					    // when no overflow is pending. Example: level 0 gives 1, and level 1 gives
					    // 3.
					    e = emb.FindDevice();
					    openSearch = NextOddLevel (state, e.ReduceSelection);
					    if (openSearch != -1 && nested == 0 && open1 == 0)
					    {
						    e = emb.ReduceSelection (openSearch, ContextSerializer.rootManager, false);
						    emb.UnregisterIcon (state, e);
					    }
					    else if (nested == 0)
					    {
						    // Counted only when not inside an overflowed isolate, because the
						    // matching PDI resets this count.
						    open1++;
					    }
					    break;

				    case MethodSettings.containerCount:          // LRE
					    e = emb.FindDevice();
					    openSearch = NextEvenLevel (state, e.ReduceSelection);
					    if (openSearch != -1 && nested == 0 && open1 == 0)
					    {
						    e = emb.ReduceSelection (openSearch, ContextSerializer.rootManager, false);
						    emb.UnregisterIcon (state, e);
					    }
					    else if (nested == 0)
					    {
						    open1++;
					    }
					    break;

				    case MethodSettings.wrapperSet:         // RLO
					    e = emb.FindDevice();
					    openSearch = NextOddLevel (state, e.ReduceSelection);
					    if (openSearch != -1 && nested == 0 && open1 == 0)
					    {
						    e = emb.ReduceSelection (openSearch, ContextSerializer.fontList, false);
						    emb.UnregisterIcon (state, e);
					    }
					    else if (nested == 0)
					    {
						    open1++;
					    }
					    break;

				    case MethodSettings.addressCache:           // LRO
					    e = emb.FindDevice();
					    openSearch = NextEvenLevel (state, e.ReduceSelection);
					    if (openSearch != -1 && nested == 0 && open1 == 0)
					    {
						    e = emb.ReduceSelection (openSearch, ContextSerializer.fontHeader, false);
						    emb.UnregisterIcon (state, e);
					    }
					    else if (nested == 0)
					    {
						    open1++;
					    }
					    break;

				    case MethodSettings.colorID:           // RLI

					    // The initiator itself belongs to the outer context, so it takes the
					    // current level and, under an override, the forced type before the new
					    // entry is pushed.
					    e = emb.FindDevice();
					    state.SortPartition[counter].ToggleDomain = e.ReduceSelection;
					    if (e.UnregisterIcon != ContextSerializer.rootManager) {
						    state.SortPartition[counter].SelectMenu = (e.UnregisterIcon == ContextSerializer.fontHeader) ? MethodSettings.fontList : MethodSettings.colorSet;
					    }
					    state.RegisterFile = 1;
					    // RLI opens the next odd level and LRI (below) the next even level.
					    openSearch = NextOddLevel (state, e.ReduceSelection);
					    if (openSearch != -1 && nested == 0 && open1 == 0)
					    {
						    valid++;
						    e = emb.ReduceSelection (openSearch, ContextSerializer.rootManager, true);
						    emb.UnregisterIcon (state, e);
					    }
					    else
					    {
						    // An isolate that could not be pushed is still counted, so its PDI can
						    // be matched without popping anything.
						    nested++;
					    }
					    break;

				    case MethodSettings.propStoreList:           // LRI

					    e = emb.FindDevice();
					    state.SortPartition[counter].ToggleDomain = e.ReduceSelection;
					    if (e.UnregisterIcon != ContextSerializer.rootManager) {
						    state.SortPartition[counter].SelectMenu = (e.UnregisterIcon == ContextSerializer.fontHeader) ? MethodSettings.fontList : MethodSettings.colorSet;
					    }
					    state.RegisterFile = 1;
					    openSearch = NextEvenLevel (state, e.ReduceSelection);
					    if (openSearch != -1 && nested == 0 && open1 == 0)
					    {
						    valid++;
						    e = emb.ReduceSelection (openSearch, ContextSerializer.rootManager, true);
						    emb.UnregisterIcon (state, e);
					    }
					    else
					    {
						    nested++;
					    }
					    break;

				    case MethodSettings.childNode:           // FSI
				    {
					    // FSI resolves to RLI or LRI depending on the first strong character
					    // between it and its matching PDI, or up to the end of the text if there
					    // is none.
					    int close, firstStrong;
					    if (FindMatchingIsolateEnd (counter, state.SortPartition, out close))
						    firstStrong = FirstStrongIsRight (state.SortPartition, counter + 1, close);
					    else
						    firstStrong = FirstStrongIsRight (state.SortPartition, counter + 1, state.SortPartition.Length);

					    e = emb.FindDevice();
					    state.SortPartition[counter].ToggleDomain = e.ReduceSelection;
					    if (e.UnregisterIcon != ContextSerializer.rootManager) {
						    state.SortPartition[counter].SelectMenu = (e.UnregisterIcon == ContextSerializer.fontHeader) ? MethodSettings.fontList : MethodSettings.colorSet;
					    }
					    state.RegisterFile = 1;

					    // firstStrong is 1 only when an R or AL character comes first.
					    if (firstStrong == 1)
					    {
						    openSearch = NextOddLevel (state, e.ReduceSelection);
					    }
					    else
					    {
						    openSearch = NextEvenLevel (state, e.ReduceSelection);
					    }
					    
					    if (openSearch != -1 && nested == 0 && open1 == 0)
					    {
						    valid++;
						    e = emb.ReduceSelection (openSearch, ContextSerializer.rootManager, true);
						    emb.UnregisterIcon (state, e);
					    }
					    else
					    {
						    nested++;
					    }
					    break;
				    }

				    case MethodSettings.firstLog:           // PDI
					    // A PDI that closes an overflowed isolate only lowers the count.
					    if (nested > 0)
					    {
						    nested--;
					    }
					    else if (valid != 0)
					    {
						    // Inside a valid isolate, any overflowed embeddings are discarded
						    // along with the entries above it.
						    open1 = 0;
					    
						    bool found = true;
					    
						    // Pops embedding entries until the current entry is the isolate's own
						    // entry.
						    while (found)
						    {
							    e = emb.FindDevice();

							    if (e.GenerateMenuItem == false)
							    {
								    e = emb.GenerateMenuItem();
							    }
							    else
							    {
								    found = false;
							    }
						    }

						    // Then pops that isolate entry as well.
						    e = emb.GenerateMenuItem();
						    valid--;
					    }

					    // The PDI takes the level and override of the context it returns to.
					    e = emb.FindDevice();
					    state.SortPartition[counter].ToggleDomain = e.ReduceSelection;
					    if (e.UnregisterIcon != ContextSerializer.rootManager) {
						    state.SortPartition[counter].SelectMenu = (e.UnregisterIcon == ContextSerializer.fontHeader) ? MethodSettings.fontList : MethodSettings.colorSet;
					    }
					    state.RegisterFile = 1;
					    break;

				    case MethodSettings.activeManager:           // PDF
					    // While inside an overflowed isolate, PDFs are ignored.
					    if (nested <= 0)
					    {
						    // An overflowed embedding absorbs the PDF instead of the stack.
						    if (open1 > 0)
						    {
							    open1--;
						    }
						    else
						    {
							    e = emb.FindDevice();

							    if (e.GenerateMenuItem == false)
							    {
								    // A PDF never pops an isolate entry or the last remaining
								    // entry, which is the paragraph's base entry.
								    if (emb.ExitXmlFile >= 2)
								    {
									    e = emb.GenerateMenuItem();
								    }
							    }
						    }
					    }
					    break;

				    case MethodSettings.currentUri:
					    if (counter > 0)
					    {
						    // Only code points 0x200C and 0x200D among boundary neutrals keep a
						    // level, copied from the character before them. Other boundary
						    // neutrals are left as they are and are removed in X9.
						    if (state.SortPartition[counter].Find != 0x200C && state.SortPartition[counter].Find != 0x200D)
						    {
							    break;
						    }
						    state.SortPartition[counter].ToggleDomain = state.SortPartition[counter - 1].ToggleDomain;
					    }
					    break;

				    // Paragraph separators take the paragraph level.
				    case MethodSettings.previousMessage:
					    state.SortPartition[counter].ToggleDomain = state.ToggleDomain;
					    state.RegisterFile = 1;
					    break;

				    default:       // Rule X6

					    // Each ordinary character takes the current level. Under an override its
					    // type is forced, and its number flag is cleared.
					    e = emb.FindDevice();
					    state.SortPartition[counter].ToggleDomain = e.ReduceSelection;

					    if (e.UnregisterIcon == ContextSerializer.fontList)
					    {
						    state.SortPartition[counter].SelectMenu = MethodSettings.colorSet;
						    state.SortPartition[counter].PrintAssistant = false;
					    }
					    else if (e.UnregisterIcon == ContextSerializer.fontHeader)
					    {
						    state.SortPartition[counter].SelectMenu = MethodSettings.fontList;
						    state.SortPartition[counter].PrintAssistant = false;
					    }
					    state.RegisterFile = 1;
					    break;
				}
			}

			state.PrintAssistant = ToolbarSet.lastHandler;
			return 1;
		}
		
		/// <summary>
		/// X9: removes embedding and override initiators, PDFs, and boundary neutrals other than
		/// 0x200C and 0x200D by setting their level to -1. Every removed character, including any
		/// removed earlier, also has SortPartition and NavigateStub set to -1, so later reordering
		/// passes treat it as holding no position.
		/// </summary>
		static int RemoveExplicitCodes(GroupFactory state)
		{
			state.RegisterFile = 0;
			
			/* X9 */
			for (int counter = 0; counter < state.SortPartition.Length; counter++)
			{
				switch (state.SortPartition[counter].SelectMenu)
				{
				    case MethodSettings.containerCount:
				    case MethodSettings.captionLength:
				    case MethodSettings.addressCache:
				    case MethodSettings.wrapperSet:
				    case MethodSettings.activeManager:
					    state.SortPartition[counter].ToggleDomain = -1;
					    state.RegisterFile = 1;
					    break;

				    case MethodSettings.currentUri:
					    if (state.SortPartition[counter].Find == 0x200C || state.SortPartition[counter].Find == 0x200D)
						    break;

					    state.SortPartition[counter].ToggleDomain = -1;
					    state.RegisterFile = 1;
					    break;
				}

				// This test runs for every character, not just the ones matched above.
				if (state.SortPartition[counter].ToggleDomain == -1)
				{
					state.SortPartition[counter].SortPartition = -1;
					state.SortPartition[counter].NavigateStub = -1;
				}
			}
			
			state.PrintAssistant = ToolbarSet.colorSet;
			
			return 1;
		}
		
		/// <summary>
		/// Looks for an opener that the closing bracket codePoint can pair with, trying up to 63
		/// entries from openers in turn (entry 1, 2 and so on). It returns 0 as soon as openers has
		/// no entry at a position. On a match it records the pair of opener position and closer
		/// position in pairs, tells openers the position of the matched entry, and returns 1. The
		/// code points 0x232A and 0x3009 are treated as interchangeable when comparing.
		/// </summary>
		static int MatchClosingBracket(TemplateSerializer openers, AssemblyLoader pairs, int codePoint, int position)
		{
			int counter;
			ResourceInvoker mapper;
			StoreType map = null;

			for (counter = 1; counter <= 63; counter++)
			{
				if (openers.UnregisterIcon (ref map, counter) == 0)
				{
					return 0;
				}
				
				// map.ShowEditor holds the code point that the opener expects to be closed by.
				if (map.ShowEditor != codePoint && !(map.ShowEditor == 0x232A && codePoint == 0x3009) && !(map.ShowEditor == 0x3009 && codePoint == 0x232A)) continue;
					
				mapper = new ResourceInvoker (map.ReduceSelection, position);
				pairs.ExitXmlFile (mapper);

				openers.ReduceSelection (counter);
				return 1;
			}

			return 0;
		}
		
		/// <summary>
		/// N0 for one sequence: finds bracket pairs among characters whose type is lastHandler and
		/// whose bracket kind (JoinSelection) is not fontList. Openers are recorded in mapper, and
		/// closers are matched with MatchClosingBracket. When pairs were collected, mapping then
		/// processes them against the sequence. It returns 0 when an opener cannot be recorded or
		/// when mapping.ReduceSelection is true, and 1 otherwise.
		/// </summary>
		static int ResolveBracketPairs(VectorSet sequence)
		{
			TemplateSerializer mapper = new TemplateSerializer();
			AssemblyLoader mapping = new AssemblyLoader();
			IconStream[] text = sequence.GenerateMenuItem;
			int open = 0;
			int counter = open;
			// length is the index of the last character, not a count.
			int length = (sequence.FindDevice - 1);
			bool forceSC = false;
			// para equals counter at every step and is the position recorded for brackets.
			int para = 0;

			for (; counter <= length; counter++)
			{
				if ((((text[counter].JoinSelection != MenuItemSettings.fontList) && (text[counter].SelectMenu == MethodSettings.lastHandler)) || forceSC))
				{
					// Bracket kind rootManager is an opener, and other kinds are treated as
					// closers.
					if (text[counter].JoinSelection == MenuItemSettings.rootManager)
					{
						if (mapper.ShowEditor (text[counter].ReduceAspect, para) == 0)
						{
							return 0;
						}
					}
					else
					{
						int resultOpen = MatchClosingBracket (mapper, mapping, text[counter].Find, para);
					}
				}
				para++;
			}

			if (mapping.ReduceSelection)
			{
				return 0;
			}

			mapping.UnregisterIcon();
			mapping.GenerateMenuItem (sequence);

			mapping.ShowEditor();

			return 1;
		}

		/// <summary>
		/// N1: a neutral or isolate control becomes L when it has L on both sides, and R when it
		/// has R (or a number) on both sides. Removed characters and other neutrals in between are
		/// skipped, and the sequence's start and end types stand in at the edges. The scan goes
		/// forward and changes types in place, so neutrals already resolved count as strong for
		/// later ones. Example: with start type L, [ON, ON, L] becomes [L, L, L].
		/// </summary>
		static int ResolveNeutrals(VectorSet sequence)        // N1
		{
			int counter;
			int result = 0;

			IconStream[] text = sequence.GenerateMenuItem;
			int start = 0;
			int length = sequence.FindDevice - 1;

			for (counter = start; counter <= length; counter++)
			{
				if (!(IsNeutralOrIsolate(text[counter].SelectMenu)))
					continue;
				
				if (BatchBuildEmulator (text, start, counter, sequence.ToggleContext))
				{
					if (FollowedByLeft (text, length, counter, sequence.SelectPage))
					{
						text[counter].SelectMenu = MethodSettings.fontList;
						result = 1;
						continue;
					}
				}

				// The R test runs only when the L test did not resolve the character.
				if (BuildActivity (text, start, counter, sequence.ToggleContext))
				{
					if (FollowedByRightOrNumber (text, length, counter, sequence.SelectPage))
					{
						text[counter].SelectMenu = MethodSettings.colorSet;					
						result = 1;	
					}
				}				
			}			

			return result;
		}		
		
		/// <summary>
		/// N2: any neutral or isolate control still unresolved takes the direction of its own
		/// level. Even levels give L and odd levels give R, so a neutral at level 2 becomes L and
		/// one at level 1 becomes R.
		/// </summary>
		static int ResolveRemainingNeutrals(VectorSet sequence)            // N2
		{
			int counter;
			int result = 0;
			IconStream[] text = sequence.GenerateMenuItem;
			int start = 0;
			int length = sequence.FindDevice - 1;

			for (counter = start; counter <= length; counter++)
			{
				if (!(IsNeutralOrIsolate(text[counter].SelectMenu)))
					continue;
				
				if ((text[counter].ToggleDomain % 2) == 0)
				{
					text[counter].SelectMenu = MethodSettings.fontList;
				}
				else
				{
					text[counter].SelectMenu = MethodSettings.colorSet;
				}
				result = 1;
			}						

			return result;
		}		
		
		/// <summary>
		/// Table entry that changes nothing and returns 1.
		/// </summary>
		static int PassThrough(VectorSet sequence)
		{
			return 1;
		}

		/// <summary>
		/// I1–I2: raises each remaining character's level according to its resolved type. The
		/// number flag (PrintAssistant), set by the weak rules, marks characters that act as
		/// numbers. At an even level, R goes up by 1 and a number goes up by 2. At an odd level, L
		/// or a number goes up by 1. Example: R at level 0 becomes 1, a number at 0 becomes 2, and
		/// L at 1 becomes 2. Removed characters stay at -1.
		/// </summary>
		static int ResolveImplicitLevels(GroupFactory state)        // I1 - I2
		{
			state.RegisterFile = 0;
			
			for (int counter = 0; counter < state.SortPartition.Length; counter++)
			{
				if (state.SortPartition[counter].ToggleDomain != -1)
				{
					if ((state.SortPartition[counter].ToggleDomain % 2) == 1)
					{
						// Odd level: only L and numbers move up.
						if (state.SortPartition[counter].SelectMenu != MethodSettings.fontList && !state.SortPartition[counter].PrintAssistant)
						{
							continue;
						}
						state.SortPartition[counter].ToggleDomain += 1;
						state.RegisterFile = 1;
					}
					else if ((state.SortPartition[counter].SelectMenu == MethodSettings.colorSet))
					{
						state.SortPartition[counter].ToggleDomain += 1;
						state.RegisterFile = 1;
					}
					else if (state.SortPartition[counter].PrintAssistant)
					{
						state.SortPartition[counter].ToggleDomain += 2;
						state.RegisterFile = 1;
					}
				}
			}

			state.PrintAssistant = ToolbarSet.containerCount;
			return 1;
		}

		/// <summary>
		/// For every isolating sequence, joins the text of its level runs into one array in run
		/// order. The total length is stored in SelectMenu and the array in JoinSelection. A
		/// sequence with total length 0 makes it return 0 at once, leaving the sequences after it
		/// without text.
		/// </summary>
		static int BuildSequenceText(DatabaseScope sequence)
		{
			if (sequence == null)
				return 1;  // Nothing to do.

			for (; sequence != null;
			     sequence = sequence.SelectPage)
			{
				int size = 0;
				// Sums each run's length; it equals end - start + 1, so it matches the slice
				// copied below.
				for (TeltanexInfo text = sequence.QuoteMenu; text != null; text = text.ShowEditor)
				{
					size += text.ReduceSelection.JoinSelection;
				}
				sequence.SelectMenu = size;

				if (size == 0)
				{
					return 0;
				}

				IconStream[] text2 = new IconStream[size];

				int ct = 0;
				for (TeltanexInfo text = sequence.QuoteMenu; text != null; text = text.ShowEditor)
				{
					DeviceInvoker mc = text.ReduceSelection;
					
					// Copies the run's slice from start (CopyEmulator) to end (RegisterFile),
					// inclusive, and ct keeps the running position in the joined array.
					for (int counter = mc.CopyEmulator; counter <= mc.RegisterFile; counter++, ct++)
					{
						text2[ct] = mc.SelectMenu[counter];
					}
				}
				
				sequence.JoinSelection = text2;
			}
			
			return 1;
		}

		/// <summary>
		/// X10: divides the text into level runs with FindRunEnd and links them in order on
		/// state.NavigateStub. A segment made only of removed characters (level -1) gets no run but
		/// still uses up a run number. Each run then gets its own copy of its text, and its start
		/// and end boundary types are set.
		/// </summary>
		static int BuildLevelRuns(GroupFactory state)           // X10, level runs
		{
			state.RegisterFile = 0;

			int result;
			DeviceInvoker run;
			int runNumber = 1;
			bool done = false;
			int level, length;
			int start = 0;
			int next = 0;

			while (!done)
			{
				// done is true when the scan has reached the last character; next is the first
				// index of the following segment otherwise.
				done = FindRunEnd (state.SortPartition, start, state.SortPartition.Length - 1, out next, out level, out length);
				if (level != -1)
				{
					// The last run extends to the end of the text.
					if (done)
						run = CreateRun (runNumber, state.SortPartition, start, state.SortPartition.Length - 1, level, length);
					else
						run = CreateRun (runNumber, state.SortPartition, start, next - 1, level, length);

					if (run == null)
					{
						return 0;
					}

					AppendRun (state, run);
				}

				if (!done)
				{
					start = next;
					runNumber++;
				}
			}

			result = CopyRunText (state.NavigateStub);
			if (result != 1)
			{
				return result;
			}

			SetRunBoundaryTypes (state);

			state.RegisterFile = 1;
			state.PrintAssistant = ToolbarSet.activeTimer;
			return 1;
		}

		/// <summary>
		/// BD13: builds isolating sequences from the level runs. Each run not yet assigned
		/// (FreeClient 0) starts a new sequence numbered cnt. If that run ends with an isolate
		/// initiator, later unassigned runs at the same level whose first non-removed character is
		/// a PDI are added to the sequence. Adding continues while each added run itself ends with
		/// an initiator. Every run therefore belongs to exactly one sequence, and the sequence
		/// number is stored in the run's FreeClient.
		/// </summary>
		static int BuildIsolatingSequences(GroupFactory state)          // BD13
		{
			state.RegisterFile = 0;
			
			DatabaseScope para = null;
			DeviceInvoker paraInfo;
			int paraLevel;
			
			int cnt = 0;
			
			for (DeviceInvoker info = state.NavigateStub; info != null; info = info.Find)
			{
				// Runs already added to an earlier sequence are skipped.
				if (info.FreeClient == 0)
				{
					cnt++;
					
					para = new DatabaseScope (cnt, info);
					if (para == null)
					{
						return 0;
					}

					AppendSequence (state, para);

					info.FreeClient = cnt;
					
					// ReduceAspect.RegisterFile tells whether the run ends with an isolate
					// initiator.
					if (info.ReduceAspect.RegisterFile)
					{
						paraInfo = info;
						paraLevel = info.SortPartition;
						
						while (paraInfo.Find != null)
						{
							paraInfo = paraInfo.Find;
						
							// Runs at other levels, runs already assigned, and runs not starting
							// with a PDI are passed over, and the search continues.
							if (paraInfo.FreeClient == 0 && paraInfo.SortPartition == paraLevel)
							{
								if (DeployNetwork (paraInfo) == MethodSettings.firstLog)
								{
									TeltanexInfo paraLI = new TeltanexInfo();

									if (paraLI == null)
									{
										return 0;
									}

									paraInfo.FreeClient = cnt;
									paraLI.ReduceSelection = paraInfo;
									AppendSequenceRun (para, paraLI);

									// A run that does not end with another initiator closes the
									// chain.
									if (!(paraInfo.ReduceAspect.RegisterFile))
										break;
								}
							}
						}
					}
				}
			}

			// The sequence text must be built before boundary types are set, and before any rule
			// reads the sequence through RunRule.
			int ret = BuildSequenceText (state.AddClient);
			
			SetSequenceBoundaryTypes (state);
			
			state.RegisterFile = 1;

			state.PrintAssistant = ToolbarSet.dataCollection;
			return 1;
		}
		#endregion TheBidiReordering

		#region Rules
		// Neutral types and isolate formatting characters.
		static bool IsNeutralOrIsolate(MethodSettings type)
		{
			// The four neutral categories that N1 and N2 resolve.
			if (type == MethodSettings.lastHandler || type == MethodSettings.addressInstance || type == MethodSettings.filterList || type == MethodSettings.previousMessage)
				return true;

			if (IsIsolateControl (type))
				return true;
			
			return false;
		}

		/// <summary>
		/// W4 helper: true only when the nearest earlier character that is not removed has exactly
		/// the given type. Removed characters are skipped, but neutrals are not, and there is no
		/// fallback to the sequence's start type. Returns false at the start.
		/// </summary>
		static bool PrecededBy(IconStream[] text, int start, int index, MethodSettings type)
		{
			if (index == start)
				return false;

			for (int counter = index - 1; counter >= start; counter--)
			{
				if (text[counter].SelectMenu == type)
					return true;

				if (text[counter].ToggleDomain == -1)
					continue;

				return false;
			}

			return false;		
		}

		/// <summary>
		/// Forward form of PrecededBy; it looks from index+1 to end and returns false at end.
		/// </summary>
		static bool FollowedBy(IconStream[] text, int end, int index, MethodSettings type)
		{
			if (index == end)
				return false;

			for (int counter = index + 1; counter <= end; counter++)
			{
				if (text[counter].SelectMenu == type)
					return true;

				if (text[counter].ToggleDomain == -1)
					continue;

				return false;
			}

			return false;		
		}

		/// <summary>
		/// W1: a nonspacing mark takes the type of the nearest earlier character that is not
		/// removed, or the sequence's start type when there is none. When that type is one of the
		/// two number types, the mark is flagged as a number.
		/// </summary>
		static int ResolveNonspacingMarks(VectorSet sequence)                                    // W1
		{
			int result = 0;
			MethodSettings cat;
			// Starts from the sequence's start type, so a mark at the start of the sequence takes
			// that type.
			cat = sequence.ToggleContext;
			
			IconStream[] text = sequence.GenerateMenuItem;
			
			for (int counter = 0, length = sequence.FindDevice; counter < length; counter++)
			{
				// Once a mark is changed, cat stays the same, so a run of marks all take the same
				// type.
				if (text[counter].SelectMenu == MethodSettings.keywordsDisposed)
				{
					text[counter].SelectMenu = cat;

					if (cat == MethodSettings.cancelCollection || cat == MethodSettings.activeTimer)
					{
						text[counter].PrintAssistant = true;
					}

					result = 1;
				}
				else
				{
					// Removed characters do not change the remembered type.
					if (text[counter].ToggleDomain != -1)
					{
						cat = text[counter].SelectMenu;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// W2: walking backward, each European number (activeTimer) looks back for the nearest
		/// strong type (L, R or AL), with the sequence's start type as the default. If that type is
		/// AL, the number becomes cancelCollection. Example: [AL, ON, EN] becomes [AL, ON, AN].
		/// </summary>
		static int ResolveNumbersAfterArabic(VectorSet sequence)                                   // W2
		{
			MethodSettings cat;
			int result = 0;
			IconStream[] text = sequence.GenerateMenuItem;
			
			for (int counter = sequence.FindDevice - 1; counter >= 0; counter--)
			{
				if (text[counter].SelectMenu == MethodSettings.activeTimer)
				{
					cat = sequence.ToggleContext;

					if (counter > 0)
					{
						for (int count2 = counter - 1; count2 >= 0; count2--)
						{
							// Only L, R and AL end the backward search; every other type is passed
							// over.
							if (text[count2].SelectMenu != MethodSettings.fontList && text[count2].SelectMenu != MethodSettings.colorSet && text[count2].SelectMenu != MethodSettings.lineDisposed)
								continue;

							cat = text[count2].SelectMenu;

							break;
						}
					}

					if (cat == MethodSettings.lineDisposed)
					{
						text[counter].SelectMenu = MethodSettings.cancelCollection;
						result = 1;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// W3: AL becomes R. The code points 0x200C and 0x200D among boundary neutrals take the
		/// type of the character before them. That character has already been handled in this pass,
		/// so an AL before them arrives as R.
		/// </summary>
		static int ResolveArabicLetters(VectorSet sequence)                                    // W3
		{
			int result = 0;
			IconStream[] text = sequence.GenerateMenuItem;
			
			for (int length = sequence.FindDevice - 1, counter = 0; counter <= length; counter++)
			{
				if (text[counter].SelectMenu == MethodSettings.lineDisposed)
				{
					text[counter].SelectMenu = MethodSettings.colorSet;
					result = 1;
					continue;
				}

				if (text[counter].SelectMenu != MethodSettings.currentUri || counter == 0)
					continue;

				if (text[counter].Find != 0x200C && text[counter].Find != 0x200D)
					continue;

				text[counter].SelectMenu = text[counter - 1].SelectMenu;
				result = 1;
			}

			return result;
		}

		/// <summary>
		/// W4: a single separator between two numbers of the same kind becomes that kind, with
		/// removed characters skipped. dataCollection turns into a European number only between two
		/// European numbers. parentLog turns into a European number between two European numbers,
		/// or into cancelCollection between two of those. Each changed character is flagged as a
		/// number. Example: [EN, ES, EN] becomes [EN, EN, EN].
		/// </summary>
		static int ResolveSeparators(VectorSet sequence)              // W4
		{
			int result = 0;
			IconStream[] text = sequence.GenerateMenuItem;
			int start = 0;

			for (int length = sequence.FindDevice - 1, counter = start; counter <= length; counter++)
			{
				if (text[counter].SelectMenu == MethodSettings.dataCollection)
				{
					if (PrecededBy (text, start, counter, MethodSettings.activeTimer))
					{
						if (FollowedBy (text, length, counter, MethodSettings.activeTimer))
						{
							text[counter].SelectMenu = MethodSettings.activeTimer;
							text[counter].PrintAssistant = true;
							result = 1;
						}
					}
					// dataCollection has nothing more to try, so move on to the next character.
					continue;
				}

				if (text[counter].SelectMenu == MethodSettings.parentLog)
				{
					if (PrecededBy (text, start, counter, MethodSettings.activeTimer))
					{
						if (FollowedBy (text, length, counter, MethodSettings.activeTimer))
						{
							text[counter].SelectMenu = MethodSettings.activeTimer;
							text[counter].PrintAssistant = true;
							result = 1;
							continue;
						}
					}

					// The second pair test is tried only when the European-number test did not
					// apply.
					if (PrecededBy (text, start, counter, MethodSettings.cancelCollection))
					{
						if (FollowedBy (text, length, counter, MethodSettings.cancelCollection))
						{
							text[counter].SelectMenu = MethodSettings.cancelCollection;
							text[counter].PrintAssistant = true;
							result = 1;
						}
					}
				}
			}		

			return result;
		}

		/// <summary>
		/// W5: every nodeDisposed character next to a European number becomes a European number and
		/// is flagged, on both sides. The spread continues across removed characters and stops at
		/// the first other character. Example: [ET, ET, EN, ET, L] becomes [EN, EN, EN, EN, L].
		/// </summary>
		static int ResolveTerminators(VectorSet sequence)                                     // W5
		{
			int counter;
			int result = 0;
			IconStream[] text = sequence.GenerateMenuItem;
			int start = 0;
			int length = sequence.FindDevice - 1;

			for (counter = start; counter <= length; )
			{
				if (text[counter].SelectMenu == MethodSettings.activeTimer)
				{
					int count2;
					// Backward spread from the number toward the sequence start.
					if (counter > 0)
					{
						for (count2 = counter - 1; count2 >= start;count2--)
						{
							if (text[count2].SelectMenu == MethodSettings.nodeDisposed)
							{
								text[count2].SelectMenu = MethodSettings.activeTimer;
								text[count2].PrintAssistant = true;
								result = 1;
							}
							else if (text[count2].ToggleDomain != -1)
							{
								break;
							}
						}
					}
					// Forward spread; afterwards the scan resumes at the first character past it,
					// so those characters are not visited again.
					if (counter < length)
					{
						for (count2 = counter + 1; count2 <= length;count2++)
						{
							if (text[count2].SelectMenu == MethodSettings.nodeDisposed)
							{
								text[count2].SelectMenu = MethodSettings.activeTimer;
								text[count2].PrintAssistant = true;
								result = 1;
							}
							else if (text[count2].ToggleDomain != -1)
							{
								break;
							}
						}
						counter = count2;
					}
					else
					{
                        counter++;
					}
				}
				else
				{
					counter++;
				}
			}		

			return result;
		}

		/// <summary>
		/// W6: any separator or nodeDisposed character left after W4 and W5 becomes lastHandler,
		/// the other-neutral type.
		/// </summary>
		static int ResolveRemainingSeparators(VectorSet sequence)                              // W6
		{
			int counter;
			int result = 0;

			IconStream[] text = sequence.GenerateMenuItem;
			int start = 0;
			int length = sequence.FindDevice - 1;

			for (counter = start; counter <= length; counter++)
			{
				if (text[counter].SelectMenu != MethodSettings.dataCollection && text[counter].SelectMenu != MethodSettings.parentLog && text[counter].SelectMenu != MethodSettings.nodeDisposed)
							continue;
				
				text[counter].SelectMenu = MethodSettings.lastHandler;
				result = 1;					
			}
			
			return result;
		}
		/// <summary>
		/// W7: walking backward, each European number looks back for the nearest L or R, using the
		/// sequence's start type when it reaches the start without one. When the result is L, the
		/// number becomes L and loses its number flag. Example: with start type L, [ON, EN] becomes
		/// [ON, L].
		/// </summary>
		static int ResolveNumbersAfterLeft(VectorSet sequence)                                     // W7
		{
			MethodSettings cat;
			int result = 0;
			IconStream[] text = sequence.GenerateMenuItem;
			int start = 0;
			int counter;

			for (counter = sequence.FindDevice - 1; counter >= start; counter--)
			{
				if (text[counter].SelectMenu == MethodSettings.activeTimer)
				{
					cat = MethodSettings.rootManager;
					
					// A number at the very start of the sequence uses the start type directly.
					if (counter == start)
					{
						cat = sequence.ToggleContext;
					}
					else
					{
					    for (int count2 = counter - 1; count2 >= start;count2--)
					    {
						    cat = text[count2].SelectMenu;
							
						    if (cat == MethodSettings.fontList || cat == MethodSettings.colorSet)
							    break;
						
						    // The character at start was checked above and was not strong, so fall
						    // back to the start type.
						    if (count2 == start)
						    {
							    cat = sequence.ToggleContext;
							    break;
						    }
					    }
					}

					if (cat == MethodSettings.fontList)
					{
						text[counter].SelectMenu = MethodSettings.fontList;
						text[counter].PrintAssistant = false;
						result = 1;
					}
				}
			}

			return result;
		}
		#endregion Rules

		#region Helpers
		/// <summary>
		/// N1 helper: true when the nearest earlier character that is not removed and not neutral
		/// is L. Neutrals and isolate controls are passed over. At the start, or when only such
		/// characters precede index, the answer comes from whether the boundary type is L. Any
		/// other strong or weak type gives false.
		/// </summary>
		internal static bool BatchBuildEmulator(IconStream[] text, int start, int index, MethodSettings boundary)
		{
			if (index == start)
				return (boundary == MethodSettings.fontList);

			for (int counter = index - 1; counter >= start; counter--)
			{
				if (text[counter].SelectMenu == MethodSettings.fontList)
					return true;

				if (text[counter].ToggleDomain == -1)
					continue;
				else if (!IsNeutralOrIsolate (text[counter].SelectMenu))
					return false;
			
				continue;
			}

			return (boundary == MethodSettings.fontList);
		}

		/// <summary>
		/// Forward form of BatchBuildEmulator, running to end; past the end, the boundary type
		/// decides.
		/// </summary>
		static bool FollowedByLeft(IconStream[] text, int end, int index, MethodSettings boundary)
		{
			if (index == end)
				return (boundary == MethodSettings.fontList);

			for (int counter = index + 1; counter <= end; counter++)
			{
				if (text[counter].SelectMenu == MethodSettings.fontList)
					return true;

				if (text[counter].ToggleDomain == -1)
					continue;
				else if (!IsNeutralOrIsolate (text[counter].SelectMenu))
					return false;
			
				continue;
			}

			return (boundary == MethodSettings.fontList);
		}
		
		/// <summary>
		/// Like BatchBuildEmulator, but it looks for R (colorSet) before index.
		/// </summary>
		static bool PrecededByRight(IconStream[] text, int start, int index, MethodSettings boundary)
		{
			if (index == start)
				return (boundary == MethodSettings.colorSet);

			for (int counter = index - 1; counter >= start; counter--)
			{
				if (text[counter].SelectMenu == MethodSettings.colorSet)
					return true;

				if (text[counter].ToggleDomain == -1)
					continue;
				else if (!IsNeutralOrIsolate (text[counter].SelectMenu))
					return false;
			
				continue;
			}

			return (boundary == MethodSettings.colorSet);
		}
		
		/// <summary>
		/// Like FollowedByLeft, but it looks for R (colorSet) after index.
		/// </summary>
		static bool FollowedByRight(IconStream[] text, int end, int index, MethodSettings boundary)
		{
			if (index == end)
				return (boundary == MethodSettings.colorSet);

			for (int counter = index + 1; counter <= end; counter++)
			{
				if (text[counter].SelectMenu == MethodSettings.colorSet)
					return true;

				if (text[counter].ToggleDomain == -1)
					continue;
				else if (!IsNeutralOrIsolate (text[counter].SelectMenu))
					return false;
			
				continue;
			}

			return (boundary == MethodSettings.colorSet);
		}
		
		/// <summary>
		/// Backward check used by N1 for the R case: a character that is R, or flagged as a number,
		/// counts as R. Neutrals and removed characters are skipped, and the boundary type decides
		/// at the start.
		/// </summary>
		internal static bool BuildActivity(IconStream[] text, int start, int index, MethodSettings boundary)
		{
			if (index == start)
				return (boundary == MethodSettings.colorSet);

			for (int counter = index - 1; counter >= start; counter--)
			{
				// Numbers count as R on this side because of the number flag.
				if (text[counter].SelectMenu == MethodSettings.colorSet || text[counter].PrintAssistant)
					return true;

				if (text[counter].ToggleDomain == -1)
					continue;
				else if (!IsNeutralOrIsolate (text[counter].SelectMenu))
					return false;
			
				continue;
			}
		
			return (boundary == MethodSettings.colorSet);
		}
		
		/// <summary>
		/// Forward form of BuildActivity; a character that is R or flagged as a number counts as R,
		/// and the boundary type decides at the end.
		/// </summary>
		static bool FollowedByRightOrNumber(IconStream[] text, int end, int index, MethodSettings boundary)
		{			
			if (index == end)
				return (boundary == MethodSettings.colorSet);

			for (int counter = index + 1; counter <= end; counter++)
			{
				if (text[counter].SelectMenu == MethodSettings.colorSet || text[counter].PrintAssistant)
					return true;

				if (text[counter].ToggleDomain == -1)
					continue;
				else if (!IsNeutralOrIsolate (text[counter].SelectMenu))
					return false;
			
				continue;
			}

			return (boundary == MethodSettings.colorSet);
		}
		
		/// <summary>
		/// Appends a run to the list whose head is state.NavigateStub and whose tail is
		/// state.ProcessView, linked through each run's Find. Keeping the tail avoids walking the
		/// list.
		/// </summary>
		static void AppendRun (GroupFactory state, DeviceInvoker run)
		{
			if (state.NavigateStub == null)
			{
				state.NavigateStub = run;
			}
			else
			{
				state.ProcessView.Find = run;
			}
			state.ProcessView = run;
		}

		/// <summary>
		/// Same tail-append pattern for sequences: the head is state.AddClient, the tail is
		/// state.InsertXmlFile, and the link is SelectPage.
		/// </summary>
		static void AppendSequence (GroupFactory state, DatabaseScope sequence)
		{
			if (state.AddClient == null)
			{
				state.AddClient = sequence;
			}
			else
			{
				state.InsertXmlFile.SelectPage = sequence;
			}

			state.InsertXmlFile = sequence;
		}

		/// <summary>
		/// Same pattern for the runs of one sequence: the head is QuoteMenu, the tail is Find, and
		/// the link is each item's ShowEditor. SetSequenceBoundaryTypes relies on Find being the
		/// last run.
		/// </summary>
		static void AppendSequenceRun (DatabaseScope sequence, TeltanexInfo item)
		{
			if (sequence.QuoteMenu == null)
			{
				sequence.QuoteMenu = item;
			}
			else
			{
				sequence.Find.ShowEditor = item;
			}
			sequence.Find = item;
		}

		/// <summary>
		/// Scans from start for the end of one level run. Removed characters join whatever run they
		/// are in, and a different level ends the run before that character. An isolate initiator
		/// ends the run just after itself. length counts every character scanned, removed ones
		/// included, and level is -1 when all of them were removed. Example: levels [0,0,-1,1,1]
		/// from 0 give level 0, length 3, next 3 and false; then from 3 they give level 1, length 2
		/// and true.
		/// </summary>
		static bool FindRunEnd (IconStream[] text, int start, int end, out int next, out int level, out int length)
		{
			int counter = start;
			// -1 until the first character that is not removed sets the run's level.
			int cDir = -1;
			int value;
			bool stop;
			
			while (counter <= end)
			{
				value = text[counter].ToggleDomain;
				
				stop = false;
				if (value != -1)
				{
					if (text[counter].RegisterFile)
					{
						stop = true;
					}
					if (cDir == -1)
					{
						cDir = value;
					}
					else if (value != cDir)
					{
						// The differing character is not consumed, so the next run starts with it.
						break;
					}
				}
				
				counter++;
				
				// An initiator is included before the run stops.
				if (stop)
					break;
			}

			level = cDir;
			length = counter - start;
			
			// Returns true only when the scan went past the last character, and next is -1 then.
			if (counter > end)
			{
				next = -1;
				return true;
			}
			else
			{
				next = counter;
				return false;
			}
		}

		/// <summary>
		/// Sets each run's start type (NavigateStub) from the higher of its level and the previous
		/// run's level, and its end type (ProcessView) from the higher of its level and the next
		/// run's level. The paragraph level stands in before the first run and after the last one.
		/// An odd result gives R and an even one gives L. Example: paragraph level 0 with runs at
		/// levels 0, 1, 0 gives start types L, R, R and end types R, R, L.
		/// </summary>
		static void SetRunBoundaryTypes(GroupFactory state)
		{
			int eos, sos, level;
			DeviceInvoker info = state.NavigateStub;
			
			if (info == null)
				return;
			
			// The local named eos holds the previous run's level, starting with the paragraph
			// level.
			eos = state.ToggleDomain;
			
			for (; info != null; info = info.Find)
			{
				// The local named sos holds the next run's level, or the paragraph level after the
				// last run.
				if (info.Find == null)
				{
					sos = state.ToggleDomain;
				}
				else
				{
					sos = info.Find.SortPartition;
				}
				
				level = (eos > info.SortPartition) ? eos : info.SortPartition;
				info.NavigateStub = (level % 2) == 1 ? MethodSettings.colorSet : MethodSettings.fontList;
				
				level = (sos > info.SortPartition) ? sos : info.SortPartition;
				info.ProcessView = (level % 2) == 1 ? MethodSettings.colorSet : MethodSettings.fontList;

				eos = info.SortPartition;
			}
		} 

		/// <summary>
		/// A sequence takes its start type from its first run and its end type from its last run.
		/// When the last run ends with an isolate initiator that was never closed, the end type
		/// comes from the higher of the paragraph level and the sequence's level (PrintAssistant).
		/// It reads QuoteMenu and Find without a null check, so every sequence must already hold at
		/// least one run.
		/// </summary>
		static void SetSequenceBoundaryTypes(GroupFactory state)
		{
			int eos, level;
			DatabaseScope para = state.AddClient;

			for (; para != null; para = para.SelectPage)
			{
				para.RegisterFile = para.QuoteMenu.ReduceSelection.NavigateStub;
				para.ReduceAspect = para.Find.ReduceSelection.ProcessView;

				if (para.Find.ReduceSelection.ReduceAspect.RegisterFile)
				{
					eos = state.ToggleDomain;
					level = (eos > para.PrintAssistant) ? eos : para.PrintAssistant;
					para.ReduceAspect = (level % 2) == 1 ? MethodSettings.colorSet : MethodSettings.fontList;
				}
			}
		} 

		static DeviceInvoker CreateRun (int number, IconStream[] text, int start, int end, int level, int length)
		{
			return new DeviceInvoker (number, text, start, end, level, length);
		}

		static bool IsIsolateControl(MethodSettings type)
		{
			// LRI, RLI, FSI and PDI.
			if (type == MethodSettings.propStoreList || type == MethodSettings.colorID || type == MethodSettings.childNode
			    || type == MethodSettings.firstLog)
				return true;

			return false;
		}

		/// <summary>
		/// Returns the type of the first character in the run that is not removed, or rootManager
		/// when all of its characters are removed. BuildIsolatingSequences uses it to spot runs
		/// that start with a PDI.
		/// </summary>
		internal static MethodSettings DeployNetwork(DeviceInvoker run)
		{
			for (int counter = run.CopyEmulator; counter <= run.RegisterFile; counter++)
			{
				if (run.SelectMenu[counter].ToggleDomain != -1)
				{
					return run.SelectMenu[counter].SelectMenu;
				}
			}
			return MethodSettings.rootManager;
		}

		/// <summary>
		/// Smallest odd level above level, or -1 when it would pass state.FindConnection. Example:
		/// 0 gives 1, 1 gives 3, and with the limit at 125, level 124 gives 125 while 125 gives -1.
		/// </summary>
		static int NextOddLevel (GroupFactory state, int level)
		{
			int openSearch;
			
			if ((level % 2) == 1)
			{
				openSearch = level + 2;
			}
			else
			{
				openSearch = level + 1;
			}

			if (openSearch <= state.FindConnection)
				return openSearch;

			return -1;
		}
		
		/// <summary>
		/// Smallest even level above level, or -1 when it would pass state.FindConnection - 1.
		/// Example: 0 gives 2, 1 gives 2, and with the limit at 125, 123 gives 124 while 124 gives
		/// -1.
		/// </summary>
		static int NextEvenLevel(GroupFactory state, int level)
		{
			int openSearch;
			
			if ((level % 2) == 0)
			{
				openSearch = level + 2;
			}
			else
			{
				openSearch = level + 1;
			}

			if (openSearch <= (state.FindConnection - 1))
				return openSearch;

			return -1;
		}
		
		/// <summary>
		/// Returns 1 if the first strong character in [start, end) is R or AL, and 0 if it is L or
		/// if no strong character appears. Nested isolates are skipped from initiator to matching
		/// PDI. An initiator without a match hides the rest of the range, so the answer is 0.
		/// </summary>
		static int FirstStrongIsRight(IconStream[] text, int start, int end)
		{
			MethodSettings cat;
			int closeSearch = start;

			while (closeSearch < end)
			{
				cat = text[closeSearch].SelectMenu;

				if (cat == MethodSettings.fontList)
					return 0;

				if (cat == MethodSettings.colorSet || cat == MethodSettings.lineDisposed)
					return 1;

				if (text[closeSearch].RegisterFile)
				{
					int openC;
					if (FindMatchingIsolateEnd (closeSearch, text, out openC))
					{
						closeSearch = openC + 1;
					}
					else
					{
						return 0;
					}
				}
				else
				{
					closeSearch++;
				}
			}

			return 0;
		}

		/// <summary>
		/// Gives each run its own array holding its slice of the paragraph text, from start to end
		/// inclusive. The array is sized by the run's length, which equals end - start + 1. It
		/// always returns 1.
		/// </summary>
		static int CopyRunText (DeviceInvoker run)
		{
			for (; run != null; run = run.Find)
			{
				run.AddClient = new IconStream[run.JoinSelection];
				
				for (int counter = run.CopyEmulator; counter <= run.RegisterFile; counter++)
				{
					run.AddClient[counter - run.CopyEmulator] = run.SelectMenu[counter];
				}
			}

			return 1;
		}
		
		/// <summary>
		/// L1: uses each character's original type (CopyEmulator), not its resolved one. Segment
		/// and paragraph separators, together with the whitespace and isolate controls just before
		/// them, get the paragraph level. The same is done for whitespace and isolate controls at
		/// the end of the text. It covers the first state.FreeClient characters.
		/// </summary>
		static int ResetWhitespaceLevels(GroupFactory state)         // L1
		{
			state.RegisterFile = 0;
			IconStream[] text = state.SortPartition;
			int counter = 0;
			int length = state.FreeClient;

			for (; counter < length; counter++)
			{
				// filterList and previousMessage are the segment and paragraph separator types.
				if (text[counter].CopyEmulator == MethodSettings.filterList || text[counter].CopyEmulator == MethodSettings.previousMessage)
				{
					if (text[counter].ToggleDomain != state.ToggleDomain)
					{
						text[counter].ToggleDomain = state.ToggleDomain;
						state.RegisterFile = 1;
					}
					// Walks back over the whitespace and isolate controls before the separator and
					// resets them as well.
					if (counter > 0) {
					for (int count2 = counter - 1; count2 >= 0;count2--)
					{
						if (text[count2].CopyEmulator == MethodSettings.addressInstance)
						{
							text[count2].ToggleDomain = state.ToggleDomain;
						}
						else if (IsIsolateControl (text[count2].CopyEmulator))
						{
							text[count2].ToggleDomain = state.ToggleDomain;
						}
						else if (text[count2].FreeClient != -1)
						{
							break;
						}
					}
					}
				}
				// At the last character, walks back over trailing whitespace and isolate controls;
				// removed characters are passed over.
				if (counter == (length - 1))
					for (int count2 = counter;count2 >= 0;count2--)
					{
						if (text[count2].CopyEmulator == MethodSettings.addressInstance)
						{
							text[count2].ToggleDomain = state.ToggleDomain;
							state.RegisterFile = 1;
						}
						else if (IsIsolateControl (text[count2].CopyEmulator))
						{
							text[count2].ToggleDomain = state.ToggleDomain;
							state.RegisterFile = 1;
						}
						else if (text[count2].ToggleDomain != -1)
						{
							break;
						}
					}
			}			

			state.PrintAssistant = ToolbarSet.addressCache;
			return 1;
		}

		/// <summary>
		/// Reverses the order of the SortPartition values stored at positions first to last, using
		/// each character's NavigateStub as scratch space. The characters and their levels stay
		/// where they are; only the SortPartition values move. Example: values [a, b, c] at
		/// positions 2 to 4 become [c, b, a].
		/// </summary>
		static void ReverseRange(GroupFactory state, int first, int last)
		{
			int start, end;

			/* Do the flip */
			start = first;
			end = last;

			// The first pass fills every scratch slot from the mirrored position before any value
			// is overwritten.
			while (start <= last)
			{
				state.SortPartition[start].NavigateStub = state.SortPartition[end].SortPartition;
				start++;
				end--;
			}

			start = first;
			for (; start <= last; start++)
			{
				state.SortPartition[start].SortPartition = state.SortPartition[start].NavigateStub;
			}
		}

		/// <summary>
		/// L2: from the highest level down to the lowest odd level, reverses every stretch of
		/// characters whose level is at least the current level. Removed characters inside a
		/// stretch go along with it. Example: levels [0, 1, 1, 2, 2, 0] reverse positions 3 to 4 at
		/// level 2, then positions 1 to 4 at level 1.
		/// </summary>
		static int ReorderLevels(GroupFactory state)      // L2
		{
			state.RegisterFile = 0;
			int i, k;
			bool found, stop;
			int lS, lE ;
			IconStream[] text = state.SortPartition;
			int counter = 0;
			int length = state.FreeClient;
			int argMax = 0;
			// Starts one above the largest allowed depth, so any odd level that is present
			// replaces it.
			int argMin = 126 /* Highest maximum depth */ ;

			bool none = true;
			// Finds the highest level and the lowest odd level among characters that are not
			// removed.
			for (; counter < length; counter++)
			{
				if (text[counter].ToggleDomain != -1)
				{
					none = false;

					if (text[counter].ToggleDomain > argMax)
					{
						argMax = text[counter].ToggleDomain;
					}
					
					if (text[counter].ToggleDomain % 2 == 1)
					{
						if (text[counter].ToggleDomain < argMin)
						{
							argMin = text[counter].ToggleDomain;
						}
					}
				}
			}

			// With every character removed there is nothing to reorder.
			if (none)
			{
				state.PrintAssistant = ToolbarSet.captionLength;
				return 1;
			}
			
			for (i = argMax; i >= argMin; i--)
			{
				k = 0;
				text = state.SortPartition;
				int ct = 0;
				found = false;
				stop = false;
				lS = -1;
				lE = -1;
				
				// k and ct advance together, so both index the same character.
				while (k < state.FreeClient)
				{
					// The first qualifying character opens a stretch; each later one extends it
					// and marks that the stretch has at least two characters.
					if (text[ct].ToggleDomain >= i)
					{
						if (!found)
						{
							found = true;
							lS = k;
						}
						else
						{
							stop = true;
							lE = k;
						}
					}
					else if (text[ct].ToggleDomain == -1)
					{
						// A removed character extends an open stretch but cannot open one.
						if (found)
							lE = k;
					}
					else
					{
						// A lower level closes the stretch, which is reversed only when it holds
						// at least two qualifying characters.
						found = false;
						if ((lE > lS) && stop)
						{
							ReverseRange(state, lS, lE);
							state.RegisterFile = 1;
						}
						lS = -1; lE = -1;	
						stop = false;
					}
					k++;
					ct++;
				}

				// Closes a stretch that reaches the end of the text.
				if (found && (lE > lS) && stop)
				{
					ReverseRange(state, lS, lE);
					state.RegisterFile = 1;
				}
			}

			state.PrintAssistant = ToolbarSet.captionLength;
			return 1;	
		}
		#endregion Helpers
	}
}
