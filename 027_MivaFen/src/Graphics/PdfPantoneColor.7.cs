/*
 * Provides named spot colours as static read-only properties, and every getter builds a new
 * PdfPantoneColor each time it is read. Each getter creates a PdfExponentialFunction and assigns
 * it a four-element C1 array. It then places that function, together with a colorant returned by
 * ClientSettings.CloneDirectory(int), into a new PdfSeparationColorSpace that is passed to the
 * constructor. Nothing is cached or shared between reads. Two properties differ only in their C1
 * values and in the integer passed to CloneDirectory.
 */
using MivaFen.Mono;
using MivaFen.PdfFunctions;
namespace MivaFen.Graphics
{
  public partial class PdfPantoneColor : PdfSeparationColor
  {
    /// <summary>
    /// Each read builds new objects, so two reads of PANTONE347 give two distinct instances. Unless
    /// the class overloads ==, comparing them is a reference test and yields false. Cache the
    /// result in a local when one colour is used many times.
    /// </summary>
    public static PdfPantoneColor PANTONE347
    {
      get
      {
        // The same true argument is passed in every getter. A new function object is made on each
        // read, so no two returned colours share a tint transform.
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        // Under the PDF exponential-function definition, C1 is the output at tint 1.0, so full
        // tint maps to these four values. The array length sets the output component count to
        // four. Literals with the f suffix are floats widened to double, so 0.86f is stored as
        // about 0.8600000143 rather than 0.86.
        tint.C1 = new double[] { 1, 0, 0.86f, 0.03f };
        // The object initializer sets Colorant and TintTransform before the space reaches the
        // constructor, so the colour never receives a half-built space. The literal passed to
        // CloneDirectory is the only input here that selects the colorant.
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(46529), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE348
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        // Only the last two outputs change from PANTONE347: the third goes from 0.86 to 0.85 and
        // the fourth from 0.03 to 0.24. The first two stay at 1 and 0.
        tint.C1 = new double[] { 1, 0, 0.85f, 0.24f };
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(46556), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE349
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        // Every C1 entry in these getters lies between 0 and 1 inclusive. A new entry outside that
        // range would break that pattern.
        tint.C1 = new double[] { 1, 0, 0.91f, 0.42f };
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(46583), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE350
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        // The last entry, 0.75, has no suffix, so it stays a double and is stored exactly, while
        // 0.79f widens from float. Float and double literals can be mixed in one double[]
        // initializer because float converts to double implicitly.
        tint.C1 = new double[] { 0.79f, 0, 1, 0.75 };
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(46610), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE351
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        // 0.17f and 0.16f keep float precision after widening. Writing 0.17 without the suffix
        // would store a slightly different double, so the suffix affects the exact value stored.
        tint.C1 = new double[] { 0.17f, 0, 0.16f, 0 };
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(46637), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE352
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        // Here 0.25 is an unsuffixed double, and 0.25 is exactly representable in both float and
        // double. The suffix would make no difference for this entry.
        tint.C1 = new double[] { 0.27f, 0, 0.25, 0 };
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(46664), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE353
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        tint.C1 = new double[] { 0.38f, 0, 0.36f, 0 };
        // Any exception thrown by CloneDirectory or by the constructors propagates out of the
        // getter. Nothing here catches it, so a failed read yields no colour at all.
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(46691), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE354
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        // A new C1 array is allocated on every read. Edits made through one returned colour, where
        // the array is reachable, never reach a colour obtained by another read.
        tint.C1 = new double[] { 0.8f, 0, 0.9f, 0 };
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(46718), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE355
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        // The integer literal 1 in a double[] initializer converts to 1.0. For a new colour,
        // writing 1 or 1.0 stores the same value.
        tint.C1 = new double[] { 0.94f, 0, 1, 0 };
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(46745), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE356
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        // Compared with PANTONE355, only the first and last outputs change: 0.94 becomes 0.95 and
        // 0 becomes 0.27.
        tint.C1 = new double[] { 0.95f, 0, 1, 0.27f };
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(46772), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE357
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        tint.C1 = new double[] { 0.8f, 0, 1, 0.56f };
        // The second output is 0 here, as it is in every getter from PANTONE347 through
        // PANTONE3975.
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(46799), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE358
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        tint.C1 = new double[] { 0.27f, 0, 0.38f, 0 };
        // To add a colour, copy a whole getter and change only the C1 array and the CloneDirectory
        // argument. The constructor call and initializer order stay the same.
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(46826), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE359
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        tint.C1 = new double[] { 0.36f, 0, 0.49f, 0 };
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(46853), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE360
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        tint.C1 = new double[] { 0.58f, 0, 0.8f, 0 };
        // At tint 1 this colour yields 0.58 and 0.8 in the first and third components and 0 in the
        // others. 0.58f and 0.8f are stored at float precision.
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(46880), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE361
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        tint.C1 = new double[] { 0.69f, 0, 1, 0 };
        // The value 1 appears as the third output in most getters from here onward. Where it does,
        // that component reaches its maximum at full tint.
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(46907), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE362
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        tint.C1 = new double[] { 0.7f, 0, 1, 0.09f };
        // Compared with PANTONE361, only the first and last outputs change: 0.69 becomes 0.7 and 0
        // becomes 0.09.
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(46934), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE363
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        tint.C1 = new double[] { 0.68f, 0, 1, 0.24f };
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(46961), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE364
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        tint.C1 = new double[] { 0.65f, 0, 1, 0.42f };
        // The fourth output rises from 0.09 in PANTONE362 to 0.24 in PANTONE363 and then to 0.42
        // here. The first three outputs stay close to each other across those three getters.
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(46988), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE365
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        tint.C1 = new double[] { 0.12f, 0, 0.29f, 0 };
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(47015), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE366
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        tint.C1 = new double[] { 0.2f, 0, 0.44f, 0 };
        // Reading this property twice costs two CloneDirectory calls and two sets of allocations.
        // Hold the returned colour in a variable when it is needed in a loop.
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(47042), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE367
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        tint.C1 = new double[] { 0.32f, 0, 0.59f, 0 };
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(47069), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE368
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        tint.C1 = new double[] { 0.57f, 0, 1, 0 };
        // This colour's full-tint output is 0.57 for the first component and 1 for the third. The
        // second and fourth components stay at 0.
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(47096), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE369
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        tint.C1 = new double[] { 0.59f, 0, 1, 0.07f };
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(47123), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE370
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        tint.C1 = new double[] { 0.56f, 0, 1, 0.27f };
        // Each getter depends only on literals and the CloneDirectory result, not on any other
        // property. Reading properties in any order gives the same results.
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(47150), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE371
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        tint.C1 = new double[] { 0.43f, 0, 1, 0.56f };
        // The fourth output is 0.56, the same value used by PANTONE357. This can be checked by
        // comparing the C1 arrays of the two getters.
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(47177), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE372
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        tint.C1 = new double[] { 0.1f, 0, 0.33f, 0 };
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(47204), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE373
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        tint.C1 = new double[] { 0.16f, 0, 0.46f, 0 };
        // Compared with PANTONE372, the third output grows from 0.33 to 0.46 while the fourth
        // stays at 0.
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(47231), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE374
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        tint.C1 = new double[] { 0.24f, 0, 0.57f, 0 };
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(47258), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE375
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        tint.C1 = new double[] { 0.41f, 0, 0.78f, 0 };
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(47285), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE376
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        // 0.5 is written without a suffix. Since 0.5 is a power of two, 0.5f would have stored the
        // same exact value.
        tint.C1 = new double[] { 0.5, 0, 1, 0 };
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(47312), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE377
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        tint.C1 = new double[] { 0.45f, 0, 1, 0.24f };
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(47339), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE378
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        // The fourth output of 0.6f widens to about 0.6000000238 as a double. That is the value
        // held in C1, not 0.6 exactly.
        tint.C1 = new double[] { 0.34f, 0, 1, 0.6f };
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(47366), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE379
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        tint.C1 = new double[] { 0.09f, 0, 0.58f, 0 };
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(47393), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE380
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        tint.C1 = new double[] { 0.13f, 0, 0.72f, 0 };
        // Within the getters from PANTONE379 to PANTONE382, only the first and third outputs vary.
        // The last output is 0 in each of them.
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(47420), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE381
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        tint.C1 = new double[] { 0.2f, 0, 0.91f, 0 };
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(47447), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE382
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        tint.C1 = new double[] { 0.29f, 0, 1, 0 };
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(47474), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE383
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        tint.C1 = new double[] { 0.2f, 0, 1, 0.19f };
        // The fourth output becomes nonzero again, at 0.19, while the third stays at 1. The same
        // pattern appears in PANTONE384 and PANTONE385.
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(47501), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE384
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        tint.C1 = new double[] { 0.18f, 0, 1, 0.31f };
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(47528), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE385
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        tint.C1 = new double[] { 0.03f, 0, 1, 0.58f };
        // The first output is only 0.03 here. At full tint the result comes mostly from the third
        // and fourth components, 1 and 0.58.
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(47555), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE386
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        tint.C1 = new double[] { 0.06f, 0, 0.56f, 0 };
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(47582), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE387
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        tint.C1 = new double[] { 0.1f, 0, 0.74f, 0 };
        // The C1 values follow the same shape as in nearby getters. Only the first output, 0.1,
        // and the third, 0.74, are nonzero.
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(47609), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE388
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        tint.C1 = new double[] { 0.14f, 0, 0.79f, 0 };
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(47636), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE389
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        tint.C1 = new double[] { 0.2f, 0, 0.85f, 0 };
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(47663), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE390
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        // The fourth output is 0.08, a small nonzero value next to a third output of 1.
        tint.C1 = new double[] { 0.22f, 0, 1, 0.08f };
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(47690), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE391
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        tint.C1 = new double[] { 0.13f, 0, 1, 0.33f };
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(47717), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE392
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        tint.C1 = new double[] { 0.07f, 0, 1, 0.49f };
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(47744), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE393
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        tint.C1 = new double[] { 0.03f, 0, 0.55f, 0 };
        // This getter has the smallest nonzero first output in the 393 to 396 group, at 0.03.
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(47771), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE394
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        tint.C1 = new double[] { 0.06f, 0, 0.76f, 0 };
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(47798), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE395
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        tint.C1 = new double[] { 0.08f, 0, 0.85f, 0 };
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(47825), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE396
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        tint.C1 = new double[] { 0.11f, 0, 0.94f, 0 };
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(47852), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE397
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        // Compared with PANTONE396, the third output moves from 0.94 to 1 and the fourth from 0 to
        // 0.11.
        tint.C1 = new double[] { 0.1f, 0, 1, 0.11f };
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(47879), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE398
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        tint.C1 = new double[] { 0.07f, 0, 1, 0.28f };
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(47906), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE399
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        // The first output is 0, and only the third and fourth components, 1 and 0.43, are nonzero
        // at tint 1.
        tint.C1 = new double[] { 0, 0, 1, 0.43f };
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(47933), TintTransform = tint });
      }
    }
    /// <summary>
    /// Property names here do not follow numeric order: PANTONE3935 through PANTONE3995 come after
    /// PANTONE399 and before PANTONE400. Order of declaration has no runtime effect because each
    /// property stands alone.
    /// </summary>
    public static PdfPantoneColor PANTONE3935
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        tint.C1 = new double[] { 0.01f, 0, 0.68f, 0 };
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(47960), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE3945
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        tint.C1 = new double[] { 0.03f, 0, 0.85f, 0 };
        // The CloneDirectory argument is a plain literal, and every argument in these getters is
        // distinct. Keep new arguments distinct if each property is meant to get its own colorant.
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(47989), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE3955
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        tint.C1 = new double[] { 0.06f, 0, 1, 0 };
        // Full tint gives 0.06 in the first component and 1 in the third. The other components
        // stay at 0.
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(48018), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE3965
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        tint.C1 = new double[] { 0.08f, 0, 1, 0 };
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(48047), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE3975
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        tint.C1 = new double[] { 0, 0, 1, 0.29f };
        // The first output is 0 while the fourth is 0.29. This is the reverse of the 3935 to 3965
        // getters, which have a nonzero first output and 0 in the fourth.
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(48076), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE3985
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        // This is the first getter in the sequence with a nonzero second output, 0.03. All earlier
        // getters have 0 in that position.
        tint.C1 = new double[] { 0, 0.03f, 1, 0.41f };
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(48105), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE3995
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        tint.C1 = new double[] { 0, 0.03f, 1, 0.64f };
        // This getter keeps the 0.03 second output and 1 third output from PANTONE3985. Only the
        // fourth output changes, from 0.41 to 0.64.
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(48134), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE400
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        // All four outputs are at most 0.16. This gives the weakest full-tint values among the
        // getters, unlike the 1-valued entries used by most of the others.
        tint.C1 = new double[] { 0, 0.03f, 0.06f, 0.16f };
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(48163), TintTransform = tint });
      }
    }
    public static PdfPantoneColor PANTONE401
    {
      get
      {
        var tint = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
        // Each output is higher than in PANTONE400: 0 stays 0, 0.03 becomes 0.05, 0.06 becomes
        // 0.11, and 0.16 becomes 0.23.
        tint.C1 = new double[] { 0, 0.05f, 0.11f, 0.23f };
        return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(48190), TintTransform = tint });
      }
    }
  }
}
