#pragma warning disable 1591

namespace MivaFen.Graphics
{
	public partial class PdfPantoneColor  : PdfSeparationColor 
	{
        /// <summary>
        /// Under the PDF Type 2 exponential function, output = C0 + x^N × (C1 − C0), so C1 is the
        /// four-component output at full tint x = 1.0. These arrays set only C1 and leave C0, N and
        /// the meaning of the constructor flag to PdfExponentialFunction. If C0 were all zeros and
        /// N were 1, a 0.5 tint of this colour would come out as 0.305, 0, 0.225, 0.
        /// </summary>
        public static PdfPantoneColor PANTONE3395 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 339 5 C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.61f, 0.0000, 0.45f, 0.0000 } } });
		/// <summary>
		/// The literals mix float and double. 0.85f and 0.65f are float constants widened to double
		/// when the array is built, so they hold about 0.8500000238 and 0.6499999762 rather than
		/// the exact decimals. A 0.0000 written without the suffix stays an exact double zero.
		/// </summary>
		public static PdfPantoneColor PANTONE3405 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 340 5 C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.85f, 0.0000, 0.65f, 0.0000 } } });
		/// <summary>
		/// This is the first entry in the file with a nonzero fourth component, 0.2200f, which
		/// widens to about 0.2199999988. Going from 340 5 to 343 5, the fourth value rises from 0
		/// to 0.22, 0.42 and 0.66 while the first stays at 1.00f.
		/// </summary>
		public static PdfPantoneColor PANTONE3415 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 341 5 C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 1.00f, 0.0000, 0.77f, 0.2200f } } });
		public static PdfPantoneColor PANTONE3425 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 342 5 C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 1.00f, 0.0000, 0.78f, 0.4200f } } });
		public static PdfPantoneColor PANTONE3435 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 343 5 C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 1.00f, 0.0000, 0.81f, 0.6600f } } });
		/// <summary>
		/// Names without the extra digit put two spaces between the number and "C". The Colorant
		/// string is stored exactly as written, so any code matching a separation by name must use
		/// that double-spaced form. The property name PANTONE344 contains no spaces at all.
		/// </summary>
		public static PdfPantoneColor PANTONE344 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 344  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.27f, 0.0000, 0.23f, 0.0000 } } });
		public static PdfPantoneColor PANTONE345 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 345  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.38f, 0.0000, 0.32f, 0.0000 } } });
		public static PdfPantoneColor PANTONE346 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 346  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.55f, 0.0000, 0.47f, 0.0000 } } });
		/// <summary>
		/// 1.00f is exactly representable as a float, so it widens to exactly 1.0. This entry's
		/// first component therefore reaches the top of the usual 0 to 1 component range with no
		/// rounding error, while 0.0300f in the fourth slot widens to a value slightly off 0.03.
		/// </summary>
		public static PdfPantoneColor PANTONE347 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 347  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 1.00f, 0.0000, 0.86f, 0.0300f } } });
		public static PdfPantoneColor PANTONE348 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 348  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 1.00f, 0.0000, 0.85f, 0.2400f } } });
		public static PdfPantoneColor PANTONE349 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 349  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 1.00f, 0.0000, 0.91f, 0.4200f } } });
		/// <summary>
		/// Here the third component is the 1.00f maximum and the first is below it. The fourth
		/// value 0.7500f is a sum of powers of two, so it widens to exactly 0.75, unlike most other
		/// entries.
		/// </summary>
		public static PdfPantoneColor PANTONE350 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 350  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.79f, 0.0000, 1.00f, 0.7500f } } });
		public static PdfPantoneColor PANTONE351 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 351  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.17f, 0.0000, 0.16f, 0.0000 } } });
		/// <summary>
		/// 0.25f in the third slot is also exact after widening. So both exact quarters and inexact
		/// values such as 0.27f, about 0.2700000107, can appear in the same array.
		/// </summary>
		public static PdfPantoneColor PANTONE352 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 352  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.27f, 0.0000, 0.25f, 0.0000 } } });
		public static PdfPantoneColor PANTONE353 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 353  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.38f, 0.0000, 0.36f, 0.0000 } } });
		/// <summary>
		/// 0.80f widens to about 0.8000000119 and 0.90f to about 0.8999999762. Comparing these
		/// components for equality against the decimal 0.8 or 0.9 as doubles will therefore fail.
		/// </summary>
		public static PdfPantoneColor PANTONE354 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 354  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.80f, 0.0000, 0.90f, 0.0000 } } });
		public static PdfPantoneColor PANTONE355 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 355  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.94f, 0.0000, 1.00f, 0.0000 } } });
		public static PdfPantoneColor PANTONE356 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 356  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.95f, 0.0000, 1.00f, 0.2700f } } });
		/// <summary>
		/// The properties are static and take no arguments, so callers reach them through the class
		/// name. Because each read allocates a new object graph, two reads of this property are
		/// different references even though their contents match.
		/// </summary>
		public static PdfPantoneColor PANTONE357 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 357  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.80f, 0.0000, 1.00f, 0.5600f } } });
		public static PdfPantoneColor PANTONE358 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 358  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.27f, 0.0000, 0.38f, 0.0000 } } });
		public static PdfPantoneColor PANTONE359 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 359  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.36f, 0.0000, 0.49f, 0.0000 } } });
		/// <summary>
		/// Every C1 array in this file holds exactly four values, and every one of them has 0.0000
		/// as its second component. Any alternate colour space paired with these functions must
		/// accept four input components for the transform output to line up.
		/// </summary>
		public static PdfPantoneColor PANTONE360 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 360  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.58f, 0.0000, 0.80f, 0.0000 } } });
		public static PdfPantoneColor PANTONE361 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 361  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.69f, 0.0000, 1.00f, 0.0000 } } });
		public static PdfPantoneColor PANTONE362 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 362  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.70f, 0.0000, 1.00f, 0.0900f } } });
		public static PdfPantoneColor PANTONE363 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 363  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.68f, 0.0000, 1.00f, 0.2400f } } });
		public static PdfPantoneColor PANTONE364 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 364  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.65f, 0.0000, 1.00f, 0.4200f } } });
		/// <summary>
		/// Changing the C1 array on a returned instance affects only that instance. The next read
		/// of the same property rebuilds the array from these literals.
		/// </summary>
		public static PdfPantoneColor PANTONE365 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 365  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.12f, 0.0000, 0.29f, 0.0000 } } });
		public static PdfPantoneColor PANTONE366 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 366  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.20f, 0.0000, 0.44f, 0.0000 } } });
		public static PdfPantoneColor PANTONE367 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 367  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.32f, 0.0000, 0.59f, 0.0000 } } });
		public static PdfPantoneColor PANTONE368 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 368  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.57f, 0.0000, 1.00f, 0.0000 } } });
		public static PdfPantoneColor PANTONE369 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 369  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.59f, 0.0000, 1.00f, 0.0700f } } });
		public static PdfPantoneColor PANTONE370 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 370  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.56f, 0.0000, 1.00f, 0.2700f } } });
		public static PdfPantoneColor PANTONE371 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 371  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.43f, 0.0000, 1.00f, 0.5600f } } });
		/// <summary>
		/// 0.43f widens to about 0.4300000072 and 0.5600f in the fourth slot to about 0.5600000024.
		/// Writers that print doubles with full precision may show these trailing digits rather
		/// than the short decimals written here.
		/// </summary>
		public static PdfPantoneColor PANTONE372 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 372  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.10f, 0.0000, 0.33f, 0.0000 } } });
		public static PdfPantoneColor PANTONE373 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 373  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.16f, 0.0000, 0.46f, 0.0000 } } });
		public static PdfPantoneColor PANTONE374 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 374  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.24f, 0.0000, 0.57f, 0.0000 } } });
		public static PdfPantoneColor PANTONE375 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 375  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.41f, 0.0000, 0.78f, 0.0000 } } });
		/// <summary>
		/// 0.50f is exact after widening, so with the 1.00f third value and zero fourth value, this
		/// entry's components are all exact: 0.5, 0, 1, 0.
		/// </summary>
		public static PdfPantoneColor PANTONE376 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 376  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.50f, 0.0000, 1.00f, 0.0000 } } });
		public static PdfPantoneColor PANTONE377 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 377  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.45f, 0.0000, 1.00f, 0.2400f } } });
		/// <summary>
		/// The fourth component 0.6000f widens to about 0.6000000238. It is among the largest
		/// fourth values in this run of entries, paired with a lower first value of 0.34f.
		/// </summary>
		public static PdfPantoneColor PANTONE378 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 378  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.34f, 0.0000, 1.00f, 0.6000f } } });
		public static PdfPantoneColor PANTONE379 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 379  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.09f, 0.0000, 0.58f, 0.0000 } } });
		public static PdfPantoneColor PANTONE380 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 380  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.13f, 0.0000, 0.72f, 0.0000 } } });
		public static PdfPantoneColor PANTONE381 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 381  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.20f, 0.0000, 0.91f, 0.0000 } } });
		public static PdfPantoneColor PANTONE382 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 382  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.29f, 0.0000, 1.00f, 0.0000 } } });
		public static PdfPantoneColor PANTONE383 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 383  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.20f, 0.0000, 1.00f, 0.1900f } } });
		public static PdfPantoneColor PANTONE384 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 384  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.18f, 0.0000, 1.00f, 0.3100f } } });
		/// <summary>
		/// A first component as small as 0.03f widens to about 0.0299999993. Entries from here on
		/// stay near zero in the first slot while the third sits at or near 1.00f.
		/// </summary>
		public static PdfPantoneColor PANTONE385 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 385  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.03f, 0.0000, 1.00f, 0.5800f } } });
		public static PdfPantoneColor PANTONE386 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 386  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.06f, 0.0000, 0.56f, 0.0000 } } });
		public static PdfPantoneColor PANTONE387 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 387  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.10f, 0.0000, 0.74f, 0.0000 } } });
		public static PdfPantoneColor PANTONE388 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 388  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.14f, 0.0000, 0.79f, 0.0000 } } });
		public static PdfPantoneColor PANTONE389 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 389  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.20f, 0.0000, 0.85f, 0.0000 } } });
		public static PdfPantoneColor PANTONE390 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 390  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.22f, 0.0000, 1.00f, 0.0800f } } });
		public static PdfPantoneColor PANTONE391 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 391  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.13f, 0.0000, 1.00f, 0.3300f } } });
		/// <summary>
		/// The Colorant, not the property name, is the value written as the separation name.
		/// Renaming this property would not change the colorant a document uses, and editing the
		/// string would change it for every caller.
		/// </summary>
		public static PdfPantoneColor PANTONE392 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 392  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.07f, 0.0000, 1.00f, 0.4900f } } });
		public static PdfPantoneColor PANTONE393 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 393  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.03f, 0.0000, 0.55f, 0.0000 } } });
		public static PdfPantoneColor PANTONE394 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 394  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.06f, 0.0000, 0.76f, 0.0000 } } });
		public static PdfPantoneColor PANTONE395 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 395  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.08f, 0.0000, 0.85f, 0.0000 } } });
		/// <summary>
		/// Within each block of zero-fourth entries, the first and third values grow together. From
		/// 393 to 396 they climb from 0.03 to 0.11 and from 0.55 to 0.94.
		/// </summary>
		public static PdfPantoneColor PANTONE396 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 396  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.11f, 0.0000, 0.94f, 0.0000 } } });
		public static PdfPantoneColor PANTONE397 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 397  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.10f, 0.0000, 1.00f, 0.1100f } } });
		public static PdfPantoneColor PANTONE398 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 398  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.07f, 0.0000, 1.00f, 0.2800f } } });
		/// <summary>
		/// The first component here is written as 0.00f, a float zero that widens to exactly 0.0.
		/// It is equal in value to the 0.0000 double in the second slot, so the array reads 0, 0,
		/// 1, about 0.43.
		/// </summary>
		public static PdfPantoneColor PANTONE399 => new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 399  C", TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.00f, 0.0000, 1.00f, 0.4300f } } });
	}
}
