/*
 * Cuts a chain of points into runs using a repeating pattern of length and space entries, and
 * emits the cut points one at a time. The pattern is set with cuInitializeDash, cuAddSegment and
 * cuSetPhase. SelectSelection and EditDatabase reset the state and hand each incoming point to
 * _togSettings, whose logCollection holds the chain. CleanSymbol then closes the input, and
 * repeated AddResource calls walk the chain span by span, returning a code for each point until
 * the walk reaches StubList.Finished.
 */
using System;
using MivaFen.Graphics;


namespace MivaFen.Render.Uwp
{
	internal class ConnectionInvoker
  : OutlineDictionary
	{
		/// <summary>
		/// The state moves from Initialized to Ready in CleanSymbol, to InProgress on the first
		/// AddResource and to Finished at the end of the chain; SelectSelection and EditDatabase
		/// put it back to Initialized.
		/// </summary>
		private enum StubList { Initialized, Ready, InProgress, Finished };
		/// <summary>
		/// This counts entries, not pairs; cuAddSegment stores two entries per call, so at most 16
		/// length/space pairs fit.
		/// </summary>
		private const int MaximumNumberOfSegments = 32;

		private double[] _cusRangeList;
		private double _cuLength;
		private uint _cuRangeCount;
		private double _cusDesiredState;
		/// <summary>
		/// _cusState is the length of the current span still to walk; _cusRange is how far the walk
		/// already is into pattern entry _cuRange.
		/// </summary>
		private double _cusState;
		private double _cusRange;
		private uint _cuRange;
		/// <summary>
		/// Keeps the signed phase; AddResource applies it again at the start of a walk only when it
		/// is not negative.
		/// </summary>
		private double _cusIndex;
		private FileEventArgs _cuPickContext;
		private FileEventArgs _cuDockingTools;
		private OptionsResolver _togSettings;
		private int _cuNumberOfCommands;
		private StubList _cuHandler;
		private int _cuRecurseCounter;
		internal ConnectionInvoker()
		{
			this._cusRangeList = new double[MaximumNumberOfSegments];
			this._togSettings = new OptionsResolver();
			this._cuHandler = StubList.Initialized;
			this._cusDesiredState = 0;
		}

		internal void cuInitializeDash()
		{
			this._cuLength = 0;
			this._cuRangeCount = 0;
			this._cusRange = 0;
			this._cuRange = 0;
		}

		/// <summary>
		/// Entries go in as length then space, so even indexes are lengths and odd ones are spaces;
		/// a pair that does not fit is dropped without notice.
		/// </summary>
		internal void cuAddSegment(double length,
								   double space)
		{
			if (this._cuRangeCount < MaximumNumberOfSegments)
			{
				this._cuLength += length + space;

				this._cusRangeList[this._cuRangeCount++] = length;
				this._cusRangeList[this._cuRangeCount++] = space;
			}
		}

		internal void cuSetPhase(double phase)
		{
			this._cusIndex = phase;

			_cuSetPhase(Math.Abs(phase));
		}

		/// <summary>
		/// Subtracts whole entries, wrapping past the last, until the rest fits in one entry; with
		/// pattern [4, 2] and phase 5, 4 is consumed, then 1 &lt; 2 leaves _cuRange 1 and _cusRange
		/// 1.
		/// </summary>
		internal void _cuSetPhase(double phase)
		{
			this._cuRange = 0u;
			this._cusRange = 0;

			while (phase > 0)
			{
				if (phase > this._cusRangeList[this._cuRange])
				{
					phase -= this._cusRangeList[this._cuRange];
					_cuRange++;
					this._cusRange = 0;

					if (this._cuRange >= this._cuRangeCount)
						this._cuRange = 0;
				}
				else
				{
					this._cusRange = phase;
					phase = 0;
				}
			}
		}

		internal override void SelectSelection()
		{
			this._cuHandler = StubList.Initialized;
			_togSettings.logCollection.Clear();
			this._cuRecurseCounter = 0;
		}

		internal override void EditDatabase(double sourceWidth,
											   double sourceHeight,
											   int date)
		{
			this._cuHandler = StubList.Initialized;
			if (DockingPaneSet.SelectIcon(date))
			{
				_togSettings.UpdateImage(new FileEventArgs(sourceWidth,
															  sourceHeight));
				return;
			}

			if (DockingPaneSet.DeleteFile(date))
			{
				_togSettings.RegisterContext(new FileEventArgs(sourceWidth,
															  sourceHeight));
				return;
			}

			this._cuRecurseCounter = DockingPaneSet.SelectSelection(date);
		}

		/// <summary>
		/// The tail is trimmed only when the state is still Initialized, so a second call before
		/// new input does not trim again.
		/// </summary>
		internal override void CleanSymbol(int widthSource)
		{
			if (this._cuHandler == StubList.Initialized)
			{
				_togSettings.BatchBuildIcon(this._cuRecurseCounter != 0);
				cuAddSqntable(_togSettings, this._cusDesiredState, this._cuRecurseCounter);
			}
			this._cuHandler = StubList.Ready;
			this._cuNumberOfCommands = 0;
		}

		/// <summary>
		/// Shortens the end of the chain by length: whole trailing spans are dropped first, then
		/// the last point is pulled back along the remaining span.
		/// </summary>
		internal void cuAddSqntable(OptionsResolver hippool, double length, int recurive = 0)
		{
			if (length > 0)
			{
				if (hippool.logCollection.Count > 1)
				{
					double wToHMS;
					int sqn = hippool.logCollection.Count - 2;
					// sqn always equals Count minus 2 here, because each pass removes one entry
					// and decrements sqn; entry 0 is never examined.
					for (; sqn > 0; sqn--)
					{
						wToHMS = hippool.logCollection[sqn].addressList;
						if (wToHMS > length)
						{
							break;
						}

						hippool.logCollection.RemoveAt(hippool.logCollection.Count - 1);
						length -= wToHMS;
					}

					if (hippool.logCollection.Count < 2)
					{
						hippool.logCollection.Clear();
						return;
					}

					sqn = hippool.logCollection.Count - 1;

					FileEventArgs toLastPathItem = hippool.logCollection[sqn - 1];
					FileEventArgs lastPathItem = hippool.logCollection[sqn];

					// For example, prev (0,0), last (10,0), span 10 and length 3 give a factor of
					// 0.7, so the last point moves to (7,0).
					wToHMS = (toLastPathItem.addressList - length) /
						toLastPathItem.addressList;

					var newX = toLastPathItem.childUrl +
							   (lastPathItem.childUrl - toLastPathItem.childUrl) * wToHMS;
					var newY = toLastPathItem.keywordsEnabled +
							   ((lastPathItem.keywordsEnabled -
								 toLastPathItem.keywordsEnabled)) * wToHMS;

					lastPathItem.childUrl = newX;
					lastPathItem.keywordsEnabled = newY;

					// If RegisterStub rejects the moved point, that point is removed.
					if (toLastPathItem.RegisterStub(lastPathItem) == false)
					{
						hippool.logCollection.RemoveAt(hippool.logCollection.Count - 1);
					}

					hippool.BatchBuildIcon(recurive != 0);
				}
			}
		}

		internal override int AddResource(ref double sourceWidth,
											  ref double sourceHeight)
		{
			var value = 1;
			while (!DockingPaneSet.OpenFunction(value))
			{
				switch (this._cuHandler)
				{
					case StubList.Initialized:
					case StubList.Ready:
						if (this._cuHandler == StubList.Initialized)
						{
							CleanSymbol(0);
						}

						// The walk needs at least one pattern pair and two points; the
						// non-short-circuit | evaluates both tests.
						if (this._cuRangeCount < 2 | _togSettings.logCollection.Count < 2)
						{
							value = 0;
							break;
						}

						this._cuHandler = StubList.InProgress;
						this._cuNumberOfCommands = 1;
						// The start point is returned first with code 1, and the phase is applied
						// again so every walk begins at the same pattern offset.
						_cuPickContext = _togSettings.logCollection[0];
						_cuDockingTools = _togSettings.logCollection[1];
						this._cusState = this._cuPickContext.addressList;

						sourceWidth = this._cuPickContext.childUrl;
						sourceHeight = this._cuPickContext.keywordsEnabled;

						if (this._cusIndex >= 0)
							_cuSetPhase(this._cusIndex);

						return 1;

					case StubList.InProgress:

						double dScaleSize = this._cusRangeList[this._cuRange] - this._cusRange;
						// Odd entries (spaces) give 1 and even entries (lengths) give 2; the code
						// belongs to the entry that the returned point ends.
						int n = ((this._cuRange & 0x01) != 0) ? 1 : 2;

						// With pattern [4, 2] on a span from (0,0) to (10,0), the calls return
						// (4,0) with 2 and (6,0) with 1; next, 4 is not greater than 4, so (10,0)
						// is returned with 2.
						if (this._cusState > dScaleSize)
						{
							this._cusState -= dScaleSize;
							_cuRange++;
							if (this._cuRange >= this._cuRangeCount)
							{
								this._cuRange = 0;
							}

							this._cusRange = 0;
							sourceWidth = _cuDockingTools.childUrl -
									  (_cuDockingTools.childUrl -
									   _cuPickContext.childUrl) *
									  this._cusState / this._cuPickContext.addressList;

							sourceHeight = _cuDockingTools.keywordsEnabled -
									   (_cuDockingTools.keywordsEnabled -
										_cuPickContext.keywordsEnabled) *
									   this._cusState / this._cuPickContext.addressList;
							return n;
						}

						this._cusRange += this._cusState;
						sourceWidth = _cuDockingTools.childUrl;
						sourceHeight = _cuDockingTools.keywordsEnabled;

						this._cuNumberOfCommands++;
						_cuPickContext = _cuDockingTools;
						this._cusState = _cuPickContext.addressList;

						// When _cuRecurseCounter is nonzero, index Count maps back to entry 0, so
						// one extra span from the last point to the first is walked before
						// Finished.
						if (this._cuRecurseCounter != 0)
						{
							if (this._cuNumberOfCommands > _togSettings.logCollection.Count)
							{
								this._cuHandler = StubList.Finished;
								return n;
							}

							_cuDockingTools = _togSettings.logCollection[this._cuNumberOfCommands >=
																	_togSettings.logCollection.Count
																	? 0
																	: this._cuNumberOfCommands];
							return n;
						}

						if (this._cuNumberOfCommands >= _togSettings.logCollection.Count)
						{
							this._cuHandler = StubList.Finished;
							return n;
						}

						_cuDockingTools = _togSettings.logCollection[this._cuNumberOfCommands];
						return n;
					case StubList.Finished:
						value = 0;
						break;
				}
			}

			return 0;
		}
	}
}
