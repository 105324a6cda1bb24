/*
 * Pairs a bit count with a byte array of 2^bits entries, as built by XmlFileSite.JoinTemplate.
 */
namespace MivaFen.Uwp
{
  internal class FormInfo
{
    internal int activeCategory;
		internal byte[] nextLine;
		public FormInfo()
		{
		}
	}
}
