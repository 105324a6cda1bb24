using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.NetCore;

namespace MivaFen.Core.Filters
{
	/// <summary>
	/// The LZW filter: decodes /LZWDecode data and encodes data with LZW.
	/// </summary>
	public class LzwFilter
	{
		private XmlFileEditor state;
		private BitStreamReader reader;

		private int initialCodeLength = 9;

		private int codeLength;
		private int code;
		private int oldCode;
		private int nextCode;
		private int entryLength;

		public LzwFilter(PdfCosDictionary decodeParameters)
			: this(decodeParameters, false)
		{
		}

		internal LzwFilter(PdfCosDictionary decodeParameters, bool useAlternateReader)
		{
			this.ViewAddin(decodeParameters, useAlternateReader);
		}

		internal int ClearConnection
		{
			get { return this.initialCodeLength; }
			set
			{
				this.initialCodeLength = value;
				this.state.ConnectTemplate = this.initialCodeLength;
			}
		}

		internal void ViewAddin(PdfCosDictionary decodeParameters, bool useAlternateReader)
		{
			if (this.state == null)
				this.state = new XmlFileEditor();
			this.state.InsertRegistry = false;
			this.state.UpdateFile = decodeParameters != null ? decodeParameters.GetKeyValueAsInteger("/EarlyChange", 1) : 1;

			for (int i = 0; i < 256; i++)
			{
				this.state.BatchBuildMemory[i].InsertPath = (byte)i;
				this.state.BatchBuildMemory[i].ShowFile = (byte)i;
				this.state.BatchBuildMemory[i].CloseNode = 1;
				this.state.BatchBuildMemory[i].AttachToolbar = -1;
			}
			for (int j = 256; j < this.state.BatchBuildMemory.Length; j++)
			{
				this.state.BatchBuildMemory[j].InsertPath = 0;
				this.state.BatchBuildMemory[j].ShowFile = 0;
				this.state.BatchBuildMemory[j].CloseNode = 0;
				this.state.BatchBuildMemory[j].AttachToolbar = -1;
			}
			this.state.ConnectTemplate = this.initialCodeLength;
			this.state.DetachCommand = -1;
			this.state.ExitTreeNode = 258;
			this.state.DisposeView = -1;

			if (useAlternateReader == true)
				this.reader = new MultiStreamBitReader();
			else
				this.reader = new BitStreamReader();
		}

		internal void InsertRegistry()
		{
			this.state.InsertRegistry = false;
		}

		internal void UpdateFile()
		{
			this.codeLength = this.state.ConnectTemplate;
			this.code = this.state.DetachCommand;
			this.oldCode = this.state.DisposeView;
			this.nextCode = this.state.ExitTreeNode;
			this.entryLength = 0;
		}

		internal PdfBlockStream ConnectTemplate(Stream input)
		{
			this.UpdateFile();
			PdfBlockStream output = new PdfBlockStream();
			this.ConnectTemplate(input, output);
			output.Position = 0;
			return output;
		}

		internal void ConnectTemplate(Stream input, PdfStream output)
		{
			this.reader.SetStream(input);

			while (true)
			{
				if (this.state.InsertRegistry == true)
					break;

				this.code = this.reader.ReadBits(this.codeLength);

				if (this.code == -1)
					break;

				// The end of the input ends decoding after this last code, which is still decoded.
				if (input.Length == input.Position && this.reader.NoMoreData == true)
				{
					this.state.InsertRegistry = true;
				}

				{
					if (this.code == 257)
					{
						this.state.InsertRegistry = true;
						return;
					}
					if (this.code == 256)
					{
						this.codeLength = this.initialCodeLength;
						this.nextCode = 258;
						this.oldCode = -1;
					}
					else
					{
						if (this.oldCode == -1)
						{
							if (this.code >= this.nextCode)
								break;

							this.oldCode = this.code;
							if (this.code > 255)
							{
								this.entryLength = this.state.BatchBuildMemory[this.code].CloseNode;
								this.state.DisposeGroup = 0;
								this.state.OrderDockingPane = this.entryLength;
								int index = this.state.OrderDockingPane;
								do
								{
									this.state.ConnectQueue[--index] = this.state.BatchBuildMemory[this.code].InsertPath;
									this.code = this.state.BatchBuildMemory[this.code].AttachToolbar;
									if (this.code < 0)
										break;
								}
								while (index > 0);
							}
							else
							{
								this.state.ConnectQueue[0] = (byte)this.code;
								this.state.DisposeGroup = 0;
								this.state.OrderDockingPane = 1;
							}
						}
						else
						{
							if (this.nextCode >= this.state.BatchBuildMemory.Length)
								break;

							if (this.code > this.nextCode)
								break;

							this.state.BatchBuildMemory[this.nextCode].AttachToolbar = this.oldCode;
							this.state.BatchBuildMemory[this.nextCode].ShowFile = this.state.BatchBuildMemory[this.oldCode].ShowFile;
							this.state.BatchBuildMemory[this.nextCode].CloseNode = (ushort)(this.state.BatchBuildMemory[this.oldCode].CloseNode + 1);

							if (this.code < this.nextCode)
								this.state.BatchBuildMemory[this.nextCode].InsertPath = this.state.BatchBuildMemory[this.code].ShowFile;
							else if (this.code == this.nextCode)
								this.state.BatchBuildMemory[this.nextCode].InsertPath = this.state.BatchBuildMemory[this.nextCode].ShowFile;

							this.nextCode++;
							if (this.nextCode > (1 << this.codeLength) - this.state.UpdateFile - 1)
							{
								this.codeLength++;
								if (this.codeLength > 12)
									this.codeLength = 12;
							}

							this.oldCode = this.code;

							if (this.code > 255)
							{
								this.entryLength = this.state.BatchBuildMemory[this.code].CloseNode;

								this.state.DisposeGroup = 0;
								this.state.OrderDockingPane = this.entryLength;
								int index = this.state.OrderDockingPane;
								do
								{
									this.state.ConnectQueue[--index] = this.state.BatchBuildMemory[this.code].InsertPath;
									this.code = this.state.BatchBuildMemory[this.code].AttachToolbar;
									if (this.code < 0)
										break;
								}
								while (index > 0);
							}
							else
							{
								this.state.ConnectQueue[0] = (byte)this.code;
								this.state.DisposeGroup = 0;
								this.state.OrderDockingPane = 1;
							}
						}
						while (this.state.DisposeGroup < this.state.OrderDockingPane)
							output.WriteByte(this.state.ConnectQueue[this.state.DisposeGroup++]);
					}
				}
			}
		}

		public void Encode(Stream input, Stream output)
		{
			byte[] buffer = new byte[1048576];
			LzwCodec writer = new LzwCodec(new LzwDataBuffer(output), "");
			writer.SetupEncode();
			writer.PreEncode();

			int count = input.Read(buffer, 0, buffer.Length);
			while (count > 0)
			{
				writer.Encode(buffer, 0, count);
				count = input.Read(buffer, 0, buffer.Length);
			}

			writer.PostEncode();
		}
	}
}
