/*
 * Cuts a polyline into pieces along a repeating table of lengths and returns the cut points one at
 * a time, tagging even-indexed table entries with command 2 and odd-indexed ones with command 1.
 * The caller fills the table in pairs through CheckDomain, may set a start offset through
 * CloseView, feeds vertices through RegisterTreeNode, and then calls CopyProcess repeatedly; each
 * call writes one point into its ref arguments. rootManager drives a state machine:
 * DialogEventArgs.messageHandle while vertices are collected, idLength once LoadOutline has closed
 * them off, fontPosition while cutting, and previousCancel when done. AddAddin clears the vertices
 * for reuse, and InsertAssistant clears the length table.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class ClientStream : PartitionSet
	{
		/// <summary>
		/// Length table of up to 32 entries, read cyclically; previousCancel counts the filled
		/// entries.
		/// </summary>
		private double[] idLength;

		private const int messageHandle = 32;

		private double fontPosition;

		private uint previousCancel;

		private double childWrapper;

		private double wrapperAvailable;

		/// <summary>
		/// Distance already consumed inside the current table entry previousMessage.
		/// </summary>
		private double keywordsMap;

		private uint previousMessage;

		/// <summary>
		/// Length of the current segment (colorMap to reasonCount) that has not been emitted yet.
		/// </summary>
		private double queryCache;

		private PaneService colorMap;

		private PaneService reasonCount;

		private SolutionManager queryLength;

		private int categoryLength;

		private ClientStream.DialogEventArgs rootManager;

		/// <summary>
		/// Index of the vertex that reasonCount points at; it can reach Count for a closed path,
		/// which wraps it to vertex 0.
		/// </summary>
		private int reasonSet;

		internal ClientStream()
		{
			this.idLength = new double[messageHandle];
			this.queryLength = new SolutionManager();
			this.rootManager = ClientStream.DialogEventArgs.messageHandle;
			this.wrapperAvailable = 0.0;
		}

		internal void InsertAssistant()
		{
			this.fontPosition = 0.0;
			this.previousCancel = 0u;
			this.keywordsMap = 0.0;
			this.previousMessage = 0u;
		}

		internal void CheckDomain(double messageHandle, double idLength)
		{
			// Entries are added in pairs, so the count stays even and at most 16 pairs fit; any
			// further pair is silently ignored.
			if (this.previousCancel < 32u)
			{
				this.fontPosition += messageHandle + idLength;
				this.idLength[this.previousCancel++] = messageHandle;
				this.idLength[this.previousCancel++] = idLength;
			}
		}

		internal void CloseView(double messageHandle)
		{
			// The signed value is kept: CopyProcess only re-applies the offset at the start of
			// cutting when it is zero or positive.
			this.childWrapper = messageHandle;
			this.DisableStream(Math.Abs(messageHandle));
		}

		/// <summary>
		/// Moves the table position forward by a distance, wrapping past the last entry. For
		/// example, with table [3, 2] and distance 7: 7 &gt; 3 leaves 4 at entry 1, 4 &gt; 2 leaves
		/// 2 at entry 0, then 2 ≤ 3 sets keywordsMap to 2, so cutting starts 2 units into entry 0.
		/// </summary>
		internal void DisableStream(double messageHandle)
		{
			this.previousMessage = 0u;
			this.keywordsMap = 0.0;
			while (messageHandle > 0.0)
			{
				if (messageHandle > this.idLength[this.previousMessage])
				{
					messageHandle -= this.idLength[this.previousMessage];
					this.previousMessage++;
					this.keywordsMap = 0.0;
					if (this.previousMessage >= this.previousCancel)
					{
						this.previousMessage = 0u;
					}
				}
				else
				{
					this.keywordsMap = messageHandle;
					messageHandle = 0.0;
				}
			}
		}

		internal override void AddAddin()
		{
			this.rootManager = ClientStream.DialogEventArgs.messageHandle;
			this.queryLength.messageHandle.Clear();
			this.categoryLength = 0;
		}

		internal override void RegisterTreeNode(double messageHandle, double idLength, int fontPosition)
		{
			this.rootManager = ClientStream.DialogEventArgs.messageHandle;
			// Commands are sorted by ClientResolver: one kind routes through ViewProject, another
			// through AddConnection, and anything else only sets categoryLength, which later marks
			// the path as closed.
			if (ClientResolver.InsertPartition(fontPosition))
			{
				this.queryLength.ViewProject(new PaneService(messageHandle, idLength));
				return;
			}
			if (ClientResolver.JoinContext(fontPosition))
			{
				this.queryLength.AddConnection(new PaneService(messageHandle, idLength));
				return;
			}
			this.categoryLength = ClientResolver.RegisterTreeNode(fontPosition);
		}

		internal override void LoadOutline(int messageHandle)
		{
			// Only finishes the vertex list once; later calls just reset the emit position.
			if (this.rootManager == ClientStream.DialogEventArgs.messageHandle)
			{
				this.queryLength.BuildXmlFile(this.categoryLength != 0);
				this.UnregisterPlugin(this.queryLength, this.wrapperAvailable, this.categoryLength);
			}
			this.rootManager = ClientStream.DialogEventArgs.idLength;
			this.reasonSet = 0;
		}

		/// <summary>
		/// Trims distance idLength off the end of the vertex list. Each vertex's previousCancel is
		/// the length of the segment leaving it; trailing vertices are dropped while the segment
		/// before them is no longer than the distance left, and the new last vertex is then slid
		/// back along the remaining segment by linear interpolation. With idLength ≤ 0 nothing
		/// changes.
		/// </summary>
		internal void UnregisterPlugin(SolutionManager messageHandle, double idLength, int fontPosition = 0)
		{
			if (idLength > 0.0)
			{
				if (messageHandle.messageHandle.Count > 1)
				{
					double segmentLength;
					int index = messageHandle.messageHandle.Count - 2;
					for (; index > 0; index--)
					{
						segmentLength = messageHandle.messageHandle[index].previousCancel;
						if (segmentLength > idLength)
						{
							break;
						}
						messageHandle.messageHandle.RemoveAt(messageHandle.messageHandle.Count - 1);
						idLength -= segmentLength;
					}
					// Fewer than two vertices cannot form a segment, so the list is emptied.
					if (messageHandle.messageHandle.Count < 2)
					{
						messageHandle.messageHandle.Clear();
						return;
					}
					index = messageHandle.messageHandle.Count - 1;
					PaneService previous = messageHandle.messageHandle[index - 1];
					PaneService last = messageHandle.messageHandle[index];
					// Fraction of the previous segment that is kept; for a segment of length 10
					// and idLength 4 it is 0.6, placing the last vertex 60% of the way along.
					double ratio = (previous.previousCancel - idLength) / previous.previousCancel;
					double x = previous.idLength + (last.idLength - previous.idLength) * ratio;
					double y = previous.fontPosition + (last.fontPosition - previous.fontPosition) * ratio;
					last.idLength = x;
					last.fontPosition = y;
					// If BatchBuildTreeNode rejects the pair, the trimmed last vertex is removed.
					if (!previous.BatchBuildTreeNode(last))
					{
						messageHandle.messageHandle.RemoveAt(messageHandle.messageHandle.Count - 1);
					}
					messageHandle.BuildXmlFile(fontPosition != 0);
				}
			}
		}

		/// <summary>
		/// Returns one cut point per call. The first call of a path returns vertex 0 with command
		/// 1; later calls return each point where a table entry ends inside a segment, or each
		/// segment end. For segment (0,0)-(10,0) with table [3, 2], the calls give (3,0) cmd 2,
		/// (5,0) cmd 1, (8,0) cmd 2, then (10,0) cmd 1 with 2 units of entry 1 consumed.
		/// </summary>
		internal override int CopyProcess(ref double messageHandle, ref double idLength)
		{
			int command = 1;
			while (!ClientResolver.ConnectCondition(command))
			{
				switch (this.rootManager)
				{
				case ClientStream.DialogEventArgs.messageHandle:
				case ClientStream.DialogEventArgs.idLength:
					if (this.rootManager == ClientStream.DialogEventArgs.messageHandle)
					{
						this.LoadOutline(0);
					}
					// With fewer than two table entries or fewer than two vertices there is
					// nothing to cut; command becomes 0 and the loop test decides whether to stop.
					if (this.previousCancel < 2u || this.queryLength.messageHandle.Count < 2)
					{
						command = 0;
						break;
					}
					this.rootManager = ClientStream.DialogEventArgs.fontPosition;
					this.reasonSet = 1;
					this.colorMap = this.queryLength.messageHandle[0];
					this.reasonCount = this.queryLength.messageHandle[1];
					this.queryCache = this.colorMap.previousCancel;
					messageHandle = this.colorMap.idLength;
					idLength = this.colorMap.fontPosition;
					if (this.childWrapper >= 0.0)
					{
						this.DisableStream(this.childWrapper);
					}
					return 1;
				case ClientStream.DialogEventArgs.fontPosition:
				{
					double remaining = this.idLength[this.previousMessage] - this.keywordsMap;
					// Command is chosen from the entry being consumed, before the index advances.
					int segmentCommand = (this.previousMessage & 1u) != 0u ? 1 : 2;
					if (this.queryCache > remaining)
					{
						this.queryCache -= remaining;
						this.previousMessage++;
						if (this.previousMessage >= this.previousCancel)
						{
							this.previousMessage = 0u;
						}
						this.keywordsMap = 0.0;
						// queryCache is the distance still left before reasonCount, so the point
						// is found by stepping back from reasonCount by that share of the segment.
						messageHandle = this.reasonCount.idLength - (this.reasonCount.idLength - this.colorMap.idLength) * this.queryCache / this.colorMap.previousCancel;
						idLength = this.reasonCount.fontPosition - (this.reasonCount.fontPosition - this.colorMap.fontPosition) * this.queryCache / this.colorMap.previousCancel;
						return segmentCommand;
					}
					this.keywordsMap += this.queryCache;
					messageHandle = this.reasonCount.idLength;
					idLength = this.reasonCount.fontPosition;
					this.reasonSet++;
					this.colorMap = this.reasonCount;
					this.queryCache = this.colorMap.previousCancel;
					// A closed path also emits the segment from the last vertex back to vertex 0,
					// so it ends one vertex later than an open one.
					if (this.categoryLength != 0)
					{
						if (this.reasonSet > this.queryLength.messageHandle.Count)
						{
							this.rootManager = ClientStream.DialogEventArgs.previousCancel;
							return segmentCommand;
						}
						this.reasonCount = this.queryLength.messageHandle[this.reasonSet >= this.queryLength.messageHandle.Count ? 0 : this.reasonSet];
						return segmentCommand;
					}
					if (this.reasonSet >= this.queryLength.messageHandle.Count)
					{
						this.rootManager = ClientStream.DialogEventArgs.previousCancel;
						return segmentCommand;
					}
					this.reasonCount = this.queryLength.messageHandle[this.reasonSet];
					return segmentCommand;
				}
				case ClientStream.DialogEventArgs.previousCancel:
					command = 0;
					break;
				}
			}
			return 0;
		}

		private enum DialogEventArgs
		{
			messageHandle,

			idLength,

			fontPosition,

			previousCancel
		}
	}
}
