/*
 * Resolves a level for every item in a GroupSerializer and turns the finished levels into
 * DiskQueue runs, where an odd level gives direction 1 and an even level gives direction 0.
 * ResolveServer caps levels at 125, and EditAspect then runs fixed stages in order: paragraph
 * level, explicit levels kept on a BuilderSerializer stack, marking removed items, splitting items
 * into level runs (EmulatorStack), linking runs into sequences (NodeStack), table-driven class
 * rules applied per sequence, implicit level bumps, level resets and finally reversal of the order
 * values. Most stages reset GroupSerializer.PrintControl to 0, set it to 1 when they change an
 * item, and record themselves in ExitGroup. EditAspect returns -4 as soon as any stage returns
 * something other than 1. DisconnectForm reads the resulting levels and groups the items' values
 * into runs.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.iOS
{
	/// <summary>
	/// Has only static members that do work; the instance constructor does nothing, and all
	/// behaviour goes through the static rule table and the static methods.
	/// </summary>
	internal class QueueConverter
    {
        public QueueConverter()
        {
        }

		/// <summary>
		/// Rule table for DeleteAddin, indexed by the integer value of a ToolbarProvider member, so
		/// the entry order must match that enum. Each ActivitySite pairs a rule method with three
		/// values from SelectionResolver.NavigateProcess. Each rule receives a ResourceSettings
		/// describing one sequence. The scanning rules return 1 when they changed a class and 0
		/// when they did not.
		/// </summary>
		static ActivitySite[] nodeInitialized =
		{
			new ActivitySite(DisposeServer, SelectionResolver.NavigateProcess (83402), SelectionResolver.NavigateProcess (83445), SelectionResolver.NavigateProcess (83450) ),
			new ActivitySite(HideTextFile, SelectionResolver.NavigateProcess (83501), SelectionResolver.NavigateProcess (83546), SelectionResolver.NavigateProcess (83551) ),
			new ActivitySite(SortContext, SelectionResolver.NavigateProcess (83604), SelectionResolver.NavigateProcess (83623), SelectionResolver.NavigateProcess (83628) ),
			new ActivitySite(ReduceOutline, SelectionResolver.NavigateProcess (83653), SelectionResolver.NavigateProcess (83688), SelectionResolver.NavigateProcess (83693) ),
			new ActivitySite(OpenPath, SelectionResolver.NavigateProcess (83734), SelectionResolver.NavigateProcess (83771), SelectionResolver.NavigateProcess (83776) ),
			new ActivitySite(RemoveCommand, SelectionResolver.NavigateProcess (83819), SelectionResolver.NavigateProcess (83846), SelectionResolver.NavigateProcess (83851) ),
			new ActivitySite(ReplaceStub, SelectionResolver.NavigateProcess (83892), SelectionResolver.NavigateProcess (83911), SelectionResolver.NavigateProcess (83916) ),

			new ActivitySite(UpdateGroup, SelectionResolver.NavigateProcess (83941), SelectionResolver.NavigateProcess (83984), SelectionResolver.NavigateProcess (83989) ),
			new ActivitySite(ExitGroup, SelectionResolver.NavigateProcess (84040), SelectionResolver.NavigateProcess (84089), SelectionResolver.NavigateProcess (84094) ),

			new ActivitySite(PrintControl, SelectionResolver.NavigateProcess (84153), SelectionResolver.NavigateProcess (84198), SelectionResolver.NavigateProcess (84203) ),

			new ActivitySite(OrderForm, SelectionResolver.NavigateProcess (84258), SelectionResolver.NavigateProcess (84269), SelectionResolver.NavigateProcess (84274) )
		};

		/// <summary>
		/// Returns true for the first value whose class is ProcessScope.parentCancel, containerSet
		/// or childNames. The class comes from PackageType.OrderForm masked to its low five bits,
		/// so it falls in the range 0 to 31. An empty array returns false.
		/// </summary>
		internal static bool NavigateProcess(int[] nodeInitialized)
		{
			for (int index = 0; index < nodeInitialized.Length; index++)
			{
				ProcessScope scope = (ProcessScope)(PackageType.OrderForm(nodeInitialized[index]) & 0x1f);

				if (scope == ProcessScope.parentCancel || scope == ProcessScope.containerSet || scope == ProcessScope.childNames)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Groups kept items into runs of equal level. For example, levels [0,0,-1,1,1,0] give
		/// three runs: packed offset 0 with 2 values and direction 0, offset 2 with 2 values and
		/// direction 1, and offset 4 with 1 value and direction 0. When the direction argument is
		/// RightToLeft, the list of runs is returned in reverse order.
		/// </summary>
		internal static List<DiskQueue> DisconnectForm(GroupSerializer nodeInitialized, PdfTextDirection nextData)
		{
			// Holds CloseMenuItem of each kept item, packed without gaps, so count is both the
			// next write slot and the packed offset at which a new run starts.
			int[] values = new int[nodeInitialized.NavigateForm.Length];
			DiskQueue run = null;

			List<DiskQueue> runs = new List<DiskQueue>();

			int count = 0;
			// No kept item has level -1, so the first kept item always opens a run.
			int lastLevel = -1;

			for (int index = 0; index < nodeInitialized.NavigateForm.Length; index++)
			{
				// Items at level -1 neither open nor close a run, so kept items of equal level on
				// both sides of them stay in one run.
				if (nodeInitialized.NavigateForm[index].FreeAddin != -1)
				{
					if (lastLevel != nodeInitialized.NavigateForm[index].FreeAddin)
					{
						run = new DiskQueue();
						runs.Add(run);

						run.nodeInitialized = count;
						run.nextData = 1;
						// Level parity picks the direction; for example, level 2 gives 0 and level
						// 3 gives 1.
						run.childId = (PdfTextDirection)(nodeInitialized.NavigateForm[index].FreeAddin % 2 == 0 ? 0 :  1);

						lastLevel = nodeInitialized.NavigateForm[index].FreeAddin;
					}
					else
					{
						// A kept item at the same level as the previous kept item only lengthens
						// the current run.
						run.nextData++;
					}

					values[count] = nodeInitialized.NavigateForm[index].CloseMenuItem;
					count++;
				}
			}

			for (int runIndex = 0; runIndex < runs.Count; runIndex++)
			{
				runs[runIndex].sessionLength = new int[runs[runIndex].nextData];

				// Buffer.BlockCopy counts bytes, so the packed offset and the length are
				// multiplied by 4, the size of an int; a run at offset 2 with 3 values copies
				// bytes 8 to 19.
				Buffer.BlockCopy(values, 4 * runs[runIndex].nodeInitialized, runs[runIndex].sessionLength, 0, 4 * runs[runIndex].nextData);
			}

			if (nextData == PdfTextDirection.RightToLeft)
			{
				// Only the order of the runs is reversed; the values inside each run stay in item
				// order.
				runs.Reverse();
			}

			return runs;
		}

		/// <summary>
		/// Sets the level ceiling before running the stages. Deploy accepts levels up to 125 and
		/// IncreaseProcess up to 124, so calling EditAspect directly uses whatever ceiling the
		/// object already holds.
		/// </summary>
		internal static System.Int32 ResolveServer(GroupSerializer nodeInitialized)
		{
			nodeInitialized.ReduceOutline = 125;

			return EditAspect(nodeInitialized);
		}

		/// <summary>
		/// The order matters because later stages read state built by earlier ones:
		/// ConnectDeployment builds the run list, NavigateForm links those runs into sequences, and
		/// the DeleteAddin rules walk those sequences. The method returns only 1 or -4, and on -4
		/// the items are left with whatever the completed stages wrote.
		/// </summary>
		internal static System.Int32 EditAspect(GroupSerializer nodeInitialized)
		{
			if (SplitBookmark(nodeInitialized) != 1)
			{
				return -4;
			}

			if (DisconnectPartition(nodeInitialized) != 1)
			{
				return -4;
			}

			if (CloseMenuItem(nodeInitialized) != 1)
			{
				return -4;
			}

			if (ConnectDeployment(nodeInitialized) != 1)
			{
				return -4;
			}

			if (NavigateForm(nodeInitialized) != 1)
			{
				return -4;
			}

			if (BuildPage(nodeInitialized) != 1)
			{
				return -4;
			}

			// These three rules run one at a time after the seven run by BuildPage, each making
			// its own pass over every sequence.
			if (DeleteAddin(nodeInitialized, ToolbarProvider.valuesEnabled) != 1)
			{
				return -4;
			}

			if (DeleteAddin(nodeInitialized, ToolbarProvider.parentCancel) != 1)
			{
				return -4;
			}

			if (DeleteAddin(nodeInitialized, ToolbarProvider.parentAddress) != 1)
			{
				return -4;
			}

            // Level bumps come after every class rule, so they see the final classes.
            if (ChangeResource(nodeInitialized) != 1)
            {
                return -4;
            }

            if (JoinQueue(nodeInitialized) != 1)
			{
				return -4;
			}

			// Reordering runs last because it reads the final levels.
			if (SortCondition(nodeInitialized) != 1)
			{
				return -4;
			}

			return 1;
		}

        /// <summary>
        /// Applies one table rule to every sequence in the list that starts at CopyPartition and
        /// follows UpdateOptions. It stops early when the rule returns -1. Returns 0 only when the
        /// last rule result was -1, and 1 otherwise; a list with no sequences leaves the result at
        /// 1.
        /// </summary>
        static System.Int32 DeleteAddin(GroupSerializer nodeInitialized, ToolbarProvider nextData)
		{
			ActivitySite site;
			// One settings object is reused: all five fields are overwritten for each sequence
			// before the rule runs.
			ResourceSettings settings = new ResourceSettings();
            // The table has to be named through the class because the parameter nodeInitialized
            // hides the static field of the same name.
            site = QueueConverter.nodeInitialized[(int)nextData];

            nodeInitialized.PrintControl = 0;
			int result = 1;
			
			for (NodeStack node = nodeInitialized.CopyPartition; node != null; node = node.UpdateOptions)
			{
				// The rule sees the sequence's item array, its item count, its level, its start
				// class (ReplaceFile) and its end class (BatchBuildTreeNode).
				settings.DeleteAddin = node.OrderForm;
				settings.BuildPage = node.CloseMenuItem;
				settings.SplitBookmark = node.UpdateGroup;
				settings.ReplaceFile = node.ExitGroup;
				settings.BatchBuildTreeNode = node.PrintControl;

				result = site.EditAspect (settings);

				// A result of 1 marks a change, and 0 just moves on to the next sequence.
				if (result == 1)
				{
					nodeInitialized.PrintControl = 1;
				}

				else if (result == -1)
				{
					// A result of -1 skips the remaining sequences and makes this method return 0,
					// which BuildPage and EditAspect turn into -4.
					break;
				}
			}

			// Records which rule ran last; ToolbarProvider members not listed here leave ExitGroup
			// unchanged.
			switch (nextData)
			{
				case ToolbarProvider.nodeInitialized:	nodeInitialized.ExitGroup = OptionsDesigner.valuesEnabled;	break;
				case ToolbarProvider.nextData: nodeInitialized.ExitGroup = OptionsDesigner.parentCancel;	break;
				case ToolbarProvider.childId:	nodeInitialized.ExitGroup = OptionsDesigner.parentAddress;	break;
				case ToolbarProvider.sessionLength:	nodeInitialized.ExitGroup = OptionsDesigner.filterAvailable;	break;
				case ToolbarProvider.containerSet: nodeInitialized.ExitGroup = OptionsDesigner.parentSession;	break;
				case ToolbarProvider.syncObjectSet: nodeInitialized.ExitGroup = OptionsDesigner.valuesList;	break;
				case ToolbarProvider.userDataHeader: nodeInitialized.ExitGroup = OptionsDesigner.childNames;	break;
				case ToolbarProvider.valuesEnabled:	nodeInitialized.ExitGroup = OptionsDesigner.logID;	break;
				case ToolbarProvider.parentCancel:	nodeInitialized.ExitGroup = OptionsDesigner.rootNames;	break;
				case ToolbarProvider.parentAddress:	nodeInitialized.ExitGroup = OptionsDesigner.lineHandle;	break;
			}

			if (result == -1)
			{
				return 0;
			}

			else
				return 1;
		}

		/// <summary>
		/// Runs the first seven table rules in order over every sequence. Each rule must finish
		/// before the next starts, because later rules read classes written by earlier ones. The
		/// first failure returns -4 and skips the rest.
		/// </summary>
		static System.Int32 BuildPage(GroupSerializer nodeInitialized)
		{
			if (DeleteAddin (nodeInitialized, ToolbarProvider.nodeInitialized) != 1)
				return -4;
			
			if (DeleteAddin (nodeInitialized, ToolbarProvider.nextData) != 1)
				return -4;
			
			if (DeleteAddin (nodeInitialized, ToolbarProvider.childId) != 1)
				return -4;
			
			if (DeleteAddin (nodeInitialized, ToolbarProvider.sessionLength) != 1)
				return -4;
			
			if (DeleteAddin (nodeInitialized, ToolbarProvider.containerSet) != 1)
				return -4;
			
			if (DeleteAddin (nodeInitialized, ToolbarProvider.syncObjectSet) != 1)
				return -4;
			
			if (DeleteAddin (nodeInitialized, ToolbarProvider.userDataHeader) != 1)
				return -4;

            return 1;
		}

        /// <summary>
        /// Sets the paragraph level FreeAddin. PathToken.nextData forces level 1. PathToken.childId
        /// makes it scan for the first strong class. Any other value leaves the level as it was.
        /// The method always returns 1.
        /// </summary>
        static System.Int32 SplitBookmark(GroupSerializer nodeInitialized)
        {
			if (nodeInitialized.ChangeResource == PathToken.nextData)
			{
				nodeInitialized.FreeAddin = 1;
			}

			else if (nodeInitialized.ChangeResource == PathToken.childId)
			{
				// The scan stops at the first item of class ProcessScope.childId, which leaves the
				// level unchanged, or at the first containerSet or childNames item, which sets
				// level 1.
				for (int nextData = 0; nextData < nodeInitialized.NavigateForm.Length; nextData++)
				{
					ProcessScope childId;

					childId = nodeInitialized.NavigateForm [nextData].BuildFile;

					if (childId == ProcessScope.childId)
					{
						break;
					}
					
					if (childId == ProcessScope.containerSet || childId == ProcessScope.childNames)
					{
						nodeInitialized.FreeAddin = 1;
						break;
					}

					else if (nodeInitialized.NavigateForm[nextData].PrintControl)
					{
						int sessionLength;

						// A flagged item with no matching wrapperDisposed ends the scan, leaving
						// the level untouched.
						if (!BatchBuildTreeNode(nextData, nodeInitialized.NavigateForm, out sessionLength))
							break;

						// Jumps to the matching closer; the loop increment then resumes just after
						// it, so every item between the pair is ignored.
						nextData = sessionLength;
					}
				}
			}
            
			// PrintControl is set to 1 even when the level did not change.
			nodeInitialized.PrintControl = 1;
			nodeInitialized.ExitGroup = OptionsDesigner.childId;
			
			return 1;
		}

        /// <summary>
        /// Works like SplitBookmark, but scans only the first ConnectDeployment items and does not
        /// skip the contents of flagged items.
        /// </summary>
        static System.Int32 ReplaceFile(GroupSerializer nodeInitialized)
        {
			if (nodeInitialized.ChangeResource == PathToken.nextData)
			{
				nodeInitialized.FreeAddin = 1;
			}

			else if (nodeInitialized.ChangeResource == PathToken.childId)
			{
				DriveStream[] containerSet;
				containerSet = nodeInitialized.NavigateForm;
				
				for (int nextData = 0, syncObjectSet = nodeInitialized.ConnectDeployment; nextData < syncObjectSet; nextData++)
				{
					ProcessScope childId;
					
					childId = containerSet [nextData].BuildFile;

					if (childId == ProcessScope.childId)
					{
						break;
					}
					
					if (childId == ProcessScope.containerSet || childId == ProcessScope.childNames)
					{
						nodeInitialized.FreeAddin = 1;
						break;
					}
				}
			}
            
			nodeInitialized.PrintControl = 1;
			nodeInitialized.ExitGroup = OptionsDesigner.childId;
			
			return 1;
		}

		/// <summary>
		/// Finds the wrapperDisposed item that closes the flagged item at the given index, counting
		/// nesting depth from 1. For example, starting at 2 with item 3 flagged and items 5 and 7
		/// of class wrapperDisposed, the depth goes 2, then 1, then 0, and the out value is 7. With
		/// no match, the method returns false and the out value stays -1.
		/// </summary>
		static bool BatchBuildTreeNode(System.Int32 nodeInitialized, DriveStream[] nextData, out System.Int32 childId)
		{
			childId = -1;
			int sessionLength = 1;

			for (nodeInitialized++; nodeInitialized < nextData.Length; nodeInitialized++)
			{
				// This test comes first, so a wrapperDisposed item never raises the depth, even
				// when it is flagged.
				if (nextData [nodeInitialized].BuildFile == ProcessScope.wrapperDisposed)
				{
					sessionLength--;
					
					if (sessionLength == 0)
					{
						childId = nodeInitialized;
						return true;
					}
				}
				
				else if (nextData [nodeInitialized].PrintControl)
				{
					sessionLength++;
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// Walks backward from just before nextData down to childId to find a first-kind opener
		/// (userDataInstance, generatorID, currentCancel or nodeID) for the lineHandle item at
		/// nextData. Each lineHandle found on the way adds one to the depth, and each opener takes
		/// one away. Returns true when the depth reaches 0.
		/// </summary>
		static bool UpdateOptions(DriveStream[] nodeInitialized, System.Int32 nextData, System.Int32 childId)
		{
			int sessionLength = 1;
			
			while (nextData > childId)
			{
				nextData--;
				ProcessScope containerSet;
				containerSet = nodeInitialized [nextData].BuildFile;
				
				if (containerSet == ProcessScope.lineHandle)
				{
					sessionLength++;
				}
				
				else if (containerSet == ProcessScope.userDataInstance || containerSet == ProcessScope.generatorID || containerSet == ProcessScope.currentCancel || containerSet == ProcessScope.nodeID)
				{
					sessionLength--;
					
					if (sessionLength == 0)
					{
						return true;
					}
				}
			}
			
			return false;
		}

		/// <summary>
		/// Simpler explicit-level pass without overflow counters. Openers push the current level
		/// and override onto a BuilderSerializer and switch to the next odd or even level. A
		/// lineHandle restores the saved pair when it has a matching opener. Other items take the
		/// current level.
		/// </summary>
		static System.Int32 DisableDrive(GroupSerializer nodeInitialized)
		{
			nodeInitialized.PrintControl = 0;
			
			ProcessScope childId;
			
			// syncObjectSet holds the current level and valuesEnabled the current override; they
			// start at the paragraph level and at no override.
			int syncObjectSet = nodeInitialized.FreeAddin;
			ViewOptions valuesEnabled = ViewOptions.nodeInitialized;
			DialogSet parentCancel;
			BuilderSerializer parentAddress = new BuilderSerializer();
			
			for (int sessionLength = 0; sessionLength < nodeInitialized.NavigateForm.Length; sessionLength++)
			{
				DriveStream nextData;
				nextData = nodeInitialized.NavigateForm[sessionLength];
				
				childId = nextData.BuildFile;
				
				switch (childId)
				{

					case ProcessScope.generatorID:
					{
						int containerSet = Deploy(nodeInitialized, syncObjectSet);
						
						// -1 means the new level would pass the ceiling, so the opener is ignored
						// and the state is left unchanged.
						if (containerSet == -1)
						{
							break;
						}
						
						// Saves the level and override in force before switching, so that a later
						// lineHandle can restore them.
						parentCancel = parentAddress.DisconnectForm (syncObjectSet, valuesEnabled);
						parentAddress.EditAspect (nodeInitialized, parentCancel);

						syncObjectSet = containerSet;
						
						valuesEnabled = ViewOptions.nodeInitialized;
						
						break;
					}
					
					case ProcessScope.userDataInstance:
					{
						int containerSet = IncreaseProcess(nodeInitialized, syncObjectSet);
						
						if (containerSet == -1)
						{
							break;
						}
						
						parentCancel = parentAddress.DisconnectForm (syncObjectSet, valuesEnabled);
						parentAddress.EditAspect (nodeInitialized, parentCancel);

						syncObjectSet = containerSet;
						
						valuesEnabled = ViewOptions.nodeInitialized;
						
						break;
					}

					case ProcessScope.nodeID:
					{
						int containerSet = Deploy(nodeInitialized, syncObjectSet);
						
						if (containerSet == -1)
						{
							break;
						}

						parentCancel = parentAddress.DisconnectForm (syncObjectSet, valuesEnabled);
						parentAddress.EditAspect (nodeInitialized, parentCancel);

						syncObjectSet = containerSet;

						// nodeID uses an odd level with override ViewOptions.childId, which the
						// default case turns into class containerSet.
						valuesEnabled = ViewOptions.childId;
						
						break;
					}
					
					case ProcessScope.currentCancel:
					{
						int containerSet = IncreaseProcess(nodeInitialized, syncObjectSet);
						
						if (containerSet == -1)
						{
							break;
						}

						parentCancel = parentAddress.DisconnectForm (syncObjectSet, valuesEnabled);
						parentAddress.EditAspect (nodeInitialized, parentCancel);

						syncObjectSet = containerSet;

						// currentCancel uses an even level with override ViewOptions.nextData,
						// which the default case turns into class childId.
						valuesEnabled = ViewOptions.nextData;
						
						break;
					}
					
					case ProcessScope.lineHandle:
					{
						// Pops only when UpdateOptions finds a matching opener earlier in the
						// whole array, so an unmatched lineHandle changes nothing.
						if (UpdateOptions (nodeInitialized.NavigateForm, sessionLength, 0))
						{
							parentCancel = parentAddress.DeleteAddin ();

							syncObjectSet = parentCancel.ResolveServer;
							valuesEnabled = parentCancel.EditAspect;
						}

						break;
					}

					case ProcessScope.filterAvailable:
					{
						nextData.FreeAddin = nodeInitialized.FreeAddin;
						nodeInitialized.PrintControl = 1;

						break;
					}

					case ProcessScope.rootNames:
					{
						break;
					}

					default:
					{
						// The item takes the current level. An override replaces its class:
						// ViewOptions.childId gives containerSet and ViewOptions.nextData gives
						// childId, and either one clears ExitGroup.
						nextData.FreeAddin = syncObjectSet;

						if (valuesEnabled == ViewOptions.childId)
						{
							nextData.BuildFile = ProcessScope.containerSet;
							nextData.ExitGroup = false;
						}

						else if (valuesEnabled == ViewOptions.nextData)
						{
							nextData.BuildFile = ProcessScope.childId;
							nextData.ExitGroup = false;
						}

						nodeInitialized.PrintControl = 1;

						break;
					}
				}
			}
			
			nodeInitialized.ExitGroup = OptionsDesigner.sessionLength;
			
			return 1;
		}

		/// <summary>
		/// Main explicit-level pass, driven by a BuilderSerializer stack whose entries carry a
		/// level, an override and a flag marking second-kind entries. First-kind openers
		/// (generatorID, userDataInstance, nodeID, currentCancel) pair with lineHandle closers and
		/// get no level here. Second-kind openers (nodeDisposed, reason, firstGenerator) pair with
		/// wrapperDisposed closers and take the level outside them. When a push would pass the
		/// ceiling, the opener is counted instead of pushed. The method always returns 1.
		/// </summary>
		static System.Int32 DisconnectPartition(GroupSerializer nodeInitialized)
		{
			nodeInitialized.PrintControl = 0;

			ProcessScope nextData;
			// Locals: sessionLength counts second-kind openers that were not pushed, containerSet
			// counts first-kind openers that were not pushed, and syncObjectSet counts second-kind
			// entries on the stack.
			int childId, sessionLength, containerSet, syncObjectSet;
			DialogSet valuesEnabled;
			BuilderSerializer userDataHeader = new BuilderSerializer();

			// The bottom entry holds the paragraph level, no override and a false second-kind
			// flag; lineHandle never pops it, because it needs at least two entries.
			valuesEnabled = userDataHeader.ResolveServer(nodeInitialized.FreeAddin, ViewOptions.nodeInitialized, false);
			userDataHeader.EditAspect(nodeInitialized, valuesEnabled);

			sessionLength = 0;
			containerSet = 0;
			syncObjectSet = 0;

			for (int userDataInstance = 0; userDataInstance < nodeInitialized.NavigateForm.Length; userDataInstance++)
			{
				nextData = nodeInitialized.NavigateForm[userDataInstance].BuildFile;
				
				switch (nextData)
				{
				case ProcessScope.generatorID:
				{
					// BuildPage reads the top entry without removing it, and the new level is
					// derived from that entry's level.
					valuesEnabled = userDataHeader.BuildPage();
					
					childId = Deploy(nodeInitialized, valuesEnabled.ResolveServer);
					
					// A push happens only when the level fits and nothing has overflowed. Once
					// either counter is non-zero, later openers of this kind are only counted.
					if (childId != -1 && sessionLength == 0 && containerSet == 0)
					{
						valuesEnabled = userDataHeader.ResolveServer(childId, ViewOptions.nodeInitialized, false);
						userDataHeader.EditAspect(nodeInitialized, valuesEnabled);
					}
					
					else if (sessionLength == 0)
					{
						// Counted only while sessionLength is 0, because lineHandle closers inside
						// an unpushed second-kind opener are ignored entirely.
						containerSet++;
					}

					break;
				}
				case ProcessScope.userDataInstance:
				{
					
					valuesEnabled = userDataHeader.BuildPage();
					
					childId = IncreaseProcess(nodeInitialized, valuesEnabled.ResolveServer);
					
					if (childId != -1 && sessionLength == 0 && containerSet == 0)
					{
						valuesEnabled = userDataHeader.ResolveServer(childId, ViewOptions.nodeInitialized, false);
						userDataHeader.EditAspect(nodeInitialized, valuesEnabled);
					}
					
					else if (sessionLength == 0)
					{
						containerSet++;
					}
					
					break;
				}
				case ProcessScope.nodeID:
				{
					valuesEnabled = userDataHeader.BuildPage();
					
					childId = Deploy(nodeInitialized, valuesEnabled.ResolveServer);
					
					if (childId != -1 && sessionLength == 0 && containerSet == 0)
					{
						// nodeID pushes an odd level with override ViewOptions.childId.
						valuesEnabled = userDataHeader.ResolveServer(childId, ViewOptions.childId, false);
						userDataHeader.EditAspect(nodeInitialized, valuesEnabled);
					}
					
					else if (sessionLength == 0)
					{
						containerSet++;
					}
					
					break;
				}
				case ProcessScope.currentCancel:
				{
					valuesEnabled = userDataHeader.BuildPage();
					
					childId = IncreaseProcess(nodeInitialized, valuesEnabled.ResolveServer);
					
					if (childId != -1 && sessionLength == 0 && containerSet == 0)
					{
						// currentCancel pushes an even level with override ViewOptions.nextData.
						valuesEnabled = userDataHeader.ResolveServer(childId, ViewOptions.nextData, false);
						userDataHeader.EditAspect(nodeInitialized, valuesEnabled);
					}
					
					else if (sessionLength == 0)
					{
						containerSet++;
					}
					
					break;
				}
				case ProcessScope.nodeDisposed:
				{
					valuesEnabled = userDataHeader.BuildPage ();

					// The opener itself takes the level in force before the push.
					nodeInitialized.NavigateForm[userDataInstance].FreeAddin = valuesEnabled.ResolveServer;

					if (valuesEnabled.EditAspect != 0)
					{
						// Any non-zero override replaces the class: ViewOptions.nextData gives
						// childId, and any other override gives containerSet.
						nodeInitialized.NavigateForm[userDataInstance].BuildFile = (valuesEnabled.EditAspect == ViewOptions.nextData) ? ProcessScope.childId : ProcessScope.containerSet;
					}

					nodeInitialized.PrintControl = 1;

					childId = Deploy(nodeInitialized, valuesEnabled.ResolveServer);
					
					if (childId != -1 && sessionLength == 0 && containerSet == 0)
					{
						// Counts the second-kind entries on the stack so that a wrapperDisposed
						// item knows there is one to pop.
						syncObjectSet++;

						valuesEnabled = userDataHeader.ResolveServer(childId, ViewOptions.nodeInitialized, true);
						userDataHeader.EditAspect(nodeInitialized, valuesEnabled);
					}

					else
					{
						// An unpushed second-kind opener raises sessionLength, which makes every
						// lineHandle up to its matching wrapperDisposed be ignored.
						sessionLength++;
					}
					
					break;
				}

				case ProcessScope.reason:
				{
					valuesEnabled = userDataHeader.BuildPage ();
					
					nodeInitialized.NavigateForm[userDataInstance].FreeAddin = valuesEnabled.ResolveServer;

					if (valuesEnabled.EditAspect != 0)
					{
						nodeInitialized.NavigateForm[userDataInstance].BuildFile = (valuesEnabled.EditAspect == ViewOptions.nextData) ? ProcessScope.childId : ProcessScope.containerSet;
					}
					
					nodeInitialized.PrintControl = 1;

					childId = IncreaseProcess(nodeInitialized, valuesEnabled.ResolveServer);
					
					if (childId != -1 && sessionLength == 0 && containerSet == 0)
					{
						syncObjectSet++;
						
						valuesEnabled = userDataHeader.ResolveServer(childId, ViewOptions.nodeInitialized, true);
						userDataHeader.EditAspect(nodeInitialized, valuesEnabled);
					}
					
					else
					{
						sessionLength++;
					}
					
					break;
				}

				case ProcessScope.firstGenerator:
				{
					int closeIndex, firstStrong;

					// The direction comes from the content between the opener and its matching
					// closer, or up to the array end when there is none. If FreeToolbar returns 1
					// (first strong class is containerSet or childNames), an odd level is used;
					// otherwise an even one.
					if (BatchBuildTreeNode(userDataInstance, nodeInitialized.NavigateForm, out closeIndex))
					{
						firstStrong = FreeToolbar(nodeInitialized.NavigateForm, userDataInstance + 1, closeIndex);
					}
					
					else
					{
						firstStrong = FreeToolbar(nodeInitialized.NavigateForm, userDataInstance + 1, nodeInitialized.NavigateForm.Length);
					}

					valuesEnabled = userDataHeader.BuildPage ();
					
					nodeInitialized.NavigateForm[userDataInstance].FreeAddin = valuesEnabled.ResolveServer;
					
					if (valuesEnabled.EditAspect != 0)
					{
						nodeInitialized.NavigateForm[userDataInstance].BuildFile = (valuesEnabled.EditAspect == ViewOptions.nextData) ? ProcessScope.childId : ProcessScope.containerSet;
					}
					
					nodeInitialized.PrintControl = 1;
					
					if (firstStrong == 1)
					{
						childId = Deploy(nodeInitialized, valuesEnabled.ResolveServer);
					}
					
					else
					{
						childId = IncreaseProcess(nodeInitialized, valuesEnabled.ResolveServer);
					}
					
					if (childId != -1 && sessionLength == 0 && containerSet == 0)
					{
						syncObjectSet++;
						
						valuesEnabled = userDataHeader.ResolveServer(childId, ViewOptions.nodeInitialized, true);
						userDataHeader.EditAspect(nodeInitialized, valuesEnabled);
					}
					
					else
					{
						sessionLength++;
					}
					
					break;
				}

				case ProcessScope.wrapperDisposed:
				{
					// A closer that belongs to an unpushed second-kind opener only takes that
					// opener out of the count.
					if (sessionLength > 0)
					{
						sessionLength--;
					}

					else if (syncObjectSet != 0)
					{
						// Closing a pushed second-kind opener also drops any first-kind openers
						// counted as overflowed inside it.
						containerSet = 0;

						bool parentSession = true;
						
						// Pops entries until the top one is a second-kind entry (its DeleteAddin
						// is true), then pops that entry as well. This relies on such an entry
						// being present whenever syncObjectSet is above 0.
						while (parentSession)
						{
							valuesEnabled = userDataHeader.BuildPage ();

							if (!valuesEnabled.DeleteAddin)
							{
								valuesEnabled = userDataHeader.DeleteAddin ();
							}

							else
							{
								parentSession = false;
							}
						}
						
						valuesEnabled = userDataHeader.DeleteAddin ();
						
						syncObjectSet--;
					}

					// Every wrapperDisposed item, matched or not, takes the level of the entry now
					// on top, which is the level outside the pair.
					valuesEnabled = userDataHeader.BuildPage ();

					nodeInitialized.NavigateForm[userDataInstance].FreeAddin = valuesEnabled.ResolveServer;
					
					if (valuesEnabled.EditAspect != 0)
					{
						nodeInitialized.NavigateForm[userDataInstance].BuildFile = (valuesEnabled.EditAspect == ViewOptions.nextData) ? ProcessScope.childId : ProcessScope.containerSet;
					}
					
					nodeInitialized.PrintControl = 1;

					break;
				}
				
				case ProcessScope.lineHandle:
				{
					// Here continue acts like break, since nothing follows the switch in the loop
					// body. First-kind closers are ignored inside an unpushed second-kind opener,
					// and each one cancels one overflowed first-kind opener.
					if (sessionLength > 0)
					{
						continue;
					}
					
					else if (containerSet > 0)
					{
						containerSet--;
						continue;
					}
					
					valuesEnabled = userDataHeader.BuildPage ();
					
					// Never pops a second-kind entry or the bottom paragraph entry, so an
					// unmatched lineHandle changes nothing.
					if (valuesEnabled.DeleteAddin || userDataHeader.NavigateProcess < 2)
					{
						continue;
					}
					
					valuesEnabled = userDataHeader.DeleteAddin ();

					break;
				}
				
				case ProcessScope.rootNames:
				{
					// Only items at index 1 or later with the value 0x200C or 0x200D take part;
					// they copy the previous item's level. Other rootNames items keep whatever
					// level they had.
					if (userDataInstance <= 0 || (nodeInitialized.NavigateForm[userDataInstance].CloseMenuItem != 0x200C && nodeInitialized.NavigateForm[userDataInstance].CloseMenuItem != 0x200D))
					{
						continue;
					}

					nodeInitialized.NavigateForm[userDataInstance].FreeAddin = nodeInitialized.NavigateForm[userDataInstance-1].FreeAddin;

					break;
				}

				case ProcessScope.filterAvailable:
				{
					// filterAvailable items always take the paragraph level, whatever the stack
					// holds.
					nodeInitialized.NavigateForm[userDataInstance].FreeAddin = nodeInitialized.FreeAddin;
					nodeInitialized.PrintControl = 1;
					
					break;
				}

				default:
				{
					// Any other class takes the top entry's level, and an override replaces the
					// class as in DisableDrive.
					valuesEnabled = userDataHeader.BuildPage ();

					nodeInitialized.NavigateForm[userDataInstance].FreeAddin = valuesEnabled.ResolveServer;

					if (valuesEnabled.EditAspect == ViewOptions.childId)
					{
						nodeInitialized.NavigateForm[userDataInstance].BuildFile = ProcessScope.containerSet;

						nodeInitialized.NavigateForm[userDataInstance].ExitGroup = false;
					}

					else if (valuesEnabled.EditAspect == ViewOptions.nextData)
					{
						nodeInitialized.NavigateForm[userDataInstance].BuildFile = ProcessScope.childId;

						nodeInitialized.NavigateForm[userDataInstance].ExitGroup = false;
					}

                    nodeInitialized.PrintControl = 1;
					
					break;
				}
				}
			}
			
			nodeInitialized.ExitGroup = OptionsDesigner.sessionLength;
			
			return 1;
        }

		/// <summary>
		/// Marks items that the later stages must skip by setting their level to -1: rootNames
		/// items other than the two values 0x200C and 0x200D, and every explicit first-kind opener
		/// and lineHandle closer. Second-kind openers and closers keep their levels. Always returns
		/// 1.
		/// </summary>
		static System.Int32 CloseMenuItem(GroupSerializer nodeInitialized)
		{
			nodeInitialized.PrintControl = 0;
			
			ProcessScope nextData;
			
			for (int childId = 0; childId < nodeInitialized.NavigateForm.Length; childId++)
			{
				nextData = nodeInitialized.NavigateForm[childId].BuildFile;
				
				switch (nextData)
				{
				case ProcessScope.rootNames:
				{
					if (nodeInitialized.NavigateForm[childId].CloseMenuItem != 0x200C && nodeInitialized.NavigateForm[childId].CloseMenuItem != 0x200D)
					{
						nodeInitialized.NavigateForm[childId].FreeAddin = -1;
						nodeInitialized.PrintControl = 1;
					}
					
					break;
				}

				case ProcessScope.userDataInstance:
				case ProcessScope.generatorID:
				case ProcessScope.currentCancel:
				case ProcessScope.nodeID:
				case ProcessScope.lineHandle:
				{
					nodeInitialized.NavigateForm[childId].FreeAddin = -1;
					nodeInitialized.PrintControl = 1;

					break;
				}
				}
				
				// Every item at level -1, whether just marked or already at -1, also gets
				// NavigateForm and InsertWindow set to -1.
				if (nodeInitialized.NavigateForm[childId].FreeAddin == -1)
				{
					nodeInitialized.NavigateForm[childId].NavigateForm = -1;
					nodeInitialized.NavigateForm[childId].InsertWindow = -1;
				}
			}

			nodeInitialized.ExitGroup = OptionsDesigner.containerSet;
			return 1;
		}
		
		/// <summary>
		/// Tries to match a closer value against the openers held by the MenuItemResolver, checking
		/// positions 1 to 0x3f (63). On a match, it records the opener's ResolveServer value and
		/// the closer position as a ViewSerializer pair in the EditorInfo, passes the matched
		/// position to the resolver's ResolveServer, and returns 1. Returns 0 when nothing matches.
		/// </summary>
		static System.Int32 BuildFile(MenuItemResolver nodeInitialized, EditorInfo nextData, System.Int32 childId, System.Int32 sessionLength)
		{
			int containerSet, syncObjectSet;
			
			PluginEventArgs userDataHeader = null;
			
			for (containerSet = 1; containerSet <= 0x3f; containerSet++)
			{
				syncObjectSet = nodeInitialized.EditAspect(ref userDataHeader, containerSet);
				
				// A 0 from the resolver ends the search, meaning no held opener is left to check.
				if (syncObjectSet == 0)
				{
					return 0;
				}
				
				// Equal values match, and 0x232A and 0x3009 also match each other in either order.
				if (userDataHeader.DisconnectForm == childId || (userDataHeader.DisconnectForm == 0x232A && childId == 0x3009) || (userDataHeader.DisconnectForm == 0x3009 && childId == 0x232A))
				{
					ViewSerializer parentCancel = new ViewSerializer(userDataHeader.ResolveServer, sessionLength);
					
					nextData.NavigateProcess(parentCancel);
					
					nodeInitialized.ResolveServer(containerSet);
					
					return 1;
				}
			}
			
			return 0;
		}
		
		/// <summary>
		/// Table rule that pairs items within one sequence. Each opener is pushed on a
		/// MenuItemResolver together with its index, and each closer is matched through BuildFile
		/// into an EditorInfo. The pairs are then applied to the settings. Returns 0, meaning no
		/// change, when a push fails or when EditorInfo.ResolveServer is true after the scan.
		/// </summary>
		static System.Int32 UpdateGroup(ResourceSettings nodeInitialized)
		{
			MenuItemResolver nextData = new MenuItemResolver();
			EditorInfo childId = new EditorInfo();
			DriveStream[] sessionLength;
			sessionLength = nodeInitialized.DeleteAddin;
			int containerSet, syncObjectSet;
			containerSet = 0;
			// syncObjectSet is the inclusive last index, so the loop covers every item in the
			// sequence.
			syncObjectSet = nodeInitialized.BuildPage - 1;
			bool userDataHeader = false;
			int parentAddress = containerSet;
			int parentSession = 0;
			
			while (parentAddress <= syncObjectSet)
			{
				// Only items of class ProcessScope.sessionLength whose ChangeResource is not
				// StoreManager.childId are examined.
				if (((sessionLength[parentAddress].ChangeResource != StoreManager.childId) && (sessionLength[parentAddress].BuildFile == ProcessScope.sessionLength)) || userDataHeader)
				{
					if (sessionLength[parentAddress].ChangeResource == StoreManager.nodeInitialized)
					{
						// An opener is pushed with its OrderForm value and its position. A failed
						// push returns 0 straight away, and no pairs are applied.
						if (nextData.DisconnectForm(sessionLength[parentAddress].OrderForm, parentSession) == 0)
							return 0;
					}
					
					else
					{
						// Any other examined item is tried as a closer; the result is not checked,
						// so an unmatched closer is skipped.
						BuildFile(nextData, childId, sessionLength[parentAddress].CloseMenuItem, parentSession);
					}
				}
				
				parentAddress++;
				// parentAddress and parentSession move together, so the stored positions are
				// indexes into the sequence's item array.
				parentSession++;
			}
			
			if(childId.ResolveServer)
			{
				return 0;
			}
			
			// The three EditorInfo calls run in this order with the same settings object, and only
			// after the whole sequence has been scanned.
			childId.EditAspect();
			childId.DeleteAddin(nodeInitialized);
			childId.DisconnectForm();
			
			return 1;
		}

		/// <summary>
		/// Table rule that gives neutral-type items (those InsertWindow accepts) the class of their
		/// surroundings. An item becomes childId when the nearest deciding neighbours on both sides
		/// are childId, and containerSet when both are containerSet or have ExitGroup set. At the
		/// sequence edges, the start class ReplaceFile and the end class BatchBuildTreeNode stand
		/// in for the neighbours. Returns 1 if any item changed.
		/// </summary>
		static System.Int32 ExitGroup(ResourceSettings nodeInitialized)
		{
			int nextData = 0;
			DriveStream[] syncObjectSet;
			syncObjectSet = nodeInitialized.DeleteAddin;
			int valuesEnabled, childId;
			valuesEnabled = 0;
			childId = nodeInitialized.BuildPage - 1;
			int sessionLength;
			
			for (sessionLength = valuesEnabled; sessionLength <= childId; sessionLength++)
			{
				if (InsertWindow (syncObjectSet [sessionLength].BuildFile))
				{
					// Items changed earlier in this loop already count as childId or containerSet
					// for the backward scans of the items after them.
					if (DetachActivator (syncObjectSet, valuesEnabled, sessionLength, nodeInitialized.ReplaceFile))
					{
						if (AttachIcon (syncObjectSet, childId, sessionLength, nodeInitialized.BatchBuildTreeNode))
						{
							syncObjectSet [sessionLength].BuildFile = ProcessScope.childId;
							nextData = 1;
							// Once an item is set to childId, the containerSet test is skipped.
							continue;
						}
					}

					if (EditActivity (syncObjectSet, valuesEnabled, sessionLength, nodeInitialized.ReplaceFile))
					{
						if (DeleteEmulator (syncObjectSet, childId, sessionLength, nodeInitialized.BatchBuildTreeNode))
						{
							syncObjectSet [sessionLength].BuildFile = ProcessScope.containerSet;
							nextData = 1;
						}
					}
				}
			}

			return nextData;
		}

		/// <summary>
		/// Table rule that gives each remaining neutral-type item the class matching its own
		/// level's parity. For example, level 2 gives childId and level 3 gives containerSet.
		/// Returns 1 if any such item existed.
		/// </summary>
		static System.Int32 PrintControl(ResourceSettings nodeInitialized)
		{
			int nextData = 0;
			DriveStream[] syncObjectSet;
			syncObjectSet = nodeInitialized.DeleteAddin;
			int valuesEnabled, childId;
			valuesEnabled = 0;
			childId = nodeInitialized.BuildPage - 1;
			int sessionLength;
			
			for (sessionLength = valuesEnabled; sessionLength <= childId; sessionLength++)
			{
				if (InsertWindow (syncObjectSet [sessionLength].BuildFile))
				{
					if (syncObjectSet [sessionLength].FreeAddin % 2 == 0)
					{
						syncObjectSet [sessionLength].BuildFile = ProcessScope.childId;
					}
					
					else
					{
						syncObjectSet [sessionLength].BuildFile = ProcessScope.containerSet;
					}

					nextData = 1;
				}
			}
			
			return nextData;
		}

        /// <summary>
        /// Makes no change, yet returns 1, so DeleteAddin sets the changed flag for every sequence
        /// it passes this rule.
        /// </summary>
        static System.Int32 OrderForm(ResourceSettings nodeInitialized)
        {
            return 1;
        }

        /// <summary>
        /// Raises levels from the final classes. At an odd level, a childId item or one with
        /// ExitGroup set goes up by 1. At an even level, a containerSet item goes up by 1 and any
        /// other item with ExitGroup set goes up by 2. For example, level 0 containerSet becomes 1,
        /// level 0 flagged becomes 2, and level 1 childId becomes 2. Removed items stay at -1.
        /// Always returns 1.
        /// </summary>
        static System.Int32 ChangeResource(GroupSerializer nodeInitialized)
        {
			nodeInitialized.PrintControl = 0;
			
			for (int nextData = 0; nextData < nodeInitialized.NavigateForm.Length; nextData++)
			{
				if (nodeInitialized.NavigateForm[nextData].FreeAddin != -1)
				{
					if (nodeInitialized.NavigateForm[nextData].FreeAddin % 2 == 1)
					{
						if (nodeInitialized.NavigateForm[nextData].BuildFile == ProcessScope.childId || nodeInitialized.NavigateForm[nextData].ExitGroup)
						{
							nodeInitialized.NavigateForm[nextData].FreeAddin += 1;
							nodeInitialized.PrintControl = 1;
						}
					}

					else if (nodeInitialized.NavigateForm[nextData].BuildFile == ProcessScope.containerSet)
					{
						nodeInitialized.NavigateForm[nextData].FreeAddin += 1;
						nodeInitialized.PrintControl = 1;
					}

					else if (nodeInitialized.NavigateForm[nextData].ExitGroup)
					{
						nodeInitialized.NavigateForm[nextData].FreeAddin += 2;
						nodeInitialized.PrintControl = 1;
					}
				}
			}
			
			nodeInitialized.ExitGroup = OptionsDesigner.userDataInstance;
			
			return 1;
		}

		/// <summary>
		/// For each sequence, counts the items in all its linked runs, stores the total in
		/// CloseMenuItem, and copies the runs' items, in chain order, into a new OrderForm array. A
		/// null list returns 1.
		/// </summary>
		static System.Int32 FreeAddin(NodeStack nodeInitialized)
		{
			if (nodeInitialized == null)
			{
				return 1;
			}
			
			for (NodeStack nextData = nodeInitialized; nextData != null; nextData = nextData.UpdateOptions)
			{
				int childId;
				childId = 0;
				
				for (EmulatorAttribute sessionLength = nextData.DisableDrive; sessionLength != null; sessionLength = sessionLength.DisconnectForm)
				{
					// The total is the sum of each run's ChangeResource, which must match the
					// inclusive range UpdateGroup to PrintControl copied below, or the array index
					// overflows.
					childId += sessionLength.ResolveServer.ChangeResource;
				}
				
				nextData.CloseMenuItem = childId;
				
				// A sequence with no items returns 0 straight away and leaves the later sequences
				// without arrays; the caller, NavigateForm, ignores the return value.
				if (childId == 0)
					return 0;
				
				DriveStream[] containerSet = new DriveStream[childId];
				EmulatorAttribute syncObjectSet;
				syncObjectSet = nextData.DisableDrive;
				int valuesEnabled = 0;
				
				while (syncObjectSet != null)
				{
					EmulatorStack userDataHeader;
					userDataHeader = syncObjectSet.ResolveServer;
					
					for (int parentAddress = userDataHeader.UpdateGroup; parentAddress <= userDataHeader.PrintControl; parentAddress++)
					{
						containerSet [valuesEnabled] = userDataHeader.BuildFile [parentAddress];
						
						valuesEnabled++;
					}
					
					syncObjectSet = syncObjectSet.DisconnectForm;
				}
				
				nextData.OrderForm = containerSet;
			}

			return 1;
		}

		/// <summary>
		/// Splits the items into level runs with repeated BatchBuildImage calls and appends each
		/// run to the list at InsertWindow through JoinProject. FindLine then fills each run's item
		/// array, and ConnectStub sets each run's start and end classes. Returns 1, or FindLine's
		/// result if that is not 1.
		/// </summary>
		static System.Int32 ConnectDeployment(GroupSerializer nodeInitialized)
		{
			nodeInitialized.PrintControl = 0;
			
			int nextData;
			EmulatorStack childId;
			int sessionLength = 1;
			bool containerSet = false;
			int syncObjectSet;
			
			int valuesEnabled, userDataHeader, parentAddress;
			parentAddress = 0;
			userDataHeader = 0;
			
			while (!containerSet)
			{
				// containerSet turns true once a span reaches the last item, which ends the loop.
				// An empty item array ends it on the first call, with no runs created.
				containerSet = BatchBuildImage(nodeInitialized.NavigateForm, parentAddress, nodeInitialized.NavigateForm.Length-1, out userDataHeader, out valuesEnabled, out syncObjectSet);
				
				// A span made only of removed items has level -1 and produces no run.
				if (valuesEnabled != -1)
				{
					if (containerSet)
					{
						childId = ExtractDockingPane(sessionLength, nodeInitialized.NavigateForm, parentAddress, nodeInitialized.NavigateForm.Length-1, valuesEnabled, syncObjectSet);
					}
					
					else
					{
						// A run that does not reach the end stops just before the next span's
						// start index.
						childId = ExtractDockingPane(sessionLength, nodeInitialized.NavigateForm, parentAddress, userDataHeader-1, valuesEnabled, syncObjectSet);
					}
					
					if (childId == null)
					{
						return 0;
					}

					JoinProject(nodeInitialized, childId);
				}
				
				if (!containerSet)
				{
					parentAddress = userDataHeader;
					// The run id grows after every span that does not reach the end, including
					// spans without kept items, so ids can skip numbers.
					sessionLength++;
				}
			}

			nextData = FindLine(nodeInitialized.InsertWindow);
			
			if (nextData != 1)
				return nextData;
			
			ConnectStub(nodeInitialized);

            nodeInitialized.PrintControl = 1;
            nodeInitialized.ExitGroup = OptionsDesigner.syncObjectSet;

			return 1;
		}
		
		/// <summary>
		/// Links runs into sequences. Each run not yet assigned (ConnectDeployment is 0) starts a
		/// new NodeStack with the next id, counting from 1. When that run's OrderForm entry is
		/// flagged, the sequence continues with the next later unassigned run that has the same
		/// level and whose first kept item is wrapperDisposed. After linking, FreeAddin builds each
		/// sequence's item array and CheckToolbar sets its start and end classes.
		/// </summary>
		static System.Int32 NavigateForm(GroupSerializer nodeInitialized)
		{
			nodeInitialized.PrintControl = 0;
			
			NodeStack childId;
			EmulatorStack sessionLength;
			int containerSet;
			containerSet = 0;
			
			for (EmulatorStack syncObjectSet = nodeInitialized.InsertWindow; syncObjectSet != null; syncObjectSet = syncObjectSet.CloseMenuItem)
			{
				if (syncObjectSet.ConnectDeployment == 0)
				{
					containerSet++;
					childId = new NodeStack (containerSet, syncObjectSet);
					
					if (childId == null)
					{
						return 0;
					}
					
					SelectVector (nodeInitialized, childId);
					// Marking the run with its sequence id keeps later iterations from starting
					// another sequence with it.
					syncObjectSet.ConnectDeployment = containerSet;
					
					if (syncObjectSet.OrderForm.PrintControl)
					{
						sessionLength = syncObjectSet;
						int valuesEnabled;
						valuesEnabled = syncObjectSet.NavigateForm;

						while (sessionLength.CloseMenuItem != null)
						{
							sessionLength = sessionLength.CloseMenuItem;
							
							if (sessionLength.ConnectDeployment == 0)
							{
								// Only runs at exactly the first run's level are candidates;
								// deeper runs in between are skipped.
								if (sessionLength.NavigateForm == valuesEnabled)
								{
									if (DisconnectSolution(sessionLength) == ProcessScope.wrapperDisposed)
									{
										EmulatorAttribute parentAddress = new EmulatorAttribute();
										
										if (parentAddress == null)
										{
											return 0;
										}
										
										sessionLength.ConnectDeployment = containerSet;
										
										parentAddress.ResolveServer = sessionLength;
										
										GenerateAspect (childId, parentAddress);
										
										// The chain ends once an appended run's OrderForm entry is
										// not flagged; otherwise the search goes on past that run.
										if (!sessionLength.OrderForm.PrintControl)
											break;
									}
								}
							}
						}
					}
				}
			}
			
			// The arrays are built only after all links exist, because FreeAddin sums over each
			// sequence's whole run chain.
			FreeAddin(nodeInitialized.CopyPartition);

			CheckToolbar (nodeInitialized);

			nodeInitialized.PrintControl = 1;
			nodeInitialized.ExitGroup = OptionsDesigner.userDataHeader;
			
			return 1;
		}
		
		/// <summary>
		/// True for the neutral-type classes used by the class rules: sessionLength, valuesList,
		/// parentSession, filterAvailable, and the four classes DeployEmulator accepts.
		/// </summary>
		static bool InsertWindow(ProcessScope nodeInitialized)
		{
			if (nodeInitialized == ProcessScope.sessionLength || nodeInitialized == ProcessScope.valuesList || nodeInitialized == ProcessScope.parentSession || nodeInitialized == ProcessScope.filterAvailable || DeployEmulator (nodeInitialized))
			{
				return true;
			}
			
			return false;
		}

		/// <summary>
		/// Looks backward from childId - 1 to nextData for an item of the given class, skipping
		/// only removed items. Any other kept item, or reaching the bound, gives false, and childId
		/// equal to nextData gives false at once. For example, classes [syncObjectSet, removed, X]
		/// with childId 2 give true.
		/// </summary>
		static bool ViewTreeNode(DriveStream[] nodeInitialized, System.Int32 nextData, System.Int32 childId, ProcessScope sessionLength)
		{
			if (childId == nextData)
				return false;
			
			int containerSet = childId-1;
			while (containerSet >= nextData)
			{
				if (nodeInitialized [containerSet].BuildFile == sessionLength)
				{
					return true;
				}
				
				if (nodeInitialized [containerSet].FreeAddin == -1)
				{
					containerSet--;
				}
				
				else
				{
					return false;
				}
			}

			return false;
		}

		/// <summary>
		/// Forward counterpart of ViewTreeNode: looks from childId + 1 up to the inclusive upper
		/// bound nextData, skipping only removed items.
		/// </summary>
		static bool CopyPartition(DriveStream[] nodeInitialized, System.Int32 nextData, System.Int32 childId, ProcessScope sessionLength)
		{
			if (childId == nextData)
				return false;
			
			int containerSet = childId+1;

			while (containerSet <= nextData)
			{
				if (nodeInitialized [containerSet].BuildFile == sessionLength)
				{
					return true;
				}
				
				if (nodeInitialized [containerSet].FreeAddin == -1)
				{
					containerSet++;
				}
				
				else
				{
					return false;
				}
			}

			return false;
		}

        /// <summary>
        /// Table rule that gives each logID item the class of the nearest earlier kept item, or the
        /// sequence start class when there is none. If that class is parentCancel or syncObjectSet,
        /// ExitGroup is set as well. For example, start class childId with [containerSet, logID,
        /// logID] gives containerSet to both logID items. Returns 1 if any item changed.
        /// </summary>
        static System.Int32 DisposeServer(ResourceSettings nodeInitialized)
        {
			ProcessScope nextData;
			int childId = 0;
			
			nextData = nodeInitialized.ReplaceFile;
			
			DriveStream[] sessionLength;
			sessionLength = nodeInitialized.DeleteAddin;
			int containerSet, syncObjectSet;
			containerSet = 0;
			syncObjectSet = nodeInitialized.BuildPage;
			
			for (int valuesEnabled = containerSet; valuesEnabled < syncObjectSet; valuesEnabled++)
			{
				// This test comes before the level check, so removed logID items are converted
				// too.
				if (sessionLength [valuesEnabled].BuildFile == ProcessScope.logID)
				{
					sessionLength [valuesEnabled].BuildFile = nextData;
					
					if (nextData == ProcessScope.parentCancel || nextData == ProcessScope.syncObjectSet)
					{
						sessionLength [valuesEnabled].ExitGroup = true;
					}
					
					childId = 1;
				}
				
				else if (sessionLength [valuesEnabled].FreeAddin != -1)
				{
					// The tracked class changes only on kept non-logID items; a converted item
					// already holds the tracked class.
					nextData = sessionLength [valuesEnabled].BuildFile;
				}
			}
			
			return childId;
		}

		/// <summary>
		/// Table rule, walking backward, that turns a syncObjectSet item into parentCancel when the
		/// nearest earlier item of class childId, containerSet or childNames is childNames. When
		/// there is no such item, the start class ReplaceFile decides. Returns 1 if any item
		/// changed.
		/// </summary>
		static System.Int32 HideTextFile(ResourceSettings nodeInitialized)
		{
			ProcessScope nextData;
			int childId = 0;
			DriveStream[] containerSet;
			containerSet = nodeInitialized.DeleteAddin;
			
			for (int valuesEnabled = nodeInitialized.BuildPage-1; valuesEnabled >= 0; valuesEnabled--)
			{
				if (containerSet[valuesEnabled].BuildFile == ProcessScope.syncObjectSet)
				{
					nextData = nodeInitialized.ReplaceFile;
					
					if (valuesEnabled > 0)
					{
						for (int userDataHeader = valuesEnabled-1; userDataHeader >= 0; userDataHeader--)
						{
							if (containerSet[userDataHeader].BuildFile == ProcessScope.childId || containerSet[userDataHeader].BuildFile == ProcessScope.containerSet || containerSet[userDataHeader].BuildFile == ProcessScope.childNames)
							{
								nextData = containerSet[userDataHeader].BuildFile;
								break;
							}
						}
					}
					
					if (nextData == ProcessScope.childNames)
					{
						containerSet[valuesEnabled].BuildFile = ProcessScope.parentCancel;
						childId = 1;
					}
				}			           
			}
			
			return childId;
		}

		/// <summary>
		/// Table rule that turns childNames into containerSet, and gives 0x200C and 0x200D
		/// rootNames items at index 1 or later the class of the item before them. Because it runs
		/// forward, that earlier item has already been converted.
		/// </summary>
		static System.Int32 SortContext(ResourceSettings nodeInitialized)
		{
			int nextData = 0;
			DriveStream[] valuesEnabled;
			valuesEnabled = nodeInitialized.DeleteAddin;
			int userDataHeader, parentCancel;
			userDataHeader = nodeInitialized.BuildPage - 1;
			parentCancel = 0;
			
			for (int childId = parentCancel; childId <= userDataHeader; childId++)
			{
				if (valuesEnabled[childId].BuildFile == ProcessScope.childNames)
				{
					valuesEnabled[childId].BuildFile = ProcessScope.containerSet;
					nextData = 1;
				}
				
				else if (valuesEnabled[childId].BuildFile == ProcessScope.rootNames && childId > 0 && (valuesEnabled[childId].CloseMenuItem == 0x200C || valuesEnabled[childId].CloseMenuItem == 0x200D))
				{
					valuesEnabled[childId].BuildFile = valuesEnabled[childId-1].BuildFile;
					nextData = 1;
				}
			}
			
			return nextData;
		}

		/// <summary>
		/// Table rule that turns a userDataHeader item between two syncObjectSet items into
		/// syncObjectSet. A parentAddress item between two syncObjectSet items, or else between two
		/// parentCancel items, takes that class. The neighbours are the adjacent kept items,
		/// looking past removed ones. Converted items get ExitGroup set. For example,
		/// [syncObjectSet, userDataHeader, syncObjectSet] makes the middle item syncObjectSet.
		/// </summary>
		static System.Int32 ReduceOutline(ResourceSettings nodeInitialized)
		{
			int nextData = 0;
			DriveStream[] syncObjectSet;
			syncObjectSet = nodeInitialized.DeleteAddin;
			int userDataHeader, parentCancel;
			userDataHeader = 0;
			parentCancel = nodeInitialized.BuildPage - 1;
			int parentAddress;
			
			for (parentAddress = userDataHeader; parentAddress <= parentCancel; parentAddress++)
			{
				if (syncObjectSet [parentAddress].BuildFile == ProcessScope.userDataHeader)
				{
					// The item before has already been processed, so a neighbour converted earlier
					// in this pass counts.
					if (ViewTreeNode (syncObjectSet, userDataHeader, parentAddress, ProcessScope.syncObjectSet))
					{
						if (CopyPartition (syncObjectSet, parentCancel, parentAddress, ProcessScope.syncObjectSet))
						{
							syncObjectSet [parentAddress].BuildFile = ProcessScope.syncObjectSet;
							syncObjectSet [parentAddress].ExitGroup = true;
							nextData = 1;
						}
					}
				}

				else if (syncObjectSet [parentAddress].BuildFile == ProcessScope.parentAddress)
				{
					if (ViewTreeNode (syncObjectSet, userDataHeader, parentAddress, ProcessScope.syncObjectSet))
					{
						if (CopyPartition (syncObjectSet, parentCancel, parentAddress, ProcessScope.syncObjectSet))
						{
							syncObjectSet [parentAddress].BuildFile = ProcessScope.syncObjectSet;
							syncObjectSet [parentAddress].ExitGroup = true;
							nextData = 1;
							// A parentAddress item already made syncObjectSet skips the
							// parentCancel test.
							continue;
						}
					}

					if (ViewTreeNode (syncObjectSet, userDataHeader, parentAddress, ProcessScope.parentCancel))
					{
						if (CopyPartition (syncObjectSet, parentCancel, parentAddress, ProcessScope.parentCancel))
						{
							syncObjectSet [parentAddress].BuildFile = ProcessScope.parentCancel;
							syncObjectSet [parentAddress].ExitGroup = true;
							nextData = 1;
						}
					}
				}
			}
			
			return nextData;
		}

		/// <summary>
		/// Table rule that turns every valuesEnabled item next to a syncObjectSet item, on either
		/// side and looking past removed items, into syncObjectSet with ExitGroup set. For example,
		/// [valuesEnabled, syncObjectSet, valuesEnabled, valuesEnabled, childId] converts indexes
		/// 0, 2 and 3. Returns 1 if any item changed.
		/// </summary>
		static System.Int32 OpenPath(ResourceSettings nodeInitialized)
		{
			int nextData = 0;
			DriveStream[] valuesEnabled;
			valuesEnabled = nodeInitialized.DeleteAddin;
			int userDataHeader, parentCancel;
			userDataHeader = 0;
			parentCancel = nodeInitialized.BuildPage - 1;
			int parentAddress;
			parentAddress = userDataHeader;
			
			while (parentAddress <= parentCancel)
			{
				if (valuesEnabled [parentAddress].BuildFile == ProcessScope.syncObjectSet)
				{
					int syncObjectSet;
					
					if (parentAddress > 0)
					{
						syncObjectSet = parentAddress - 1;
						
						for (; syncObjectSet >= userDataHeader; syncObjectSet--)
						{
							if (valuesEnabled [syncObjectSet].BuildFile == ProcessScope.valuesEnabled)
							{
								valuesEnabled [syncObjectSet].BuildFile = ProcessScope.syncObjectSet;
								valuesEnabled [syncObjectSet].ExitGroup = true;
								nextData = 1;
							}
							
							else if (valuesEnabled [syncObjectSet].FreeAddin != -1)
							{
								break;
							}
						}
					}
					
					if (parentAddress < parentCancel)
					{
						syncObjectSet = parentAddress + 1;
						
						for (; syncObjectSet <= parentCancel; syncObjectSet++)
						{
							if (valuesEnabled [syncObjectSet].BuildFile == ProcessScope.valuesEnabled)
							{
								valuesEnabled [syncObjectSet].BuildFile = ProcessScope.syncObjectSet;
								valuesEnabled [syncObjectSet].ExitGroup = true;
								nextData = 1;
							}
							
							else if (valuesEnabled [syncObjectSet].FreeAddin != -1)
							{
								break;
							}
						}
						
						// Resumes at the kept item that stopped the forward scan, or past the end.
						// Items just converted are therefore not treated as sources again.
						parentAddress = syncObjectSet;
					}
					
					else
					{
						parentAddress++;
					}
				}
				
				else
				{
					parentAddress++;
				}
			}

			return nextData;
		}

		/// <summary>
		/// Table rule that turns every remaining userDataHeader, parentAddress or valuesEnabled
		/// item into the neutral class ProcessScope.sessionLength, so that the later neutral rules
		/// handle them.
		/// </summary>
		static System.Int32 RemoveCommand(ResourceSettings nodeInitialized)
		{
			int nextData = 0;
			DriveStream[] valuesEnabled;
			valuesEnabled = nodeInitialized.DeleteAddin;
			int userDataHeader, parentCancel;
			userDataHeader = nodeInitialized.BuildPage - 1;
			parentCancel = 0;
			int parentAddress;
			
			for (parentAddress = parentCancel; parentAddress <= userDataHeader; parentAddress++)
			{
				if (valuesEnabled [parentAddress].BuildFile == ProcessScope.userDataHeader || valuesEnabled [parentAddress].BuildFile == ProcessScope.parentAddress || valuesEnabled [parentAddress].BuildFile == ProcessScope.valuesEnabled)
				{
					valuesEnabled [parentAddress].BuildFile = ProcessScope.sessionLength;
					nextData = 1;
				}
			}

			return nextData;
		}

		/// <summary>
		/// Table rule, walking backward, that turns a syncObjectSet item into childId and clears
		/// ExitGroup when the nearest earlier childId or containerSet item is childId. When no such
		/// item exists before it, the start class ReplaceFile decides. Returns 1 if any item
		/// changed.
		/// </summary>
		static System.Int32 ReplaceStub(ResourceSettings nodeInitialized)
		{
			ProcessScope nextData;
			int childId = 0;
			DriveStream[] sessionLength;
			sessionLength = nodeInitialized.DeleteAddin;
			int containerSet, syncObjectSet;
			containerSet = 0;
			syncObjectSet = nodeInitialized.BuildPage - 1;
			int valuesEnabled;
			
			for (valuesEnabled = syncObjectSet; valuesEnabled >= containerSet; valuesEnabled--)
			{
				if (sessionLength [valuesEnabled].BuildFile == ProcessScope.syncObjectSet)
				{
					nextData = ProcessScope.nodeInitialized;
					// An item at the sequence start has nothing before it, so the start class
					// decides directly.
					if (valuesEnabled == containerSet)
					{
						nextData = nodeInitialized.ReplaceFile;
					}
					
					else
					{
						int userDataHeader;
						
						for (userDataHeader = valuesEnabled-1; userDataHeader >= containerSet; userDataHeader--)
						{
							nextData = sessionLength [userDataHeader].BuildFile;
							
							// When the scan reaches index 0 without finding either class, the
							// start class is used.
							if (nextData == ProcessScope.childId || nextData == ProcessScope.containerSet || userDataHeader == containerSet)
							{
								if (nextData == ProcessScope.containerSet || nextData == ProcessScope.childId)
								{
									break;
								}
								
								nextData = nodeInitialized.ReplaceFile;
								break;
							}
						}
					}
					
					if (nextData == ProcessScope.childId)
					{
						sessionLength [valuesEnabled].BuildFile = ProcessScope.childId;
						sessionLength [valuesEnabled].ExitGroup = false;
						childId = 1;
					}
				}
			}
			
			return childId;
		}
		
		/// <summary>
		/// Looks backward from childId - 1 to nextData for a childId item, skipping removed and
		/// neutral-type items. Any other kept item gives false. Reaching the bound, or childId
		/// equal to nextData, falls back to whether the start class sessionLength is childId.
		/// </summary>
		internal static bool DetachActivator(DriveStream[] nodeInitialized, System.Int32 nextData, System.Int32 childId, ProcessScope sessionLength)
		{
			if (childId == nextData)
				return sessionLength == ProcessScope.childId;
			
			int containerSet = childId-1;
			
			while (containerSet >= nextData)
			{
				if (nodeInitialized [containerSet].BuildFile == ProcessScope.childId)
					return true;
				
				if (nodeInitialized [containerSet].FreeAddin == -1)
				{
					containerSet--;
				}
				
				else if (InsertWindow (nodeInitialized [containerSet].BuildFile))
				{
					containerSet--;
				}
				
				else
					return false;
			}
			
			return sessionLength == ProcessScope.childId;
		}
		
		/// <summary>
		/// Forward mirror of DetachActivator, up to the inclusive bound nextData; reaching the
		/// bound falls back to whether the end class is childId.
		/// </summary>
		static bool AttachIcon(DriveStream[] nodeInitialized, System.Int32 nextData, System.Int32 childId, ProcessScope sessionLength)
		{
			if (childId == nextData)
				return sessionLength == ProcessScope.childId;
			
			int containerSet = childId+1;
			
			while (containerSet <= nextData)
			{
				if (nodeInitialized [containerSet].BuildFile == ProcessScope.childId)
					return true;
				
				if (nodeInitialized [containerSet].FreeAddin == -1)
				{
					containerSet++;
				}
				
				else if (InsertWindow (nodeInitialized [containerSet].BuildFile))
				{
					containerSet++;
				}
				
				else
					return false;
			}
			
			return sessionLength == ProcessScope.childId;
		}
		
		/// <summary>
		/// Backward search like DetachActivator, but for containerSet, with a fallback to whether
		/// the given class is containerSet.
		/// </summary>
		static bool EnableForm(DriveStream[] nodeInitialized, System.Int32 nextData, System.Int32 childId, ProcessScope sessionLength)
		{
			if (childId == nextData)
				return sessionLength == ProcessScope.containerSet;
			
			int containerSet = childId-1;
			
			while (containerSet >= nextData)
			{
				if (nodeInitialized [containerSet].BuildFile == ProcessScope.containerSet)
					return true;
				
				if (nodeInitialized [containerSet].FreeAddin == -1)
				{
					containerSet--;
				}
				
				else if (InsertWindow (nodeInitialized [containerSet].BuildFile))
				{
					containerSet--;
				}
				
				else
					return false;
			}
			
			return sessionLength == ProcessScope.containerSet;
		}
		
		/// <summary>
		/// Forward search like AttachIcon, but for containerSet, with a fallback to whether the
		/// given class is containerSet.
		/// </summary>
		static bool ProcessNetwork(DriveStream[] nodeInitialized, System.Int32 nextData, System.Int32 childId, ProcessScope sessionLength)
		{
			if (childId == nextData)
				return sessionLength == ProcessScope.containerSet;
			
			int containerSet = childId+1;
			
			while (containerSet <= nextData)
			{
				if (nodeInitialized [containerSet].BuildFile == ProcessScope.containerSet)
					return true;
				
				if (nodeInitialized [containerSet].FreeAddin == -1)
				{
					containerSet++;
				}
				
				else if (InsertWindow (nodeInitialized [containerSet].BuildFile))
				{
					containerSet++;
				}
				
				else
					return false;
			}
			
			return sessionLength == ProcessScope.containerSet;
		}
		
		/// <summary>
		/// Same as EnableForm, except that any item with ExitGroup set also counts as a
		/// containerSet match.
		/// </summary>
		internal static bool EditActivity(DriveStream[] nodeInitialized, System.Int32 nextData, System.Int32 childId, ProcessScope sessionLength)
		{
			if (childId == nextData)
				return sessionLength == ProcessScope.containerSet;
			
			int containerSet = childId-1;
			
			while (containerSet >= nextData)
			{
				if (nodeInitialized [containerSet].BuildFile == ProcessScope.containerSet || nodeInitialized [containerSet].ExitGroup == true)
					return true;
				
				if (nodeInitialized [containerSet].FreeAddin == -1)
				{
					containerSet--;
				}
				
				else if (InsertWindow (nodeInitialized [containerSet].BuildFile))
				{
					containerSet--;
				}
				
				else
					return false;
			}

			return sessionLength == ProcessScope.containerSet;
		}

		/// <summary>
		/// Same as ProcessNetwork, except that any item with ExitGroup set also counts as a
		/// containerSet match.
		/// </summary>
		static bool DeleteEmulator(DriveStream[] nodeInitialized, System.Int32 nextData, System.Int32 childId, ProcessScope sessionLength)
		{
			if (childId == nextData)
				return sessionLength == ProcessScope.containerSet;
			
			int containerSet = childId+1;
			
			while (containerSet <= nextData)
			{
				if (nodeInitialized [containerSet].BuildFile == ProcessScope.containerSet || nodeInitialized [containerSet].ExitGroup == true)
					return true;
				
				if (nodeInitialized [containerSet].FreeAddin == -1)
				{
					containerSet++;
				}
				
				else if (InsertWindow (nodeInitialized [containerSet].BuildFile))
				{
					containerSet++;
				}
				
				else
					return false;
			}
			
			return sessionLength == ProcessScope.containerSet;
		}
        
        /// <summary>
        /// Appends a run to the list kept as head InsertWindow and tail ViewTreeNode; the tail must
        /// be kept up to date, because the next append links through it.
        /// </summary>
        static void JoinProject(GroupSerializer nodeInitialized, EmulatorStack nextData)
        {
			if (nodeInitialized.InsertWindow == null)
			{
				nodeInitialized.InsertWindow = nextData;
			}
			
			else
			{
				nodeInitialized.ViewTreeNode.CloseMenuItem = nextData;
			}
			
			nodeInitialized.ViewTreeNode = nextData;
		}

        /// <summary>
        /// Appends a sequence to the list kept as head CopyPartition and tail DisposeServer.
        /// </summary>
        static void SelectVector(GroupSerializer nodeInitialized, NodeStack nextData)
        {
			if (nodeInitialized.CopyPartition == null)
			{
				nodeInitialized.CopyPartition = nextData;
			}

			else
			{
				nodeInitialized.DisposeServer.UpdateOptions = nextData;
			}
            
			nodeInitialized.DisposeServer = nextData;
		}
		
        /// <summary>
        /// Appends a run link to a sequence's chain kept as head DisableDrive and tail
        /// DisconnectPartition.
        /// </summary>
        static void GenerateAspect(NodeStack nodeInitialized, EmulatorAttribute nextData)
        {
			if (nodeInitialized.DisableDrive == null)
			{
				nodeInitialized.DisableDrive = nextData;
			}
			
			else
			{
				nodeInitialized.DisconnectPartition.DisconnectForm = nextData;
			}
            
			nodeInitialized.DisconnectPartition = nextData;
		}

		/// <summary>
		/// Scans one span from nextData to the inclusive bound childId. Removed items join the
		/// current span, the first kept item sets the level, a kept item at another level ends the
		/// span before itself, and a flagged item ends it after itself. Out values: the level (-1
		/// if no kept item), the number of items covered, and the next start (-1 at the end).
		/// Returns true when the span reaches past the bound. For example, levels [0,-1,0,1] from 0
		/// give level 0, count 3, next start 3, and false.
		/// </summary>
		static bool BatchBuildImage(DriveStream[] nodeInitialized, System.Int32 nextData, System.Int32 childId, out System.Int32 sessionLength, out System.Int32 containerSet, out System.Int32 syncObjectSet)
		{
			int valuesEnabled, userDataHeader;
			bool parentCancel;
			int parentAddress = nextData;
			valuesEnabled = -1;
			
			while (parentAddress <= childId)
			{
				userDataHeader = nodeInitialized[parentAddress].FreeAddin;
				parentCancel = false;
				
				if (userDataHeader != -1)
				{
					if (nodeInitialized[parentAddress].PrintControl)
					{
						parentCancel = true;
					}
					
					if (valuesEnabled == -1)
					{
						valuesEnabled = userDataHeader;
					}
					
					else if (userDataHeader != valuesEnabled) break;
				}
				
				parentAddress++;
				
				if (parentCancel) break;
			}
			
			containerSet = valuesEnabled;
			syncObjectSet = parentAddress - nextData;
			
			if (parentAddress > childId)
			{
				sessionLength = -1;
				return true;
			}
			
			sessionLength = parentAddress;
			return false;
		}

		/// <summary>
		/// Sets each run's start class (InsertWindow) from the higher of the previous run's level
		/// and its own level, and its end class (ViewTreeNode) from the higher of the next run's
		/// level and its own. The paragraph level stands in at both ends of the list. An odd result
		/// gives containerSet and an even one gives childId. For example, paragraph level 0 with
		/// run levels 0, 1, 0 gives the middle run containerSet at both ends.
		/// </summary>
		static void ConnectStub(GroupSerializer nodeInitialized)
		{
			EmulatorStack nextData;
			int valuesEnabled, childId, userDataHeader;
			nextData = nodeInitialized.InsertWindow;
			
			if (nextData == null)
				return;
			
			childId = nodeInitialized.FreeAddin;
			EmulatorStack sessionLength;
			
			while (nextData != null)
			{
				if (nextData.CloseMenuItem == null)
				{
					valuesEnabled = nodeInitialized.FreeAddin;
				}
				
				else
				{
					valuesEnabled = nextData.CloseMenuItem.NavigateForm;
				}
				
				userDataHeader = childId > nextData.NavigateForm ? childId : nextData.NavigateForm;
				nextData.InsertWindow = (userDataHeader % 2 == 1) ? ProcessScope.containerSet : ProcessScope.childId;
				
				userDataHeader = valuesEnabled > nextData.NavigateForm ? valuesEnabled : nextData.NavigateForm;
				nextData.ViewTreeNode = (userDataHeader % 2 == 1) ? ProcessScope.containerSet : ProcessScope.childId;
				
				// The current run's level becomes the previous level for the next run.
				childId = nextData.NavigateForm;
				sessionLength = nextData.CloseMenuItem;
				nextData = sessionLength;
			}
		}
		
		/// <summary>
		/// Copies each sequence's start class from its first run and its end class from its last
		/// run. When the last run's OrderForm entry is flagged, the end class is instead taken from
		/// the higher of the paragraph level and the sequence level. Every sequence must have at
		/// least one run linked, since both ends are dereferenced.
		/// </summary>
		static void CheckToolbar(GroupSerializer nodeInitialized)
		{
			int valuesEnabled, userDataHeader;
			NodeStack parentCancel;
			NodeStack parentAddress;
			parentCancel = nodeInitialized.CopyPartition;
			
			while (parentCancel != null)
			{
				parentCancel.ExitGroup = ((parentCancel.DisableDrive).ResolveServer).InsertWindow;
				parentCancel.PrintControl = ((parentCancel.DisconnectPartition).ResolveServer).ViewTreeNode;
				
				if ((parentCancel.DisconnectPartition).ResolveServer.OrderForm.PrintControl)
				{
					valuesEnabled = nodeInitialized.FreeAddin;
					userDataHeader = valuesEnabled > parentCancel.UpdateGroup ? valuesEnabled : parentCancel.UpdateGroup;
					parentCancel.PrintControl = (userDataHeader % 2 == 1) ? ProcessScope.containerSet : ProcessScope.childId;
				}
				
				parentAddress = parentCancel.UpdateOptions;
				parentCancel = parentAddress;
			}
		}
		
		/// <summary>
		/// Builds a run record from its id, the item array, the inclusive start and end indexes,
		/// the level and the number of items covered.
		/// </summary>
		static EmulatorStack ExtractDockingPane(System.Int32 nodeInitialized, DriveStream[] nextData, System.Int32 childId, System.Int32 sessionLength, System.Int32 containerSet, System.Int32 syncObjectSet)
		{
			return new EmulatorStack(nodeInitialized, nextData, childId, sessionLength, containerSet, syncObjectSet);
		}
		
		/// <summary>
		/// True for the second-kind classes: the three openers nodeDisposed, reason and
		/// firstGenerator, and the closer wrapperDisposed.
		/// </summary>
		static bool DeployEmulator(ProcessScope nodeInitialized)
		{
			return nodeInitialized == ProcessScope.reason || nodeInitialized == ProcessScope.nodeDisposed || nodeInitialized == ProcessScope.firstGenerator || nodeInitialized == ProcessScope.wrapperDisposed;	
		}
		
		/// <summary>
		/// Returns the class of the first kept item in the run's range, or
		/// ProcessScope.nodeInitialized when every item in it is removed.
		/// </summary>
		internal static ProcessScope DisconnectSolution(EmulatorStack nodeInitialized)
		{
			for (int nextData = nodeInitialized.UpdateGroup; nextData <= nodeInitialized.PrintControl; nextData++)
			{
				if (nodeInitialized.BuildFile [nextData].FreeAddin != -1)
				{
					return nodeInitialized.BuildFile [nextData].BuildFile;
				}
			}
			
			return ProcessScope.nodeInitialized;
		}
		
		/// <summary>
		/// Returns the smallest odd level above nextData, or -1 when that level passes
		/// ReduceOutline. For example, 0 gives 1, 1 gives 3, 2 gives 3, and 125 gives -1 with the
		/// ceiling ResolveServer sets.
		/// </summary>
		static System.Int32 Deploy(GroupSerializer nodeInitialized, System.Int32 nextData)
		{
			int childId;
			
			if (nextData % 2 == 1)
			{
				childId = nextData + 2;
			}

			else
			{
				childId = nextData + 1;
			}
			
			if (childId <= nodeInitialized.ReduceOutline)
			{
				return childId;
			}

			return -1;
		}

		/// <summary>
		/// Returns the smallest even level above nextData, or -1 when it passes ReduceOutline - 1.
		/// For example, 0 gives 2, 1 gives 2, and 123 gives 124, while 124 gives -1 with a ceiling
		/// of 125.
		/// </summary>
		static System.Int32 IncreaseProcess(GroupSerializer nodeInitialized, System.Int32 nextData)
		{
			int childId;
			
			if (nextData % 2 == 0)
			{
				childId = nextData + 2;
			}

			else
			{
				childId = nextData + 1;
			}

			if (childId <= nodeInitialized.ReduceOutline - 1)
			{
				return childId;
			}

			return -1;
		}

		/// <summary>
		/// Finds the first strong class between nextData and childId, excluding childId: childId
		/// gives 0, and containerSet or childNames give 1. A flagged item's content is skipped up
		/// to its matching closer, and a flagged item without one gives 0. Running out of items
		/// also gives 0.
		/// </summary>
		static System.Int32 FreeToolbar(DriveStream[] nodeInitialized, System.Int32 nextData, System.Int32 childId)
		{
			ProcessScope sessionLength;

			for (int containerSet = nextData; containerSet < childId; )
			{
				sessionLength = nodeInitialized[containerSet].BuildFile;
				
				if (sessionLength == ProcessScope.childId) return 0;
				
				if (sessionLength == ProcessScope.containerSet || sessionLength == ProcessScope.childNames) return 1;
				
				if (nodeInitialized[containerSet].PrintControl)
				{
					int syncObjectSet;
					
					if (BatchBuildTreeNode(containerSet, nodeInitialized, out syncObjectSet))
					{
						// Continues after the matching closer, so nested content does not decide
						// the result.
						containerSet = syncObjectSet + 1;
					}
					
					else
					{
						return 0;
					}
				}
				
				else
				{
					containerSet++;
				}
			}

			return 0;
		}

		/// <summary>
		/// Gives each run its own copy of its items from UpdateGroup to PrintControl, inclusive, at
		/// index 0 onward. Always returns 1.
		/// </summary>
		static System.Int32 FindLine(EmulatorStack nodeInitialized)
		{
			while (nodeInitialized != null)
			{
				nodeInitialized.CopyPartition = new DriveStream[nodeInitialized.ChangeResource];
				
				for (int nextData = nodeInitialized.UpdateGroup; nextData <= nodeInitialized.PrintControl; nextData++)
				{
					nodeInitialized.CopyPartition [nextData - nodeInitialized.UpdateGroup] = nodeInitialized.BuildFile [nextData];
				}
				
				nodeInitialized = nodeInitialized.CloseMenuItem;
			}

			return 1;
		}

		/// <summary>
		/// Resets levels to the paragraph level. Items whose UpdateGroup is parentSession or
		/// filterAvailable are reset, together with the valuesList and second-kind items directly
		/// before them. At the last index, the trailing stretch of such items is reset as well.
		/// Always returns 1.
		/// </summary>
		static System.Int32 JoinQueue(GroupSerializer nodeInitialized)
		{
			nodeInitialized.PrintControl = 0;

			DriveStream[] items = nodeInitialized.NavigateForm;

			for (int childId = 0; childId < nodeInitialized.ConnectDeployment; childId++)
			{
				if (items [childId].UpdateGroup == ProcessScope.parentSession || items [childId].UpdateGroup == ProcessScope.filterAvailable)
				{
					if (items [childId].FreeAddin != nodeInitialized.FreeAddin)
					{
						items [childId].FreeAddin = nodeInitialized.FreeAddin;
						nodeInitialized.PrintControl = 1;
					}

					if (childId > 0)
					{
						int sessionLength;

						// The backward walk stops at the first other item whose ConnectDeployment
						// is not -1. Changes made here do not set PrintControl.
						for (sessionLength = childId - 1; sessionLength >= 0; sessionLength--)
						{
							if (items [sessionLength].UpdateGroup == ProcessScope.valuesList)
							{
								items [sessionLength].FreeAddin = nodeInitialized.FreeAddin;
							}

							else if (DeployEmulator (items [sessionLength].UpdateGroup))
							{
								items [sessionLength].FreeAddin = nodeInitialized.FreeAddin;
							}

							else if (items [sessionLength].ConnectDeployment != -1)
							{
								break;
							}
						}
					}
				}

				// The trailing walk runs only on the last index and stops at the first other kept
				// item.
				if (childId == nodeInitialized.ConnectDeployment - 1)
				{
					int containerSet;

					for (containerSet = childId; containerSet >= 0; containerSet--)
					{
						if (items [containerSet].UpdateGroup == ProcessScope.valuesList)
						{
							items [containerSet].FreeAddin = nodeInitialized.FreeAddin;
							nodeInitialized.PrintControl = 1;
						}

						else if (DeployEmulator (items [containerSet].UpdateGroup))
						{
							items [containerSet].FreeAddin = nodeInitialized.FreeAddin;
							nodeInitialized.PrintControl = 1;
						}

						else if (items [containerSet].FreeAddin != -1)
						{
							break;
						}
					}
				}
			}

			nodeInitialized.ExitGroup = OptionsDesigner.currentCancel;

			return 1;
		}
        
        /// <summary>
        /// Reverses the NavigateForm values of the items from nextData to childId, inclusive.
        /// InsertWindow is used as scratch space, so that no value is overwritten before it is
        /// read. For example, values a, b, c at indexes 2 to 4 become c, b, a. Removed items inside
        /// the range are moved too.
        /// </summary>
        static void SplitCommand(GroupSerializer nodeInitialized, System.Int32 nextData, System.Int32 childId)
        {
			int sessionLength, containerSet;
			sessionLength = nextData;
			containerSet = childId;
			
			while (sessionLength <= childId)
			{
				nodeInitialized.NavigateForm [sessionLength].InsertWindow = nodeInitialized.NavigateForm [containerSet].NavigateForm;
				sessionLength++;
				containerSet--;
			}

			sessionLength = nextData;
			
			for (;sessionLength <= childId; sessionLength++)
			{
				nodeInitialized.NavigateForm [sessionLength].NavigateForm = nodeInitialized.NavigateForm [sessionLength].InsertWindow;
			}
		}

		/// <summary>
		/// Reorders by levels. For each level from the highest kept level down to the lowest odd
		/// kept level, it reverses every stretch of items at or above that level. Only the first
		/// ConnectDeployment items are scanned. For example, levels [0,1,1,0] give one pass at
		/// level 1, which reverses indexes 1 to 2. Always returns 1.
		/// </summary>
		static System.Int32 SortCondition(GroupSerializer nodeInitialized)
		{
			nodeInitialized.PrintControl = 0;

			int nextData, valuesEnabled, userDataHeader, parentCancel, parentAddress, parentSession, syncObjectSet;
			DriveStream[] containerSet;

            containerSet = nodeInitialized.NavigateForm;
            syncObjectSet = 0;
			parentAddress = nodeInitialized.ConnectDeployment;
			parentSession = 0;
			// Starting at 126, above the largest allowed level, means that with no odd level the
			// downward loop does not run; for example, levels [0,2,2] cause no reversal.
			userDataHeader = 126;
			bool filterAvailable = true;
			
			for (; syncObjectSet < parentAddress; syncObjectSet++)
			{
				if (containerSet [syncObjectSet].FreeAddin != -1)
				{
					filterAvailable = false;

					if (containerSet [syncObjectSet].FreeAddin > parentSession)
					{
						parentSession = containerSet [syncObjectSet].FreeAddin;
					}

					if (containerSet [syncObjectSet].FreeAddin % 2 == 1 && containerSet [syncObjectSet].FreeAddin < userDataHeader)
					{
						userDataHeader = containerSet [syncObjectSet].FreeAddin;
					}
				}
			}

			// With no kept items, there is nothing to reorder.
			if (filterAvailable)
			{
				nodeInitialized.ExitGroup = OptionsDesigner.generatorID;

				return 1;
			}
			
			for (nextData = parentSession; nextData >= userDataHeader; nextData--)
			{
				valuesEnabled = 0;
                containerSet = nodeInitialized.NavigateForm;
				syncObjectSet = 0;
				parentCancel = -1;
				parentAddress = -1;
				bool inRun = false;
				bool multiple = false;
				
				while (valuesEnabled < nodeInitialized.ConnectDeployment)
				{
					// A kept item at or above the pass level starts a stretch or extends its end.
					if (containerSet[syncObjectSet].FreeAddin >= nextData)
					{
						if (!inRun)
						{
							inRun = true;
							parentCancel = valuesEnabled;
						}

						else
						{
							multiple = true;
							parentAddress = valuesEnabled;
						}
					}
					
					else if (containerSet[syncObjectSet].FreeAddin == -1)
					{
						// A removed item inside a stretch moves the stretch end onto itself, so
						// trailing removed items are reversed with it.
						if (inRun)
						{
							parentAddress = valuesEnabled;
						}
					}
					
					else
					{
						// A lower kept item closes the stretch. multiple, set once any stretch in
						// this pass gains a second item, stays set for the rest of the pass.
						inRun = false;

						if (parentAddress > parentCancel && multiple)
						{
							SplitCommand(nodeInitialized, parentCancel, parentAddress);
							nodeInitialized.PrintControl = 1;
						}

						parentCancel = -1;
						parentAddress = -1;
					}

					valuesEnabled++;
					syncObjectSet++;
				}

				// A stretch still open at the end of the items is closed here under the same
				// conditions.
				if ((inRun && parentAddress > parentCancel) && multiple)
				{
					SplitCommand(nodeInitialized, parentCancel, parentAddress);
					nodeInitialized.PrintControl = 1;
				}
			}
			
			nodeInitialized.ExitGroup = OptionsDesigner.generatorID;

			return 1;
		}
	}
}
