/*
 * Holds two small records: an icon with a blend mode, copyable from another instance, and an
 * index-to-value table whose Lookup reads values[index] only when an index-versus-maxIndex test
 * matches a value from SaveLine.
 */
using System.Linq;
using System.Xml.Serialization;
using System.Xml.Xsl;
using System.Windows.Forms;
using System.Drawing;

namespace MivaFen.Inspector
{
	internal class TreeNodeCollection
	{

		// Methods
		internal TreeNodeCollection()
		{
			this.blendMode = (MivaFen.Graphics.PdfBlendMode)PaneManagerContextEditor.SaveLine(76119);
		}
		
		internal TreeNodeCollection(MivaFen.Inspector.TreeNodeCollection source)
		{
			// Copying leaves comment unset, and a null source throws a NullReferenceException
			// here.
			this.icon = new MivaFen.Inspector.IconSerializer(source.icon);
			this.blendMode = source.blendMode;
		}

		// Fields
		internal string comment;
		internal MivaFen.Inspector.IconSerializer icon;
		internal MivaFen.Graphics.PdfBlendMode blendMode;
	}

	internal class AssistantDictionary
	{

		// Methods
		public AssistantDictionary()
		{
		}

		internal ushort Lookup(ushort index)
		{
			ushort result = (ushort)PaneManagerContextEditor.SaveLine(76123);
			// When the test does not match, Lookup returns the SaveLine(76123) result unchanged.
			if ((index > maxIndex ? 1 : 0) == PaneManagerContextEditor.SaveLine(76127))
			{
				result = values[index];
			}
			return result;
		}

		// Fields
		internal uint count;
		internal ushort[] keys;
		internal ushort[] values;
		internal uint maxIndex;
	}
}
