using MivaFen.PdfFunctions;
using MivaFen.Mono;

namespace MivaFen.Graphics
{
    partial class PdfPantoneColor
    {
        /// <summary>
        ///  Gets PANTONE 4755 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE4755 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0d, 0.10000000149011612, 0.11999999731779099, 0.05999999865889549}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(51959); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 476 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE476 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0.5699999928474426, 0.800000011920929, 1d, 0.44999998807907104}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(51988); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 477 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE477 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0.5, 0.8500000238418579, 1d, 0.3499999940395355}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(52015); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 478 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE478 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0.4000000059604645, 0.8600000143051147, 1d, 0.30000001192092896}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(52042); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 479 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE479 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0.30000001192092896, 0.47999998927116394, 0.5699999928474426, 0d}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(52069); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 480 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE480 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0.15000000596046448, 0.28999999165534973, 0.33000001311302185, 0d}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(52096); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 481 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE481 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0.09000000357627869, 0.1899999976158142, 0.23000000417232513, 0d}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(52123); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 482 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE482 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0.05000000074505806, 0.10999999940395355, 0.15000000596046448, 0d}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(52150); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 483 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE483 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0d, 0.9100000262260437, 1d, 0.6000000238418579}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(52177); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 484 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE484 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0d, 0.949999988079071, 1d, 0.28999999165534973}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(52204); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 485 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE485 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0d, 0.949999988079071, 1d, 0d}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(52231); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 486 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE486 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0d, 0.4699999988079071, 0.4099999964237213, 0d}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(52258); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 487 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE487 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0d, 0.3499999940395355, 0.2800000011920929, 0d}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(52285); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 488 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE488 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0d, 0.25999999046325684, 0.1899999976158142, 0d}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(52312); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 489 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE489 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0d, 0.15000000596046448, 0.10999999940395355, 0d}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(52339); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 490 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE490 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0d, 0.7400000095367432, 1d, 0.7200000286102295}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(52366); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 491 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE491 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0d, 0.7900000214576721, 1d, 0.5199999809265137}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(52393); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 492 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE492 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0d, 0.699999988079071, 0.6600000262260437, 0.30000001192092896}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(52420); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 493 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE493 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0d, 0.46000000834465027, 0.23000000417232513, 0.05000000074505806}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(52447); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 494 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE494 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0d, 0.33000001311302185, 0.12999999523162842, 0d}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(52474); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 495 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE495 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0d, 0.23999999463558197, 0.10999999940395355, 0d}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(52501); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 496 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE496 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0d, 0.1599999964237213, 0.09000000357627869, 0d}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(52528); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 497 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE497 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0d, 0.699999988079071, 1d, 0.7799999713897705}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(52555); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 498 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE498 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0d, 0.6399999856948853, 1d, 0.6000000238418579}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(52582); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 499 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE499 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0d, 0.5799999833106995, 1d, 0.49000000953674316}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(52609); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 500 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE500 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0d, 0.3799999952316284, 0.20999999344348907, 0.10999999940395355}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(52636); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 501 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE501 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0d, 0.27000001072883606, 0.12999999523162842, 0.029999999329447746}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(52663); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 502 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE502 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0d, 0.18000000715255737, 0.10000000149011612, 0.009999999776482582}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(52690); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 503 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE503 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0d, 0.10999999940395355, 0.07999999821186066, 0d}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(52717); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 4975 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE4975 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0d, 0.7300000190734863, 1d, 0.800000011920929}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(52744); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 4985 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE4985 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0d, 0.5899999737739563, 0.47999998927116394, 0.47999998927116394}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(52773); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 4995 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE4995 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0d, 0.47999998927116394, 0.3799999952316284, 0.3400000035762787}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(52802); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 5005 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE5005 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0d, 0.3799999952316284, 0.27000001072883606, 0.23000000417232513}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(52831); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 5015 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE5015 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0d, 0.25, 0.15000000596046448, 0.10999999940395355}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(52860); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 5025 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE5025 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0d, 0.18000000715255737, 0.11999999731779099, 0.07000000029802322}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(52889); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 5035 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE5035 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0d, 0.10000000149011612, 0.09000000357627869, 0.029999999329447746}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(52918); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 504 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE504 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0.6499999761581421, 1d, 1d, 0.3499999940395355}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(52947); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 505 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE505 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0.5, 1d, 1d, 0.25}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(52974); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 506 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE506 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0.44999998807907104, 1d, 1d, 0.15000000596046448}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(53001); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 507 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE507 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0.10999999940395355, 0.44999998807907104, 0.2199999988079071, 0d}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(53028); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 508 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE508 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0.03999999910593033, 0.3400000035762787, 0.10999999940395355, 0d}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(53055); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 509 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE509 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0d, 0.23999999463558197, 0.07000000029802322, 0d}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(53082); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 510 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE510 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0d, 0.17000000178813934, 0.05999999865889549, 0d}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(53109); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 511 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE511 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0.6000000238418579, 1d, 0.44999998807907104, 0.30000001192092896}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(53136); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 512 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE512 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0.5, 1d, 0.15000000596046448, 0.10000000149011612}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(53163); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 513 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE513 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0.4399999976158142, 0.8299999833106995, 0d, 0d}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(53190); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 514 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE514 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0.15000000596046448, 0.5, 0d, 0d}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(53217); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 515 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE515 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0.07000000029802322, 0.3799999952316284, 0d, 0d}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(53244); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 516 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE516 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0.029999999329447746, 0.27000001072883606, 0d, 0d}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(53271); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 517 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE517 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0d, 0.18000000715255737, 0d, 0d}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(53298); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 5115 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE5115 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0.75, 1d, 0.699999988079071, 0.15000000596046448}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(53325); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 5125 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE5125 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0.6499999761581421, 0.8600000143051147, 0.49000000953674316, 0d}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(53354); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 5135 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE5135 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0.4699999988079071, 0.6399999856948853, 0.2800000011920929, 0d}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(53383); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 5145 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE5145 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0.30000001192092896, 0.4399999976158142, 0.12999999523162842, 0d}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(53412); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 5155 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE5155 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0.17000000178813934, 0.28999999165534973, 0.07999999821186066, 0d}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(53441); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 5165 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE5165 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0.07999999821186066, 0.17000000178813934, 0.05000000074505806, 0d}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(53470); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 5175 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE5175 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0.05000000074505806, 0.10000000149011612, 0.029999999329447746, 0d}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(53499); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 518 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE518 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0.699999988079071, 1d, 0.550000011920929, 0.25}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(53528); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 519 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE519 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0.6700000166893005, 1d, 0.30000001192092896, 0.10000000149011612}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(53555); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 520 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE520 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0.6399999856948853, 1d, 0.11999999731779099, 0d}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(53582); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }

        /// <summary>
        ///  Gets PANTONE 521 spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE521 { get { var function = new PdfExponentialFunction(true); function.C1 = new double[] {0.27000001072883606, 0.4699999988079071, 0d, 0d}; var colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = ClientSettings.CloneDirectory(53609); colorSpace.TintTransform = function; return new PdfPantoneColor(colorSpace); } }
    }
}
