/*
 * Wraps a dictionary container that starts with S set to MCD and a P dictionary holding one TF
 * string. It exposes string entries and an attached MethodLayout as properties.
 */
using System.Runtime.CompilerServices;
using MivaFen;
using MivaFen.Actions;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Interactive;
using MivaFen.Core.Objects;
using MivaFen.Core.Security;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
	internal class MenuContext
	{
		private PdfCosDictionaryContainer container;

		private MethodLayout layout;

		internal MenuContext()
		{
			container = new PdfCosDictionaryContainer();
			container[PdfNames.S] = PdfNames.MCD;
			PdfCosDictionary parameters = new PdfCosDictionary();
			parameters[PdfNames.TF] = new PdfCosString(ReferenceFactory.SelectSymbol(26405));
			container[PdfNames.P] = parameters;
		}

		/// <summary>
		/// Replacing the container does not carry over a layout's D entry that was already set, so
		/// set the container before the layout.
		/// </summary>
		internal PdfCosDictionaryContainer ResolvePage
		{
			get
			{
				return container;
			}
			set
			{
				container = value;
			}
		}

		/// <summary>
		/// The setter stores N as a string. The getter reads through CleanAssembly with an
		/// empty-string default for a missing entry.
		/// </summary>
		internal string ViewConnection
		{
			get
			{
				return container.CleanAssembly(ReferenceFactory.SelectSymbol(15867), "");
			}
			set
			{
				container[PdfNames.N] = new PdfCosString(value);
			}
		}

		public string IncreaseControl
		{
			get
			{
				return container.CleanAssembly(ReferenceFactory.SelectSymbol(26398), "");
			}
			set
			{
				container[PdfNames.CT] = new PdfCosString(value);
			}
		}

		/// <summary>
		/// D receives whatever layout.ResolvePage returned when this setter ran, and assigning null
		/// sets D to null.
		/// </summary>
		internal MethodLayout ViewQueue
		{
			get
			{
				return layout;
			}
			set
			{
				layout = value;
				if (layout != null)
				{
					container[PdfNames.D] = layout.ResolvePage;
				}
				else
				{
					container[PdfNames.D] = null;
				}
			}
		}
	}
}
