/*
 * Reads one rule: CopyActivator holds the values expected after the first input value, and
 * PrintPane holds (position, lookup index) pairs. ReferenceContext and ProcessSerializer consume
 * both arrays when a rule matches.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class ProjectSite : OtfTable
	{
		private ushort nextNode;
		private int[] categoryCache;
		private int[] valuesCollection;

		internal int[] CopyActivator
		{
			get { return this.categoryCache; }
		}

		internal int[] PrintPane
		{
			get { return this.valuesCollection; }
		}

		internal static ProjectSite ViewDrive(Stream handlerHeader)
		{
			ProjectSite xmlValidator = new ProjectSite();
			xmlValidator.nextNode = OtfTable.IncreaseCommand(handlerHeader, ref xmlValidator.isValid);
			var bridge = OtfTable.IncreaseCommand(handlerHeader, ref xmlValidator.isValid);
			// nextNode counts the first value too, so it is not stored. A rule with nextNode 3 and
			// bridge 1 reads 2 values, then 2 ints.
			xmlValidator.categoryCache = new int[xmlValidator.nextNode - 1];
			OtfTable.AllocateMemory(handlerHeader, xmlValidator.categoryCache, ref xmlValidator.isValid);
			xmlValidator.valuesCollection = new int[(bridge * 2)];
			OtfTable.AllocateMemory(handlerHeader, xmlValidator.valuesCollection, ref xmlValidator.isValid);
			return xmlValidator;
		}
	}
}
