/*
 * Describes a sampled function: a grid of samples over the inputs, stored as packed bytes, plus
 * grid sizes, bits per sample, and optional encode and decode arrays, all kept as FormatPackage
 * entries behind typed properties. SplitBookmark evaluates it by clamping and encoding each input
 * to a grid coordinate, interpolating between neighbouring samples, then decoding and clamping
 * each output to its range. Interpolation is done directly for two special input counts and
 * recursively through NavigateDevice otherwise. SearchConnection decodes the samples from their
 * byte stream into the currentNode cache on the first evaluation. Join can rewrite range, decode
 * and samples into fewer values using constant-weighted sums.
 */
using System;
using System.Xml.Serialization;
using MivaFen.Inspector;

namespace MivaFen.Inspector {
	public class PackageDictionary : Directory {

		/// <summary>
		/// Cache of decoded samples, filled lazily. The output index varies fastest, so each grid
		/// point holds ReduceAspect consecutive values.
		/// </summary>
		private double[] currentNode;

		//Базовый конструктор
		internal PackageDictionary(QueueType firstContainer)
			: base(firstContainer) {
		}

		/// <summary>
		/// Besides the base setup, stores a constant ConnectionLayout under firstNode.
		/// </summary>
		public PackageDictionary()
			: base() {
			FormatPackage[SolutionEventArgs.firstNode] = new ConnectionLayout(PaneScopeAspectDesigner.ReduceAspect(1633151));
		}

		//Конструктор
		public PackageDictionary(int[] firstContainer, int activeAddress, ClientList userDataDisposed, double[] currentNode, double[] addressSet, byte[] queryHeader)
			: this() {
			// Every value goes through a property setter, so null grid sizes or null samples throw
			// ArgumentNullException, while null encode or decode arrays just store null entries.
			PrintNetwork = firstContainer;
			ClearDomain = activeAddress;
			Allocate = userDataDisposed;
			CopyConfig = currentNode;
			RemoveEmulator = addressSet;
			EnablePage = queryHeader;
		}

		/// <summary>
		/// The raw packed sample bytes, kept on the ImageCollection behind FormatPackage; the
		/// setter rejects null.
		/// </summary>
		public byte[] EnablePage {
			get { return (FormatPackage as ImageCollection).IncreaseTemplate; }
			set {
				if (value == null) throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(181387));
				(FormatPackage as ImageCollection).IncreaseTemplate = value;
			}
		}

		/// <summary>
		/// Grid size for each input. It reads back as null when the reasonPosition entry is missing
		/// or is not a QueueOptions.
		/// </summary>
		public int[] PrintNetwork {
			get {
				int[] sizes = null;
				QueueOptions array = FormatPackage[SolutionEventArgs.reasonPosition] as QueueOptions;
				if (array != null) sizes = array.HidePartition();
				return sizes;
			}
			set {
				if (value == null) throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(181402));
				FormatPackage[SolutionEventArgs.reasonPosition] = new QueueOptions(value);
			}
		}

		/// <summary>
		/// Encode pairs, one per input. Assigning null stores a null entry, and SplitBookmark then
		/// builds default pairs from the grid sizes.
		/// </summary>
		public double[] CopyConfig {
			get {
				double[] values = null;
				QueueOptions array = FormatPackage[SolutionEventArgs.fontCache] as QueueOptions;
				if (array != null) values = array.UpdatePage();
				return values;
			}
			set {
				if (value != null) FormatPackage[SolutionEventArgs.fontCache] = new QueueOptions(value); else FormatPackage[SolutionEventArgs.fontCache] = null;
			}
		}

		/// <summary>
		/// Decode pairs, one per output. When null, SplitBookmark falls back to the range pairs
		/// from IncreaseDatabase.
		/// </summary>
		public double[] RemoveEmulator {
			get {
				double[] values = null;
				QueueOptions array = FormatPackage[SolutionEventArgs.currentUserData] as QueueOptions;
				if (array != null) values = array.UpdatePage();
				return values;
			}
			set {
				if (value != null) FormatPackage[SolutionEventArgs.currentUserData] = new QueueOptions(value); else FormatPackage[SolutionEventArgs.currentUserData] = null;
			}
		}

		/// <summary>
		/// Bits per sample, as used by SearchConnection and Join. The getter looks it up by a
		/// string key with a constant fallback; the setter stores it as a ConnectionLayout number.
		/// </summary>
		public int ClearDomain {
			get {
				return FormatPackage.DeleteXmlFile(ImageOptionsAspectDesigner.BuildDomain(181411), PaneScopeAspectDesigner.HideSolution(1632311));
			}
			set { FormatPackage[SolutionEventArgs.currentVersion] = new ConnectionLayout((double)value); }
		}

		/// <summary>
		/// An enum value stored as a number: the setter converts through int to double, and the
		/// getter casts the looked-up value back to ClientList.
		/// </summary>
		public ClientList Allocate {
			get {
				return (ClientList)FormatPackage.DeleteXmlFile(ImageOptionsAspectDesigner.BuildDomain(181440), PaneScopeAspectDesigner.HideSolution(1632315));
			}
			set { FormatPackage[SolutionEventArgs.childLock] = new ConnectionLayout((double)(int)value); }
		}

		//Метод внутренней интерполяции по точкам обслуживаемой размерности
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override double[] SplitBookmark(double[] firstContainer) {
			// Samples are decoded from the byte stream only on the first call; later calls reuse
			// currentNode.
			if (currentNode == null) SearchConnection();
			// Scratch arrays for each input: lower and upper grid index, stride, and fractional
			// position. Their lengths are constants, so inputCount must fit within them.
			int[] lower = new int[PaneScopeAspectDesigner.HideSolution(1632319)];
			int[] upper = new int[PaneScopeAspectDesigner.HideSolution(1632323)];
			int[] strides = new int[PaneScopeAspectDesigner.HideSolution(1632327)];
			double[] fraction = new double[PaneScopeAspectDesigner.HideSolution(1632331)];
			int[] sizes = PrintNetwork; //Размерность сеток
			int inputCount = CleanEditor; //Обслуживаемая размерность
			int outputCount = ReduceAspect;
			double[] result = new double[outputCount];
			double[] domain = UncheckEmulator;
			double[] range = IncreaseDatabase;
			// With no encode array, each input gets a default pair whose second value is derived
			// from that input's grid size.
			double[] encode = CopyConfig; if (encode == null) {
				encode = new double[PaneScopeAspectDesigner.HideSolution(1632335) * inputCount];
				for (int p = PaneScopeAspectDesigner.HideSolution(1632339); p < inputCount; p += PaneScopeAspectDesigner.HideSolution(1632367)) {
					encode[PaneScopeAspectDesigner.HideSolution(1632343) * p] = PaneScopeAspectDesigner.ReduceAspect(1632347);
					encode[PaneScopeAspectDesigner.HideSolution(1632355) * p + PaneScopeAspectDesigner.HideSolution(1632359)] = sizes[p] - PaneScopeAspectDesigner.HideSolution(1632363);
				}
			}
			// With no decode array, each output's pair is copied from its range pair.
			double[] decode = RemoveEmulator; if (decode == null) {
				decode = new double[PaneScopeAspectDesigner.HideSolution(1632371) * outputCount];
				for (int p = PaneScopeAspectDesigner.HideSolution(1632375); p < outputCount; p += PaneScopeAspectDesigner.HideSolution(1632403)) {
					decode[PaneScopeAspectDesigner.HideSolution(1632379) * p] = range[PaneScopeAspectDesigner.HideSolution(1632383) * p];
					decode[PaneScopeAspectDesigner.HideSolution(1632387) * p + PaneScopeAspectDesigner.HideSolution(1632391)] = range[PaneScopeAspectDesigner.HideSolution(1632395) * p + PaneScopeAspectDesigner.HideSolution(1632399)];
				}
			}
			int i;
			// For each input: clamp to its domain pair, pass through BuildDomain with the domain
			// and encode pairs, clamp to the grid limits, then split the value. Example: 2.4 gives
			// lower 2, upper 3 and fraction 0.4; an exact 3.0 gives lower and upper both 3 with
			// fraction 0, so both neighbours are the same sample.
			for (i = PaneScopeAspectDesigner.HideSolution(1632407); i < inputCount; i += PaneScopeAspectDesigner.HideSolution(1632483)) {
				double value = firstContainer[i] > domain[PaneScopeAspectDesigner.HideSolution(1632411) * i + PaneScopeAspectDesigner.HideSolution(1632415)] ? domain[PaneScopeAspectDesigner.HideSolution(1632427) * i + PaneScopeAspectDesigner.HideSolution(1632431)] : firstContainer[i] < domain[PaneScopeAspectDesigner.HideSolution(1632419) * i] ? domain[PaneScopeAspectDesigner.HideSolution(1632423) * i] : firstContainer[i];
				value = MenuItemEditor.BuildDomain(value, domain[PaneScopeAspectDesigner.HideSolution(1632435) * i], domain[PaneScopeAspectDesigner.HideSolution(1632439) * i + PaneScopeAspectDesigner.HideSolution(1632443)], encode[PaneScopeAspectDesigner.HideSolution(1632447) * i], encode[PaneScopeAspectDesigner.HideSolution(1632451) * i + PaneScopeAspectDesigner.HideSolution(1632455)]);
				value = value > sizes[i] - PaneScopeAspectDesigner.HideSolution(1632459) ? sizes[i] - PaneScopeAspectDesigner.HideSolution(1632479) : value < PaneScopeAspectDesigner.ReduceAspect(1632463) ? PaneScopeAspectDesigner.ReduceAspect(1632471) : value;
				lower[i] = (int)Math.Floor(value);
				upper[i] = (int)Math.Ceiling(value);
				fraction[i] = value - lower[i];
			}
			// The first stride is outputCount because samples are interleaved by output. Each
			// later stride is an earlier stride times the grid size at the same constant offset.
			strides[PaneScopeAspectDesigner.HideSolution(1632487)] = outputCount;
			for (i = PaneScopeAspectDesigner.HideSolution(1632491); i < inputCount; i += PaneScopeAspectDesigner.HideSolution(1632499)) {
				strides[i] = strides[i - PaneScopeAspectDesigner.HideSolution(1632495)] * sizes[i - PaneScopeAspectDesigner.HideSolution(1632495)];
			}
			// Each output is interpolated on its own; the branch depends only on inputCount, so
			// all outputs take the same path.
			for (i = PaneScopeAspectDesigner.HideSolution(1632503); i < outputCount; i += PaneScopeAspectDesigner.HideSolution(1632735)) {
				if (inputCount == PaneScopeAspectDesigner.HideSolution(1632507)) {
					// Single-axis case: the samples at the lower and upper index are blended by
					// that axis's fraction. For example, samples 2 and 6 with fraction 0.25 give
					// 3.
					double v0 = currentNode[lower[PaneScopeAspectDesigner.HideSolution(1632511)] * outputCount + i];
					double v1 = currentNode[upper[PaneScopeAspectDesigner.HideSolution(1632515)] * outputCount + i];
					double v = v0 + (v1 - v0) * fraction[PaneScopeAspectDesigner.HideSolution(1632519)];
					// The blended value goes through BuildDomain with the output's decode pair,
					// then is clamped to its range pair.
					result[i] = MenuItemEditor.BuildDomain(v, PaneScopeAspectDesigner.ReduceAspect(1632523), PaneScopeAspectDesigner.ReduceAspect(1632531), decode[PaneScopeAspectDesigner.HideSolution(1632539) * i], decode[PaneScopeAspectDesigner.HideSolution(1632543) * i + PaneScopeAspectDesigner.HideSolution(1632547)]);
					result[i] = result[i] > range[PaneScopeAspectDesigner.HideSolution(1632551) * i + PaneScopeAspectDesigner.HideSolution(1632555)] ? range[PaneScopeAspectDesigner.HideSolution(1632567) * i + PaneScopeAspectDesigner.HideSolution(1632571)] : result[i] < range[PaneScopeAspectDesigner.HideSolution(1632559) * i] ? range[PaneScopeAspectDesigner.HideSolution(1632563) * i] : result[i];
				}
				else if (inputCount == PaneScopeAspectDesigner.HideSolution(1632575)) {
					//Линейная интерполяция между точек сетки
					int rowStride = outputCount;
					// The second axis steps over a whole row of the first, so its stride is
					// outputCount times a grid size.
					int planeStride = rowStride * sizes[PaneScopeAspectDesigner.HideSolution(1632579)];
					double v00 = currentNode[lower[PaneScopeAspectDesigner.HideSolution(1632583)] * rowStride + lower[PaneScopeAspectDesigner.HideSolution(1632587)] * planeStride + i];
					double v10 = currentNode[upper[PaneScopeAspectDesigner.HideSolution(1632591)] * rowStride + lower[PaneScopeAspectDesigner.HideSolution(1632595)] * planeStride + i];
					double v01 = currentNode[lower[PaneScopeAspectDesigner.HideSolution(1632599)] * rowStride + upper[PaneScopeAspectDesigner.HideSolution(1632603)] * planeStride + i];
					double v11 = currentNode[upper[PaneScopeAspectDesigner.HideSolution(1632607)] * rowStride + upper[PaneScopeAspectDesigner.HideSolution(1632611)] * planeStride + i];
					// The four corner samples are blended along one axis into v0 and v1, then
					// along the other axis into v.
					double v0 = v00 + (v10 - v00) * fraction[PaneScopeAspectDesigner.HideSolution(1632615)];
					double v1 = v01 + (v11 - v01) * fraction[PaneScopeAspectDesigner.HideSolution(1632619)];
					double v = v0 + (v1 - v0) * fraction[PaneScopeAspectDesigner.HideSolution(1632623)];
					result[i] = MenuItemEditor.BuildDomain(v, PaneScopeAspectDesigner.ReduceAspect(1632627), PaneScopeAspectDesigner.ReduceAspect(1632635), decode[PaneScopeAspectDesigner.HideSolution(1632643) * i], decode[PaneScopeAspectDesigner.HideSolution(1632647) * i + PaneScopeAspectDesigner.HideSolution(1632651)]);
					result[i] = result[i] > range[PaneScopeAspectDesigner.HideSolution(1632655) * i + PaneScopeAspectDesigner.HideSolution(1632659)] ? range[PaneScopeAspectDesigner.HideSolution(1632671) * i + PaneScopeAspectDesigner.HideSolution(1632675)] : result[i] < range[PaneScopeAspectDesigner.HideSolution(1632663) * i] ? range[PaneScopeAspectDesigner.HideSolution(1632667) * i] : result[i];
				}
				else {
					//Рекурсивная интерполяция между точек сетки
					double v = NavigateDevice(currentNode, strides, lower, upper, fraction, inputCount - PaneScopeAspectDesigner.HideSolution(1632679), i);
					// NavigateDevice, started at the top input level with offset i, returns the
					// blended value; decoding and range clamping then follow as in the other
					// branches.
					result[i] = MenuItemEditor.BuildDomain(v, PaneScopeAspectDesigner.ReduceAspect(1632683), PaneScopeAspectDesigner.ReduceAspect(1632691), decode[PaneScopeAspectDesigner.HideSolution(1632699) * i], decode[PaneScopeAspectDesigner.HideSolution(1632703) * i + PaneScopeAspectDesigner.HideSolution(1632707)]);
					result[i] = result[i] > range[PaneScopeAspectDesigner.HideSolution(1632711) * i + PaneScopeAspectDesigner.HideSolution(1632715)] ? range[PaneScopeAspectDesigner.HideSolution(1632727) * i + PaneScopeAspectDesigner.HideSolution(1632731)] : result[i] < range[PaneScopeAspectDesigner.HideSolution(1632719) * i] ? range[PaneScopeAspectDesigner.HideSolution(1632723) * i] : result[i];
				}
			}
			// One value per output, ReduceAspect entries in all.
			return result;
		}

		//Метод рекурсивной линейной интерполяции
		private double NavigateDevice(double[] firstContainer, int[] activeAddress, int[] userDataDisposed, int[] currentNode, double[] addressSet, int queryHeader, int addressMap) {
			// At each level, the lower and upper grid indices times that level's stride are added
			// to the offset passed down from above. At the base level these are direct sample
			// positions; otherwise each side recurses one level down. Every level makes two calls,
			// so the number of samples read doubles per level, and the result blends low and high
			// by that level's fraction.
			int lowIndex = userDataDisposed[queryHeader] * activeAddress[queryHeader] + addressMap;
			int highIndex = currentNode[queryHeader] * activeAddress[queryHeader] + addressMap;
			double low, high;
			if (queryHeader == PaneScopeAspectDesigner.HideSolution(1632739)) {
				low = firstContainer[lowIndex];
				high = firstContainer[highIndex];
			}
			else {
				low = NavigateDevice(firstContainer, activeAddress, userDataDisposed, currentNode, addressSet, queryHeader - PaneScopeAspectDesigner.HideSolution(1632743), lowIndex);
				high = NavigateDevice(firstContainer, activeAddress, userDataDisposed, currentNode, addressSet, queryHeader - PaneScopeAspectDesigner.HideSolution(1632747), highIndex);
			}
			return low + (high - low) * addressSet[queryHeader];
		}

		/// <summary>
		/// Sizes the cache as ReduceAspect times the grid size of each input the loop visits: 3
		/// outputs over visited sizes 2 and 4 give 24 samples.
		/// </summary>
		private void SearchConnection() {
			int i;
			int count = ReduceAspect;
			int inputCount = CleanEditor;
			int[] sizes = PrintNetwork;
			for (i = PaneScopeAspectDesigner.HideSolution(1632755); i < inputCount; i += PaneScopeAspectDesigner.HideSolution(1632759)) {
				count *= sizes[i];
			}
			currentNode = new double[count];
			// Samples are read in order from the ImageCollection's stream. Some widths go through
			// the MethodTree reader and others read the stream directly; both use the same stream
			// object.
			System.IO.Stream stream = (FormatPackage as ImageCollection).SearchMemory;
			MethodTree reader = new MethodTree(stream);
			int bitsPerSample = ClearDomain;
			double value = PaneScopeAspectDesigner.ReduceAspect(1632763);
			uint raw = (uint)PaneScopeAspectDesigner.HideSolution(1632771);
			for (i = PaneScopeAspectDesigner.HideSolution(1632775); i < count; i += PaneScopeAspectDesigner.HideSolution(1632903)) {
				// Each width up to a constant threshold has its own branch, which reads through
				// MethodTree or takes a single byte and divides by its own scale.
				if (bitsPerSample <= PaneScopeAspectDesigner.HideSolution(1632779)) {
					int first = PaneScopeAspectDesigner.HideSolution(1632783);
					if (bitsPerSample == first) {
						value = reader.ReduceAspect(PaneScopeAspectDesigner.HideSolution(1632807));
					}
					else if (bitsPerSample == first + 1) {
						value = reader.ReduceAspect(PaneScopeAspectDesigner.HideSolution(1632811)) / PaneScopeAspectDesigner.ReduceAspect(1632815);
					}
					else if (bitsPerSample == first + 3) {
						value = reader.ReduceAspect(PaneScopeAspectDesigner.HideSolution(1632823)) / PaneScopeAspectDesigner.ReduceAspect(1632827);
					}
					else if (bitsPerSample == first + 2) {
					}
					else if (bitsPerSample == PaneScopeAspectDesigner.HideSolution(1632787)) {
						value = stream.ReadByte() / PaneScopeAspectDesigner.ReduceAspect(1632835);
					}
					else if (bitsPerSample == PaneScopeAspectDesigner.HideSolution(1632791)) {
						value = reader.ReduceAspect(PaneScopeAspectDesigner.HideSolution(1632843)) / PaneScopeAspectDesigner.ReduceAspect(1632847);
					}
				}
				else if (bitsPerSample == PaneScopeAspectDesigner.HideSolution(1632795)) {
					// For multi-byte widths, each byte is shifted by a constant and OR-ed into
					// raw, with the last byte read landing in the low bits; raw is then divided by
					// a scale.
					raw = (uint)(stream.ReadByte() << PaneScopeAspectDesigner.HideSolution(1632855));
					raw |= (uint)stream.ReadByte();
					value = raw / PaneScopeAspectDesigner.ReduceAspect(1632859);
				}
				else if (bitsPerSample == PaneScopeAspectDesigner.HideSolution(1632799)) {
					raw = (uint)(stream.ReadByte() << PaneScopeAspectDesigner.HideSolution(1632867));
					raw |= (uint)(stream.ReadByte() << PaneScopeAspectDesigner.HideSolution(1632871));
					raw |= (uint)stream.ReadByte();
					value = raw / PaneScopeAspectDesigner.ReduceAspect(1632875);
				}
				else if (bitsPerSample == PaneScopeAspectDesigner.HideSolution(1632803)) {
					raw = (uint)(stream.ReadByte() << PaneScopeAspectDesigner.HideSolution(1632883));
					raw |= (uint)(stream.ReadByte() << PaneScopeAspectDesigner.HideSolution(1632887));
					raw |= (uint)(stream.ReadByte() << PaneScopeAspectDesigner.HideSolution(1632891));
					raw |= (uint)stream.ReadByte();
					value = raw / PaneScopeAspectDesigner.ReduceAspect(1632895);
				}
				// Samples are stored in stream order, matching the output-fastest layout that
				// SplitBookmark indexes.
				currentNode[i] = value;
			}
		}

		internal override void Join(ImageAttribute firstContainer) {
			ImageService kind = firstContainer.SortDisk;
			// Only a swChange event is handled, and only when the range array has one particular
			// length.
			if (kind == ImageService.swChange) {
				double[] range = IncreaseDatabase;
				if (range.Length == PaneScopeAspectDesigner.HideSolution(1632911)) {
					double[] newRange = new double[PaneScopeAspectDesigner.HideSolution(1632915)];
					// Each new range entry is a constant-weighted sum of three old range entries.
					newRange[PaneScopeAspectDesigner.HideSolution(1632919)] = PaneScopeAspectDesigner.ReduceAspect(1632923) * range[PaneScopeAspectDesigner.HideSolution(1632931)] + PaneScopeAspectDesigner.ReduceAspect(1632935) * range[PaneScopeAspectDesigner.HideSolution(1632943)] + PaneScopeAspectDesigner.ReduceAspect(1632947) * range[PaneScopeAspectDesigner.HideSolution(1632955)];
					newRange[PaneScopeAspectDesigner.HideSolution(1632959)] = PaneScopeAspectDesigner.ReduceAspect(1632963) * range[PaneScopeAspectDesigner.HideSolution(1632971)] + PaneScopeAspectDesigner.ReduceAspect(1632975) * range[PaneScopeAspectDesigner.HideSolution(1632983)] + PaneScopeAspectDesigner.ReduceAspect(1632987) * range[PaneScopeAspectDesigner.HideSolution(1632995)];
					double[] decode = RemoveEmulator;
					double[] newDecode = null;
					// A non-null decode is rewritten only when its length matches a constant.
					if (decode == null ? PaneScopeAspectDesigner.HideSolution(1633003) != 0 : decode.Length == PaneScopeAspectDesigner.HideSolution(1632999)) {
						newDecode = new double[PaneScopeAspectDesigner.HideSolution(1633007)];
						newDecode[PaneScopeAspectDesigner.HideSolution(1633011)] = PaneScopeAspectDesigner.ReduceAspect(1633015) * decode[PaneScopeAspectDesigner.HideSolution(1633023)] + PaneScopeAspectDesigner.ReduceAspect(1633027) * decode[PaneScopeAspectDesigner.HideSolution(1633035)] + PaneScopeAspectDesigner.ReduceAspect(1633039) * decode[PaneScopeAspectDesigner.HideSolution(1633047)];
						newDecode[PaneScopeAspectDesigner.HideSolution(1633051)] = PaneScopeAspectDesigner.ReduceAspect(1633055) * decode[PaneScopeAspectDesigner.HideSolution(1633063)] + PaneScopeAspectDesigner.ReduceAspect(1633067) * decode[PaneScopeAspectDesigner.HideSolution(1633075)] + PaneScopeAspectDesigner.ReduceAspect(1633079) * decode[PaneScopeAspectDesigner.HideSolution(1633087)];
					}
					// The number of new samples comes from a grid size entry.
					int count = PrintNetwork[PaneScopeAspectDesigner.HideSolution(1633091)];
					byte[] newSamples = null;
					byte[] samples = EnablePage;
					// Samples are converted only for one specific bits-per-sample value; otherwise
					// newSamples stays null.
					if (ClearDomain == PaneScopeAspectDesigner.HideSolution(1633095)) {
						newSamples = new byte[count];
						for (int i = PaneScopeAspectDesigner.HideSolution(1633099); i < count; i += PaneScopeAspectDesigner.HideSolution(1633147)) {
							// Each new byte is a weighted sum of three old bytes, and the cast
							// drops the fractional part.
							newSamples[i] = (byte)(PaneScopeAspectDesigner.ReduceAspect(1633103) * samples[PaneScopeAspectDesigner.HideSolution(1633111) * i] + PaneScopeAspectDesigner.ReduceAspect(1633115) * samples[PaneScopeAspectDesigner.HideSolution(1633123) * i + PaneScopeAspectDesigner.HideSolution(1633127)] + PaneScopeAspectDesigner.ReduceAspect(1633131) * samples[PaneScopeAspectDesigner.HideSolution(1633139) * i + PaneScopeAspectDesigner.HideSolution(1633143)]);
						}
					}
					// Samples and range are replaced together, and decode too when it was
					// rewritten. This happens only if samples were converted; otherwise all three
					// stay unchanged.
					if (newSamples != null) {
						EnablePage = newSamples;
						IncreaseDatabase = newRange;
						if (newDecode != null) RemoveEmulator = newDecode;
					}
				}
			}
		}

	}
}
