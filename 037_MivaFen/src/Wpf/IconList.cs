/*
 * Parses one of two formats of a value-mapping subtable and applies it to single ushort values.
 * Format 1 stores a signed delta that is added to the input. Format 2 stores replacement values
 * indexed by the position PathList reports for the input. Both formats carry an offset, relative
 * to the subtable start, to that PathList. Any other format number marks the table invalid.
 */
namespace MivaFen.Wpf
{
	internal class IconList : ActivatorScope
	{
		private ushort outputHeader;

		private ushort namesLength;

		private PathList handlerCache;

		private short rootTimer;

		private ushort uriList;

		private int[] userDataToken;

		public IconList()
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

		internal ushort ToggleSymbol
		{
			get
			{
				return this.namesLength;
			}
			set
			{
				this.namesLength = value;
			}
		}

		internal PathList DetachMenu
		{
			get
			{
				return this.handlerCache;
			}
			set
			{
				this.handlerCache = value;
			}
		}

		internal short FindPackage
		{
			get
			{
				return this.rootTimer;
			}
			set
			{
				this.rootTimer = value;
			}
		}

		internal ushort EditServer
		{
			get
			{
				return this.uriList;
			}
			set
			{
				this.uriList = value;
			}
		}

		internal int[] SaveStub
		{
			get
			{
				return this.userDataToken;
			}
			set
			{
				this.userDataToken = value;
			}
		}

		internal static IconList EnableFunction(System.IO.Stream valuesEnabled)
		{
			long position = valuesEnabled.Position;
			IconList iconList = new IconList();
			iconList.outputHeader = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractLine(valuesEnabled, ref iconList.isValid);
			iconList.namesLength = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractLine(valuesEnabled, ref iconList.isValid);
			ushort num = iconList.outputHeader;
			// Both format fields are already read, so both branches continue from just after the
			// first two ushorts.
			if (num != 1)
			{
				if (num != 2)
				{
					iconList.isValid = false;
				}
				else
				{
					iconList.uriList = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractLine(valuesEnabled, ref iconList.isValid);
					iconList.userDataToken = new int[iconList.uriList];
					MivaFen.Graphics.Fonts.Otf.OtfTable.GenerateComponent(valuesEnabled, iconList.userDataToken, ref iconList.isValid);
				}
			}
			else
			{
				// A signed short, later used by ToggleSelection as the delta for format 1.
				iconList.rootTimer = MivaFen.Graphics.Fonts.Otf.OtfTable.GenerateReference(valuesEnabled, ref iconList.isValid);
			}
			// An offset of 0 leaves handlerCache null, which ToggleSelection treats in format 2 as
			// a pass-through.
			if (iconList.namesLength > 0)
			{
				long pagePrevious = valuesEnabled.Seek(position + (long)iconList.namesLength, System.IO.SeekOrigin.Begin);
				iconList.handlerCache = PathList.EnableFunction(valuesEnabled);
			}
			return iconList;
		}

		internal override bool CleanNetwork(int valuesEnabled)
		{
			return this.handlerCache.CleanNetwork(valuesEnabled);
		}

		/// <summary>
		/// Format 1 adds the delta without consulting PathList: 100 with a delta of -3 gives 97. In
		/// format 2, a PathList index of 1 with replacements [40, 41] gives 41. An index of -1 or
		/// past the array returns the input, and so does any other format.
		/// </summary>
		internal override int ToggleSelection(int valuesEnabled)
		{
			int num;
			int num1 = valuesEnabled;
			ushort num2 = this.outputHeader;
			if (num2 != 1)
			{
				if (num2 == 2)
				{
					if (this.handlerCache != null)
					{
						int num3 = this.handlerCache.BatchBuildWindow(valuesEnabled);
						if (num3 >= 0 && num3 < (int)this.userDataToken.Length)
						{
							int num4 = this.userDataToken[num3];
							num = num4;
							num1 = num4;
						}
						else
						{
							num = num1;
						}
						return num;
					}
				}
			}
			else
			{
				num1 = valuesEnabled + this.rootTimer;
			}
			num = num1;
			return num;
		}

		/// <summary>
		/// Rewrites the array in place and returns that same instance. The ushort cast wraps, so
		/// 65535 plus a delta of 1 becomes 0.
		/// </summary>
		internal override ushort[] UncheckToolbar(params ushort[] valuesEnabled)
		{
			for (int i = 0; i < (int)valuesEnabled.Length; i++)
			{
				valuesEnabled[i] = (ushort)this.ToggleSelection((int)valuesEnabled[i]);
			}
			return valuesEnabled;
		}

		public override string ToString()
		{
			return AssemblyDesigner.ViewDomain(132378);
		}
	}
}
