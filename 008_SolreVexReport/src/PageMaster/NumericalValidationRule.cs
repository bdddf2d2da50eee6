/*
 * Checks WPF input as a number within an inclusive Min–Max range, returning a message from
 * application resources when either check fails.
 */
using System.Windows.Controls;

namespace SolreVex.Report.PageMaster
{
    internal class NumericalValidationRule : ValidationRule
    {
        /// <summary>
        /// Both bounds start at 0, so only zero passes until Min and Max are set.
        /// </summary>
        private double dMin = 0;
        private double dMax = 0;

        public NumericalValidationRule()
        {

        }

        public double Min
        {
            get { return dMin; }
            set { dMin = value; }
        }

        public double Max
        {
            get { return dMax; }
            set { dMax = value; }
        }

        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            double d = 0;

            // Is a number?
            if (!double.TryParse(value.ToString(), out d))
            {
                string strMessage = (System.Windows.Application.Current.TryFindResource("PMValNotNum") as string);
                return new ValidationResult(false, strMessage);
            }

            // Is in range?
            if (d < Min || d > Max)
            {
                string strMessage = (System.Windows.Application.Current.TryFindResource("PMValRange") as string);
                return new ValidationResult(false, strMessage + " " + Min.ToString() + " - " + Max.ToString() + ".");
            }

            return new ValidationResult(true, null);

        }
    }
}
