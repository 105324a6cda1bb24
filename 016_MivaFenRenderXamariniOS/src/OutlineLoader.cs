/*
 * Looks up integer records for a code and remaps codes through optional converters. SaveReference
 * is the core: a binary search over a flat int array of fixed-size records, where each record
 * starts with an inclusive code range, with a fallback to a default record. FreeMenuItem and
 * ReduceDirectory call it with two table-and-default pairs of different record sizes.
 * ExtractAssistant chains the ComponentType's MenuScope, the navigateNode converter and the
 * uncheckDrive table.
 */
using System;

using Foundation;
using UIKit;
using CoreGraphics;
using ObjCRuntime;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// INTERNAL. DO NOT USE.
	/// </summary>
	internal class OutlineLoader
	{
		private int disposeStub;
		private double listAssistant;
		private double joinCommand;
		private double openContext;
		private double increaseDockingPane;
		private double rebuildMemory;
		private double disconnectMenuItem;
		private ComponentType joinTemplate;
		private bool increaseFunction = false;
		private bool saveProject = true;
		private ControlConverter connect;
		private ControlConverter exitNetwork;
		private ControlConverter navigateNode;
		private ushort[] uncheckDrive;
		private ushort[] attachTemplate = new ushort[] {};
		/// <summary>
		/// Default three-int record for the unregisterEmulator table; its length sets that table's
		/// record stride.
		/// </summary>
		private int[] disableActivator = new int [] {0,65535,1000};
		private int[] unregisterEmulator;
		/// <summary>
		/// Default five-int record for the changeNode table; its length sets that table's stride,
		/// so result arrays used with it need at least five slots.
		/// </summary>
		private int[] updateMemory = new int [] {0,65535,-1000,500,880};
		private int[] changeNode;

		internal int DisposeStub
		{
			get
			{
				return this.disposeStub;
			}
			set
			{
				this.disposeStub = value;
			}
		}
		internal double ListAssistant
		{
			get
			{
				return this.listAssistant;
			}
			set
			{
				this.listAssistant = value;
			}
		}
		internal double JoinCommand
		{
			get
			{
				return this.joinCommand;
			}
			set
			{
				this.joinCommand = value;
			}
		}
		internal double OpenContext
		{
			get
			{
				return this.openContext;
			}
			set
			{
				this.openContext = value;
			}
		}
		internal double IncreaseDockingPane
		{
			get
			{
				return this.increaseDockingPane;
			}
			set
			{
				this.increaseDockingPane = value;
			}
		}
		internal double RebuildMemory
		{
			get
			{
				return this.rebuildMemory;
			}
			set
			{
				this.rebuildMemory = value;
			}
		}
		internal double DisconnectMenuItem
		{
			get
			{
				return this.disconnectMenuItem;
			}
			set
			{
				this.disconnectMenuItem = value;
			}
		}
		internal ComponentType JoinTemplate
		{
			get
			{
				return this.joinTemplate;
			}
			set
			{
				this.joinTemplate = value;
			}
		}
		internal bool IncreaseFunction
		{
			get
			{
				return this.increaseFunction;
			}
			set
			{
				this.increaseFunction = value;
			}
		}
		internal bool SaveProject
		{
			get
			{
				return this.saveProject;
			}
			set
			{
				this.saveProject = value;
			}
		}
		internal ControlConverter Connect
		{
			get
			{
				return this.connect;
			}
			set
			{
				this.connect = value;
			}
		}
		internal ControlConverter ExitNetwork
		{
			get
			{
				return this.exitNetwork;
			}
			set
			{
				this.exitNetwork = value;
			}
		}
		internal ControlConverter NavigateNode
		{
			get
			{
				return this.navigateNode;
			}
			set
			{
				this.navigateNode = value;
			}
		}
		internal ushort[] UncheckDrive
		{
			get
			{
				return this.uncheckDrive;
			}
			set
			{
				this.uncheckDrive = value;
			}
		}
		internal ushort[] AttachTemplate
		{
			get
			{
				return this.attachTemplate;
			}
			set
			{
				this.attachTemplate = value;
			}
		}
		internal int[] DisableActivator
		{
			get
			{
				return this.disableActivator;
			}
			set
			{
				this.disableActivator = value;
			}
		}
		internal int[] UnregisterEmulator
		{
			get
			{
				return this.unregisterEmulator;
			}
			set
			{
				this.unregisterEmulator = value;
			}
		}
		internal int[] UpdateMemory
		{
			get
			{
				return this.updateMemory;
			}
			set
			{
				this.updateMemory = value;
			}
		}
		internal int[] ChangeNode
		{
			get
			{
				return this.changeNode;
			}
			set
			{
				this.changeNode = value;
			}
		}

		/// <summary>
		/// Searches unregisterEmulator in three-int records; result receives either the match or
		/// disableActivator, and the return value says which.
		/// </summary>
		internal bool FreeMenuItem(int code, double[] result)
		{
			return this.SaveReference(code, result, this.unregisterEmulator, this.disableActivator);
		}

		internal void ReduceDirectory(int code, double[] result)
		{
			// On a miss, result already holds updateMemory, and its fourth entry is then replaced
			// by half the third entry of the three-int lookup; with no match there either, that
			// gives 1000 / 2 = 500.
			if (!this.SaveReference(code, result, this.changeNode, this.updateMemory))
			{
				var widths = new double[3];
				var found = this.SaveReference(code, widths, this.unregisterEmulator, this.disableActivator);
				result[3] = widths[2] / 2f;
			}
		}

		/// <summary>
		/// ranges must be sorted by start, with non-overlapping inclusive [start, end] pairs
		/// heading each record, and result needs at least stride slots. Example: stride 3, ranges
		/// {32,126,600, 160,255,500}, code 200: high = 1; middle 0 gives 200 &gt; 126, so low = 1;
		/// middle 1 matches and result becomes {160,255,500}. A null ranges or a miss copies
		/// defaults and returns false.
		/// </summary>
		internal bool SaveReference(int code, double[] result, int[] ranges, int[] defaults)
		{
			var stride = defaults.Length;
			bool found = false;
			if (ranges == null)
			{
				Array.Copy(defaults, result, stride);
			}
			else
			{
				var low = 0;
				// Integer division drops any trailing partial record; an empty ranges gives high =
				// -1, so the loop is skipped.
				var high = ranges.Length / stride - 1;
				while (low <= high)
				{
					var middle = (low + high) >> 1;
					if (code < ranges[stride * middle])
					{
						high = middle - 1;
					}
					else if (code > ranges[stride * middle + 1])
					{
						low = middle + 1;
					}
					else
					{
						// make a copy of found range values
						Array.Copy(ranges, stride * middle, result, 0, stride);
						found = true;
						break;
					}
				}

				// if value is not found, copy defaults to output.
				if (!found)
				{
					Array.Copy(defaults, result, stride);
				}
			}
			return found;
		}

		internal int ExtractAssistant(int code)
		{
			// joinTemplate must be set or this throws; a null SearchTreeNode, as left by a failed
			// AttachMenu, returns code unchanged.
			var scope = this.joinTemplate.SearchTreeNode;
			if (scope != null)
			{
				if (this.navigateNode != null)
				{
					// Both mappings run only when navigateNode is present, navigateNode first and
					// then the scope.
					code = this.navigateNode.AttachMenu(code);
					code = scope.EnableContext(code);
				}
				// A code outside the uncheckDrive bounds, or any code when there is no table,
				// passes through unchanged.
				if (this.uncheckDrive != null && code < this.uncheckDrive.Length && code >= 0)
				{
					return this.uncheckDrive[code];
				}
				return code;
			}
			return code;
		}
	}
}
