/*
 * Base for content-stream operator objects. Each instance carries a PdfContentStreamOperatorType
 * and writes that operator's text from a static lookup table. Subclasses override FindEmulator to
 * write their operands first and call this version last, giving the operands-then-operator order
 * of PDF content streams. FreeDisk and OpenControl go the other way: they fold characters or bytes
 * into an integer cast to the operator type, which can then be looked up in colorMap. FormatMenu
 * links an operator to a LineProvider whose SaveActivator tables the subclasses read and fill.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Instances are mutable. Changing JoinRegistry after construction changes both
	/// ReduceDockingPane and what FindEmulator writes.
	/// </summary>
	public class MenuResolver
	{
		/// <summary>
		/// The owning LineProvider can be set only from this assembly, and stays null until then.
		/// Subclasses that reach SaveActivator through it need it assigned first.
		/// </summary>
		private LineProvider parentFont;

		private PdfContentStreamOperatorType colorSet;

		/// <summary>
		/// One table shared by all instances and built once, mapping each supported operator value
		/// to the text written for it. Every lookup uses the indexer, so a value with no entry
		/// throws KeyNotFoundException in ReduceDockingPane, FindEmulator and PrintEmulator alike.
		/// The index-initializer form assigns through the indexer, so a repeated key does not
		/// throw; the later entry silently replaces the earlier one.
		/// </summary>
		private static Dictionary<PdfContentStreamOperatorType, string> colorMap = new Dictionary<PdfContentStreamOperatorType, string>
		{
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617420)] = ImageOptionsAspectDesigner.BuildDomain(34950),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617424)] = ImageOptionsAspectDesigner.BuildDomain(13887),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617428)] = ImageOptionsAspectDesigner.BuildDomain(108425),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617432)] = ImageOptionsAspectDesigner.BuildDomain(108430),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617436)] = ImageOptionsAspectDesigner.BuildDomain(108435),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617440)] = ImageOptionsAspectDesigner.BuildDomain(108442),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617444)] = ImageOptionsAspectDesigner.BuildDomain(108447),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617448)] = ImageOptionsAspectDesigner.BuildDomain(108454),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617452)] = ImageOptionsAspectDesigner.BuildDomain(108459),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617456)] = ImageOptionsAspectDesigner.BuildDomain(34953),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617460)] = ImageOptionsAspectDesigner.BuildDomain(104884),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617464)] = ImageOptionsAspectDesigner.BuildDomain(108464),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617468)] = ImageOptionsAspectDesigner.BuildDomain(102722),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617472)] = ImageOptionsAspectDesigner.BuildDomain(33076),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617476)] = ImageOptionsAspectDesigner.BuildDomain(108469),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617480)] = ImageOptionsAspectDesigner.BuildDomain(108474),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617484)] = ImageOptionsAspectDesigner.BuildDomain(108479),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617488)] = ImageOptionsAspectDesigner.BuildDomain(108484),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617492)] = ImageOptionsAspectDesigner.BuildDomain(108489),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617496)] = ImageOptionsAspectDesigner.BuildDomain(108494),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617500)] = ImageOptionsAspectDesigner.BuildDomain(102712),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617504)] = ImageOptionsAspectDesigner.BuildDomain(108501),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617508)] = ImageOptionsAspectDesigner.BuildDomain(21469),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617512)] = ImageOptionsAspectDesigner.BuildDomain(19541),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617516)] = ImageOptionsAspectDesigner.BuildDomain(108506),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617520)] = ImageOptionsAspectDesigner.BuildDomain(33474),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617524)] = ImageOptionsAspectDesigner.BuildDomain(34763),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617528)] = ImageOptionsAspectDesigner.BuildDomain(108511),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617532)] = ImageOptionsAspectDesigner.BuildDomain(34959),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617536)] = ImageOptionsAspectDesigner.BuildDomain(34962),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617540)] = ImageOptionsAspectDesigner.BuildDomain(108516),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617544)] = ImageOptionsAspectDesigner.BuildDomain(34965),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617548)] = ImageOptionsAspectDesigner.BuildDomain(34772),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617552)] = ImageOptionsAspectDesigner.BuildDomain(34968),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617556)] = ImageOptionsAspectDesigner.BuildDomain(34775),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617560)] = ImageOptionsAspectDesigner.BuildDomain(34971),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617564)] = ImageOptionsAspectDesigner.BuildDomain(34974),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617568)] = ImageOptionsAspectDesigner.BuildDomain(34781),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617572)] = ImageOptionsAspectDesigner.BuildDomain(108521),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617576)] = ImageOptionsAspectDesigner.BuildDomain(34977),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617580)] = ImageOptionsAspectDesigner.BuildDomain(34986),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617584)] = ImageOptionsAspectDesigner.BuildDomain(34793),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617588)] = ImageOptionsAspectDesigner.BuildDomain(108526),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617592)] = ImageOptionsAspectDesigner.BuildDomain(108531),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617596)] = ImageOptionsAspectDesigner.BuildDomain(108536),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617600)] = ImageOptionsAspectDesigner.BuildDomain(108541),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617604)] = ImageOptionsAspectDesigner.BuildDomain(34992),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617608)] = ImageOptionsAspectDesigner.BuildDomain(34799),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617612)] = ImageOptionsAspectDesigner.BuildDomain(55912),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617616)] = ImageOptionsAspectDesigner.BuildDomain(55907),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617620)] = ImageOptionsAspectDesigner.BuildDomain(56500),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617624)] = ImageOptionsAspectDesigner.BuildDomain(56493),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617628)] = ImageOptionsAspectDesigner.BuildDomain(96984),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617632)] = ImageOptionsAspectDesigner.BuildDomain(108546),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617636)] = ImageOptionsAspectDesigner.BuildDomain(108551),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617640)] = ImageOptionsAspectDesigner.BuildDomain(108556),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617644)] = ImageOptionsAspectDesigner.BuildDomain(108561),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617648)] = ImageOptionsAspectDesigner.BuildDomain(108566),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617652)] = ImageOptionsAspectDesigner.BuildDomain(108571),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617656)] = ImageOptionsAspectDesigner.BuildDomain(108576),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617660)] = ImageOptionsAspectDesigner.BuildDomain(108581),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617664)] = ImageOptionsAspectDesigner.BuildDomain(108586),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617668)] = ImageOptionsAspectDesigner.BuildDomain(108591),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617672)] = ImageOptionsAspectDesigner.BuildDomain(108596),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617676)] = ImageOptionsAspectDesigner.BuildDomain(108601),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617680)] = ImageOptionsAspectDesigner.BuildDomain(108606),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617684)] = ImageOptionsAspectDesigner.BuildDomain(35001),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617688)] = ImageOptionsAspectDesigner.BuildDomain(35004),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617692)] = ImageOptionsAspectDesigner.BuildDomain(34808),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617696)] = ImageOptionsAspectDesigner.BuildDomain(108611),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617700)] = ImageOptionsAspectDesigner.BuildDomain(35007),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617704)] = ImageOptionsAspectDesigner.BuildDomain(108616),
			[(PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617708)] = ImageOptionsAspectDesigner.BuildDomain(108619)
		};

		public LineProvider FormatMenu
		{
			get
			{
				return parentFont;
			}
			internal set
			{
				parentFont = value;
			}
		}

		/// <summary>
		/// Any new value must also be a key of colorMap, or the next text lookup throws.
		/// </summary>
		public PdfContentStreamOperatorType JoinRegistry
		{
			get
			{
				return colorSet;
			}
			set
			{
				colorSet = value;
			}
		}

		/// <summary>
		/// Recomputed from the current colorSet on every read rather than cached.
		/// </summary>
		public string ReduceDockingPane => colorMap[colorSet];

		/// <summary>
		/// Each subclass constructor passes its own operator type here. It is not checked against
		/// colorMap, so an unmapped value fails only when its text is first looked up.
		/// </summary>
		public MenuResolver(PdfContentStreamOperatorType firstContainer)
		{
			colorSet = firstContainer;
		}

		/// <summary>
		/// Writes only the operator text. Overrides write their operands before calling this so the
		/// operator ends up last.
		/// </summary>
		internal virtual void FindEmulator(Stream firstContainer)
		{
			CommandSettings.BuildDomain(firstContainer, colorMap[colorSet]);
		}

		/// <summary>
		/// Walks the string from a position near its end toward its start. Each character's code is
		/// multiplied by a running weight, and the weight is multiplied by a constant factor after
		/// every step. With starting sum s, weight w and factor f, visiting y and then x gives s +
		/// y·w + x·w·f. Characters further left therefore carry higher powers of f.
		/// </summary>
		internal static PdfContentStreamOperatorType FreeDisk(string firstContainer)
		{
			int num = PaneScopeAspectDesigner.HideSolution(1617364);
			int num2 = PaneScopeAspectDesigner.HideSolution(1617368);
			for (int num3 = firstContainer.Length - PaneScopeAspectDesigner.HideSolution(1617372); (num3 < PaneScopeAspectDesigner.HideSolution(1617384)) == (PaneScopeAspectDesigner.HideSolution(1617388) != 0); num3 -= PaneScopeAspectDesigner.HideSolution(1617380))
			{
				num += firstContainer[num3] * num2;
				num2 *= PaneScopeAspectDesigner.HideSolution(1617376);
			}
			// The sum is cast directly, with no check that it is a key of colorMap.
			return (PdfContentStreamOperatorType)num;
		}

		/// <summary>
		/// Static counterpart of ReduceDockingPane for a value held outside any instance. It throws
		/// the same KeyNotFoundException for unmapped values.
		/// </summary>
		internal static string PrintEmulator(PdfContentStreamOperatorType firstContainer)
		{
			return colorMap[firstContainer];
		}

		/// <summary>
		/// Same folding as FreeDisk, but over a byte buffer. Reading starts at activeAddress minus
		/// a constant and moves toward lower indices, so activeAddress marks where the token ends
		/// rather than where it starts. That first index must lie inside the buffer, or indexing
		/// throws IndexOutOfRangeException.
		/// </summary>
		internal static PdfContentStreamOperatorType OpenControl(byte[] firstContainer, int activeAddress)
		{
			int num = PaneScopeAspectDesigner.HideSolution(1617392);
			int num2 = PaneScopeAspectDesigner.HideSolution(1617396);
			for (int num3 = activeAddress - PaneScopeAspectDesigner.HideSolution(1617400); (num3 < PaneScopeAspectDesigner.HideSolution(1617412)) == (PaneScopeAspectDesigner.HideSolution(1617416) != 0); num3 -= PaneScopeAspectDesigner.HideSolution(1617408))
			{
				num += firstContainer[num3] * num2;
				num2 *= PaneScopeAspectDesigner.HideSolution(1617404);
			}
			return (PdfContentStreamOperatorType)num;
		}
	}
}
