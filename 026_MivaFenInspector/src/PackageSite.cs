/*
 * Computes a single character from a position-weighted sum over versionMap, using per-character
 * values from previousVariable, and can find keys not yet present in that table. The constructor
 * sets the DisableOutline values and the generatorLength switch. CopyAssembly loads the remaining
 * settings, including fontMap, which SplitTeltanex requires before it returns anything but null.
 */
namespace MivaFen.Inspector
{
	public class PackageSite : ActionHelper
	{
		protected bool generatorLength;

		private int nodePosition;

		public PackageSite()
		{
			DisableOutline.Publish = DisableOutline.ReduceAspect = PaneScopeAspectDesigner.ReduceAspect(1268672);
			generatorLength = PaneScopeAspectDesigner.HideSolution(1268680) != 0;
		}

		/// <summary>
		/// Runs the parameterless constructor first, so the DisableOutline values and
		/// generatorLength are set before DeleteOptions is assigned.
		/// </summary>
		public PackageSite(string firstContainer) : this()
		{
			DeleteOptions = firstContainer;
		}

		protected override void CopyAssembly()
		{
			syncObject = (char) PaneScopeAspectDesigner.HideSolution(1267884);
			currentManager = ImageOptionsAspectDesigner.BuildDomain(53499);
			colorToken = PaneScopeAspectDesigner.ReduceAspect(1267888);
			fontMap = PaneScopeAspectDesigner.HideSolution(1267896) != 0;
			previousReason = PaneScopeAspectDesigner.HideSolution(1267900) != 0;
		}

		protected internal override char[] SplitTeltanex()
		{
			if (fontMap)
			{
				// The sum starts from the activeReason entry's value. Characters of b without an
				// entry are skipped, and each matched one adds its value times its index plus a
				// looked-up offset.
				string b = DeleteResource(versionMap);
				ComponentAttribute e = previousVariable[activeReason];
				int m = e.ReduceAspect;
				int o = PaneScopeAspectDesigner.HideSolution(1267904);

				for (; o < b.Length; o += PaneScopeAspectDesigner.HideSolution(1267912))
				{
					if (previousVariable.ContainsKey(b[o]))
					{
						m += previousVariable[b[o]].ReduceAspect*(o + PaneScopeAspectDesigner.HideSolution(1267908));
					}
				}

				m %= PaneScopeAspectDesigner.HideSolution(1267916);
				char @as = (char) PaneScopeAspectDesigner.HideSolution(1267920);

				// generatorLength chooses between offsetting the reduced sum by nodePosition and
				// mapping it through UpdateStream.
				if (generatorLength)
				{
					@as = (char) (m + nodePosition);
				}
				else
				{
					@as = UpdateStream(m);
				}

				char[] ard = new char[PaneScopeAspectDesigner.HideSolution(1267924)];
				ard[PaneScopeAspectDesigner.HideSolution(1267928)] = @as;
				return ard;
			}
			else
				return null;
		}

		/// <summary>
		/// Steps the character forward until previousVariable has no such key, then returns it. An
		/// argument that is already free comes back unchanged.
		/// </summary>
		private char EnableImage(char firstContainer)
		{
			for (; previousVariable.ContainsKey(firstContainer);
				firstContainer = (char) (firstContainer + PaneScopeAspectDesigner.HideSolution(1268668)))
			{
			}

			return firstContainer;
		}
	}
}
