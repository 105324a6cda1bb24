/*
 * Turns packed 3-bytes-per-pixel image data into 32-bit ARGB pixels by resampling it through a
 * weight table, and declares some supporting render types. AspectManager's constructor takes the
 * width, the height and the first strip of the image stream. HideReference then maps each output
 * pixel back into the source image. It sums the nearby clamped pixels, each weighted by the
 * product of two table entries, and divides by the total weight. PaneScope keeps a current render
 * node and an initial one, and offers empty virtual hooks; StoreConverter turns four numbers into
 * an eight-coordinate outline; ServerFactory stores two doubles.
 */
namespace SeldaZo
{
	using MivaFen.Content ;
	using MivaFen.Core ;
	using MivaFen.Rendering ;
	using MivaFen.Rendering.Core ;
	
	/// <summary>
	/// Source pixels are read from dataInitialized as optionsCount bytes each, with currentNames as
	/// the row width and nextTimer as the row count.
	/// </summary>
	class AspectManager : MemoryStack {

		protected byte[] dataInitialized ;
		protected int currentNames ;
		protected int nextTimer ;
		/// <summary>
		/// Right shift applied to the product of two table weights; two entries of 16384 give (2^28
		/// + 8192) &gt;&gt; 14 = 16384.
		/// </summary>
		protected int activeValues = 14 ;

		internal AspectManager(PdfVisualImage queryToken, ReferenceCollection dataInitialized, NodeConverter currentNames, byte nextTimer) : base(queryToken, dataInitialized, currentNames, nextTimer) {

			this.optionsCount = 3 ;
			this.currentNames = queryToken.Width ;
			this.nextTimer = queryToken.Height ;
			// Only strip zero is kept, so all pixel bytes must sit in that one array; the as cast
			// gives null for any other stream type, and indexing Strips then throws
			// NullReferenceException.
			this.dataInitialized = (queryToken.ImageStream as PdfImageStream).Strips [0] ;
			
		}

		/// <summary>
		/// Writes count ARGB values into pixels from pixelIndex on, one for each step along the
		/// span that starts at (x, y) shifted by queryInitialized and dataHandle.
		/// </summary>
		internal override void HideReference(int[] pixels, int pixelIndex, int x, int y, int count) {

			// After this setup, InsertAction yields each pixel's source position in fixed point
			// with 8 fractional bits, which is how the >> 8 and & 255 below read x and y.
			managerDisposed.ListVector(x + queryInitialized, y + dataHandle, count) ;

			int[] rgb = new int[3] ;
			int sourceIndex = 0 ;

			uint support = lastSession.OrderVector ;
			// Support expressed in the same 8-bit fixed scale as the table indices; each tap loop
			// stops once its index reaches this limit.
			int weightLimit = (int)support << 8 ;
			// Half the kernel extent in each axis, subtracted below so the taps start before the
			// mapped point and surround it rather than trail it.
			int halfWidth = ((int)support * rootOptions) >> 1 ;
			int halfHeight = ((int)support * rootOutput) >> 1 ;

			short[] weights = lastSession.SplitView ;

			do {

				managerDisposed.InsertAction(ref x, ref y) ;

				x += nextHandler - halfWidth ;
				y += dataCollection - halfHeight ;

				// Every channel sum starts from the same bias of 8192 before the weighted samples
				// are added.
				rgb[0] = rgb[1] = rgb[2] = 8192 ;

				int sourceY = y >> 8 ;
				// The first row index into the table is the complement of the fractional part,
				// scaled by reasonSet; a fraction of 0 with reasonSet 256 gives 255.
				int weightY = ((255 - (y & 255)) * reasonSet) >> 8 ;
				int weightSum = 0 ;

				int startX = x >> 8 ;
				int weightX = ((255 - (x & 255)) * firstTimer) >> 8 ;
				int startWeightX = weightX ;

				int sourceX = startX ;
				int clampedX = sourceX ;
				int clampedY = sourceY ;

				while (true) {

					clampedY = sourceY ;
					 
					// Rows outside the image repeat the nearest edge row, so kernels that overlap
					// a border still read valid bytes.
					if (clampedY < 0) {
						clampedY = 0 ;
					}
					else if (clampedY >= this.nextTimer) {
						clampedY = this.nextTimer - 1 ;
					}

					int rowWeight = weights[weightY] ;
					weightX = startWeightX ;

					while (true) {

						clampedX = sourceX ;
						if (clampedX < 0) {
							clampedX = 0 ;
						}
						else if (clampedX >= this.currentNames) {
							clampedX = this.currentNames - 1 ;
						}

						// The row is flipped, so source row 0 reads the last stored row. For
						// example, width 10, height 4, clampedY 0 and clampedX 2 give (3*10 + 2) *
						// 3 = 96.
						sourceIndex = (((this.nextTimer - clampedY - 1) * this.currentNames) + clampedX) * optionsCount ;

						int weight = (rowWeight * weights[weightX] + 8192) >> this.activeValues ;

						rgb[0] += this.dataInitialized[sourceIndex] * weight ;
						rgb[1] += this.dataInitialized[sourceIndex + 1] * weight ;
						rgb[2] += this.dataInitialized[sourceIndex + 2] * weight ;

						weightSum += weight ;

						weightX += firstTimer ;

						// Take support 2 (limit 512), firstTimer 256 and fraction 0: weightX goes
						// 255, then 511, then 767, which breaks, so two columns are sampled. The
						// row loop counts the same way with reasonSet.
						if (weightX >= weightLimit) {
							break ;
						}

						sourceX += 1 ;

					}

					weightY += reasonSet ;

					if (weightY >= weightLimit) {
						break ;
					}

					// Each new row restarts at the first column; its table index is reset from
					// startWeightX at the top of the row loop.
					sourceX = startX ;
					sourceY += 1 ;

				}

				// Dividing by the summed weights means the table entries need not add to a fixed
				// total; a zero sum throws DivideByZeroException.
				rgb[0] /= weightSum ;
				rgb[1] /= weightSum ;
				rgb[2] /= weightSum ;

				// Negative table entries can push the averages outside 0..255, so each channel is
				// clamped.
				if (rgb[0] < 0) {
					rgb[0] = 0 ;
				}

				if (rgb[1] < 0) {
					rgb[1] = 0 ;
				}

				if (rgb[2] < 0) {
					rgb[2] = 0 ;
				}

				if (rgb[0] > 255) {
					rgb[0] = 255 ;
				}

				if (rgb[1] > 255) {
					rgb[1] = 255 ;
				}

				if (rgb[2] > 255) {
					rgb[2] = 255 ;
				}

				// The top byte is (255 * parentHandler + 255) >> 8, so parentHandler 256 gives 255
				// and 128 gives 128; red, green and blue fill bytes 2, 1 and 0.
				pixels[pixelIndex] = ((255 * parentHandler + 255) >> 8 << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2] ;
				
				pixelIndex++ ;

				// managerDisposed is replaced after every pixel by what DeployCommand returns, and
				// the next InsertAction call works on that value.
				managerDisposed = ReferenceCollection.DeployCommand(managerDisposed);

				// The body runs once before count is tested, so one pixel is written even when
				// count starts at zero or below.
				count-- ;

			} while (count > 0) ;
		}
	}

	/// <summary>
	/// Holds a settable current render node and the node made at construction, plus virtual hooks
	/// that do nothing here; EditorBrowsable only hides them from editor completion lists.
	/// </summary>
	class PaneScope {

		protected MivaFen.Rendering.Core.PdfRenderNode versionAvailable ;
		protected MivaFen.Rendering.Core.PdfRenderNode lockEnabled ;

		internal PaneScope() {

			// The constructor's node starts with command None and a new PdfMatrix as its CTM, and
			// lockEnabled refers to this same object.
			versionAvailable = new PdfRenderNode(PdfRenderCommand.None) ;
			versionAvailable.CTM = new MivaFen.Graphics.PdfMatrix() ;
			lockEnabled = versionAvailable ;
		}

		/// <summary>
		/// Setting SplitLine changes only versionAvailable, so IncreaseClient keeps returning the
		/// constructor's node unless a subclass assigns lockEnabled.
		/// </summary>
		internal PdfRenderNode SplitLine {
			get { return versionAvailable; }
			set { versionAvailable = value; }
		}

		internal PdfRenderNode IncreaseClient {
			get { return lockEnabled ; }
		}

		/// <summary>
		/// Every hook in this class has an empty body and takes effect only through an override.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void NavigateIcon(PdfRenderingGraphicsState queryToken) {
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void RemoveDevice(PdfRenderingGraphicsState queryToken) {
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void OpenCommand(PdfRenderingGraphicsState queryToken) {
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void OpenDockingPane(ExtensibleGraphicPath queryToken, PdfRenderingGraphicsState dataInitialized, bool currentNames) {
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ReduceMenuItem(ExtensibleGraphicPath queryToken, PdfRenderingGraphicsState dataInitialized, MivaFen.Graphics.PdfFillMode currentNames, bool nextTimer) {
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void RegisterClient(ExtensibleGraphicPath queryToken, PdfRenderingGraphicsState dataInitialized, MivaFen.Graphics.PdfFillMode currentNames, bool nextTimer) {
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void DisposeServer(ExtensibleGraphicPath queryToken, PdfRenderingGraphicsState dataInitialized, MivaFen.Graphics.PdfFillMode currentNames, bool nextTimer) {
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void TestFunction(ExtensibleGraphicPath queryToken, PdfRenderingGraphicsState dataInitialized) {
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void OpenPath() {
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void HideEditor(GraphicShading queryToken, PdfRenderingGraphicsState dataInitialized, bool currentNames, bool nextTimer) {
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void BatchBuildIcon(GraphicImage queryToken, PdfRenderingGraphicsState dataInitialized) {
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void BuildPage(GraphicImage queryToken, PdfRenderingGraphicsState dataInitialized) {
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ReplaceDatabase(GraphicPattern queryToken, PdfRenderingGraphicsState dataInitialized) {
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void HideReference(GraphicPattern queryToken) {
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void EditBuilder(ExtensibleGraphicPath queryToken, PdfRenderingGraphicsState dataInitialized, MivaFen.Graphics.PdfMatrix currentNames, bool nextTimer) {
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void RegisterMenuItem(double[] queryToken, MivaFen.Rendering.PdfRenderingGraphicsState dataInitialized) {
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void HideDisk(MivaFen.Rendering.PdfRenderingGraphicsState queryToken) {
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void DetachActivity(MivaFen.Rendering.PdfRenderingGraphicsState queryToken) {
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void DisconnectPlugin(double[] queryToken, MivaFen.Rendering.PdfRenderingGraphicsState dataInitialized) {
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ProcessPlugin(MivaFen.Rendering.PdfRenderingGraphicsState queryToken) {
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ListAspect(double[] queryToken, double[] dataInitialized, MivaFen.Rendering.PdfRenderingGraphicsState currentNames, MivaFen.Graphics.PdfTransparencyGroup nextTimer) {
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void NavigateSolution(MivaFen.Rendering.PdfRenderingGraphicsState queryToken, MivaFen.Graphics.PdfTransparencyGroup dataInitialized) {
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void NavigateFunction() {
		}
	}

	/// <summary>
	/// Builds an outline of four corners from queryToken[0..3], in the order (q0,q1), (q2,q1),
	/// (q2,q3), (q0,q3).
	/// </summary>
	class StoreConverter : MivaFen.Rendering.Core.ExtensibleGraphicPath {

		internal StoreConverter(double[] queryToken) : base(8) {

			// queryToken must hold at least four entries; any entries after index 3 are ignored.
			points [0] = queryToken [0] ;
			points [1] = queryToken [1] ;
			points [2] = queryToken [2] ;
			points [3] = queryToken [1] ;
			points [4] = queryToken [2] ;
			points [5] = queryToken [3] ;
			points [6] = queryToken [0] ;
			points [7] = queryToken [3] ;

			pointsCount = points.Length ;
			pointsStart = 0 ;

			// Five operator codes are stored for the four points: one 0, three 1s and a trailing
			// 5, with operatorsCount set to match.
			operators[0] = 0 ;
			operators[1] = 1 ;
			operators[2] = 1 ;
			operators[3] = 1 ;
			operators[4] = 5 ;
			operatorsCount = 5 ;
			operatorsStart = 0 ;
		}

		/// <summary>
		/// This override has an empty body and does not call the base ListVector.
		/// </summary>
		internal override void ListVector() {
		}
	}

	/// <summary>
	/// A mutable pair of doubles exposed as FindCondition and SaveQueue; the parameterless
	/// constructor leaves both at 0.
	/// </summary>
	class ServerFactory {

		private double queryToken ;
		private double dataInitialized ;

		internal ServerFactory() {

		}

		internal ServerFactory(double queryToken, double dataInitialized) {

			this.queryToken = queryToken ;
			this.dataInitialized = dataInitialized ;
		}

		internal double FindCondition {
			get { return queryToken ; }
			set { queryToken = value ; }
		}

		internal double SaveQueue {
			get { return dataInitialized ; }
			set { dataInitialized = value ; }
		}
	}

}
