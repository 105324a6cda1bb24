/*
 * Base table type whose virtual members give defaults: FormatFile returns -1, ToggleConnection
 * returns null, and IncreaseAssembly and TestIcon throw NotSupportedException unless overridden.
 */
using System;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class MenuInfo : OtfTable
	{
		private Int32 handlerSet;

		public MenuInfo()
			: base()
		{

		}

		internal Int32 SelectWindow
		{
			get
			{
				return handlerSet;
			}
			set
			{
				handlerSet = value;
			}
		}

		internal virtual bool IncreaseAssembly()
		{
			throw new NotSupportedException();
		}

		internal virtual bool TestIcon(int glyph)
		{
			throw new NotSupportedException();
		}

		internal virtual int FormatFile(int glyph)
		{
			return -1;
		}

		internal virtual UInt16[] ToggleConnection(params UInt16[] glyphs)
		{
			return null;
		}
	}
}
