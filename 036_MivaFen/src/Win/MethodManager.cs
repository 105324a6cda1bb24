/*
 * Holds one run of characters as four parallel arrays of equal length: a per-character value, the
 * code points, an RTL byte and ImageInfo glyph entries. It also keeps a run type and a flag. A run
 * is filled either from StreamDictionary objects or by copying a slice of another run's arrays.
 * BuildTextFile walks the RTL bytes and cuts the run into sub-runs in text order; each sub-run
 * copies its slice and takes the parent's run type.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;


namespace MivaFen.Win
{
	internal class MethodManager
	{
		private ComponentCollection runTypeRT;
		private byte[] generator;
		private int[] parentCaption;
		private int[] handlerEnabled;
		private ImageInfo[] urlInitialized;

		private bool colorDisposed;

		/// <summary>
		/// Uses only the first len entries of charProps and glyphIDs; if either array is shorter
		/// than len, the loop or Array.Copy throws.
		/// </summary>
		internal MethodManager(StreamDictionary[] charProps, ImageInfo[] glyphIDs, int len)
		{
			runTypeRT = ComponentCollection.generator;

			// Convert properties

			this.handlerEnabled = new int[len];
			this.parentCaption = new int[len];
			this.generator = new byte[len];

			for (int charOffset = 0; charOffset < this.handlerEnabled.Length; charOffset++)
			{
				this.parentCaption[charOffset] = charProps[charOffset].OrderView;
				this.handlerEnabled[charOffset] = charProps[charOffset].JoinSelection;
				this.generator[charOffset] = charProps[charOffset].BuildTextFile;
			}

			this.urlInitialized = new ImageInfo[len];
			Array.Copy(glyphIDs, 0, this.urlInitialized, 0, len);
		}

		/// <summary>
		/// Each array gets its own copy of entries offset through offset+len-1, so later writes to
		/// the source arrays do not reach this run.
		/// </summary>
		internal MethodManager(int[] offsets, int[] charProps, byte[] rtls, ImageInfo[] glyphIDs, int offset, int len)
		{
			runTypeRT = ComponentCollection.generator;

			this.parentCaption = new int[len];
			Array.Copy(offsets, offset, this.parentCaption, 0, len);

			this.handlerEnabled = new int[len];
			Array.Copy(charProps, offset, this.handlerEnabled, 0, len);

			this.generator = new byte[len];
			Array.Copy(rtls, offset, this.generator, 0, len);

			this.urlInitialized = new ImageInfo[len];
			Array.Copy(glyphIDs, offset, this.urlInitialized, 0, len);
		}

		internal ComponentCollection HideBuilder
		{
			get
			{
				return this.runTypeRT;
			}
			set
			{
				this.runTypeRT = value;
			}
		}

		internal byte[] ListProject
		{
			get
			{
				return this.generator;
			}
		}

		internal int[] FormatBookmark
		{
			get
			{
				return this.parentCaption;
			}
		}

		internal int[] SaveNode
		{
			get
			{
				return this.handlerEnabled;
			}
		}

		internal ImageInfo[] DeployAction
		{
			get
			{
				return this.urlInitialized;
			}
		}

		/// <summary>
		/// Adds FormatBookmark over every glyph entry; an empty run gives 0.
		/// </summary>
		internal double TestEmulator
		{
			get
			{
				double sum = 0d;
				for (int i = 0; i < this.urlInitialized.Length; i++)
				{
					sum += this.urlInitialized[i].FormatBookmark;
				}
				return sum;
			}
		}

		/// <summary>
		/// True only for a one-character run with a nonzero RTL byte, which is the shape
		/// BuildTextFile gives every RTL character.
		/// </summary>
		internal bool ClearEditor
		{
			get
			{
				return ((this.generator.Length == 1) && (this.generator[0] != 0));
			}
		}

		internal bool JoinActivity
		{
			get
			{
				return this.colorDisposed;
			}
			set
			{
				this.colorDisposed = value;
			}
		}

		/// <summary>
		/// For RTL bytes 0,0,1,1,0 the result is four runs: characters 0-1, then character 2,
		/// character 3 and character 4.
		/// </summary>
		internal System.Collections.Generic.List<MethodManager> BuildTextFile()
		{
			System.Collections.Generic.List<MethodManager> runs = new System.Collections.Generic.List<MethodManager>();

			int start = 0;
			int len = 0;

			// Break up into sub runs by RTL value

			for (int i = 0; i < this.handlerEnabled.Length; i++)
			{
				if (this.generator[i] != 0)
				{
					// RTL run.

					// Flush the previous run if it exists.

					if (len > 0)
					{
						MethodManager subRun = new MethodManager(this.parentCaption, this.handlerEnabled, this.generator, this.urlInitialized, start, len);
						subRun.JoinActivity = colorDisposed;
						subRun.runTypeRT = this.runTypeRT;
						runs.Add(subRun);
						// With len back at 0, the next zero byte records its own index as the new
						// start.
						len = 0;
					}

					// Each RTL char gets a run of its own.

					MethodManager ttaMathRun = new MethodManager(this.parentCaption, this.handlerEnabled, this.generator, this.urlInitialized, i, 1);
					ttaMathRun.runTypeRT = runTypeRT;
					runs.Add(ttaMathRun);
				}
				else
				{
					// LTR run. add the run to the current sub run.

					if (len == 0)
					{
						// Save the start of the LTR run.

						start = i;
					}
					len++;
				}
			}

			// A stretch that reaches the end has no RTL character after it to flush it, so it is
			// emitted here.
			if (len > 0)
			{
				MethodManager subRun = new MethodManager(this.parentCaption, this.handlerEnabled, this.generator, this.urlInitialized, start, len);
				subRun.JoinActivity = colorDisposed;
				subRun.runTypeRT = this.runTypeRT;
				runs.Add(subRun);
				len = 0;
			}

			return runs;
		}
	}
}
