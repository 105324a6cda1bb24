/*
 * Wraps one text run and its font for PDF output. It trims the run, measures its width with the
 * font, breaks it into lines for a layout width, encodes it into a stream, and splits it into
 * word, space and newline pieces. Each piece from JoinMenu is a new OutlineService that shares the
 * same font and is tagged by kind.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

using _Scope = MivaFen.Xamarin.iOS.AspectScope;
using _Worker = MivaFen.Xamarin.iOS.PluginScope;
using _Cache = MivaFen.Xamarin.iOS.ActivatorDictionary;
using _Info = MivaFen.Xamarin.iOS.ActivatorInfo;
using _AspectParent = MivaFen.Xamarin.iOS.TextFileSettings;
using _AbstractItem = MivaFen.Xamarin.iOS.PartitionHelper;


namespace MivaFen.Xamarin.iOS
{
	
	internal class OutlineService : _Scope
	{
		
		internal OutlineService(string text, PdfFont font):base(text, font)
		{
			this.rootQuery = _Cache.urlCount;
		}

	
		internal override void AddMemory(char[] trimChars)
		{
			this.childPath = this.childPath.TrimStart(trimChars);
		}

		internal override void ClearDockingPane(char[] trimChars)
		{
			this.childPath = this.childPath.TrimEnd(trimChars);
		}

		internal override double ExtractTreeNode(bool flag)
		{
			return firstId.SelectDevice(this.childPath);
		}

		internal override PdfTextLineCollection SplitControl(PdfStringLayoutOptions layoutOptions)
		{
			if (layoutOptions == null)
			{
				throw new ArgumentNullException(_Info.CheckClient(82034));
			}

			if (layoutOptions.Width <= 0)
			{
				throw new ArgumentOutOfRangeException(_Info.CheckClient(82093));
			}
			List<PdfTextLine> lines = new List<PdfTextLine>();
			var parts = _AbstractItem.TestPage(this.childPath, firstId, layoutOptions);
			for (int i = 0; i < parts.Count; i++)
			{
				// Each line gets a rectangle at the origin. Its width is the line's measured
				// width, and its height comes from the font's PublishTemplate.
				PdfTextLine line = new _AspectParent(parts[i], firstId, new PdfVisualRectangle(0, 0, firstId.SelectDevice(parts[i]), firstId.PublishTemplate));
				lines.Add(line);
			}
			return new PdfTextLineCollection(lines);
		}
		

		internal override bool JoinToolbar(System.IO.Stream stream, byte[] firstBuffer, byte[] secondBuffer, double width)
		{
			byte[] bytes = null;
			// Trailing whitespace is dropped before encoding. A positive width selects the font's
			// width-bounded encoding, otherwise the text is encoded whole.
			var text = this.childPath.TrimEnd();
			if (width > 0)
			{
				bytes = firstId.DisconnectClient(text, width, firstId.SplitQueue);
			}
			else
			{
				bytes = firstId.RegisterActivity(text, firstId.SplitQueue);
			}
			_Worker.CheckForm(stream, bytes);
			return false;
		}

		internal override List<_Scope> JoinMenu()
		{
			List<_Scope> items = new List<_Scope>();
			OutlineService item;
			int start = 0, length = 0, i = 0;
			// Each space or newline ends the current word and becomes its own one-character item,
			// so "ab  c" yields "ab", " ", " ", "c". Other characters, such as tabs, stay inside
			// words, and an empty string yields an empty list.
			while (i < this.childPath.Length)
			{
				if ((childPath[i] == ' ') || (childPath[i] == '\n'))
				{
					if (length > 0)
					{
						item = new OutlineService(this.childPath.Substring(start, length), firstId);
						item.BatchBuildVector = _Cache.urlCount;
						items.Add(item);
						length = 0;
					}
					item = new OutlineService(this.childPath.Substring(i, 1), firstId);
					item.BatchBuildVector = ((this.childPath[i] == ' ') ? _Cache.wrapperHeader : _Cache.syncObjectCollection);
					items.Add(item);
				}
				else
				{
					if (length == 0)
					{
						start = i;
					}
					length++;
				}
			i++;
			}
			
			// Adds the last word when no separator closed it.
			if (length > 0)
			{
				item = new OutlineService(this.childPath.Substring(start, length), firstId);
				item.BatchBuildVector = _Cache.urlCount;
				items.Add(item);
			}
		return items;
		}
	}
}
