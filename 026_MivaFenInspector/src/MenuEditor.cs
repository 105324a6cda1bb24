/*
 * Builds a table of per-character entries and uses it to derive a computed character from
 * versionMap and to lay out the elements of one character's pattern. CopyAssembly has to run
 * first: it fills previousVariable and the urlHandle multiplier from PaneScopeAspectDesigner
 * lookups, and SplitTeltanex, RebuildNetwork and OrderCondition all read that state.
 * OrderCondition sends selected pattern elements to userDataToken.OrderPackage and returns how far
 * the position moved. RebuildNetwork asks the matching entry's own OrderPackage for a value scaled
 * by urlHandle.
 */
namespace MivaFen.Inspector
{
	public class MenuEditor : ActionHelper
	{
		/// <summary>
		/// Multiplier loaded in CopyAssembly. OrderCondition scales addressSet by it for pattern
		/// elements above the threshold, and RebuildNetwork passes it to the entry's OrderPackage.
		/// </summary>
		protected double urlHandle;

		public MenuEditor()
		{
		}

		/// <summary>
		/// Forwards the string to the ActionHelper constructor and sets no state of its own.
		/// </summary>
		public MenuEditor(string firstContainer) : base(firstContainer)
		{
		}

		/// <summary>
		/// Exposes urlHandle. A value set here changes the scaling in OrderCondition and
		/// RebuildNetwork, but the next CopyAssembly call overwrites it.
		/// </summary>
		public double RegisterVector
		{
			get { return urlHandle; }
			set { urlHandle = value; }
		}

		/// <summary>
		/// Loads the scalar settings and then registers twelve entries in previousVariable. Every
		/// block follows the same order: size a byte array from one lookup, give it to
		/// SplitBookmark with the next key, then store a ComponentAttribute built from a char, an
		/// int and that array under a char key.
		/// </summary>
		protected override void CopyAssembly()
		{
			activeReason = (char) PaneScopeAspectDesigner.HideSolution(1273792);
			syncObject = (char) PaneScopeAspectDesigner.HideSolution(1273796);
			currentManager = ImageOptionsAspectDesigner.BuildDomain(53997);
			urlHandle = PaneScopeAspectDesigner.ReduceAspect(1273800);

			// A new array is allocated for every entry, so no two ComponentAttribute objects share
			// a buffer.
			byte[] pattern = new byte[PaneScopeAspectDesigner.HideSolution(1273820)];
			PaneScopeAspectDesigner.SplitBookmark(pattern, 1273824);
			previousVariable[
					(char) PaneScopeAspectDesigner.HideSolution(1273808)] =
				new ComponentAttribute((char) PaneScopeAspectDesigner.HideSolution(1273812),
					PaneScopeAspectDesigner.HideSolution(1273816), pattern);

			pattern = new byte[PaneScopeAspectDesigner.HideSolution(1273846)];
			PaneScopeAspectDesigner.SplitBookmark(pattern, 1273850);
			previousVariable[
					(char) PaneScopeAspectDesigner.HideSolution(1273834)] =
				new ComponentAttribute((char) PaneScopeAspectDesigner.HideSolution(1273838),
					PaneScopeAspectDesigner.HideSolution(1273842), pattern);

			pattern = new byte[PaneScopeAspectDesigner.HideSolution(1273872)];
			PaneScopeAspectDesigner.SplitBookmark(pattern, 1273876);
			previousVariable[
					(char) PaneScopeAspectDesigner.HideSolution(1273860)] =
				new ComponentAttribute((char) PaneScopeAspectDesigner.HideSolution(1273864),
					PaneScopeAspectDesigner.HideSolution(1273868), pattern);

			pattern = new byte[PaneScopeAspectDesigner.HideSolution(1273898)];
			PaneScopeAspectDesigner.SplitBookmark(pattern, 1273902);
			previousVariable[
					(char) PaneScopeAspectDesigner.HideSolution(1273886)] =
				new ComponentAttribute((char) PaneScopeAspectDesigner.HideSolution(1273890),
					PaneScopeAspectDesigner.HideSolution(1273894), pattern);

			pattern = new byte[PaneScopeAspectDesigner.HideSolution(1273924)];
			PaneScopeAspectDesigner.SplitBookmark(pattern, 1273928);
			previousVariable[
					(char) PaneScopeAspectDesigner.HideSolution(1273912)] =
				new ComponentAttribute((char) PaneScopeAspectDesigner.HideSolution(1273916),
					PaneScopeAspectDesigner.HideSolution(1273920), pattern);

			pattern = new byte[PaneScopeAspectDesigner.HideSolution(1273950)];
			PaneScopeAspectDesigner.SplitBookmark(pattern, 1273954);
			previousVariable[
					(char) PaneScopeAspectDesigner.HideSolution(1273938)] =
				new ComponentAttribute((char) PaneScopeAspectDesigner.HideSolution(1273942),
					PaneScopeAspectDesigner.HideSolution(1273946), pattern);

			pattern = new byte[PaneScopeAspectDesigner.HideSolution(1273976)];
			PaneScopeAspectDesigner.SplitBookmark(pattern, 1273980);
			previousVariable[
					(char) PaneScopeAspectDesigner.HideSolution(1273964)] =
				new ComponentAttribute((char) PaneScopeAspectDesigner.HideSolution(1273968),
					PaneScopeAspectDesigner.HideSolution(1273972), pattern);

			pattern = new byte[PaneScopeAspectDesigner.HideSolution(1274002)];
			PaneScopeAspectDesigner.SplitBookmark(pattern, 1274006);
			previousVariable[
					(char) PaneScopeAspectDesigner.HideSolution(1273990)] =
				new ComponentAttribute((char) PaneScopeAspectDesigner.HideSolution(1273994),
					PaneScopeAspectDesigner.HideSolution(1273998), pattern);

			pattern = new byte[PaneScopeAspectDesigner.HideSolution(1274028)];
			PaneScopeAspectDesigner.SplitBookmark(pattern, 1274032);
			previousVariable[
					(char) PaneScopeAspectDesigner.HideSolution(1274016)] =
				new ComponentAttribute((char) PaneScopeAspectDesigner.HideSolution(1274020),
					PaneScopeAspectDesigner.HideSolution(1274024), pattern);

			pattern = new byte[PaneScopeAspectDesigner.HideSolution(1274054)];
			PaneScopeAspectDesigner.SplitBookmark(pattern, 1274058);
			previousVariable[
					(char) PaneScopeAspectDesigner.HideSolution(1274042)] =
				new ComponentAttribute((char) PaneScopeAspectDesigner.HideSolution(1274046),
					PaneScopeAspectDesigner.HideSolution(1274050), pattern);

			pattern = new byte[PaneScopeAspectDesigner.HideSolution(1274080)];
			PaneScopeAspectDesigner.SplitBookmark(pattern, 1274084);
			previousVariable[
					(char) PaneScopeAspectDesigner.HideSolution(1274068)] =
				new ComponentAttribute((char) PaneScopeAspectDesigner.HideSolution(1274072),
					PaneScopeAspectDesigner.HideSolution(1274076), pattern);

			pattern = new byte[PaneScopeAspectDesigner.HideSolution(1274102)];
			PaneScopeAspectDesigner.SplitBookmark(pattern, 1274106);
			previousVariable[
					(char) PaneScopeAspectDesigner.HideSolution(1274090)] =
				new ComponentAttribute((char) PaneScopeAspectDesigner.HideSolution(1274094),
					PaneScopeAspectDesigner.HideSolution(1274098), pattern);
		}

		/// <summary>
		/// Returns null unless fontMap is set. Otherwise it returns an array holding one character
		/// computed from a weighted sum of versionMap, placed at a looked-up index.
		/// </summary>
		protected internal override char[] SplitTeltanex()
		{
			if (fontMap)
			{
				char[] b = new char[PaneScopeAspectDesigner.HideSolution(1274112)];
				// e is the running sum, and m chooses which of two looked-up weights the next
				// element gets.
				int e = PaneScopeAspectDesigner.HideSolution(1274116);
				bool m = PaneScopeAspectDesigner.HideSolution(1274120) != 0;

				// Walks versionMap by index, starting from its length minus a lookup and moving by
				// a looked-up step. It continues while the comparison of o against a bound matches
				// the looked-up flag.
				for (int o = versionMap.Length - PaneScopeAspectDesigner.HideSolution(1274124);
					(o < PaneScopeAspectDesigner.HideSolution(1274148) ? 1 : 0) ==
					PaneScopeAspectDesigner.HideSolution(1274152);
					o -= PaneScopeAspectDesigner.HideSolution(1274144))
				{
					int x = m ? PaneScopeAspectDesigner.HideSolution(1274132) : PaneScopeAspectDesigner.HideSolution(1274128);
					// Each element becomes a number by subtracting a base value, and is then
					// weighted and added to e. m is recomputed afterwards, so the weight choice
					// can alternate from one position to the next.
					int y = versionMap[o] - PaneScopeAspectDesigner.HideSolution(1274136);
					e += y*x;
					m = (m ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1274140);
				}

				// A sum whose remainder equals the looked-up value maps to one fixed character.
				// Any other remainder r yields a base plus a constant minus r.
				if (e%PaneScopeAspectDesigner.HideSolution(1274156) == PaneScopeAspectDesigner.HideSolution(1274160))
				{
					b[PaneScopeAspectDesigner.HideSolution(1274164)] =
						(char) PaneScopeAspectDesigner.HideSolution(1274168);
				}
				else
				{
					b[PaneScopeAspectDesigner.HideSolution(1274172)] = (char) (PaneScopeAspectDesigner.HideSolution(1274176) +
					                                                           (PaneScopeAspectDesigner
					                                                               .HideSolution(1274180) -
					                                                            e%
					                                                            PaneScopeAspectDesigner
						                                                            .HideSolution(1274184)));
				}

				return b;
			}
			else
				return null;
		}

		/// <summary>
		/// Looks up the entry for the character. A null entry yields a fixed looked-up default;
		/// otherwise the entry's OrderPackage is evaluated with urlHandle.
		/// </summary>
		internal override double RebuildNetwork(char firstContainer)
		{
			ComponentAttribute a = previousVariable[firstContainer];
			return a != null ? a.OrderPackage(urlHandle) : PaneScopeAspectDesigner.ReduceAspect(1274188);
		}

		/// <summary>
		/// Lays out one character's pattern starting at activeAddress and returns the total
		/// advance. Elements above the threshold take addressSet*urlHandle and the others take
		/// addressSet. Example: with addressSet 2 and urlHandle 3, a pattern with one element above
		/// the threshold and one below returns 6 + 2 = 8.
		/// </summary>
		internal override double OrderCondition(char firstContainer, double activeAddress, double userDataDisposed,
			double currentNode, double addressSet)
		{
			ComponentAttribute a = previousVariable[firstContainer];
			double b = activeAddress;
			// outputPosition is added here for the drawing calls and removed again at the end, so
			// the returned value does not depend on it.
			activeAddress = outputPosition + activeAddress;

			if (a != null)
			{
				for (int m = PaneScopeAspectDesigner.HideSolution(1274196); m < a.SplitBookmark.Length;
					m += PaneScopeAspectDesigner.HideSolution(1274232))
				{
					// Only positions that pass this modulus test are passed to
					// userDataToken.OrderPackage. The others only advance the position, which
					// leaves gaps between drawn elements.
					if (m%
					    PaneScopeAspectDesigner.HideSolution(1274200) ==
					    PaneScopeAspectDesigner.HideSolution(1274204))
					{
						if (a.SplitBookmark[m] > PaneScopeAspectDesigner.HideSolution(1274208))
						{
							// The drawn length is the step minus nextPropStore, and its start is
							// shifted by part of nextPropStore. activeAddress still advances by
							// the full step.
							userDataToken.OrderPackage(
								activeAddress + nextPropStore/PaneScopeAspectDesigner.ReduceAspect(1274212),
								userDataDisposed, addressSet*urlHandle - nextPropStore, currentNode, sessionInstance);
							activeAddress += addressSet*urlHandle;
						}
						else
						{
							userDataToken.OrderPackage(
								activeAddress + nextPropStore/PaneScopeAspectDesigner.ReduceAspect(1274220),
								userDataDisposed, addressSet - nextPropStore, currentNode, sessionInstance);
							activeAddress += addressSet;
						}
					}
					else
					{
						if (a.SplitBookmark[m] > PaneScopeAspectDesigner.HideSolution(1274228))
						{
							activeAddress += addressSet*urlHandle;
						}
						else
						{
							activeAddress += addressSet;
						}
					}
				}
			}

			// Subtracting outputPosition and the saved start b leaves only the accumulated
			// advance. That is 0, up to floating-point rounding, when the entry is null or the
			// loop never runs.
			return activeAddress - outputPosition - b;
		}
	}
}
