/*
 * Chooses the lookup tables for an editor token from a name string, and gives the token a fixed
 * one-entry Windows encoding record. Two static builders turn the same id table into name-to-index
 * dictionaries, stored in uriToken and urlID. ClearDeployment later assigns one of several table
 * pairs, including those two dictionaries, to queryInitialized and lastValues. The builders need
 * to have run before a name that selects uriToken or urlID is passed in. UncheckAssembly exposes
 * the encoding array that ClearDeployment writes last.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
	internal partial class ActionEditor : EditorToken
	{
		/// <summary>
		/// Ids are resolved through TextFile.OrderCondition, and each id's position in this array
		/// becomes the index value stored in the dictionaries below. Some ids repeat, such as
		/// 31129, so several positions resolve to the same key.
		/// </summary>
		private static readonly int[] nameKeyIds = new int[]
		{
			30031, 30042, 30055, 30072, 30093, 30106, 30121, 30895, 30161, 30180,
			30201, 30218, 30227, 30238, 30251, 30264, 30275, 30284, 30291, 30298,
			30309, 30318, 30327, 30334, 30345, 30356, 30365, 30376, 30395, 30404,
			30415, 30430, 30447, 30452, 30455, 30458, 30461, 30464, 30467, 30470,
			30473, 30476, 30479, 30482, 30485, 30488, 30491, 30494, 30497, 30500,
			30503, 30506, 30509, 30512, 30515, 30518, 29961, 30521, 30524, 30527,
			30550, 30569, 30594, 30617, 31317, 30657, 30660, 29970, 28759, 30663,
			30666, 29157, 29979, 30669, 30672, 30675, 29967, 29964, 30678, 30681,
			30684, 30687, 30690, 30693, 30696, 30699, 29973, 30702, 30705, 29976,
			30708, 30711, 30730, 30737, 30758, 31129, 37103, 31129, 31142, 30850,
			31171, 31252, 31049, 31062, 31339, 31269, 32363, 30970, 31571, 31129,
			32476, 31129, 31129, 30638, 30140, 30918, 31196, 31129, 31036, 31504,
			31360, 31724, 32828, 30997, 31649, 31129, 32941, 32457, 30779, 30800,
			30809, 30878, 30843, 31829, 30863, 31414, 32005, 31522, 30943, 31698,
			30238, 31922, 31371, 31848, 31765, 31899, 31978, 31328, 31719, 31110,
			31081, 31440, 31675, 31576, 31223, 31795, 31750, 31872, 31292, 32079,
			32024, 32037, 32103, 32060, 32092, 31517, 32116, 32188, 32133, 32146,
			32169, 32256, 32201, 32214, 32237, 31743, 32269, 32337, 32282, 32295,
			32350, 32318, 31961, 31558, 32431, 32376, 32389, 32412, 32444, 31784,
			31654, 32544, 32489, 32502, 32568, 32525, 32557, 31601, 32581, 32653,
			32598, 32611, 32634, 32721, 32666, 32679, 32702, 31954, 32734, 32802,
			32747, 32760, 32815, 32783, 31816, 31636, 32896, 32841, 32854, 32877,
			32909, 31861, 32922
		};

		/// <summary>
		/// Fills uriToken with name-to-position pairs. A fresh dictionary replaces any earlier one,
		/// so calling this again rebuilds the map rather than adding to it.
		/// </summary>
		private static void CopyNode()
		{
			uriToken = new Dictionary<string, int>();
			for (int i = 0; i < nameKeyIds.Length; i++)
			{
				// The indexer overwrites, so when a key is produced more than once the last
				// position wins; for 31129 the stored index is that of its final occurrence, not
				// its first.
				uriToken[TextFile.OrderCondition(nameKeyIds[i])] = i;
			}
		}

		/// <summary>
		/// Builds the same mapping as CopyNode from the same table, but stores it in urlID, which
		/// ClearDeployment pairs with containerEnabled.
		/// </summary>
		private static void CloneConfig()
		{
			urlID = new Dictionary<string, int>();
			for (int i = 0; i < nameKeyIds.Length; i++)
			{
				urlID[TextFile.OrderCondition(nameKeyIds[i])] = i;
			}
		}

		/// <summary>
		/// Returns the record array that ClearDeployment last assigned; before any such call it
		/// holds whatever lineHeader already held.
		/// </summary>
		internal override OtfEncodingRecordTable[] UncheckAssembly
		{
			get
			{
				return this.lineHeader;
			}
		}

		/// <summary>
		/// If no name matches, queryInitialized and lastValues keep their previous values, but the
		/// bounding box and encoding are still reset.
		/// </summary>
		internal void ClearDeployment(string outputAvailable)
		{
			// The first character is dropped before RemoveVector normalises the rest, so a null or
			// empty argument makes Substring throw before any field changes.
			outputAvailable = this.RemoveVector(outputAvailable.Substring(1));
			if (outputAvailable == TextFile.OrderCondition(41625))
			{
				this.queryInitialized = lastHandler;
				this.lastValues = lastGenerator;
			}
			else if (outputAvailable == TextFile.OrderCondition(41644))
			{
				this.queryInitialized = syncObjectToken;
				this.lastValues = wrapperList;
			}
			else if (outputAvailable == TextFile.OrderCondition(41673))
			{
				this.queryInitialized = variableInitialized;
				this.lastValues = reasonSet;
			}
			else if (outputAvailable == TextFile.OrderCondition(41716))
			{
				this.queryInitialized = urlCollection;
				this.lastValues = nameCollection;
			}
			else if (outputAvailable == TextFile.OrderCondition(41751))
			{
				this.queryInitialized = dataID;
				this.lastValues = reasonHandle;
			}
			else if (outputAvailable == TextFile.OrderCondition(41766))
			{
				this.queryInitialized = captionSet;
				this.lastValues = childAddress;
			}
			else if (outputAvailable == TextFile.OrderCondition(41791))
			{
				this.queryInitialized = uriToken;
				this.lastValues = userDataToken;
			}
			else if (outputAvailable == TextFile.OrderCondition(41830))
			{
				this.queryInitialized = urlID;
				this.lastValues = containerEnabled;
			}
			else if (outputAvailable == TextFile.OrderCondition(41861))
			{
				this.queryInitialized = namesInstance;
				this.lastValues = addressInitialized;
			}
			else if (outputAvailable == TextFile.OrderCondition(41884))
			{
				this.queryInitialized = nameCount;
				this.lastValues = handlerID;
			}
			else if (outputAvailable == TextFile.OrderCondition(41905))
			{
				this.queryInitialized = uriAvailable;
				this.lastValues = valuesInitialized;
			}
			else if (outputAvailable == TextFile.OrderCondition(41938))
			{
				this.queryInitialized = currentAddress;
				this.lastValues = rootCancel;
			}
			else if (outputAvailable == TextFile.OrderCondition(41190))
			{
				this.queryInitialized = currentOptions;
				this.lastValues = messageAvailable;
				// Only the last two names also set ListToolbox to 4 and record the matched name in
				// RebuildActivity.
				this.ListToolbox = 4;
				this.RebuildActivity = TextFile.OrderCondition(41190);
			}
			else if (outputAvailable == TextFile.OrderCondition(41203))
			{
				this.queryInitialized = categorySet;
				this.lastValues = currentGenerator;
				this.ListToolbox = 4;
				this.RebuildActivity = TextFile.OrderCondition(41203);
			}
			// Reached on every call, whether or not a name matched.
			this.childNode = new BoundingBox(0, 0, 1, 1);
			this.lineHeader = new OtfEncodingRecordTable[1];
			OtfEncodingRecordTable otfEncodingRecordTable = new OtfEncodingRecordTable();
			// Platform 3 with encoding 1 is the OpenType cmap pair for Windows Unicode BMP. The
			// same record goes into the one-element array and into nextFont.
			otfEncodingRecordTable.PlatformID = 3;
			otfEncodingRecordTable.EncodingID = 1;
			otfEncodingRecordTable.Encoding = PdfFontEncoding.WinAnsi;
			this.lineHeader[0] = otfEncodingRecordTable;
			this.nextFont = otfEncodingRecordTable;
		}
	}
}
