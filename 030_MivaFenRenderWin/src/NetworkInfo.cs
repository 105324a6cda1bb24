/*
 * Holds two long values and a long array behind settable properties, with no logic of its own.
 */
using MivaFen.Core;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
	internal class NetworkInfo
	{
		private long nextPropStore = 0;
		private long currentNames = 0;
		/// <summary>
		/// Null until RebuildDevice is assigned.
		/// </summary>
		private long[] firstLock;

		public NetworkInfo()
		{
		}

		internal long ViewConfig
		{
			get
			{
				return this.nextPropStore;
			}
			set
			{
				this.nextPropStore = value;
			}
		}

		internal long RegisterServer
		{
			get
			{
				return this.currentNames;
			}
			set
			{
				this.currentNames = value;
			}
		}

		internal long[] RebuildDevice
		{
			get
			{
				return this.firstLock;
			}
			set
			{
				this.firstLock = value;
			}
		}
	}
}
