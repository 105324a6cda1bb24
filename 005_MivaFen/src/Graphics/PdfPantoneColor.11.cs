using MivaFen.PdfFunctions;

using ColorSpace = MivaFen.Graphics.PdfSeparationColorSpace;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Specifies one of Pantone colors collection.
    /// </summary>
    public partial class PdfPantoneColor : PdfSeparationColor
    {
        /// <summary>
        /// Gets PANTONE 5395 Color
        /// </summary>
        public static PdfPantoneColor PANTONE5395 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 1, 0.44f, 0, 0.76f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 5395 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 5405 Color
		/// </summary>
		public static PdfPantoneColor PANTONE5405 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.58f, 0.17f, 0, 0.46f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 5405 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 5415 Color
		/// </summary>
		public static PdfPantoneColor PANTONE5415 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.42f, 0.08f, 0, 0.40f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 5415 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 5425 Color
		/// </summary>
		public static PdfPantoneColor PANTONE5425 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.3f, 0.040f, 0, 0.31f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 5425 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 5435 Color
		/// </summary>
		public static PdfPantoneColor PANTONE5435 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.13f, 0.030f, 0, 0.17f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 5435 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 5445 Color
		/// </summary>
		public static PdfPantoneColor PANTONE5445 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.08f, 0.010f, 0, 0.13f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 5445 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 5455 Color
		/// </summary>
		public static PdfPantoneColor PANTONE5455 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.06f, 0, 0, 0.09f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 5455 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 546 Color
		/// </summary>
		public static PdfPantoneColor PANTONE546 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.95f, 0.09f, 0, 0.83f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 546 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 547 Color
		/// </summary>
		public static PdfPantoneColor PANTONE547 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 1, 0.19f, 0, 0.75 }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 547 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 548 Color
		/// </summary>
		public static PdfPantoneColor PANTONE548 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 1, 0.24f, 0, 0.64f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 548 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 549 Color
		/// </summary>
		public static PdfPantoneColor PANTONE549 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.52f, 0.06f, 0, 0.25 }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 549 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 550 Color
		/// </summary>
		public static PdfPantoneColor PANTONE550 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.38f, 0.04f, 0, 0.19f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 550 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 551 Color
		/// </summary>
		public static PdfPantoneColor PANTONE551 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.27f, 0.03f, 0, 0.13f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 551 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 552 Color
		/// </summary>
		public static PdfPantoneColor PANTONE552 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.15f, 0, 0, 0.09f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 552 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 5463 Color
		/// </summary>
		public static PdfPantoneColor PANTONE5463 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 1, 0, 0.18f, 0.83f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 5463 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 5473 Color
		/// </summary>
		public static PdfPantoneColor PANTONE5473 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.82f, 0, 0.28f, 0.52f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 5473 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 5483 Color
		/// </summary>
		public static PdfPantoneColor PANTONE5483 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.62f, 0, 0.21f, 0.31f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 5483 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 5493 Color
		/// </summary>
		public static PdfPantoneColor PANTONE5493 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.43f, 0, 0.14f, 0.21f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 5493 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 5503 Color
		/// </summary>
		public static PdfPantoneColor PANTONE5503 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.29f, 0, 0.10f, 0.14f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 5503 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 5513 Color
		/// </summary>
		public static PdfPantoneColor PANTONE5513 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.18f, 0, 0.07f, 0.05f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 5513 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 5523 Color
		/// </summary>
		public static PdfPantoneColor PANTONE5523 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.11f, 0, 0.05f, 0.03f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 5523 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 5467 Color
		/// </summary>
		public static PdfPantoneColor PANTONE5467 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 1, 0, 0.33f, 0.94f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 5467 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 5477 Color
		/// </summary>
		public static PdfPantoneColor PANTONE5477 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.55f, 0, 0.27f, 0.73f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 5477 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 5487 Color
		/// </summary>
		public static PdfPantoneColor PANTONE5487 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.35f, 0, 0.16f, 0.54f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 5487 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 5497 Color
		/// </summary>
		public static PdfPantoneColor PANTONE5497 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.17f, 0, 0.090f, 0.36f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 5497 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 5507 Color
		/// </summary>
		public static PdfPantoneColor PANTONE5507 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.10f, 0, 0.060f, 0.27f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 5507 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 5517 Color
		/// </summary>
		public static PdfPantoneColor PANTONE5517 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.08f, 0, 0.050f, 0.17f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 5517 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 5527 Color
		/// </summary>
		public static PdfPantoneColor PANTONE5527 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.06f, 0, 0.040f, 0.11f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 5527 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 553 Color
		/// </summary>
		public static PdfPantoneColor PANTONE553 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.59f, 0, 0.53f, 0.80f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 553 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 554 Color
		/// </summary>
		public static PdfPantoneColor PANTONE554 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.78f, 0, 0.63f, 0.67f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 554 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 555 Color
		/// </summary>
		public static PdfPantoneColor PANTONE555 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.75, 0, 0.6f, 0.55f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 555 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 556 Color
		/// </summary>
		public static PdfPantoneColor PANTONE556 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.42f, 0, 0.33f, 0.27f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 556 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 557 Color
		/// </summary>
		public static PdfPantoneColor PANTONE557 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.30f, 0, 0.2f, 0.15f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 557 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 558 Color
		/// </summary>
		public static PdfPantoneColor PANTONE558 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.19f, 0, 0.14f, 0.090f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 558 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 559 Color
		/// </summary>
		public static PdfPantoneColor PANTONE559 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.14f, 0, 0.10f, 0.060f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 559 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 5535 Color
		/// </summary>
		public static PdfPantoneColor PANTONE5535 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.66f, 0, 0.57f, 0.82f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 5535 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 5545 Color
		/// </summary>
		public static PdfPantoneColor PANTONE5545 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.59f, 0, 0.50, 0.52f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 5545 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 5555 Color
		/// </summary>
		public static PdfPantoneColor PANTONE5555 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.43f, 0, 0.34f, 0.38f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 5555 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 5565 Color
		/// </summary>
		public static PdfPantoneColor PANTONE5565 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.30f, 0, 0.24f, 0.26f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 5565 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 5575 Color
		/// </summary>
		public static PdfPantoneColor PANTONE5575 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.20f, 0, 0.16f, 0.17f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 5575 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 5585 Color
		/// </summary>
		public static PdfPantoneColor PANTONE5585 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.12f, 0, 0.11f, 0.10f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 5585 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 5595 Color
		/// </summary>
		public static PdfPantoneColor PANTONE5595 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.070f, 0, 0.080f, 0.070f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 5595 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 560 Color
		/// </summary>
		public static PdfPantoneColor PANTONE560 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.80f, 0, 0.63f, 0.75 }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 560 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 561 Color
		/// </summary>
		public static PdfPantoneColor PANTONE561 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.85f, 0, 0.54f, 0.52f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 561 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 562 Color
		/// </summary>
		public static PdfPantoneColor PANTONE562 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.85f, 0, 0.50, 0.31f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 562 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 563 Color
		/// </summary>
		public static PdfPantoneColor PANTONE563 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.52f, 0, 0.32f, 0.010f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 563 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 564 Color
		/// </summary>
		public static PdfPantoneColor PANTONE564 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.37f, 0, 0.20f, 0.00 }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 564 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 565 Color
		/// </summary>
		public static PdfPantoneColor PANTONE565 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.23f, 0, 0.13f, 0.00 }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 565 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 566 Color
		/// </summary>
		public static PdfPantoneColor PANTONE566 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.14f, 0, 0.10f, 0.00 }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 566 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 5605 Color
		/// </summary>
		public static PdfPantoneColor PANTONE5605 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.65f, 0, 0.56f, 0.94f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 5605 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 5615 Color
		/// </summary>
		public static PdfPantoneColor PANTONE5615 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.49f, 0, 0.44f, 0.64f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 5615 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 5625 Color
		/// </summary>
		public static PdfPantoneColor PANTONE5625 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.28f, 0, 0.29f, 0.48f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 5625 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 5635 Color
		/// </summary>
		public static PdfPantoneColor PANTONE5635 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.13f, 0, 0.18f, 0.33f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 5635 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 5645 Color
		/// </summary>
		public static PdfPantoneColor PANTONE5645 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.07f, 0, 0.11f, 0.23f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 5645 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 5655 Color
		/// </summary>
		public static PdfPantoneColor PANTONE5655 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.06f, 0, 0.09f, 0.16f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 5655 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 5665 Color
		/// </summary>
		public static PdfPantoneColor PANTONE5665 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.05f, 0, 0.07f, 0.10f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 5665 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 567 Color
		/// </summary>
		public static PdfPantoneColor PANTONE567 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.82f, 0, 0.64f, 0.70f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 567 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 568 Color
		/// </summary>
		public static PdfPantoneColor PANTONE568 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.88f, 0, 0.57f, 0.36f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 568 C", TintTransform = fc }); } }
		/// <summary>
		/// Gets PANTONE 569 Color
		/// </summary>
		public static PdfPantoneColor PANTONE569 { get { var fc = new PdfExponentialFunction(true); fc.C1 = new double[] { 0.98f, 0, 0.57f, 0.17f }; return new PdfPantoneColor(new ColorSpace() { Colorant = "PANTONE 569 C", TintTransform = fc }); } }
    }
}
