/*
 * Keeps text and a kind number for each character code. These are filled either from an encoding
 * at construction or later through ResolveConfig and NavigateView. Built from an XmlFileResolver,
 * codes 0 to 255 get that resolver's text and kind 1. Built from a MenuItemAttribute, NavigateView
 * then stores kind 2 whatever kind it is given. FormatOutline and RegisterMethod query the kinds,
 * and IncreaseControl returns the stored text with some single characters swapped.
 */
using System.Collections.Generic;

using MivaFen.Core.Encodings;

namespace MivaFen.Win
{
	internal class FileSite: SelectionCollection
	{
		private Dictionary<int, int> codeKinds;
		private Dictionary<int, string> codeTexts;
		/// <summary>
		/// -1 means no kind is forced, so NavigateView stores the caller's kind.
		/// </summary>
		private int forcedKind = -1;

		internal FileSite()
		{
			this.codeTexts = new Dictionary<int,string>();
			this.codeKinds = new Dictionary<int,int>();
		}

		internal FileSite(PdfEncoding encoding): this()
		{
			XmlFileResolver resolver = encoding as XmlFileResolver;
			if(resolver != null)
			{
				char[] chars = null;
				for(int code = 0; code < 256; code++)
				{
					chars = resolver.IncreaseControl(code);
					codeTexts[code] = new string(chars);
					codeKinds[code] = 1;
				}
			}
			else if(encoding is MenuItemAttribute)
			{
				this.forcedKind = 2;
			}
		}

		internal bool AddVector
		{
			get
			{
				// True only while no text has been stored for any code.
				return (codeTexts.Count == 0);
			}
		}

		internal bool FormatOutline(int code)
		{
			bool result = false;
			if(codeKinds.ContainsKey(code))
			{
				if(codeKinds[code] == 1)
				{
					result = true;
				}
				else
				{
					// A code with any kind other than 1 counts only if text is also registered for
					// it.
					result = codeTexts.ContainsKey(code);
				}
			}
			return result;
		}

		internal bool RegisterMethod(int code)
		{
			bool result = false;
			if(codeKinds.ContainsKey(code) && codeKinds[code] == 2)
			{
				result = true;
			}
			return result;
		}

		internal void NavigateView(int code, int kind)
		{
			if(this.forcedKind == -1)
			{
				codeKinds[code] = kind;
			}
			else
			{
				codeKinds[code] = this.forcedKind;
			}
		}

		internal override void ResolveConfig(int code, string text)
		{
			codeTexts[code] = text;

		}

		internal override int NavigateMemory(char character)
		{
			return -1;
		}

		internal override char[] IncreaseControl(int code)
		{
			string text = "";
			if(codeTexts.ContainsKey(code))
			{
				text = codeTexts[code];
			}
			if(code == 0)
			{
				// For code 0 only, one particular stored value is cleared to an empty string.
				if(text == ProcessAttribute.JoinLine(159811))
				{
					text = "";
				}
			}
			if(text != null)
			{
				int length = text.Length;
				if(length == 1)
				{
					// Only a lone character from U+FB00 to U+FB06 is replaced; longer or other
					// texts pass unchanged.
					switch(text[0])
					{
						case '\uFB00':
							text = ProcessAttribute.JoinLine(532732);
						break;
						case '\uFB01':
							text = ProcessAttribute.JoinLine(162263);
						break;
						case '\uFB02':
							text = ProcessAttribute.JoinLine(162268);
						break;
						case '\uFB03':
							text = ProcessAttribute.JoinLine(532737);
						break;
						case '\uFB04':
							text = ProcessAttribute.JoinLine(532744);
						break;
						case '\uFB05':
							text = ProcessAttribute.JoinLine(641786);
						break;
						case '\uFB06':
							text = ProcessAttribute.JoinLine(532751);
						break;

					}

				}

			}
			return text.ToCharArray();
		}

		internal override byte[] OrderOptions(string text)
		{
			return null;
		}

		internal override int OrderOptions(string text, byte[] buffer, int offset)
		{
			return 0;
		}

		internal override string ListFile(byte[] buffer, int offset, int count)
		{
			return null;
		}
	}
}
