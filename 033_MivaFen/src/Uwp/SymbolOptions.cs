/*
 * A DeploymentProvider named "/WinAnsiExtEncoding" that keeps multi-character texts in its own map
 * and sends single-character texts to the base class.
 */
namespace MivaFen.Uwp
{
	using System.Collections.Generic;
	using Core.Cos;
	using Graphics.Fonts.Otf;

	internal class SymbolOptions : DeploymentProvider
	{
		private Dictionary<int, char[]> multiCharCodes;

		internal SymbolOptions()
		{
			this.multiCharCodes = new Dictionary<int, char[]>();
			this.name = "/WinAnsiExtEncoding";
		}

		internal override void ShowWindow(int code, string text)
		{
			if (text.Length == 1)
			{
				base.ShowWindow(code, text);
				return;
			}

			this.multiCharCodes[code] = text.ToCharArray();
		}

		/// <summary>
		/// The local map is checked first, so a multi-character entry wins over a base mapping.
		/// </summary>
		internal override char[] SaveConnection(int code)
		{
			if (this.multiCharCodes.ContainsKey(code))
			{
				return this.multiCharCodes[code];
			}

			return base.SaveConnection(code);
		}
	}
}
