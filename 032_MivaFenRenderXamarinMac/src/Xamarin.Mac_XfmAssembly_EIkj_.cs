/*
 * Stores doubles in a growable array and serves them from either end, both as a stack and as a
 * queue. UpdateSymbol appends at the top. DisconnectForm peeks the top, BuildPlugin pops it and
 * OpenVector takes from the oldest end. The top index and the oldest index together give the live
 * range, which the indexer and DisableMethod read. When either removal empties the range, both
 * indices reset, so the array is reused from slot 0.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Provides fast access to element history.
	/// </summary>
	internal class XmlFileScope
	{
		private bool nodePosition;
		private double[] childLog;
		/// <summary>
		/// Index of the newest live value, or -1 when empty.
		/// </summary>
		private int childMessage;
		/// <summary>
		/// Index of the oldest live value; slots below it are dead but stay allocated until a
		/// reset.
		/// </summary>
		private int versionDisposed;

		internal XmlFileScope()
			: this(128)
		{
		}

		internal XmlFileScope(int nodePosition)
			: this(nodePosition, false)
		{
		}

		internal XmlFileScope(int nodePosition, bool childLog)
		{
			this.childLog = new double[nodePosition];
			this.childMessage = -1;
			this.versionDisposed = 0;
			this.nodePosition = childLog;
		}

		internal int ProcessControl
		{
			// Live count; for example top 4 and oldest 2 gives 3.
			get { return this.childMessage - this.versionDisposed + 1; }
		}

		internal void UpdateSymbol(double nodePosition)
		{
			// Grows by 128 slots once the next push would pass the end, copying the whole array,
			// dead slots included.
			if (this.childMessage + 1 >= this.childLog.Length)
			{
				double[] tempElements = new double[this.childLog.Length + 128];
				Array.Copy(this.childLog, 0, tempElements, 0, this.childLog.Length);
				this.childLog = tempElements;
			}

			this.childMessage++;

			this.childLog[this.childMessage] = nodePosition;
		}

		internal double DisconnectForm()
		{
			if (this.ProcessControl == 0)
			{
				// An empty scope yields 0, which looks the same as a stored 0.
				return 0;
			}
			else
			{
				return this.childLog[this.childMessage];
			}
		}

		internal double BuildPlugin()
		{
			if (this.ProcessControl == 0)
			{
				return 0;
			}
			else
			{
				double childDoc = this.childLog[this.childMessage];
				this.childMessage--;

				if (this.ProcessControl == 0) 
				{
					this.AllocateToolbox(); 
				}
				return childDoc;
			}
		}

		internal double OpenVector()
		{
			if (this.ProcessControl == 0)
			{
				return 0;
			}
			else
			{
				// Takes from the oldest end, so values leave in the order they were pushed.
				double childElement = this.childLog[this.versionDisposed];
				this.versionDisposed++;

				if (this.ProcessControl == 0) 
				{ 
					this.AllocateToolbox(); 
				}
				return childElement;
			}
		}

		internal void AllocateToolbox()
		{
			this.childMessage = -1;
			this.versionDisposed = 0;
		}

		[System.Runtime.CompilerServices.IndexerName("ProcessMemory")]
		internal double this[int nodePosition]
		{
			get
			{
				// Position 0 is the oldest live value; only the array length bounds the index, not
				// the live count.
				return this.childLog[nodePosition + this.versionDisposed];
			}
		}

		internal void DisableMethod(int nodePosition, int childLog)
		{
			if (
				nodePosition == 0 || 
				childLog == 0 ||
				childLog % nodePosition == 0)
			{
				return;
			}

			// Rotates the newest nodePosition values by childLog places; for [a,b,c] with shift 1,
			// each value moves one slot toward the top and c wraps, giving [c,a,b].
			childLog = childLog % nodePosition;
			double[] tempElements = new double[nodePosition];

			if (childLog > 0)
			{
				int providerEntry = childLog;
				for (int i = 0; i < nodePosition; i++)
				{
					tempElements[providerEntry] = this.childLog[this.childMessage - nodePosition + 1 + i];
					providerEntry++;
					if (providerEntry >= tempElements.Length) 
					{
						providerEntry = 0;
					}
				}
			}
			else
			{
				// For a negative shift it fills backward; shift -1 on [a,b,c] gives [b,c,a].
				int providerEntry = tempElements.Length + childLog - 1;
				for (int i = nodePosition - 1; i >= 0; i--)
				{
					tempElements[providerEntry] = this.childLog[this.childMessage - (nodePosition - 1 - i)];
					providerEntry--;
					if (providerEntry < 0) 
					{
						providerEntry = tempElements.Length - 1;
					}
				}
			}

			//copying chunk back
			Array.Copy(tempElements, 0, this.childLog, this.childMessage - tempElements.Length + 1, tempElements.Length);
		}
	}
}
