using MivaFen.PdfFunctions;
using MivaFen.Mono;

namespace MivaFen.Graphics
{
	public partial class PdfPantoneColor : PdfSeparationColor
	{
        #region Static properties

        /// <summary>
        /// PANTONE402
        /// </summary>
        public static PdfPantoneColor PANTONE402 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(48217),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.06f, 0.14f, 0.31f } }
          });

        /// <summary>
        /// PANTONE403
        /// </summary>
        public static PdfPantoneColor PANTONE403 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(48244),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.07f, 0.17f, 0.43f } }
          });

        /// <summary>
        /// PANTONE404
        /// </summary>
        public static PdfPantoneColor PANTONE404 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(48271),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.08f, 0.22f, 0.56f } }
          });

        /// <summary>
        /// PANTONE405
        /// </summary>
        public static PdfPantoneColor PANTONE405 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(48298),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.1f, 0.33f, 0.72f } }
          });

        /// <summary>
        /// PANTONE406
        /// </summary>
        public static PdfPantoneColor PANTONE406 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(48325),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.05f, 0.06f, 0.16f } }
          });

        /// <summary>
        /// PANTONE407
        /// </summary>
        public static PdfPantoneColor PANTONE407 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(48352),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.08f, 0.09f, 0.26f } }
          });

        /// <summary>
        /// PANTONE408
        /// </summary>
        public static PdfPantoneColor PANTONE408 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(48379),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.1f, 0.11f, 0.34f } }
          });

        /// <summary>
        /// PANTONE409
        /// </summary>
        public static PdfPantoneColor PANTONE409 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(48406),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.13f, 0.15f, 0.45f } }
          });

        /// <summary>
        /// PANTONE410
        /// </summary>
        public static PdfPantoneColor PANTONE410 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(48433),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.18f, 0.21f, 0.56f } }
          });

        /// <summary>
        /// PANTONE411
        /// </summary>
        public static PdfPantoneColor PANTONE411 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(48460),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.27f, 0.36f, 0.72f } }
          });

        /// <summary>
        /// PANTONE412
        /// </summary>
        public static PdfPantoneColor PANTONE412 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(48487),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.3f, 0.66f, 0.98f } }
          });

        /// <summary>
        /// PANTONE413
        /// </summary>
        public static PdfPantoneColor PANTONE413 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(48514),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0, 0.09f, 0.20f } }
          });

        /// <summary>
        /// PANTONE414
        /// </summary>
        public static PdfPantoneColor PANTONE414 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(48541),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0, 0.10f, 0.30f } }
          });

        /// <summary>
        /// PANTONE415
        /// </summary>
        public static PdfPantoneColor PANTONE415 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(48568),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0, 0.12f, 0.41f } }
          });

        /// <summary>
        /// PANTONE416
        /// </summary>
        public static PdfPantoneColor PANTONE416 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(48595),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0, 0.16f, 0.50 } }
          });

        /// <summary>
        /// PANTONE417
        /// </summary>
        public static PdfPantoneColor PANTONE417 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(48622),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0.01f, 0, 0.25, 0.65f } }
          });

        /// <summary>
        /// PANTONE418
        /// </summary>
        public static PdfPantoneColor PANTONE418 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(48649),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0.03f, 0, 0.31f, 0.75 } }
          });

        /// <summary>
        /// PANTONE419
        /// </summary>
        public static PdfPantoneColor PANTONE419 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(48676),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0.29f, 0, 0.36f, 1 } }
          });

        /// <summary>
        /// PANTONE420
        /// </summary>
        public static PdfPantoneColor PANTONE420 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(48703),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0, 0, 0.15f } }
          });

        /// <summary>
        /// PANTONE421
        /// </summary>
        public static PdfPantoneColor PANTONE421 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(48730),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0, 0, 0.26f } }
          });

        /// <summary>
        /// PANTONE422
        /// </summary>
        public static PdfPantoneColor PANTONE422 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(48757),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0, 0, 0.33f } }
          });

        /// <summary>
        /// PANTONE423
        /// </summary>
        public static PdfPantoneColor PANTONE423 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(48784),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0, 0, 0.44f } }
          });

        /// <summary>
        /// PANTONE424
        /// </summary>
        public static PdfPantoneColor PANTONE424 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(48811),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0, 0, 0.61f } }
          });

        /// <summary>
        /// PANTONE425
        /// </summary>
        public static PdfPantoneColor PANTONE425 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(48838),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0, 0, 0.77f } }
          });

        /// <summary>
        /// PANTONE426
        /// </summary>
        public static PdfPantoneColor PANTONE426 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(48865),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0, 0, 0.99f } }
          });

        /// <summary>
        /// PANTONE427
        /// </summary>
        public static PdfPantoneColor PANTONE427 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(48892),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0, 0, 0.11f } }
          });

        /// <summary>
        /// PANTONE428
        /// </summary>
        public static PdfPantoneColor PANTONE428 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(48919),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0.02f, 0, 0, 0.18f } }
          });

        /// <summary>
        /// PANTONE429
        /// </summary>
        public static PdfPantoneColor PANTONE429 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(48946),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0.03f, 0, 0, 0.32f } }
          });

        /// <summary>
        /// PANTONE430
        /// </summary>
        public static PdfPantoneColor PANTONE430 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(48973),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0.05f, 0, 0, 0.45f } }
          });

        /// <summary>
        /// PANTONE431
        /// </summary>
        public static PdfPantoneColor PANTONE431 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(49000),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0.11f, 0.01f, 0, 0.64f } }
          });

        /// <summary>
        /// PANTONE432
        /// </summary>
        public static PdfPantoneColor PANTONE432 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(49027),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0.23f, 0.02f, 0, 0.77f } }
          });

        /// <summary>
        /// PANTONE433
        /// </summary>
        public static PdfPantoneColor PANTONE433 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(49054),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0.33f, 0.03f, 0, 0.95f } }
          });

        /// <summary>
        /// PANTONE434
        /// </summary>
        public static PdfPantoneColor PANTONE434 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(49081),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0.07f, 0.09f, 0.10f, 0 } }
          });

        /// <summary>
        /// PANTONE435
        /// </summary>
        public static PdfPantoneColor PANTONE435 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(49108),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0.13f, 0.15f, 0.15f, 0 } }
          });

        /// <summary>
        /// PANTONE436
        /// </summary>
        public static PdfPantoneColor PANTONE436 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(49135),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0.24f, 0.25, 0.26f, 0 } }
          });

        /// <summary>
        /// PANTONE437
        /// </summary>
        public static PdfPantoneColor PANTONE437 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(49162),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0.46f, 0.45f, 0.49f, 0 } }
          });

        /// <summary>
        /// PANTONE438
        /// </summary>
        public static PdfPantoneColor PANTONE438 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(49189),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0.75, 0.68f, 1, 0.1f } }
          });

        /// <summary>
        /// PANTONE439
        /// </summary>
        public static PdfPantoneColor PANTONE439 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(49216),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0.80f, 0.73f, 1, 0.2f } }
          });

        /// <summary>
        /// PANTONE440
        /// </summary>
        public static PdfPantoneColor PANTONE440 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(49243),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0.82f, 0.76f, 1, 0.3f } }
          });

        /// <summary>
        /// PANTONE441
        /// </summary>
        public static PdfPantoneColor PANTONE441 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(49270),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0.06f, 0, 0.07f, 0.09f } }
          });

        /// <summary>
        /// PANTONE442
        /// </summary>
        public static PdfPantoneColor PANTONE442 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(49297),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0.08f, 0, 0.09f, 0.19f } }
          });

        /// <summary>
        /// PANTONE443
        /// </summary>
        public static PdfPantoneColor PANTONE443 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(49324),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0.12f, 0, 0.12f, 0.3f } }
          });

        /// <summary>
        /// PANTONE444
        /// </summary>
        public static PdfPantoneColor PANTONE444 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(49351),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0.15f, 0, 0.15f, 0.42f } }
          });

        /// <summary>
        /// PANTONE445
        /// </summary>
        public static PdfPantoneColor PANTONE445 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(49378),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0.2f, 0, 0.2f, 0.65f } }
          });

        /// <summary>
        /// PANTONE446
        /// </summary>
        public static PdfPantoneColor PANTONE446 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(49405),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0.21f, 0, 0.23f, 0.75 } }
          });

        /// <summary>
        /// PANTONE447
        /// </summary>
        public static PdfPantoneColor PANTONE447 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(49432),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0.16f, 0, 0.31f, 0.82f } }
          });

        /// <summary>
        /// WarmGray1
        /// </summary>
        public static PdfPantoneColor WarmGray1 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(49459),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.02f, 0.03f, 0.06f } }
          });

        /// <summary>
        /// WarmGray2
        /// </summary>
        public static PdfPantoneColor WarmGray2 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(49502),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.02f, 0.05f, 0.09f } }
          });

        /// <summary>
        /// WarmGray3
        /// </summary>
        public static PdfPantoneColor WarmGray3 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(49545),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.04f, 0.08f, 0.17f } }
          });

        /// <summary>
        /// WarmGray4
        /// </summary>
        public static PdfPantoneColor WarmGray4 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(49588),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.04f, 0.09f, 0.24f } }
          });

        /// <summary>
        /// WarmGray5
        /// </summary>
        public static PdfPantoneColor WarmGray5 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(49631),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.05f, 0.10f, 0.29f } }
          });

        /// <summary>
        /// WarmGray6
        /// </summary>
        public static PdfPantoneColor WarmGray6 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(49674),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.06f, 0.12f, 0.31f } }
          });

        /// <summary>
        /// WarmGray7
        /// </summary>
        public static PdfPantoneColor WarmGray7 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(49717),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.08f, 0.14f, 0.38f } }
          });

        /// <summary>
        /// WarmGray8
        /// </summary>
        public static PdfPantoneColor WarmGray8 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(49760),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.09f, 0.16f, 0.43f } }
          });

        /// <summary>
        /// WarmGray9
        /// </summary>
        public static PdfPantoneColor WarmGray9 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(49803),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.11f, 0.2f, 0.47f } }
          });

        /// <summary>
        /// WarmGray10
        /// </summary>
        public static PdfPantoneColor WarmGray10 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(49846),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.14f, 0.28f, 0.55f } }
          });

        /// <summary>
        /// WarmGray11
        /// </summary>
        public static PdfPantoneColor WarmGray11 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(49891),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.17f, 0.34f, 0.62f } }
          });

        /// <summary>
        /// CoolGray1
        /// </summary>
        public static PdfPantoneColor CoolGray1 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(49936),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0, 0, 0.06f } }
          });

        /// <summary>
        /// CoolGray2
        /// </summary>
        public static PdfPantoneColor CoolGray2 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(49979),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0, 0, 0.10f } }
          });

        /// <summary>
        /// CoolGray3
        /// </summary>
        public static PdfPantoneColor CoolGray3 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(50022),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0, 0, 0.17f } }
          });

        /// <summary>
        /// CoolGray4
        /// </summary>
        public static PdfPantoneColor CoolGray4 => new PdfPantoneColor(
          new PdfSeparationColorSpace
          {
              Colorant = ClientSettings.CloneDirectory(50065),
              TintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0, 0, 0.24f } }
          });

        #endregion
    }
}
