using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
	/// <summary>
	/// The read-only hex view of QueueType's "Tree" viewer: each line shows the offset, sixteen
	/// bytes in hex and the same bytes as characters (a dot where the byte is not printable), with a
	/// scroll bar over the lines.
	/// </summary>
	public class ProjectSerializer : System.Windows.Forms.Control
	{
		private const int BytesPerLine = 16;

		private PartitionStack lineAvailable;
		private VScrollBar managerInitialized;

		public ProjectSerializer()
		{
			DoubleBuffered = true;
			managerInitialized = new VScrollBar();
			managerInitialized.Dock = DockStyle.Right;
			managerInitialized.ValueChanged += (sender, e) => Invalidate();
			Controls.Add(managerInitialized);
		}

		/// <summary>
		/// The bytes shown; null shows nothing.
		/// </summary>
		public PartitionStack ProcessBookmark
		{
			get
			{
				return lineAvailable;
			}
			set
			{
				lineAvailable = value;
				managerInitialized.Value = 0;
				UpdateScrollBar();
				Invalidate();
			}
		}

		// Display settings the designer sets; they are kept as set.
		public bool AllocateConfig { get; set; }

		public Color CloneMemory { get; set; }

		public bool ViewSelection { get; set; }

		public Color FindServer { get; set; }

		public bool CopyRegistry { get; set; }

		public bool UnregisterActivity { get; set; }

		public bool Rebuild { get; set; }

		private int LineHeight
		{
			get { return Math.Max(1, Font.Height); }
		}

		private void UpdateScrollBar()
		{
			long lines = lineAvailable == null ? 0 : (lineAvailable.Length + BytesPerLine - 1) / BytesPerLine;
			int visible = Math.Max(1, ClientSize.Height / LineHeight);
			managerInitialized.Minimum = 0;
			managerInitialized.LargeChange = visible;
			managerInitialized.Maximum = (int)Math.Min(int.MaxValue - visible, Math.Max(0, lines - 1));
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			UpdateScrollBar();
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			e.Graphics.Clear(BackColor);
			if (lineAvailable == null)
			{
				return;
			}

			byte[] bytes = new byte[BytesPerLine];
			StringBuilder line = new StringBuilder();
			int visible = ClientSize.Height / LineHeight + 1;
			for (int i = 0; i < visible; i++)
			{
				long offset = ((long)managerInitialized.Value + i) * BytesPerLine;
				if (offset >= lineAvailable.Length)
				{
					break;
				}

				int count = lineAvailable.Read(offset, bytes, BytesPerLine);
				line.Clear();
				line.Append(offset.ToString("X8")).Append("  ");
				for (int j = 0; j < BytesPerLine; j++)
				{
					line.Append(j < count ? bytes[j].ToString("X2") + " " : "   ");
				}
				line.Append(' ');
				for (int j = 0; j < count; j++)
				{
					line.Append(bytes[j] >= 32 && bytes[j] < 127 ? (char)bytes[j] : '.');
				}
				TextRenderer.DrawText(e.Graphics, line.ToString(), Font, new Point(0, i * LineHeight), ForeColor);
			}
		}
	}
}
