/*
 * Wraps a SolutionManager, which loads a font by name, and passes most font queries straight to
 * it. EditSolution must run first: it creates the manager, loads the font and copies two of its
 * computed values into this object's fields. Until then currentKeywords is null, and every
 * delegating member throws. DeployPath is the one extra step: it pulls the raw bytes of one table
 * out of the loaded font and parses them into a MethodEditor.
 */
namespace MivaFen.Render.Win
{
	using System.IO;
	using MivaFen.Graphics.Fonts.Otf;
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.Core.Fonts;


	class ReferenceStack : DirectoryToken
	{
		/// <summary>
		/// Created only in EditSolution. Each call replaces it with a fresh manager.
		/// </summary>
		private SolutionManager currentKeywords;


		public ReferenceStack()
		{
		}


		override internal OtfEncodingRecordTable[] IncreaseQueue
		{
			get
			{
				return this.currentKeywords.IncreaseQueue;
			}
		}


		internal PathStream OrderPackage
		{
			get
			{
				return PathStream.captionLength;
			}
		}


		internal override OtfEncodingRecordTable DetachBookmark
		{
			get
			{
				return this.currentKeywords.DetachBookmark;
			}
			set
			{
				this.currentKeywords.DetachBookmark = value;
			}
		}


		/// <summary>
		/// Always returns true. Any load failure surfaces as an exception from the manager.
		/// SaveTeltanex and DetachToolbox are read after loading, so base-class code sees the
		/// values of the font just loaded.
		/// </summary>
		internal bool EditSolution(string captionLength)
		{
			this.currentKeywords = new SolutionManager();

			this.currentKeywords.EditSolution(captionLength);

			this.timerCount = this.currentKeywords.SaveTeltanex;
			this.syncObjectDisposed = this.currentKeywords.DetachToolbox;

			return true;
		}


		/// <summary>
		/// Returns null when the font has no table with this tag. Otherwise it hands the table's
		/// raw bytes to a new MethodEditor through a MemoryStream.
		/// </summary>
		internal MethodEditor DeployPath()
		{
			MethodEditor cmap = null;

			OtfTable cmapTable = this.currentKeywords.ExtractContext.GetFontTable(1128678944);
			if (cmapTable != null)
			{
				cmap = new MethodEditor();
				cmap.EditSolution(new MemoryStream(cmapTable.TableData), true);
			}

			return cmap;
		}


		override internal int GenerateAction(string captionLength)
		{
			return this.currentKeywords.GenerateAction(captionLength);
		}


		override internal int SplitMethod(int captionLength)
		{
			return this.currentKeywords.SplitMethod(captionLength);
		}


		/// <summary>
		/// Glyph index 0 is always turned into -1 here. SolutionManager's own override skips that
		/// swap when certain QuoteDeployment flags are set.
		/// </summary>
		override protected GlyphDefinition SelectTextFile(int captionLength, double previousUrl, ExtensibleGraphicPath childCancel)
		{
			NodeContext connectionToFactory = new NodeContext(this.currentKeywords);
			if (captionLength == 0)
			{
				captionLength = -1;
			}

			return connectionToFactory.ConnectConnection(captionLength, QuoteDeployment.UnregisterDeployment, previousUrl, childCancel);
		}


		override internal int CopyComponent(int captionLength)
		{
			return this.currentKeywords.CopyComponent(captionLength);
		}
	}
}
