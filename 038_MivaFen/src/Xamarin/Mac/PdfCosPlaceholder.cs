/*
 * Wraps an arbitrary tag object as a COS object that writes no bytes when saved; its ToString
 * returns fixed text rather than any content.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Mac
{
	internal class PdfCosPlaceholder : PdfCosObject
	{
		object m_Tag;

		internal PdfCosPlaceholder()
		{
		}

		internal PdfCosPlaceholder(object tag)
		{
			m_Tag = tag;
		}

		internal object Tag
		{
			get {
				return m_Tag;
			}
			set {
				m_Tag = value;
			}
		}

		/// <summary>
		/// Returns instance information.
		/// </summary>
		/// <returns>Returns instance information.</returns>
		public override string ToString()
		{
			return "[// You have to implement PerformWrite() anyway]";
		}

		/// <summary>
		/// Intentionally empty, so saving this object leaves the writer's stream unchanged.
		/// </summary>
		internal override void PerformUpdateWriteToFile(PdfWriter writer, long objectNumber)
		{
		}
	}
}
