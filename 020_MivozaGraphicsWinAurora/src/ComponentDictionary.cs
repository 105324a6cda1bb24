/*
 * Decodes the packed vertex data of a PDF mesh shading stream, turning each vertex into a
 * transformed point and an RGB colour. SplitClient must succeed first: it reads the bit widths and
 * Decode ranges from the stream dictionary, keeps the colour space and functions, and opens the
 * bit reader that the other methods share. ExitTemplate reads one vertex preceded by its flag,
 * while ProcessOutline fills a run of vertices without flags. FormatToolbox reports when that
 * reader has run out of data.
 */
namespace Mivoza.Graphics.Win.Aurora {
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.PdfFunctions;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

class ComponentDictionary
{
	private int previous_font;
	private int container_token;
	private int reason_set;
	private int id_initialized;
	private int session_set;
	private int query_map;
	private double output_map;
	private double id_enabled;
	private double current_version;
	private double last_message;
	private double[] reason_count;
	private double[] version_available;
	private PdfColorSpace address_set;
	private PdfFunction[] root_user_data;
	private BitStreamReader root_log;

	internal ComponentDictionary()
	{
	}

	internal bool FormatToolbox 
	{
		get { return root_log.NoMoreData; }
	}

	/// <summary>
	/// Returns false without creating the reader when the shading is not a stream, a coordinate or
	/// component width is zero, there are more than 8 colour components, or the Decode array has
	/// the wrong length.
	/// </summary>
	internal bool SplitClient(GraphicShading previous_font_arg)
	{
		PdfCosStream cos_stream= previous_font_arg.CosShading as PdfCosStream;
		if (cos_stream == null)
			return false;

		previous_font = (int)cos_stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
		container_token = (int)cos_stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
		reason_set = (int)cos_stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
		if (previous_font == 0 || container_token == 0)
			return false;

		id_initialized = previous_font_arg.ColorSpace.ColorComponentCount;
		if (id_initialized > 8)
			return false;
		// With functions, each vertex carries one parametric value instead of a full colour, so
		// only one component is decoded.
		if (previous_font_arg.Functions.Length != 0)
			id_initialized = 1;
		// For 32 bits, 1 << 32 wraps to 1 in C#, so -1 is used; the uint cast in detach_control
		// reads it as 4294967295.
		session_set = previous_font == 32 ? -1 : (1 << previous_font) - 1;
		query_map = (1 << container_token) - 1;
		PdfCosArray a_obj = cos_stream[PdfNames.Decode] as PdfCosArray;
		// Decode holds the x range, the y range, then one min/max pair per component; 3 components
		// need 10 entries.
		if (a_obj == null || a_obj.Length != 4 + id_initialized * 2)
			return false;
		output_map = a_obj.GetElementAsNumber(0);
		id_enabled = a_obj.GetElementAsNumber(1);
		current_version = a_obj.GetElementAsNumber(2);
		last_message = a_obj.GetElementAsNumber(3);
		reason_count = new double[id_initialized];
		version_available = new double[id_initialized];
		for (int i = 0; i < id_initialized; i++)
		{
			reason_count[i] = a_obj.GetElementAsNumber(i * 2 + 4);
			version_available[i] = a_obj.GetElementAsNumber(i * 2 + 5);
		}
		root_log = new BitStreamReader(cos_stream.DecodedStream);
		root_log.Init();
		address_set = previous_font_arg.ColorSpace;
		root_user_data = previous_font_arg.Functions;
		return true;
	}

	private int load_activator()
	{
		// Only the low two bits of the flag are kept, giving 0 to 3.
		return root_log.ReadBits(reason_set) & 3;
	}

	private void detach_control(ref double previous_font_arg, ref double container_token_arg)
	{
		// Maps the raw value linearly onto the Decode range; a 16-bit x of 32768 with range 0 to
		// 100 gives 32768 * 100 / 65535, about 50.0008.
		previous_font_arg = output_map + (uint)root_log.ReadBits(previous_font) * (id_enabled - output_map) / (uint)session_set;
		container_token_arg = current_version + (uint)root_log.ReadBits(previous_font) * (last_message - current_version) / (uint)session_set;
	}
	
	private void clean_process(ref double previous_font_arg, ref double container_token_arg, ref double reason_set_arg, int id_initialized_arg)
	{
		int i;
		// Sized 8 to match the component limit checked in SplitClient.
		double[] a_comps = new double[8];

		for (i = 0; i < id_initialized; i++)
		{
			// An 8-bit value of 128 with range 0 to 1 gives 128 / 255, about 0.502.
			a_comps[i] = reason_count[i] + root_log.ReadBits(container_token) * (version_available[i] - reason_count[i]) / query_map;
		}

		byte[] rgb = new byte[3];
		// A single function yields all colour components; with several, each function gives one
		// component from the same input.
		if (root_user_data.Length == 1)
			a_comps = root_user_data[0].Calculate(a_comps);
		else if (root_user_data.Length > 1)
		{
			double[] input = a_comps;
			a_comps = new double[root_user_data.Length];
			for (i = 0; i < root_user_data.Length; i++)
			{
				a_comps[i] = root_user_data[i].Calculate(input)[0];
			}
		}
		address_set.ConvertToRgb(a_comps, 0, rgb, 0, id_initialized_arg);
		// The RGB bytes are scaled to the 0 to 1 range.
		previous_font_arg = rgb[0] / 255.0;
		container_token_arg = rgb[1] / 255.0;
		reason_set_arg = rgb[2] / 255.0;
	}

	internal int ExitTemplate(PaneAttribute previous_font_arg, PdfMatrix container_token_arg, int reason_set_arg)
	{
		int flag = load_activator();
		detach_control(ref previous_font_arg.previousFont, ref previous_font_arg.containerToken);
		// The coordinates are mapped through the matrix before the colour bits are read, which
		// follow them in the stream.
		container_token_arg.TransformPoint(ref previous_font_arg.previousFont, ref previous_font_arg.containerToken);
		clean_process(ref previous_font_arg.reasonSet, ref previous_font_arg.idInitialized, ref previous_font_arg.sessionSet, reason_set_arg);

		// Skips padding so that the next vertex starts on a byte boundary.
		root_log.ByteAlign();
		return flag;
	}

	internal bool ProcessOutline(PaneAttribute[] previous_font_arg, int container_token_arg, int reason_set_arg, PdfMatrix id_initialized_arg, int session_set_arg)
	{
		// Fills reason_set_arg entries starting at container_token_arg; when the data runs out it
		// returns false and leaves the earlier entries filled.
		for (int i = container_token_arg; i < container_token_arg + reason_set_arg; i++)
		{
			if (root_log.NoMoreData)
				return false;
		
			detach_control(ref previous_font_arg[i].previousFont, ref previous_font_arg[i].containerToken);
			id_initialized_arg.TransformPoint(ref previous_font_arg[i].previousFont, ref previous_font_arg[i].containerToken);
			clean_process(ref previous_font_arg[i].reasonSet, ref previous_font_arg[i].idInitialized, ref previous_font_arg[i].sessionSet, session_set_arg);

			root_log.ByteAlign();
		}
		return true;
	}	
}
}
