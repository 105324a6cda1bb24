/*
 * Log entries that write themselves to a StreamWriter in three virtual steps: opening text
 * (JoinPage), body fields (QuotePage) and closing text (TestStream). SelectionLoader stamps each
 * entry with a new Guid, UTC time and the creating thread. DeviceScope extends the body with a
 * list of captured exception details, each formatted by its nested PaneSettings record.
 */
namespace MivaFen.View.Win
{
	using System;
	using System.IO;

	class SelectionLoader
	{
		#region Fields

		private Guid id;
		private EditorTable entryType;
		private DateTime timestamp;
		private int threadID;
		private string message;

		#endregion

		#region Constructors

		/// <summary>
		/// Identity, time and thread are fixed when the entry is created, not when it is written.
		/// </summary>
		public SelectionLoader()
		{
			this.ID = Guid.NewGuid();
			this.Timestamp = DateTime.UtcNow;
			this.ThreadID = System.Threading.Thread.CurrentThread.ManagedThreadId;
		}

		public SelectionLoader(EditorTable entryType, string message) : this()
		{
			this.EntryType = entryType;
			this.Message = message;
		}

		#endregion

		#region Properties

		internal Guid ID
		{
			get { return this.id; }
			set { this.id = value; }
		}

		internal EditorTable EntryType
		{
			get { return this.entryType; }
			set { this.entryType = value; }
		}

		internal DateTime Timestamp
		{
			get { return this.timestamp; }
			set { this.timestamp = value; }
		}

		internal int ThreadID
		{
			get { return this.threadID; }
			set { this.threadID = value; }
		}

		internal string Message
		{
			get { return this.message; }
			set { this.message = value; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Callers write a whole entry through this method; subclasses change only the step they
		/// override.
		/// </summary>
		internal virtual void EditOptions(StreamWriter streamWriter)
		{
			this.JoinPage(streamWriter);
			this.QuotePage(streamWriter);
			this.TestStream(streamWriter);
		}

		internal virtual void JoinPage(StreamWriter streamWriter)
		{
			streamWriter.WriteLine(NetworkStack.RebuildFunction(5415));
		}

		internal virtual void QuotePage(StreamWriter streamWriter)
		{
			// Each field is wrapped in its own prefix and suffix strings and written on its own
			// line.
			streamWriter.WriteLine(NetworkStack.RebuildFunction(5422) + this.ID.ToString() + NetworkStack.RebuildFunction(5445));
			streamWriter.WriteLine(NetworkStack.RebuildFunction(5450) + this.EntryType.ToString() + NetworkStack.RebuildFunction(5445));
			streamWriter.WriteLine(NetworkStack.RebuildFunction(5487) + this.Timestamp.ToString(NetworkStack.RebuildFunction(5524)) + NetworkStack.RebuildFunction(5445));
			streamWriter.WriteLine(NetworkStack.RebuildFunction(5527) + this.ThreadID.ToString() + NetworkStack.RebuildFunction(5560));
			// Message must be non-null here because Replace is called on it; the parameterless
			// constructor leaves it null.
			streamWriter.Write(NetworkStack.RebuildFunction(5563) + this.Message.Replace(NetworkStack.RebuildFunction(5596), NetworkStack.RebuildFunction(5599)) + NetworkStack.RebuildFunction(5596));
		}

		internal virtual void TestStream(StreamWriter streamWriter)
		{
			streamWriter.Write(Environment.NewLine + NetworkStack.RebuildFunction(5604));
		}

		#endregion
	}

	class DeviceScope : SelectionLoader
	{
		private System.Collections.Generic.List<PaneSettings> exceptionEntries;

		/// <summary>
		/// Fixes the entry type to EditorTable.userDataLength.
		/// </summary>
		internal DeviceScope(string message) : base(EditorTable.userDataLength, message)
		{
			this.exceptionEntries = new System.Collections.Generic.List<PaneSettings>();
		}

		/// <summary>
		/// Copies the needed values into a PaneSettings record at once rather than keeping the
		/// exception object.
		/// </summary>
		internal void ExitNode(ComponentAttribute exception)
		{
			this.exceptionEntries.Add(new PaneSettings(exception));
		}

		internal override void QuotePage(StreamWriter streamWriter)
		{
			base.QuotePage(streamWriter);

			streamWriter.WriteLine(NetworkStack.RebuildFunction(5650));

			streamWriter.WriteLine(NetworkStack.RebuildFunction(5655));

			// Writes a separator between entries but not after the last, so three entries get two
			// separators.
			int count = 0;
			while (count < this.exceptionEntries.Count)
			{
				this.exceptionEntries[count].FormatNetwork(streamWriter);

				if (count < this.exceptionEntries.Count - 1)
				{
					streamWriter.WriteLine(NetworkStack.RebuildFunction(5650));
				}

				++count;
			}

			streamWriter.Write(NetworkStack.RebuildFunction(5614));
		}

		#region Private Class

		/// <summary>
		/// Snapshot of one exception: its hash code, NavigateComponent as hresult and SaveIcon as
		/// length; line and index are not set here and stay 0.
		/// </summary>
		private class PaneSettings
		{
			internal int handleCode;
			internal long hresult;
			internal int line;
			internal int index;
			internal int length;

			internal PaneSettings(ComponentAttribute exception)
			{
				this.handleCode = exception.GetHashCode();
				this.hresult = exception.NavigateComponent;
				this.length = exception.SaveIcon;
			}

			internal void FormatNetwork(StreamWriter streamWriter)
			{
				streamWriter.WriteLine(NetworkStack.RebuildFunction(5909));
				streamWriter.WriteLine(String.Format(NetworkStack.RebuildFunction(5912), this.handleCode));
				streamWriter.WriteLine(String.Format(NetworkStack.RebuildFunction(5935), this.hresult));
				streamWriter.WriteLine(String.Format(NetworkStack.RebuildFunction(5966), this.line));
				streamWriter.WriteLine(String.Format(NetworkStack.RebuildFunction(5995), this.index));
				streamWriter.WriteLine(String.Format(NetworkStack.RebuildFunction(6026), this.length));
				streamWriter.Write(NetworkStack.RebuildFunction(6049));
			}
		}

		#endregion
	}
}
