using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Mono
{
	internal partial class EmulatorLayout
	{
		private readonly List<ConditionToken> codespaceRanges;

		private readonly List<BookmarkService> mappings;

		private readonly List<ushort> mappedCodes;

		internal string QuoteAspect
		{
			get;
			set;
		}

		internal EmulatorLayout ExitBookmark
		{
			get;
			set;
		}

		internal bool ProcessGroup
		{
			get;
			set;
		}

		internal List<ConditionToken> SplitWindow
		{
			get
			{
				return this.codespaceRanges;
			}
		}

		internal List<BookmarkService> ConnectControl
		{
			get
			{
				return this.mappings;
			}
		}

		internal List<ushort> IncreaseDockingPane
		{
			get
			{
				return this.mappedCodes;
			}
		}

		internal EmulatorLayout()
		{
			this.codespaceRanges = new List<ConditionToken>();
			this.mappings = new List<BookmarkService>();
			this.mappedCodes = new List<ushort>();
		}

		private bool OrderClient(ushort code)
		{
			if (this.IncreaseDockingPane.Count >= 65536)
			{
				return false;
			}
			this.IncreaseDockingPane.Add(code);
			return true;
		}

		internal void UnregisterAddin(ushort first, ushort last, RegistryQueue kind, ushort target)
		{
			if (first > last)
			{
				return;
			}
			if (last - first > 16383)
			{
				this.UnregisterAddin(first, (ushort)((int)first + 16383), kind, target);
				this.UnregisterAddin((ushort)((int)first + 16383), last, kind, (ushort)((int)target + 16383));
				return;
			}
			this.ConnectControl.Add(new BookmarkService
			{
				EnableTreeNode = first,
				SearchReference = (ushort)(last - first),
				ExitBookmark = kind,
				ProcessGroup = target
			});
		}

		internal void UncheckDatabase(ushort first, ushort last, ushort target)
		{
			ushort rangeFirst = first;
			ushort rangeLast = last;
			RegistryQueue kind;
			if (last - first != 0)
			{
				kind = RegistryQueue.sessionEnabled;
			}
			else
			{
				kind = RegistryQueue.activeNode;
			}
			this.UnregisterAddin(rangeFirst, rangeLast, kind, target);
		}

		internal void InsertTemplate()
		{
			if (this.ConnectControl.Count <= 1)
			{
				return;
			}
			this.ConnectControl.Sort(new Comparison<BookmarkService>(BookmarkService.SplitWindow));
			int current = 0;
			int next = 1;
			BookmarkService second = this.ConnectControl[next];
			while (next < this.ConnectControl.Count)
			{
				if (second.ExitBookmark == RegistryQueue.currentWrapper)
				{
					this.ConnectControl[++current] = this.ConnectControl[next];
				}
				else if (this.ConnectControl[current].QuoteAspect + 1 == this.ConnectControl[next].EnableTreeNode)
				{
					if (this.ConnectControl[current].QuoteAspect - this.ConnectControl[current].EnableTreeNode + (int)this.ConnectControl[current].ProcessGroup + 1 == (int)this.ConnectControl[next].ProcessGroup)
					{
						if (this.ConnectControl[current].ExitBookmark == RegistryQueue.activeNode || this.ConnectControl[current].ExitBookmark == RegistryQueue.sessionEnabled)
						{
							if (this.ConnectControl[next].QuoteAspect - this.ConnectControl[current].EnableTreeNode <= 16383)
							{
								this.ConnectControl[current].ExitBookmark = RegistryQueue.sessionEnabled;
								this.ConnectControl[current].SearchReference = (ushort)(this.ConnectControl[next].QuoteAspect - this.ConnectControl[current].EnableTreeNode);
							}
							else
							{
								this.ConnectControl[++current] = this.ConnectControl[next];
							}
						}
						else if (this.ConnectControl[current].ExitBookmark == RegistryQueue.syncObjectID && this.ConnectControl[next].ExitBookmark == RegistryQueue.activeNode && this.ConnectControl[next].QuoteAspect - this.ConnectControl[current].EnableTreeNode <= 16383)
						{
							if (!this.OrderClient(this.ConnectControl[next].ProcessGroup))
							{
								this.ConnectControl[++current] = this.ConnectControl[next];
							}
							else
							{
								this.ConnectControl[current].SearchReference = (ushort)(this.ConnectControl[next].QuoteAspect - this.ConnectControl[current].EnableTreeNode);
							}
						}
						else if (this.ConnectControl[current].ExitBookmark != RegistryQueue.syncObjectID || this.ConnectControl[next].ExitBookmark != RegistryQueue.sessionEnabled)
						{
							this.ConnectControl[++current] = this.ConnectControl[next];
						}
						else
						{
							this.ConnectControl[++current] = this.ConnectControl[next];
						}
					}
					else if (this.ConnectControl[current].ExitBookmark == RegistryQueue.activeNode && this.ConnectControl[next].ExitBookmark == RegistryQueue.activeNode)
					{
						if (!(this.OrderClient(this.ConnectControl[current].ProcessGroup) | this.OrderClient(this.ConnectControl[next].ProcessGroup)))
						{
							this.ConnectControl[current].ExitBookmark = RegistryQueue.syncObjectID;
							this.ConnectControl[current].SearchReference = (ushort)(this.ConnectControl[next].QuoteAspect - this.ConnectControl[current].EnableTreeNode);
							this.ConnectControl[current].ProcessGroup = (ushort)(this.IncreaseDockingPane.Count - 2);
						}
						else
						{
							this.ConnectControl[++current] = this.ConnectControl[next];
						}
					}
					else if (this.ConnectControl[current].ExitBookmark != RegistryQueue.syncObjectID || this.ConnectControl[next].ExitBookmark != RegistryQueue.activeNode || this.ConnectControl[next].QuoteAspect - this.ConnectControl[current].EnableTreeNode > 16383)
					{
						this.ConnectControl[++current] = this.ConnectControl[next];
					}
					else if (this.OrderClient(this.ConnectControl[next].ProcessGroup))
					{
						this.ConnectControl[++current] = this.ConnectControl[next];
					}
					else
					{
						this.ConnectControl[current].SearchReference = (ushort)(this.ConnectControl[next].QuoteAspect - this.ConnectControl[current].EnableTreeNode);
					}
				}
				else
				{
					this.ConnectControl[++current] = this.ConnectControl[next];
				}
				next++;
			}
		}

		internal int IncreasePartition(byte[] data, int offset, out int length)
		{
			int code = 0;
			int maxLength = Math.Min(data.Length - offset, 4);
			for (int i = 0; i < maxLength; i++)
			{
				code = (code << 8 | (int)data[i + offset]);
				for (int j = 0; j < this.SplitWindow.Count; j++)
				{
					if (this.SplitWindow[j].RebuildTreeNode == i + 1 && code >= this.SplitWindow[j].EnableView && code <= this.SplitWindow[j].EnableTreeNode)
					{
						length = i + 1;
						return code;
					}
				}
			}
			length = 1;
			return 0;
		}

		internal int SavePartition(int code)
		{
			int low = 0;
			int high = this.ConnectControl.Count - 1;
			while (low <= high)
			{
				int middle = low + high >> 1;
				if (code < this.ConnectControl[middle].EnableTreeNode)
				{
					high = middle - 1;
				}
				else if (code > this.ConnectControl[middle].QuoteAspect)
				{
					low = middle + 1;
				}
				else
				{
					int value = code - this.ConnectControl[middle].EnableTreeNode + (int)this.ConnectControl[middle].ProcessGroup;
					if (this.ConnectControl[middle].ExitBookmark == RegistryQueue.syncObjectID)
					{
						return (int)this.IncreaseDockingPane[value];
					}
					if (this.ConnectControl[middle].ExitBookmark == RegistryQueue.currentWrapper)
					{
						return -1;
					}
					return value;
				}
			}
			if (this.ExitBookmark != null)
			{
				return this.ExitBookmark.SavePartition(code);
			}
			return -1;
		}

		internal int AttachActivator(int code, int[] values)
		{
			int low = 0;
			int high = this.ConnectControl.Count - 1;
			while (low <= high)
			{
				int middle = low + high >> 1;
				if (code < this.ConnectControl[middle].EnableTreeNode)
				{
					high = middle - 1;
				}
				else if (code > this.ConnectControl[middle].QuoteAspect)
				{
					low = middle + 1;
				}
				else
				{
					int value = code - this.ConnectControl[middle].EnableTreeNode + (int)this.ConnectControl[middle].ProcessGroup;
					if (this.ConnectControl[middle].ExitBookmark == RegistryQueue.syncObjectID)
					{
						values[0] = (int)this.IncreaseDockingPane[value];
						return 1;
					}
					if (this.ConnectControl[middle].ExitBookmark == RegistryQueue.currentWrapper)
					{
						int start = (int)this.ConnectControl[middle].ProcessGroup;
						for (int i = 0; i < (int)this.IncreaseDockingPane[start]; i++)
						{
							values[i] = (int)this.IncreaseDockingPane[start + i + 1];
						}
						return (int)this.IncreaseDockingPane[start];
					}
					values[0] = value;
					return 1;
				}
			}
			if (this.ExitBookmark != null)
			{
				return this.ExitBookmark.AttachActivator(code, values);
			}
			return 0;
		}

		internal static EmulatorLayout DeployPage(bool mode, int byteCount)
		{
			EmulatorLayout layout = new EmulatorLayout();
			EmulatorLayout namedLayout = layout;
			string prefix = IconManager.UpdateDrive(43435);
			string suffix;
			if (!mode)
			{
				suffix = IconManager.UpdateDrive(29584);
			}
			else
			{
				suffix = IconManager.UpdateDrive(29542);
			}
			namedLayout.QuoteAspect = prefix + suffix;
			layout.ProcessGroup = mode;
			layout.SplitWindow.Add(new ConditionToken((ushort)byteCount, 0, 65535));
			layout.UncheckDatabase(0, 65535, 0);
			layout.InsertTemplate();
			return layout;
		}

		internal static EmulatorLayout DetachToolbox(PdfCosStream stream)
		{
			EmulatorLayout layout = new EmulatorLayout();
			layout.ProcessGroup = true;
			byte[] buffer = new byte[16384];
			bool inSingleMappings = false;
			bool inRangeMappings = false;
			bool inCodespace = false;
			PdfBlockStream blockStream = stream.DecodedStream as PdfBlockStream;
			bool done = false;
			int length = 0;
			int count = 0;
			ushort[] values = new ushort[128];
			ReferenceResolver reader = new ReferenceResolver(blockStream);
			FunctionInvoker tokenType = FunctionInvoker.managerID;
			while (!done)
			{
				length = reader.SplitWindow(buffer, out tokenType);
				if (length < 0 || tokenType == FunctionInvoker.managerID)
				{
					done = true;
					break;
				}
				string token = Encoding.UTF8.GetString(buffer, 0, length).Trim();
				if (token == IconManager.UpdateDrive(43454))
				{
					inCodespace = true;
					count = 0;
				}
				else if (token == IconManager.UpdateDrive(43493))
				{
					inCodespace = false;
				}
				else if (token == IconManager.UpdateDrive(43528))
				{
					inSingleMappings = true;
					count = 0;
				}
				else if (token == IconManager.UpdateDrive(43553))
				{
					inRangeMappings = true;
					count = 0;
				}
				else if (token == IconManager.UpdateDrive(43580))
				{
					inSingleMappings = false;
				}
				else if (token == IconManager.UpdateDrive(43601))
				{
					inRangeMappings = false;
				}
				else if (inCodespace)
				{
					values[count++] = EmulatorLayout.CheckPath(buffer, length);
					values[count++] = (ushort)length;
					if (count == 4)
					{
						layout.SplitWindow.Add(new ConditionToken(values[1], values[0], values[2]));
						count = 0;
					}
				}
				else if (inSingleMappings || inRangeMappings)
				{
					if (tokenType == FunctionInvoker.reasonPosition)
					{
						values[count++] = EmulatorLayout.CheckPath(buffer, length);
					}
					else
					{
						values[count++] = (ushort)EmulatorLayout.JoinForm(buffer, length);
					}
					values[count++] = (ushort)length;
					if (count == 4)
					{
						if (inSingleMappings)
						{
							layout.UnregisterAddin(values[0], values[0], RegistryQueue.activeNode, values[2]);
							count = 0;
						}
						else if (!inRangeMappings)
						{
							count = 0;
						}
					}
					if (count == 6)
					{
						if (inRangeMappings)
						{
							layout.UnregisterAddin(values[0], values[2], RegistryQueue.sessionEnabled, values[4]);
						}
						count = 0;
					}
				}
			}
			layout.InsertTemplate();
			return layout;
		}

		private static int ExtractDeployment(Stream stream, byte[] buffer)
		{
			int length = 0;
			int value = 0;
			bool started = false;
			while (length < buffer.Length)
			{
				value = stream.ReadByte();
				if (value == -1)
				{
					break;
				}
				if (value == 32 || value == 10 || value == 13 || value == 9)
				{
					if (!started)
					{
						continue;
					}
					break;
				}
				else
				{
					buffer[length++] = (byte)value;
					started = true;
				}
			}
			return length;
		}

		private static ushort CheckPath(byte[] data, int length)
		{
			ushort code = 0;
			if (length == 1)
			{
				code = (ushort)data[0];
			}
			else if (length == 2)
			{
				code = (ushort)(256 * (int)data[0] + (int)data[1]);
			}
			return code;
		}

		private static int JoinForm(byte[] data, int length)
		{
			int number = 0;
			int factor = 1;
			for (int i = length - 1; i >= 0; i--)
			{
				number += ((int)data[i] - 48) * factor;
				factor *= 10;
			}
			return number;
		}

		internal static EmulatorLayout RemoveCondition(string name)
		{
			EmulatorLayout result;
			if (name == IconManager.UpdateDrive(40546))
			{
				result = EmulatorLayout.UpdateQueue();
			}
			else if (name == IconManager.UpdateDrive(40579))
			{
				result = EmulatorLayout.BatchBuildCommand();
			}
			else if (name == IconManager.UpdateDrive(43624))
			{
				result = EmulatorLayout.DisableAddin();
			}
			else if (name == IconManager.UpdateDrive(43655) || name == IconManager.UpdateDrive(43977))
			{
				result = EmulatorLayout.ExtractAssistant();
			}
			else if (name == IconManager.UpdateDrive(40610) || name == IconManager.UpdateDrive(40647))
			{
				result = EmulatorLayout.DetachStore();
			}
			else if (name == IconManager.UpdateDrive(40684))
			{
				result = EmulatorLayout.QuoteMenuItem();
			}
			else if (name == IconManager.UpdateDrive(43686))
			{
				result = EmulatorLayout.LoadDeployment();
			}
			else if (name == IconManager.UpdateDrive(43711) || name == IconManager.UpdateDrive(43736))
			{
				result = EmulatorLayout.DisconnectXmlFile();
			}
			else if (name == IconManager.UpdateDrive(43761))
			{
				result = EmulatorLayout.JoinTeltanex();
			}
			else if (name == IconManager.UpdateDrive(43786))
			{
				result = EmulatorLayout.JoinDisk();
			}
			else if (name == IconManager.UpdateDrive(43811))
			{
				result = EmulatorLayout.CleanDeployment();
			}
			else if (name == IconManager.UpdateDrive(43838))
			{
				result = EmulatorLayout.EditMemory();
			}
			else if (name == IconManager.UpdateDrive(43865))
			{
				result = EmulatorLayout.CopyVector();
			}
			else if (name == IconManager.UpdateDrive(43892))
			{
				result = EmulatorLayout.JoinPartition();
			}
			else if (name == IconManager.UpdateDrive(43919))
			{
				result = EmulatorLayout.UnregisterView();
			}
			else if (name == IconManager.UpdateDrive(43948))
			{
				result = EmulatorLayout.ChangeDatabase();
			}
			else if (name == IconManager.UpdateDrive(44006))
			{
				result = EmulatorLayout.RemoveStore();
			}
			else if (name == IconManager.UpdateDrive(44035))
			{
				result = EmulatorLayout.AttachPage();
			}
			else if (name == IconManager.UpdateDrive(40389) || name == IconManager.UpdateDrive(44127))
			{
				result = EmulatorLayout.EditVector();
			}
			else if (name == IconManager.UpdateDrive(44064))
			{
				result = EmulatorLayout.IncreaseAddin();
			}
			else if (name == IconManager.UpdateDrive(44085))
			{
				result = EmulatorLayout.ShowMenu();
			}
			else if (name == IconManager.UpdateDrive(44106))
			{
				result = EmulatorLayout.RebuildQueue();
			}
			else if (name == IconManager.UpdateDrive(44150) || name == IconManager.UpdateDrive(44167))
			{
				result = EmulatorLayout.SavePane();
			}
			else if (name == IconManager.UpdateDrive(44184))
			{
				result = EmulatorLayout.CheckRegistry();
			}
			else
			{
				throw new NotSupportedException(IconManager.UpdateDrive(44219) + name + IconManager.UpdateDrive(44238));
			}
			return result;
		}
	}
}
