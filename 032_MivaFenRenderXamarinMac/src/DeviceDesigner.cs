/*
 * Wraps a TreeNodeHelper font program built from a font name. BuildNode creates it and copies its
 * scale and bounding box into the inherited fields. The other members forward encoding, name and
 * code lookups to it, and RegistryQueue draws its outlines. Each forwarding member dereferences
 * fontProgram, so BuildNode must run first.
 */
using MivaFen.Rendering.Core;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class DeviceDesigner : ControlConverter
	{
		TreeNodeHelper fontProgram;

		public DeviceDesigner()
		{
		}

		internal override OtfEncodingRecordTable[] SortStore
		{
			get
			{
				return fontProgram.SortStore;
			}
		}


		internal override string[] TestDisk
		{
			get
			{
				return fontProgram.TestDisk;
			}
			set
			{
				fontProgram.TestDisk = value;
			}
		}

		internal void BuildNode(string fontName)
		{
			fontProgram = new TreeNodeHelper();

			// The name held at position 4 of the standard-14 list is loaded from the entry at
			// position 5 instead; every other name passes through unchanged.
			if (fontName == large_fonts.adobe_std14[4])
			{
				fontProgram.BuildNode(large_fonts.adobe_std14[5]);
			}
			else
			{
				fontProgram.BuildNode(fontName);
			}

			// Gives the program a fresh 256-slot name array, one slot per single-byte code,
			// matching RegistryQueue's limit of codes below 256.
			fontProgram.TestDisk = new string[256];

			pathID = fontProgram.IncreaseAction;
			colorDisposed = fontProgram.SortWindow;

		}

		internal BuilderStack RemoveSymbol()
		{
			return null;
		}

		internal MethodCollection AllocateAssembly
		{
			get
			{
				return MethodCollection.firstValues;
			}
		}

		internal override int InsertProject(string glyphName)
		{
			return fontProgram.InsertProject(glyphName);
		}

		internal override int DisableAssembly(int code)
		{
			return fontProgram.DisableAssembly(code);
		}

		/// <summary>
		/// The size argument is not used; RegistryQueue scales by the program's own units instead.
		/// </summary>
		protected override GlyphDefinition ResolveClient(int glyphCode, double size, ExtensibleGraphicPath path)
		{
			RegistryQueue builder = new RegistryQueue(fontProgram);
			return builder.AttachToolbar(glyphCode, path);
		}
	}
}
