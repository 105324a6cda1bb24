/*
 * Exposes named static colors that are each built on demand as a separation color. Each getter
 * creates an exponential tint transform, sets its C1 array to four fixed values, and pairs it with
 * a colorant that SelectionResolver.NavigateProcess returns for an integer key. The transform and
 * colorant are placed in a PdfSeparationColorSpace, which is passed to the PdfPantoneColor
 * constructor. No property shares state with another, and nothing is cached, so the properties can
 * be read in any order and every read does all of this work again.
 */
using MivaFen.PdfFunctions;
using MivaFen.PdfDocumentObjects;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
  public partial class PdfPantoneColor : PdfSeparationColor
  {
    /// <summary>
    /// Serves as the template for every property below: only the C1 values and the NavigateProcess
    /// key change from one property to the next. To add an entry, copy this shape and give it its
    /// own key; no two properties in this file pass the same key.
    /// </summary>
    public static PdfPantoneColor PANTONE2756
    {
        get
        {
            // Every tint transform in this file is constructed with the same true argument, and
            // its meaning lies inside PdfExponentialFunction. Only C1 is assigned here, so C0 and
            // the exponent keep whatever values that class starts with.
            var tintTransform = new PdfExponentialFunction(true);
            // Under the PDF exponential function model, the output at tint t is C0 + t^N × (C1 −
            // C0). At full tint 1.0, this color therefore resolves to exactly 1.00, 0.94, 0.00 and
            // 0.29, in that order. The length of the array sets how many output components the
            // separation produces.
            tintTransform.C1 = new double[] { 1.00f, 0.94f, 0.00f, 0.29f };
            // The object initializer assigns Colorant and TintTransform before the space reaches
            // the constructor, so the color is never built around a half-filled space.
            // NavigateProcess(42914) runs on every read of the property, not once per program.
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(42914), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE2766
    {
        get
        {
            // A separate transform is allocated here, so changing C1 on one returned color never
            // touches another color's function.
            var tintTransform = new PdfExponentialFunction(true);
            // Matches PANTONE2756 in its first three values and differs only in the fourth, 0.47
            // against 0.29. At full tint, the fourth output is therefore 0.18 higher.
            tintTransform.C1 = new double[] { 1.00f, 0.94f, 0.00f, 0.47f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(42943), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE2707
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // These values are float literals widened to double, so each element equals the
            // float's nearest value rather than the double literal. For example, element 0 equals
            // (double)0.17f, not 0.17. Any check on C1 should use a tolerance.
            tintTransform.C1 = new double[] { 0.17f, 0.06f, 0.00f, 0.00f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(42972), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE2717
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // Raises the first two values of PANTONE2707 from 0.17 and 0.06 to 0.29 and 0.12, and
            // keeps the last two at 0.00.
            tintTransform.C1 = new double[] { 0.29f, 0.12f, 0.00f, 0.00f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(43001), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE2727
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // Continues the same rise to 0.71 and 0.42. The third and fourth outputs stay at 0.00,
            // so at full tint only the first two components are non-zero.
            tintTransform.C1 = new double[] { 0.71f, 0.42f, 0.00f, 0.00f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(43030), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE2747
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // From here to PANTONE2767, the first value stays at 1.00 and the third at 0.00. The
            // second falls (0.85, 0.82, 0.78) while the fourth rises (0.13, 0.30, 0.54).
            tintTransform.C1 = new double[] { 1.00f, 0.85f, 0.00f, 0.13f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(43059), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE2757
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // Fourth value 0.30, between PANTONE2747's 0.13 and PANTONE2767's 0.54.
            tintTransform.C1 = new double[] { 1.00f, 0.82f, 0.00f, 0.30f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(43088), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE2767
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // Holds the largest fourth value of its group, 0.54, with the second at 0.78.
            tintTransform.C1 = new double[] { 1.00f, 0.78f, 0.00f, 0.54f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(43117), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE2708
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // Starts a new group: the first two values are 0.26 and 0.10, and the last two are
            // both 0.00.
            tintTransform.C1 = new double[] { 0.26f, 0.10f, 0.00f, 0.00f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(43146), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE2718
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // First value 0.67 and second 0.41, with the third and fourth at zero, as in
            // PANTONE2727.
            tintTransform.C1 = new double[] { 0.67f, 0.41f, 0.00f, 0.00f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(43175), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE2728
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // Has the highest first value in the file that is still below 1.00, namely 0.96. The
            // fourth stays at 0.00.
            tintTransform.C1 = new double[] { 0.96f, 0.69f, 0.00f, 0.00f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(43204), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE2738
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // The first value reaches 1.00. The fourth is only 0.02, so at full tint the fourth
            // output is nearly zero.
            tintTransform.C1 = new double[] { 1.00f, 0.87f, 0.00f, 0.02f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(43233), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE2748
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // The second value is 0.88, a little above PANTONE2738's 0.87, while the fourth goes
            // from 0.02 to 0.14.
            tintTransform.C1 = new double[] { 1.00f, 0.88f, 0.00f, 0.14f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(43262), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE2758
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // The second value drops to 0.80 and the fourth rises to 0.26 within this group.
            tintTransform.C1 = new double[] { 1.00f, 0.80f, 0.00f, 0.26f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(43291), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE2768
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // The group ends at a fourth value of 0.44, with the second at 0.78, the same second
            // value as PANTONE2767.
            tintTransform.C1 = new double[] { 1.00f, 0.78f, 0.00f, 0.44f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(43320), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE277
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // The following properties use three-digit numbers in their names. Their keys continue
            // to ascend from those above.
            tintTransform.C1 = new double[] { 0.27f, 0.07f, 0.00f, 0.00f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(43349), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE278
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // First value 0.39 and second 0.14, both above PANTONE277's 0.27 and 0.07.
            tintTransform.C1 = new double[] { 0.39f, 0.14f, 0.00f, 0.00f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(43376), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE279
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // Second value 0.34, roughly half of the first value 0.68.
            tintTransform.C1 = new double[] { 0.68f, 0.34f, 0.00f, 0.00f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(43403), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE280
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // PANTONE280 and PANTONE281 share 1.00, 0.72 and 0.00 in their first three values.
            // They differ only in the fourth, 0.18 against 0.32.
            tintTransform.C1 = new double[] { 1.00f, 0.72f, 0.00f, 0.18f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(43430), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE281
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            tintTransform.C1 = new double[] { 1.00f, 0.72f, 0.00f, 0.32f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(43457), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE282
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // The second value falls to 0.68 and the fourth reaches 0.54, so at full tint two of
            // the four outputs are above one half.
            tintTransform.C1 = new double[] { 1.00f, 0.68f, 0.00f, 0.54f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(43484), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE283
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // First value 0.35 and second 0.09. The remaining two outputs are zero at every tint,
            // provided C0 is zero in those positions.
            tintTransform.C1 = new double[] { 0.35f, 0.09f, 0.00f, 0.00f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(43511), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE284
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            tintTransform.C1 = new double[] { 0.55f, 0.19f, 0.00f, 0.00f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(43538), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE285
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // First value 0.89 and second 0.43. This is the last entry of its run before the first
            // value reaches 1.00.
            tintTransform.C1 = new double[] { 0.89f, 0.43f, 0.00f, 0.00f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(43565), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE286
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // First value 1.00 with the fourth at 0.02, the same fourth value as PANTONE2738.
            tintTransform.C1 = new double[] { 1.00f, 0.66f, 0.00f, 0.02f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(43592), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE287
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            tintTransform.C1 = new double[] { 1.00f, 0.68f, 0.00f, 0.12f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(43619), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE288
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // The second value is 0.67, a step below PANTONE287's 0.68, while the fourth goes from
            // 0.12 to 0.23.
            tintTransform.C1 = new double[] { 1.00f, 0.67f, 0.00f, 0.23f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(43646), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE289
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // The fourth value jumps to 0.60, the largest so far among the three-digit entries.
            tintTransform.C1 = new double[] { 1.00f, 0.64f, 0.00f, 0.60f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(43673), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE290
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // First value 0.25 and second 0.02, nearly a single-component color at full tint.
            tintTransform.C1 = new double[] { 0.25f, 0.02f, 0.00f, 0.00f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(43700), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE291
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // 0.33 and 0.03 continue the slow rise from PANTONE290's 0.25 and 0.02.
            tintTransform.C1 = new double[] { 0.33f, 0.03f, 0.00f, 0.00f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(43727), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE292
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // First value 0.49 and second 0.11. The fourth value is 0.00, as in every entry of
            // this run.
            tintTransform.C1 = new double[] { 0.49f, 0.11f, 0.00f, 0.00f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(43754), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE293
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // PANTONE293 to PANTONE295 keep the first value at 1.00 and the second near 0.57.
            // Their fourth values climb through 0.02, 0.21 and 0.40.
            tintTransform.C1 = new double[] { 1.00f, 0.57f, 0.00f, 0.02f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(43781), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE294
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            tintTransform.C1 = new double[] { 1.00f, 0.58f, 0.00f, 0.21f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(43808), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE295
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // The second value returns to 0.57 after PANTONE294's 0.58, and the fourth reaches
            // 0.40.
            tintTransform.C1 = new double[] { 1.00f, 0.57f, 0.00f, 0.40f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(43835), TintTransform = tintTransform });
        }
    }

    public static PdfPantoneColor PANTONE296
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // The fourth value is 0.70, the highest of any entry above this one. The second value
            // drops to 0.46.
            tintTransform.C1 = new double[] { 1.00f, 0.46f, 0.00f, 0.70f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(43862), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE2905
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // The first value restarts at 0.41 with the second at 0.02. The outputs are zero in
            // the last two positions, as in the other light entries.
            tintTransform.C1 = new double[] { 0.41f, 0.02f, 0.00f, 0.00f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(43889), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE2915
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            tintTransform.C1 = new double[] { 0.59f, 0.07f, 0.00f, 0.00f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(43918), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE2925
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // First value 0.85 and second 0.24, the last entry of this run with a zero fourth
            // value.
            tintTransform.C1 = new double[] { 0.85f, 0.24f, 0.00f, 0.00f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(43947), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE2935
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // 1.00, 0.46, 0.00, 0.00: the first value is saturated, while the third and fourth are
            // both zero.
            tintTransform.C1 = new double[] { 1.00f, 0.46f, 0.00f, 0.00f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(43976), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE2945
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            tintTransform.C1 = new double[] { 1.00f, 0.45f, 0.00f, 0.14f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(44005), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE2955
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // Matches PANTONE2945 in its first three values. The fourth rises from 0.14 to 0.37.
            tintTransform.C1 = new double[] { 1.00f, 0.45f, 0.00f, 0.37f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(44034), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE2965
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // The second value falls to 0.38 while the fourth rises to 0.64.
            tintTransform.C1 = new double[] { 1.00f, 0.38f, 0.00f, 0.64f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(44063), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE297
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // First value 0.49 and second 0.01, the smallest non-zero second value in the file.
            tintTransform.C1 = new double[] { 0.49f, 0.01f, 0.00f, 0.00f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(44092), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE298
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            tintTransform.C1 = new double[] { 0.69f, 0.07f, 0.00f, 0.00f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(44119), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE299
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            tintTransform.C1 = new double[] { 0.85f, 0.19f, 0.00f, 0.00f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(44146), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE300
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // 1.00 and 0.44 lead, followed by two zeros. PANTONE301 keeps these first three values
            // and adds 0.18 in the fourth position.
            tintTransform.C1 = new double[] { 1.00f, 0.44f, 0.00f, 0.00f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(44173), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE301
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            tintTransform.C1 = new double[] { 1.00f, 0.45f, 0.00f, 0.18f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(44200), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE302
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // The second value is down to 0.25 and the fourth is 0.50, so at full tint the first
            // and fourth outputs dominate.
            tintTransform.C1 = new double[] { 1.00f, 0.25f, 0.00f, 0.50f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(44227), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE303
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // The fourth value is 0.74, the highest in the file, and the second is 0.11.
            tintTransform.C1 = new double[] { 1.00f, 0.11f, 0.00f, 0.74f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(44254), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE2975
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // The first entry in the file whose third value is non-zero (0.05) and whose second
            // value is 0.00. In every entry, at least one of the second and third values is 0.00.
            tintTransform.C1 = new double[] { 0.30f, 0.00f, 0.05f, 0.00f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(44281), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE2985
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // Keeps the second value at zero and raises the third to 0.06. The first value is
            // 0.59.
            tintTransform.C1 = new double[] { 0.59f, 0.00f, 0.06f, 0.00f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(44310), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE2995
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // The second value returns to a non-zero 0.11 and the third goes back to 0.00.
            tintTransform.C1 = new double[] { 0.90f, 0.11f, 0.00f, 0.00f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(44339), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE3005
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            tintTransform.C1 = new double[] { 1.00f, 0.34f, 0.00f, 0.02f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(44368), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE3015
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // The second value drops from PANTONE3005's 0.34 to 0.30, and the fourth rises from
            // 0.02 to 0.20.
            tintTransform.C1 = new double[] { 1.00f, 0.30f, 0.00f, 0.20f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(44397), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE3025
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // The second value falls to 0.17 and the fourth climbs to 0.51.
            tintTransform.C1 = new double[] { 1.00f, 0.17f, 0.00f, 0.51f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(44426), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE3035
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // Second value 0.00, third 0.05 and fourth 0.72, the second-highest fourth value in
            // the file.
            tintTransform.C1 = new double[] { 1.00f, 0.00f, 0.05f, 0.72f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(44455), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE304
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // The last four-value block again puts zero in the second position, with the third at
            // 0.08.
            tintTransform.C1 = new double[] { 0.30f, 0.00f, 0.08f, 0.00f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(44484), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE305
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // The third value is 0.09, the largest third value in the file.
            tintTransform.C1 = new double[] { 0.51f, 0.00f, 0.09f, 0.00f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(44511), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE306
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // First value 0.75, with the third back down to 0.07.
            tintTransform.C1 = new double[] { 0.75f, 0.00f, 0.07f, 0.00f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(44538), TintTransform = tintTransform });
        }
    }
    public static PdfPantoneColor PANTONE307
    {
        get
        {
            var tintTransform = new PdfExponentialFunction(true);
            // The file's final entry: 1.00, 0.16, 0.00, 0.27. Like every other getter, it builds
            // and returns a new color on each read.
            tintTransform.C1 = new double[] { 1.00f, 0.16f, 0.00f, 0.27f };
            return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(44565), TintTransform = tintTransform });
        }
    }
  }
}
