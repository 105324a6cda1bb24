/*
 * Base and factory for subtables whose leading format number selects one of three parsers.
 * EnableFunction peeks at the format, rewinds, dispatches, and then stamps the result with that
 * format and the ImageEditor context. ComponentSerializer later reads that context through
 * ConnectBitmap.
 */
namespace MivaFen.Wpf
{
	internal class ImageProvider : ActivatorScope
	{
		protected ushort outputHeader;

		private ImageEditor childId;

		public ImageProvider()
		{
		}

		internal ushort ViewProject
		{
			get
			{
				return this.outputHeader;
			}
			set
			{
				this.outputHeader = value;
			}
		}

		protected ImageEditor ConnectBitmap
		{
			get
			{
				return this.childId;
			}
			set
			{
				this.childId = value;
			}
		}

		internal static ImageProvider EnableFunction(System.IO.Stream valuesEnabled, ImageEditor optionsCollection)
		{
			long position = valuesEnabled.Position;
			ImageProvider componentSerializer = null;
			bool flag = true;
			// A local flag, not an object's isValid, so a failed read here only stops dispatch and
			// null is returned.
			ushort num = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractLine(valuesEnabled, ref flag);
			if (flag)
			{
				// Rewinds over the ushort just read, so each parser starts at the subtable start
				// and measures its offsets from there.
				long pagePrevious = valuesEnabled.Seek((long)-2, System.IO.SeekOrigin.Current);
				switch (num)
				{
					case 1:
					{
						componentSerializer = DirectoryScope.RebuildBitmap(valuesEnabled);
						break;
					}
					case 2:
					{
						componentSerializer = SymbolTree.ReplaceFunction(valuesEnabled);
						break;
					}
					case 3:
					{
						componentSerializer = ComponentSerializer.CloneTextFile(valuesEnabled);
						break;
					}
				}
			}
			// Unrecognised formats produce null rather than an exception.
			if (componentSerializer != null)
			{
				componentSerializer.childId = optionsCollection;
				componentSerializer.outputHeader = num;
			}
			return componentSerializer;
		}

		/// <summary>
		/// The base implementation returns null, not the input array.
		/// </summary>
		internal override ushort[] UncheckToolbar(params ushort[] valuesEnabled)
		{
			return null;
		}

		public override string ToString()
		{
			return AssemblyDesigner.ViewDomain(131609);
		}
	}
}
