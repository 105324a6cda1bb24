/*
 * Parses a matching record that holds three lists of PathList matchers plus pairs of indices
 * naming further lookups, and applies it to a ushort array. CloneTextFile reads the header and all
 * three offset lists first. It then seeks to each non-zero offset, relative to the record start,
 * to parse the matchers. UncheckToolbar walks the input left to right. Where the uriHeader list
 * matches at a position, parentManager matches the values before it and managerSet matches the
 * values after the run, the run is rewritten through RegistryList entries reached via
 * ConnectBitmap. ConnectBitmap is set by ImageProvider.EnableFunction after parsing.
 */
namespace MivaFen.Wpf
{
	internal class ComponentSerializer : ImageProvider
	{
		private PathList[] parentManager;

		private PathList[] uriHeader;

		private PathList[] managerSet;

		private int[] activeGenerator;

		internal ComponentSerializer()
		{
		}

		internal PathList[] UnregisterBuilder
		{
			get
			{
				return this.parentManager;
			}
		}

		internal PathList[] PrintToolbox
		{
			get
			{
				return this.uriHeader;
			}
		}

		internal PathList[] PrintDomain
		{
			get
			{
				return this.managerSet;
			}
		}

		internal int[] EnableRegistry
		{
			get
			{
				return this.activeGenerator;
			}
		}

		internal static ComponentSerializer CloneTextFile(System.IO.Stream valuesEnabled)
		{
			long position = valuesEnabled.Position;
			ComponentSerializer componentSerializer = new ComponentSerializer();
			// ImageProvider.EnableFunction rewinds two bytes before calling here, so this re-reads
			// the format value it dispatched on.
			componentSerializer.outputHeader = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractLine(valuesEnabled, ref componentSerializer.isValid);
			ushort num = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractLine(valuesEnabled, ref componentSerializer.isValid);
			ushort[] numArray = new ushort[num];
			MivaFen.Graphics.Fonts.Otf.OtfTable.GenerateComponent(valuesEnabled, numArray, ref componentSerializer.isValid);
			componentSerializer.parentManager = new PathList[num];
			ushort num1 = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractLine(valuesEnabled, ref componentSerializer.isValid);
			ushort[] numArray1 = new ushort[num1];
			MivaFen.Graphics.Fonts.Otf.OtfTable.GenerateComponent(valuesEnabled, numArray1, ref componentSerializer.isValid);
			componentSerializer.uriHeader = new PathList[num1];
			ushort num2 = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractLine(valuesEnabled, ref componentSerializer.isValid);
			ushort[] numArray2 = new ushort[num2];
			MivaFen.Graphics.Fonts.Otf.OtfTable.GenerateComponent(valuesEnabled, numArray2, ref componentSerializer.isValid);
			componentSerializer.managerSet = new PathList[num2];
			ushort num3 = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractLine(valuesEnabled, ref componentSerializer.isValid);
			// Each count unit covers two ints, filled by AddStream; the pairs are consumed two at
			// a time in UncheckToolbar.
			componentSerializer.activeGenerator = new int[num3 * 2];
			MivaFen.Graphics.Fonts.Otf.OtfTable.AddStream(valuesEnabled, componentSerializer.activeGenerator, ref componentSerializer.isValid);
			for (int i = 0; i < num; i++)
			{
				// An offset of 0 leaves that matcher slot null.
				if (numArray[i] > 0)
				{
					long num4 = valuesEnabled.Seek(position + (long)numArray[i], System.IO.SeekOrigin.Begin);
					componentSerializer.parentManager[i] = PathList.EnableFunction(valuesEnabled);
				}
			}
			for (int j = 0; j < num1; j++)
			{
				if (numArray1[j] > 0)
				{
					long num5 = valuesEnabled.Seek(position + (long)numArray1[j], System.IO.SeekOrigin.Begin);
					componentSerializer.uriHeader[j] = PathList.EnableFunction(valuesEnabled);
				}
			}
			for (int k = 0; k < num2; k++)
			{
				if (numArray2[k] > 0)
				{
					long num6 = valuesEnabled.Seek(position + (long)numArray2[k], System.IO.SeekOrigin.Begin);
					componentSerializer.managerSet[k] = PathList.EnableFunction(valuesEnabled);
				}
			}
			return componentSerializer;
		}

		internal override ushort[] UncheckToolbar(params ushort[] valuesEnabled)
		{
			// The output length always equals the input length: an unmatched position adds one
			// value, and a match adds uriHeader.Length values and skips the same number.
			System.Collections.Generic.List<ushort> nums = new System.Collections.Generic.List<ushort>((int)valuesEnabled.Length);
			for (int i = 0; i < (int)valuesEnabled.Length; i++)
			{
				bool flag = false;
				int num = 0;
				int num1 = i;
				// Each uriHeader matcher must accept successive values starting at i. Running off
				// the input end leaves num short of the list length, so the position does not
				// match.
				while (num1 < (int)valuesEnabled.Length && num < (int)this.uriHeader.Length)
				{
					if (this.uriHeader[num].BatchBuildWindow(valuesEnabled[num1]) == -1)
					{
						break;
					}
					num++;
					num1++;
				}
				if (num == (int)this.uriHeader.Length)
				{
					num = 0;
					// The backward check starts at the value just before i and walks left, so
					// parentManager[0] tests the nearest preceding value.
					num1 = i - 1;
					while (num1 >= 0 && num < (int)this.parentManager.Length)
					{
						if (this.parentManager[num].BatchBuildWindow(valuesEnabled[num1]) == -1)
						{
							break;
						}
						num++;
						num1--;
					}
					if (num == (int)this.parentManager.Length)
					{
						num = 0;
						// The forward check starts on the first value after the run that uriHeader
						// matched.
						num1 = (int)this.uriHeader.Length;
						num1 = i + num1;
						while (num1 < (int)valuesEnabled.Length && num < (int)this.managerSet.Length)
						{
							if (this.managerSet[num].BatchBuildWindow(valuesEnabled[num1]) == -1)
							{
								break;
							}
							num++;
							num1++;
						}
						if (num == (int)this.managerSet.Length)
						{
							// For example, with a uriHeader length of 3 at i = 4, inputs 4 to 6
							// are copied, and a pair (1, 2) replaces matched[1] with lookup 2's
							// ToggleSelection result.
							ushort[] matched = new ushort[(int)this.uriHeader.Length];
							System.Array.Copy(valuesEnabled, i, matched, 0, matched.Length);
							num = 0;
							while (num < (int)this.activeGenerator.Length)
							{
								// Each pair is (position in the matched run, lookup index), both
								// masked to their low 16 bits. A pair is skipped when its position
								// lies beyond the run, the lookup list is null, the index is out
								// of range, or the entry is not a RegistryList.
								int num2 = this.activeGenerator[num] & 65535;
								int num3 = this.activeGenerator[num + 1] & 65535;
								if (num2 < matched.Length)
								{
									var attachForm = this.ConnectBitmap.ToggleDialog.AttachForm;
									RegistryList registryList = (attachForm != null && num3 < (int)attachForm.Length ? attachForm[num3] as RegistryList : null);
									if (registryList != null)
									{
										// Pairs apply in order, so a later pair on the same
										// position sees the earlier result.
										matched[num2] = (ushort)registryList.ToggleSelection(matched[num2]);
									}
								}
								num += 2;
							}
							nums.AddRange(matched);
							flag = true;
							// Jumps to the last value of the run so that the loop's increment
							// lands just after it: i = 4 with length 3 gives 6, and the next
							// iteration uses 7.
							i = i + (int)this.uriHeader.Length - 1;
						}
					}
				}
				if (!flag)
				{
					nums.Add(valuesEnabled[i]);
				}
			}
			return nums.ToArray();
		}

		/// <summary>
		/// Consults only the first uriHeader matcher, so at least one must be present.
		/// </summary>
		internal override bool CleanNetwork(int valuesEnabled)
		{
			return this.uriHeader[0].CleanNetwork(valuesEnabled);
		}

		public override string ToString()
		{
			return AssemblyDesigner.ViewDomain(131794);
		}
	}
}
