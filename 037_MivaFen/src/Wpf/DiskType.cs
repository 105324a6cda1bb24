/*
 * Maps character codes to text and keeps an integer state for each code, behind the PageHelper
 * interface. Built from a DeviceCollection, it copies that encoding's text for codes 0–255 and
 * gives each code state 1. Built from a ClientType, it makes SelectFunction record state 2 for
 * every code. ResolveSolution and UnregisterTreeNode read the state, CopyDevice adds text, and
 * OpenToolbar returns text with some single-character substitutions. Reverse lookups and byte
 * conversions give -1, null or 0.
 */
using System.Collections.Generic;

namespace MivaFen.Wpf
{
	internal class DiskType : PageHelper
	{
		internal DiskType()
		{
			this.firstVersion = new Dictionary<int, string>();
			this.currentLine = new Dictionary<int, int>();
		}

		/// <summary>
		/// Any other encoding type leaves both maps empty and variableInstance at -1.
		/// </summary>
		internal DiskType(MivaFen.Core.Encodings.PdfEncoding handlerHeader) : this()
		{
			DeviceCollection deviceCollection = handlerHeader as DeviceCollection;
			if (deviceCollection != null)
			{
				char[] array = null;
				for (int i = 0; i < 256; i++)
				{
					array = deviceCollection.OpenToolbar(i);
					this.firstVersion[i] = new string(array);
					this.currentLine[i] = 1;
				}
			}
			else if (handlerHeader is ClientType)
			{
				this.variableInstance = 2;
			}
		}

		internal bool ReduceDisk
		{
			get
			{
				// True when no code has text, as after the parameterless constructor.
				return this.firstVersion.Count == 0;
			}
		}

		internal bool ResolveSolution(int handlerHeader)
		{
			bool result = false;
			// An unknown code gives false. State 1 is enough on its own, and any other state also
			// needs stored text.
			if (this.currentLine.ContainsKey(handlerHeader))
			{
				if (this.currentLine[handlerHeader] == 1)
				{
					result = true;
				}
				else
				{
					result = this.firstVersion.ContainsKey(handlerHeader);
				}
			}
			return result;
		}

		internal bool UnregisterTreeNode(int handlerHeader)
		{
			bool result = false;
			if (this.currentLine.ContainsKey(handlerHeader))
			{
				if (this.currentLine[handlerHeader] == 2)
				{
					result = true;
				}
			}
			return result;
		}

		internal void SelectFunction(int handlerHeader, int timerID)
		{
			// At -1 there is no override, so the caller's value is stored. A ClientType source
			// replaces it with 2.
			if (this.variableInstance == -1)
			{
				this.currentLine[handlerHeader] = timerID;
			}
			else
			{
				this.currentLine[handlerHeader] = this.variableInstance;
			}
		}

		internal override void CopyDevice(int handlerHeader, string timerID)
		{
			this.firstVersion[handlerHeader] = timerID;
		}

		internal override int OpenDevice(char handlerHeader)
		{
			return -1;
		}

		internal override char[] OpenToolbar(int handlerHeader)
		{
			string text = "";
			if (this.firstVersion.ContainsKey(handlerHeader))
			{
				text = this.firstVersion[handlerHeader];
			}
			// For code 0, one specific string counts as having no text.
			if (handlerHeader == 0)
			{
				if (text == MemoryInfo.BatchBuildMethod(127166))
				{
					text = "";
				}
			}
			if (text != null)
			{
				int length = text.Length;
				// Each single character U+FB00–U+FB06 is replaced by a string from
				// MemoryInfo.BatchBuildMethod, and any other text is returned unchanged.
				if (length == 1)
				{
					switch (text[0])
					{
						case 'ﬀ':
						{
							text = MemoryInfo.BatchBuildMethod(499832);
							break;
						}
						case 'ﬁ':
						{
							text = MemoryInfo.BatchBuildMethod(129452);
							break;
						}
						case 'ﬂ':
						{
							text = MemoryInfo.BatchBuildMethod(129457);
							break;
						}
						case 'ﬃ':
						{
							text = MemoryInfo.BatchBuildMethod(499837);
							break;
						}
						case 'ﬄ':
						{
							text = MemoryInfo.BatchBuildMethod(499844);
							break;
						}
						case 'ﬅ':
						{
							text = MemoryInfo.BatchBuildMethod(608100);
							break;
						}
						case 'ﬆ':
						{
							text = MemoryInfo.BatchBuildMethod(499851);
							break;
						}
					}
				}
			}
			return text.ToCharArray();
		}

		internal override byte[] SaveQueue(string handlerHeader)
		{
			return null;
		}

		internal override int SaveQueue(string handlerHeader, byte[] timerID, int uriMap)
		{
			return 0;
		}

		internal override string ToggleAspect(byte[] handlerHeader, int timerID, int uriMap)
		{
			return null;
		}

		private Dictionary<int, string> firstVersion;

		private Dictionary<int, int> currentLine;

		private int variableInstance = -1;
	}
}
