/*
 * Builds named spot colours for PDF output as static read-only properties, and each read returns a
 * new object. Every getter follows the same three steps. First it creates an exponential tint
 * function whose C1 array has four output values. Then it puts that function, together with a
 * colorant from FunctionResolver.OpenNode, into a PdfSeparationColorSpace. Last, it passes that
 * space to the PdfPantoneColor constructor. Nothing is cached or shared between getters or between
 * reads. The only order that matters is inside a getter: the function must exist before the space
 * that points to it, and the space before the colour.
 */
namespace MivaFen.Graphics
{
    public partial class PdfPantoneColor : PdfSeparationColor
    {
        /// <summary>
        /// Each read runs the whole getter again, so two reads of this property give two separate
        /// objects. Reference comparisons between them are false, and changing one does not touch
        /// the other. A caller that uses the colour in a loop can read it once and keep it.
        /// </summary>
        public static PdfPantoneColor PANTONE4635 
        {
            get                
            {
                // In PDF exponential interpolation the output is C0 + t^N·(C1 − C0) for a tint t.
                // Only C1 is set here, so C0 and N are whatever the constructor supplies. The
                // examples in these comments assume C0 is all zeros and N is 1. Then a tint of 0.5
                // gives 0, 0.24, 0.48, 0.22 for this colour.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.47999998927116394, 0.9599999785423279, 0.4399999976158142 }};
                // The OpenNode result goes into Colorant and the function above goes into
                // TintTransform. OpenNode is called again on every read, so its cost is paid each
                // time. Its argument belongs to this property alone, so moving a line between
                // properties would join the wrong colorant to a C1 array.
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(51553), TintTransform = function };
                // The constructed space is the only input to the colour. Changing the order of
                // these three statements would reference a variable before it is assigned and
                // would not compile.
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        /// <summary>
        /// Same three-step build as the property above. Only the C1 values and the OpenNode
        /// argument differ, and both must be changed together when this colour is edited.
        /// </summary>
        public static PdfPantoneColor PANTONE4645 
        {
            get                
            {
                // The long decimals are the exact double values of single-precision numbers. For
                // example, 0.3700000047683716 is 0.37 as a float. Retyping them as 0.37 changes
                // the stored bits slightly. At full tint the output equals C1: 0, 0.37, 0.68,
                // 0.28.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.3700000047683716, 0.6800000071525574, 0.2800000011920929 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(51582), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE4655 
        {
            get                
            {
                // A tint of 0.5 halves each entry: 0, 0.13, 0.225, 0.09. With N of 1, the output
                // changes linearly between t = 0 and t = 1.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.25999999046325684, 0.44999998807907104, 0.18000000715255737 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(51611), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE4665 
        {
            get                
            {
                // The C1 values here are smaller than the colour before's, so at the same tint
                // every nonzero output is lower. At t = 0.25 this gives 0, 0.045, 0.08, 0.025.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.18000000715255737, 0.3199999928474426, 0.10000000149011612 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(51640), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE4675 
        {
            get                
            {
                // The first entry is 0, so that output component stays at its C0 value for every
                // tint. Only the other three components move as t rises.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.10999999940395355, 0.20999999344348907, 0.05999999865889549 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(51669), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE4685 
        {
            get                
            {
                // The smallest entries of this series. At t = 0.5 the outputs are 0, 0.035, 0.07,
                // 0.02, so a small rounding change in C1 is visible as a relative shift in the
                // result.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.07000000029802322, 0.14000000059604645, 0.03999999910593033 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(51698), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        /// <summary>
        /// A separate group of colours starts here. It is built the same way but has its own C1
        /// values and OpenNode argument.
        /// </summary>
        public static PdfPantoneColor PANTONE469 
        {
            get                
            {
                // The third entry is 1. At full tint, with C0 zero, that component reaches 1 while
                // the others stay below it: 0, 0.52, 1, 0.62.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.5199999809265137, 1, 0.6200000047683716 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(51727), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE470 
        {
            get                
            {
                // At t = 0.5 this gives 0, 0.29, 0.5, 0.165. Any value put into C1 should stay
                // within the range the alternate colour space accepts for each component.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.5799999833106995, 1, 0.33000001311302185 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(51754), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE471 
        {
            get                
            {
                // Same third entry of 1 as the two colours above. Here the fourth entry is lower,
                // 0.18, so at full tint that component is 0.18.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.5899999737739563, 1, 0.18000000715255737 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(51781), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE472 
        {
            get                
            {
                // Two entries are 0, so only the second and third components respond to tint. At t
                // = 1 the outputs are 0, 0.34, 0.52, 0.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.3400000035762787, 0.5199999809265137, 0 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(51808), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE473 
        {
            get                
            {
                // The output keeps the shape 0, a, b, 0. At t = 0.5 this gives 0, 0.115, 0.18, 0.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.23000000417232513, 0.36000001430511475, 0 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(51835), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE474 
        {
            get                
            {
                // At full tint the output is 0, 0.15, 0.26, 0. A tint of 0 gives C0 whatever the
                // C1 values are, so all these colours meet at t = 0.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.15000000596046448, 0.25999999046325684, 0 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(51862), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE475 
        {
            get                
            {
                // At t = 0.5 the output is 0, 0.055, 0.1, 0. The C1 array length must stay four,
                // because every entry becomes one output component.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.10999999940395355, 0.20000000298023224, 0 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(51889), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        /// <summary>
        /// Each property name is independent. Adding a colour means a new getter with its own C1
        /// values and OpenNode argument. There is no table to register it in.
        /// </summary>
        public static PdfPantoneColor PANTONE4695 
        {
            get                
            {
                // Two large entries and a third of 1. At t = 0.5 this gives 0, 0.405, 0.5, 0.385.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.8100000023841858, 1, 0.7699999809265137 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(51916), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE4705 
        {
            get                
            {
                // No entry reaches 1 here. At full tint the largest output is 0.71 and the
                // smallest nonzero one is 0.49.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.6200000047683716, 0.7099999785423279, 0.49000000953674316 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(51945), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE4715 
        {
            get                
            {
                // The second and third entries are close: 0.42 and 0.45. At any tint the two
                // outputs differ by 0.03·t, so 0.015 at t = 0.5.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.41999998688697815, 0.44999998807907104, 0.3400000035762787 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(51974), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE4725 
        {
            get                
            {
                // At t = 0.5 this gives 0, 0.16, 0.175, 0.125. As with the float values elsewhere,
                // 0.25 is written exactly because it has an exact binary form.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.3199999928474426, 0.3499999940395355, 0.25 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(52003), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE4735 
        {
            get                
            {
                // The outputs fall below 0.25 even at full tint: 0, 0.22, 0.23, 0.15.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.2199999988079071, 0.23000000417232513, 0.15000000596046448 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(52032), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE4745 
        {
            get                
            {
                // At t = 0.5 this gives 0, 0.085, 0.09, 0.05.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.17000000178813934, 0.18000000715255737, 0.10000000149011612 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(52061), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE4755 
        {
            get                
            {
                // At full tint the output is 0, 0.1, 0.12, 0.06, the smallest set in this series.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.10000000149011612, 0.11999999731779099, 0.05999999865889549 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(52090), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        /// <summary>
        /// This colour starts a group whose first C1 entry is not 0, so all four components respond
        /// to tint.
        /// </summary>
        public static PdfPantoneColor PANTONE476 
        {
            get                
            {
                // At t = 0.5, with C0 zero, this gives 0.285, 0.4, 0.5, 0.225. Unlike the colours
                // above, the first component here moves away from its C0 value as tint rises.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.5699999928474426, 0.800000011920929, 1, 0.44999998807907104 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(52119), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE477 
        {
            get                
            {
                // The first entry is exactly 0.5, written without float noise because 0.5 has an
                // exact binary form. At t = 1 the outputs are 0.5, 0.85, 1, 0.35.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.5, 0.8500000238418579, 1, 0.3499999940395355 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(52146), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE478 
        {
            get                
            {
                // At t = 0.5 this gives 0.2, 0.43, 0.5, 0.15.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.4000000059604645, 0.8600000143051147, 1, 0.30000001192092896 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(52173), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE479 
        {
            get                
            {
                // Fourth entry 0, first entry nonzero: the reverse of the pattern in the earlier
                // colours. At t = 1 the output is 0.3, 0.48, 0.57, 0.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.30000001192092896, 0.47999998927116394, 0.5699999928474426, 0 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(52200), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE480 
        {
            get                
            {
                // At t = 0.5 this gives 0.075, 0.145, 0.165, 0.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.15000000596046448, 0.28999999165534973, 0.33000001311302185, 0 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(52227), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE481 
        {
            get                
            {
                // All nonzero entries are below 0.25. At full tint the output is 0.09, 0.19, 0.23,
                // 0.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.09000000357627869, 0.1899999976158142, 0.23000000417232513, 0 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(52254), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE482 
        {
            get                
            {
                // The last colour whose first entry is nonzero. At t = 0.5 the output is 0.025,
                // 0.055, 0.075, 0.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.05000000074505806, 0.10999999940395355, 0.15000000596046448, 0 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(52281), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE483 
        {
            get                
            {
                // The pattern returns to a first entry of 0. At t = 0.5 this gives 0, 0.455, 0.5,
                // 0.3.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.9100000262260437, 1, 0.6000000238418579 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(52308), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE484 
        {
            get                
            {
                // At full tint the output is 0, 0.95, 1, 0.29. The second value,
                // 0.949999988079071, is 0.95 stored as a float.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.949999988079071, 1, 0.28999999165534973 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(52335), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE485 
        {
            get                
            {
                // Only the second and third entries are nonzero. At t = 0.5 this gives 0, 0.475,
                // 0.5, 0.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.949999988079071, 1, 0 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(52362), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE486 
        {
            get                
            {
                // Here the second entry is larger than the third: 0.47 against 0.41. At t = 1 the
                // outputs keep that order.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.4699999988079071, 0.4099999964237213, 0 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(52389), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE487 
        {
            get                
            {
                // At t = 0.5 this gives 0, 0.175, 0.14, 0.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.3499999940395355, 0.2800000011920929, 0 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(52416), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE488 
        {
            get                
            {
                // At full tint the output is 0, 0.26, 0.19, 0.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.25999999046325684, 0.1899999976158142, 0 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(52443), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE489 
        {
            get                
            {
                // At t = 0.5 this gives 0, 0.075, 0.055, 0.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.15000000596046448, 0.10999999940395355, 0 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(52470), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE490 
        {
            get                
            {
                // Three nonzero entries with the third at 1. At t = 0.5 this gives 0, 0.37, 0.5,
                // 0.36.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.7400000095367432, 1, 0.7200000286102295 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(52497), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE491 
        {
            get                
            {
                // At full tint the output is 0, 0.79, 1, 0.52.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.7900000214576721, 1, 0.5199999809265137 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(52524), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE492 
        {
            get                
            {
                // At t = 0.5 this gives 0, 0.35, 0.33, 0.15.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.699999988079071, 0.6600000262260437, 0.30000001192092896 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(52551), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE493 
        {
            get                
            {
                // The fourth entry, 0.05, is the smallest nonzero value in this C1. At t = 0.5 it
                // becomes 0.025.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.46000000834465027, 0.23000000417232513, 0.05000000074505806 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(52578), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE494 
        {
            get                
            {
                // At full tint the output is 0, 0.33, 0.13, 0.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.33000001311302185, 0.12999999523162842, 0 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(52605), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE495 
        {
            get                
            {
                // At t = 0.5 this gives 0, 0.12, 0.055, 0.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.23999999463558197, 0.10999999940395355, 0 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(52632), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE496 
        {
            get                
            {
                // At full tint the output is 0, 0.16, 0.09, 0.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.1599999964237213, 0.09000000357627869, 0 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(52659), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE497 
        {
            get                
            {
                // At t = 0.5 this gives 0, 0.35, 0.5, 0.39.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.699999988079071, 1, 0.7799999713897705 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(52686), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE498 
        {
            get                
            {
                // At full tint the output is 0, 0.64, 1, 0.6. The last value is 0.6 stored as a
                // float.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.6399999856948853, 1, 0.6000000238418579 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(52713), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE499 
        {
            get                
            {
                // At t = 0.5 this gives 0, 0.29, 0.5, 0.245.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.5799999833106995, 1, 0.49000000953674316 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(52740), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE500 
        {
            get                
            {
                // At full tint the output is 0, 0.38, 0.21, 0.11.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.3799999952316284, 0.20999999344348907, 0.10999999940395355 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(52767), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE501 
        {
            get                
            {
                // The fourth entry, 0.029999999329447746, is 0.03 as a float. At t = 0.5 it gives
                // 0.015.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.27000001072883606, 0.12999999523162842, 0.029999999329447746 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(52794), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE502 
        {
            get                
            {
                // At full tint the output is 0, 0.18, 0.1, 0.01. The last value is 0.01 stored as
                // a float.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.18000000715255737, 0.10000000149011612, 0.009999999776482582 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(52821), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE503 
        {
            get                
            {
                // At t = 0.5 this gives 0, 0.055, 0.04, 0.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.10999999940395355, 0.07999999821186066, 0 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(52848), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE4975 
        {
            get                
            {
                // At full tint the output is 0, 0.73, 1, 0.8.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.7300000190734863, 1, 0.800000011920929 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(52875), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE4985 
        {
            get                
            {
                // The third and fourth entries are equal, so those two components produce the same
                // value at every tint. At t = 0.5 both are 0.24.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.5899999737739563, 0.47999998927116394, 0.47999998927116394 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(52904), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE4995 
        {
            get                
            {
                // At full tint the output is 0, 0.48, 0.38, 0.34.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.47999998927116394, 0.3799999952316284, 0.3400000035762787 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(52933), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE5005 
        {
            get                
            {
                // At t = 0.5 this gives 0, 0.19, 0.135, 0.115.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.3799999952316284, 0.27000001072883606, 0.23000000417232513 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(52962), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE5015 
        {
            get                
            {
                // The second entry is exactly 0.25. At t = 1 the output is 0, 0.25, 0.15, 0.11.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.25, 0.15000000596046448, 0.10999999940395355 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(52991), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

        public static PdfPantoneColor PANTONE5025 
        {
            get                
            {
                // The last colour in this set. At t = 0.5 it gives 0, 0.09, 0.06, 0.035. Like
                // every getter here, it builds a new function, space and colour on each read.
                var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.18000000715255737, 0.11999999731779099, 0.07000000029802322 }};
                var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(53020), TintTransform = function };
                return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
            } 
        }

    }
}
