/*
 * Holds the mutable positioning record for one glyph: original and current advances, x and y
 * offsets, and attachment chain and type. TemplateLoader compares the current x advance with the
 * original one to see how far positioning moved it.
 */
namespace MivaFen.Mono
{
	internal class SymbolOptions
	{
		private int originalAdvance;

		private int xAdvance;

		private int yAdvance;

		private int xOffset;

		private int yOffset;

		private short attachChain;

		private byte attachType;

		internal int NavigateImage
		{
			get
			{
				return this.originalAdvance;
			}
			set
			{
				this.originalAdvance = value;
			}
		}

		internal int SearchBitmap
		{
			get
			{
				return this.xAdvance;
			}
			set
			{
				this.xAdvance = value;
			}
		}

		internal int AllocateProject
		{
			get
			{
				return this.yAdvance;
			}
			set
			{
				this.yAdvance = value;
			}
		}

		internal int ReplacePane
		{
			get
			{
				return this.xOffset;
			}
			set
			{
				this.xOffset = value;
			}
		}

		/// <summary>
		/// Y offset; TemplateLoader writes any glyph with a nonzero value separately, with explicit
		/// moves around it.
		/// </summary>
		internal int ConnectDrive
		{
			get
			{
				return this.yOffset;
			}
			set
			{
				this.yOffset = value;
			}
		}

		internal short ShowBuilder
		{
			get
			{
				return this.attachChain;
			}
			set
			{
				this.attachChain = value;
			}
		}

		internal byte EnableDirectory
		{
			get
			{
				return this.attachType;
			}
			set
			{
				this.attachType = value;
			}
		}

		/// <summary>
		/// Resets everything except the original advance, so the unadjusted value survives a reset.
		/// </summary>
		internal void ViewOutline()
		{
			this.xAdvance = 0;
			this.yAdvance = 0;
			this.xOffset = 0;
			this.yOffset = 0;
			this.attachChain = 0;
			this.attachType = 0;
		}

		public override string ToString()
		{
			return string.Format(ResourceList.FindBuilder(81724), this.xOffset, this.yOffset, this.xAdvance, this.yAdvance);
		}
	}
}
