/*
 * Converts between a FormConverterAspectDesigner value and text made of chars accepted by Join,
 * and wraps or unwraps DeploymentTreeAspectDesigner streams around that. Encoding repeats a step
 * while DeployProject holds: it computes the next value with EnablePage, derives a per-step digit
 * from the old and new values, and inserts that digit's char. Decoding first validates and
 * upper-cases the text, then walks it from the last char to the first. It combines each digit
 * value with a mask that changes after every char. Publish maps digit values to chars and
 * ReduceAspect maps chars back, and both reject input outside their ranges.
 */
namespace MivaFen.Inspector {
    using System;
    using System.Text;
    
    
    /// <summary>
    /// Helper class to manage licensing.
    /// </summary>
    internal static class DialogLayoutAspectDesigner {
        
        /// <summary>
        /// Converts license to string.
        /// </summary>
        /// <param name="license">License data.</param>
        /// <returns>License string.</returns>
        public static string AddProcess(FormConverterAspectDesigner license) {
            // A true result from IncreaseDatabase against null is reported as a null argument,
            // before any other test.
            if (FormConverterAspectDesigner.IncreaseDatabase(license, null)) {
                throw new System.ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(550831));
            }
            // Values for which BuildFile holds against the first constant are rejected as out of
            // range. A value matching the second constant returns a fixed string immediately, so
            // the loop never runs for it.
            if (FormConverterAspectDesigner.BuildFile(license, FormConverterAspectDesigner.Publish(PaneScopeAspectDesigner.HideSolution(2955626)))) {
                throw new System.ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(550831), ImageOptionsAspectDesigner.BuildDomain(784186));
            }
            if (FormConverterAspectDesigner.IncreaseDatabase(license, FormConverterAspectDesigner.Publish(PaneScopeAspectDesigner.HideSolution(2955630)))) {
                return ImageOptionsAspectDesigner.BuildDomain(1305);
            }
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            // One char array is allocated once and refilled on every pass, instead of creating a
            // new one for each digit.
            char[] chars = new char[PaneScopeAspectDesigner.HideSolution(2955634)];
            // Each pass computes newLicense, derives data from the old and new values, and then
            // replaces license. Without that replacement the loop condition would never change.
            while (FormConverterAspectDesigner.DeployProject(license, FormConverterAspectDesigner.Publish(PaneScopeAspectDesigner.HideSolution(2955654)))) {
                FormConverterAspectDesigner newLicense = FormConverterAspectDesigner.EnablePage(license, FormConverterAspectDesigner.Publish(PaneScopeAspectDesigner.HideSolution(2955638)));
                FormConverterAspectDesigner data = FormConverterAspectDesigner.Join(license, FormConverterAspectDesigner.ReplaceConnection(newLicense, FormConverterAspectDesigner.Publish(PaneScopeAspectDesigner.HideSolution(2955642))));
                license = newLicense;
                // Publish throws if the digit, after the byte cast, is above its allowed maximum.
                chars[PaneScopeAspectDesigner.HideSolution(2955646)] = Publish(((byte)(data.EditStub())));
                // Each char is inserted at a constant index rather than appended, so its place
                // depends on that index and not on how many chars came before.
                builder.Insert(PaneScopeAspectDesigner.HideSolution(2955650), chars);
            }
            return builder.ToString();
        }
        
        /// <summary>
        /// Converts license to string.
        /// </summary>
        /// <param name="license">License data.</param>
        /// <returns>License string.</returns>
        public static string BuildDomain(DeploymentTreeAspectDesigner license) {
            // Reads the stream's value through Join and reuses the value-to-text path, including
            // all of its argument checks.
            return DialogLayoutAspectDesigner.AddProcess(license.Join());
        }
        
        /// <summary>
        /// Converts license text to license binary data.
        /// </summary>
        /// <param name="license">License text.</param>
        /// <returns>License data.</returns>
        public static DeploymentTreeAspectDesigner HideSolution(string license) {
            // Decodes the text first and then wraps the value with
            // DeploymentTreeAspectDesigner.firstContainer, so invalid text throws before any
            // stream is created.
            return DeploymentTreeAspectDesigner.firstContainer(DialogLayoutAspectDesigner.OrderPackage(license));
        }
        
        /// <summary>
        /// Converts license text to license binary data.
        /// </summary>
        /// <param name="license">License text.</param>
        /// <returns>License data.</returns>
        public static FormConverterAspectDesigner OrderPackage(string license) {
            // Validation and invariant upper-casing come first, so lowercase input decodes the
            // same as uppercase and any bad char throws before parsing starts.
            string upperLicense = DialogLayoutAspectDesigner.SplitBookmark(license);
            FormConverterAspectDesigner mask = new FormConverterAspectDesigner(((long)(PaneScopeAspectDesigner.HideSolution(2955658))));
            FormConverterAspectDesigner licenseData = new FormConverterAspectDesigner();
            // Walks from the end toward the start, so the last char gets the first mask value and
            // each earlier char gets the mask as updated by one more step.
            for (int index = (license.Length - PaneScopeAspectDesigner.HideSolution(2955662)); (index >= PaneScopeAspectDesigner.HideSolution(2955674)); index = (index - PaneScopeAspectDesigner.HideSolution(2955670))) {
                byte data = DialogLayoutAspectDesigner.ReduceAspect(upperLicense[index]);
                // The digit value is combined with the current mask through ReplaceConnection and
                // then folded into licenseData through ReduceAspect.
                licenseData = FormConverterAspectDesigner.ReduceAspect(licenseData, FormConverterAspectDesigner.ReplaceConnection(FormConverterAspectDesigner.Publish(((int)(data))), mask));
                // The mask is updated with the same constant after every char, which gives each
                // position its own weight.
                mask = FormConverterAspectDesigner.ReplaceConnection(mask, FormConverterAspectDesigner.Publish(PaneScopeAspectDesigner.HideSolution(2955666)));
            }
            return licenseData;
        }
        
        /// <summary>
        /// Gets BASE-36 char for 6 bit value.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <returns>BASE-36 char.</returns>
        private static char Publish(byte value) {
            // Values above the upper constant are rejected. Values below the split constant are
            // offset from one base char, and the rest are offset from a second base.
            if ((value > PaneScopeAspectDesigner.HideSolution(2955678))) {
                throw new System.ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(14715), ImageOptionsAspectDesigner.BuildDomain(784273));
            }
            if ((value < PaneScopeAspectDesigner.HideSolution(2955682))) {
                return ((char)((PaneScopeAspectDesigner.HideSolution(2955686) 
                                + value)));
            }
            return ((char)((PaneScopeAspectDesigner.HideSolution(2955690) 
                            + (value 
                            - PaneScopeAspectDesigner.HideSolution(2955694)))));
        }
        
        /// <summary>
        /// Gets 6 bit value for BASE-36 char.
        /// </summary>
        /// <param name="value">Char.</param>
        /// <returns>6 bit value.</returns>
        private static byte ReduceAspect(char value) {
            // Any char that Join rejects throws here, so the range arithmetic below only ever sees
            // accepted chars.
            if ((DialogLayoutAspectDesigner.Join(value) == false)) {
                throw new System.ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(14715), ImageOptionsAspectDesigner.BuildDomain(784346));
            }
            // Chars below the boundary are mapped by subtracting one base. The others are offset
            // from a second base and shifted up by a constant.
            if ((value < ((char)(PaneScopeAspectDesigner.HideSolution(2955698))))) {
                return ((byte)((value 
                                - PaneScopeAspectDesigner.HideSolution(2955702))));
            }
            return ((byte)((PaneScopeAspectDesigner.HideSolution(2955706) 
                            + (value 
                            - PaneScopeAspectDesigner.HideSolution(2955710)))));
        }
        
        /// <summary>
        /// Checks if string contains BASE-36 chars and returns string in uppercase.
        /// </summary>
        /// <param name="license">License string.</param>
        /// <returns>License string in uppercase.</returns>
        private static string SplitBookmark(string license) {
            if (string.IsNullOrEmpty(license)) {
                throw new System.ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(784437));
            }
            // Invariant upper-casing avoids culture-specific case rules, such as the Turkish
            // dotted i, that could change which chars pass the check.
            string upperLicense = license.ToUpper(System.Globalization.CultureInfo.InvariantCulture);
            for (int index = PaneScopeAspectDesigner.HideSolution(2955714); (index < upperLicense.Length); index = (index + PaneScopeAspectDesigner.HideSolution(2955726))) {
                if ((DialogLayoutAspectDesigner.Join(upperLicense[index]) == false)) {
                    // The exception message includes the index of the first rejected char.
                    throw new System.ArgumentException(System.String.Format(System.Globalization.CultureInfo.InvariantCulture, ImageOptionsAspectDesigner.BuildDomain(784450), index));
                }
            }
            return upperLicense;
        }
        
        /// <summary>
        /// Checks if char is BASE-36 char.
        /// </summary>
        /// <param name="value">Char.</param>
        /// <returns>True is BASE-36 char.</returns>
        private static bool Join(char value) {
            // Chars inside the first range take the result of the last constant. Outside it, chars
            // below the second lower bound take one constant. Chars at or above that bound are
            // accepted according to whether they exceed its upper bound.
            if (((value < PaneScopeAspectDesigner.HideSolution(2955730)) 
                        || (value > PaneScopeAspectDesigner.HideSolution(2955734)))) {
                if ((value >= PaneScopeAspectDesigner.HideSolution(2955738))) {
                    return (((value > PaneScopeAspectDesigner.HideSolution(2955742)) ? 1 : 0) 
                                == PaneScopeAspectDesigner.HideSolution(2955746));
                }
                return PaneScopeAspectDesigner.HideSolution(2955750) != 0;
            }
            return PaneScopeAspectDesigner.HideSolution(2955754) != 0;
        }
    }
}
