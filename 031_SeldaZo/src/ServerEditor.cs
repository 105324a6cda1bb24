/*
 * Keeps per-code lookup tables and code-remapping state, and answers lookups for a single integer
 * code. DisposeForm does the shared search. CleanQueue runs it over SearchTemplate with the
 * three-value default from EditRegistry. UpdateReference runs it over EnableClient with the
 * five-value default from DisposeSelection, and falls back to the three-value table when that
 * misses. CleanBitmap turns a code into an index through TestProcess, the ListDevice page tree's
 * service and the ClearConnection table.
 */
using System;
using System.Windows;
using System.Windows.Media.Effects;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
namespace SeldaZo
{
	internal class ServerEditor
	{
		internal Int32 ExtractPath
		{
			get
			{
				return this.valuesEnabled;
			}
			set
			{
				this.valuesEnabled = value;
			}
		}
		internal Double SortBuilder
		{
			get
			{
				return this.optionsCollection;
			}
			set
			{
				this.optionsCollection = value;
			}
		}
		internal Double ShowLine
		{
			get
			{
				return this.currentMessage;
			}
			set
			{
				this.currentMessage = value;
			}
		}
		internal Double ReplaceProcess
		{
			get
			{
				return this.currentLog;
			}
			set
			{
				this.currentLog = value;
			}
		}
		internal Double TestCommand
		{
			get
			{
				return this.firstId;
			}
			set
			{
				this.firstId = value;
			}
		}
		internal Double FreeMemory
		{
			get
			{
				return this.parentFilter;
			}
			set
			{
				this.parentFilter = value;
			}
		}
		internal Double ShowComponent
		{
			get
			{
				return this.colorHandle;
			}
			set
			{
				this.colorHandle = value;
			}
		}
		internal PageTree ListDevice
		{
			get
			{
				return this.fontInitialized;
			}
			set
			{
				this.fontInitialized = value;
			}
		}
		internal Boolean ShowDomain
		{
			get
			{
				return this.activeCategory;
			}
			set
			{
				this.activeCategory = value;
			}
		}
		internal Boolean JoinToolbox
		{
			get
			{
				return this.syncObject;
			}
			set
			{
				this.syncObject = value;
			}
		}
		internal ActivatorLayout ExitProject
		{
			get
			{
				return this.parentAddress;
			}
			set
			{
				this.parentAddress = value;
			}
		}
		internal ActivatorLayout PrintNode
		{
			get
			{
				return this.urlDisposed;
			}
			set
			{
				this.urlDisposed = value;
			}
		}
		internal ActivatorLayout TestProcess
		{
			get
			{
				return this.urlLength;
			}
			set
			{
				this.urlLength = value;
			}
		}
		internal UInt16[] ClearConnection
		{
			get
			{
				return this.optionsHeader;
			}
			set
			{
				this.optionsHeader = value;
			}
		}
		internal UInt16[] AddToolbar
		{
			get
			{
				return this.keywordsID;
			}
			set
			{
				this.keywordsID = value;
			}
		}
		internal Int32[] EditRegistry
		{
			get
			{
				return this.syncObjectDisposed;
			}
			set
			{
				this.syncObjectDisposed = value;
			}
		}
		internal Int32[] SearchTemplate
		{
			get
			{
				return this.colorAvailable;
			}
			set
			{
				this.colorAvailable = value;
			}
		}
		internal Int32[] DisposeSelection
		{
			get
			{
				return this.captionHandle;
			}
			set
			{
				this.captionHandle = value;
			}
		}
		internal Int32[] EnableClient
		{
			get
			{
				return this.optionsLength;
			}
			set
			{
				this.optionsLength = value;
			}
		}
		private Int32 valuesEnabled;
		private Double optionsCollection;
		private Double currentMessage;
		private Double currentLog;
		private Double firstId;
		private Double parentFilter;
		private Double colorHandle;
		private PageTree fontInitialized;
		private Boolean activeCategory;
		private Boolean syncObject;
		private ActivatorLayout parentAddress;
		private ActivatorLayout urlDisposed;
		private ActivatorLayout urlLength;
		private UInt16[] optionsHeader;
		private UInt16[] keywordsID;
		private Int32[] syncObjectDisposed;
		private Int32[] colorAvailable;
		private Int32[] captionHandle;
		private Int32[] optionsLength;
		/// <summary>
		/// Each default is a catch-all record whose first two entries, 0 and 65535, span the whole
		/// 16-bit range. The remaining entries are what a lookup yields when no table record
		/// matches.
		/// </summary>
		internal ServerEditor()
		{
			this.syncObjectDisposed = new Int32[3]
			{
				0,
				65535,
				1000
			};
			this.captionHandle = new Int32[5]
			{
				0,
				65535,
				-1000,
				500,
				880
			};
			this.keywordsID = new UInt16[0];
			this.syncObject = true;
		}
		internal Boolean CleanQueue(Int32 valuesEnabled, Double[] optionsCollection)
		{
			return this.DisposeForm(valuesEnabled, optionsCollection, this.colorAvailable, this.syncObjectDisposed);
		}
		/// <summary>
		/// On a miss, optionsCollection already holds the DisposeSelection default, and index 3 is
		/// then replaced by half the third value of the three-value lookup. With no match in either
		/// table that value is 1000, so the result is {0, 65535, -1000, 500, 880}. The array needs
		/// at least five slots.
		/// </summary>
		internal void UpdateReference(Int32 valuesEnabled, Double[] optionsCollection)
		{
			if (!this.DisposeForm(valuesEnabled, optionsCollection, this.optionsLength, this.captionHandle)) {
				Double[] temp = new Double[3];
				Boolean st = this.DisposeForm(valuesEnabled, temp, this.colorAvailable, this.syncObjectDisposed);
				optionsCollection[3] = temp[2] / 2d;
			}
		}
		/// <summary>
		/// Binary search over currentMessage, read as back-to-back records of currentLog.Length
		/// ints whose first two ints are an inclusive low and high bound; records must be sorted
		/// and must not overlap. On a match the whole record, bounds included, is copied to the
		/// start of optionsCollection and the method returns true. With no match, or a null table,
		/// the default is copied and it returns false. For example, with range 3 and table
		/// {0,31,250, 32,126,500}, the code 65 fails at mid 0 because it is above 31, then matches
		/// at mid 1, which copies {32,126,500}.
		/// </summary>
		internal Boolean DisposeForm(Int32 valuesEnabled, Double[] optionsCollection, Int32[] currentMessage, Int32[] currentLog)
		{
			Int32 range = currentLog.Length;
			Boolean foundValue = false;
			if (currentMessage == null) {
				Array.Copy(currentLog, optionsCollection, range);
			}
			else {
				Int32 low = 0;
				Int32 high = (currentMessage.Length / range) - 1;
				while (low <= high) {
					Int32 mid = (low + high) >> 1;
					if (valuesEnabled < currentMessage[range * mid]) {
						high = mid - 1;
					}
					else if (valuesEnabled > currentMessage[ (range * mid) + 1]) {
						low = mid + 1;
					}
					else {
						Array.Copy(currentMessage, range * mid, optionsCollection, 0, range);
						foundValue = true;
						break;
					}
				}
				if (!foundValue) {
					Array.Copy(currentLog, optionsCollection, range); // no exact match, use the default
				}
			}
			return foundValue;
		}
		/// <summary>
		/// ListDevice must be set. If its service is missing, the code comes back unchanged.
		/// Otherwise the code is mapped through TestProcess and then the service when TestProcess
		/// is set, and is used as an index into ClearConnection; any index outside that table is
		/// returned as is.
		/// </summary>
		internal Int32 CleanBitmap(Int32 valuesEnabled)
		{
			if (this.fontInitialized.BatchBuildForm != null) {
				if (this.urlLength != null) {
					valuesEnabled = this.urlLength.DetachDomain(valuesEnabled);
					valuesEnabled = this.fontInitialized.BatchBuildForm.FindStore(valuesEnabled);
				}
				if (this.optionsHeader != null  && valuesEnabled < this.optionsHeader.Length && valuesEnabled >= 0)
					return this.optionsHeader[valuesEnabled];
				else
					return valuesEnabled;
			}
			else
				return valuesEnabled;
		}
	}
}
