/*
 * Loads a font into an EmulatorConverter and serves its encoding tables, name slots and code
 * lookups as a CommandSet. Glyph outlines are built on request by a NetworkCollection over the
 * same converter. ExtractStream creates the converter, so it must run before any other member;
 * until then the field is null and each delegating member throws.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Type3;
using MivaFen.Graphics.Images;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class ControlQueue : CommandSet
	{
		/// <summary>
		/// Created anew by each ExtractStream call, replacing any earlier converter.
		/// </summary>
		private EmulatorConverter userDataDisposed;

		internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] UpdateView
		{
			get { return this.userDataDisposed.UpdateView; }
		}

		internal override string[] PublishQueue
		{
			get
			{
				return this.userDataDisposed.PublishQueue;
			}

			set
			{
				this.userDataDisposed.PublishQueue = value;
			}
		}

		internal void ExtractStream(string fontHeader)
    	{
			this.userDataDisposed = new EmulatorConverter();
			// One specific name is swapped for another before loading; any other value is loaded
			// as given.
			if (fontHeader == SolutionLayout.ReplaceView(44615))
			{
				this.userDataDisposed.ExtractStream(SolutionLayout.ReplaceView(44646));
			}
			else
			{
				this.userDataDisposed.ExtractStream(fontHeader);
			}

			// Overwrites whatever name slots the load produced with 256 null entries.
			this.userDataDisposed.PublishQueue = new string[256];
			this.firstFont = this.userDataDisposed.PrintToolbox;
			this.nextId = this.userDataDisposed.SortToolbar;
		}

		internal EditorDesigner FreeAspect()
		{
            return null;
		}

		internal PartitionTree UnregisterPlugin
		{
			get
			{
				return PartitionTree.reasonPosition;
			}
		}

		internal override int ClearDrive(string fontHeader)
		{
			return this.userDataDisposed.ClearDrive(fontHeader);
		}

		internal override int NavigatePartition(int fontHeader)
		{
			return this.userDataDisposed.NavigatePartition(fontHeader);
		}

		protected override GlyphDefinition DisableEmulator(int fontHeader, double reasonPosition, ExtensibleGraphicPath messageToken)
		{
			// Built per glyph; it shares the loaded converter, so it reads the current font's
			// data.
			NetworkCollection type3Font = new NetworkCollection(this.userDataDisposed);
			return type3Font.ReplaceView(fontHeader, messageToken);
		}
	}
}
