/*
 * Reads three uint values from a font stream, then seeks to a position given by the third value
 * and reads an AssemblySite there. Validity is tracked in the inherited isValid flag.
 */
using System.IO;

namespace MivaFen.Uwp
{
    internal class DeviceToken : MivaFen.Graphics.Fonts.Otf.OtfTable
	{
		internal DeviceToken()
		{
		}

		private uint dataset;
		internal uint UnregisterEmulator
		{
			get{return dataset;}
			set{ dataset = value;}
		}

		private uint comparisonOperator;
		internal uint TestControl
		{
			get{return comparisonOperator;}
			set{comparisonOperator = value;}
		}

		private uint expressionConstruction;
		internal uint OrderTreeNode
		{
			get{return expressionConstruction;}
			set{expressionConstruction = value;}
		}

		internal static DeviceToken NavigateEditor(Stream fontStream, int offset, long initPos)
		{
			DeviceToken f = new DeviceToken();
			// A positive offset pre-checks that the stream holds that many bytes past the current
			// position. The reads below then receive the same flag by ref.
			if (offset > 0)
			{
				f.IsValid = ((fontStream.Position + offset) <= fontStream.Length);
			}

			f.dataset = MivaFen.Graphics.Fonts.Otf.OtfTable.EnableGroup(fontStream, ref f.isValid);
			f.comparisonOperator = MivaFen.Graphics.Fonts.Otf.OtfTable.EnableGroup(fontStream, ref f.isValid);
			f.expressionConstruction = MivaFen.Graphics.Fonts.Otf.OtfTable.EnableGroup(fontStream, ref f.isValid);

			// The third value is added to initPos, not to the stream position reached after the
			// reads. The target must therefore be relative to where the caller says the record
			// began.
			fontStream.Seek(initPos + f.expressionConstruction, SeekOrigin.Begin);
			f.source = AssemblySite.NavigateEditor(fontStream, 0);

			return f;
		}
		private AssemblySite source;
		internal AssemblySite DeployAddin
		{
			get{return source;}
			set{ source = value;}
		}
	}
}
