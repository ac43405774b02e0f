using System.Globalization;
using System.Windows.Forms;

namespace UIToolbox35
{
    /// <summary>TextBox whose text is read and written as a whole or a decimal number.</summary>
    public class NumericTextBox : TextBox
    {
        /// <summary>The text as a whole number; 0 when it is not one.</summary>
        public int IntValue
        {
            get
            {
                int iValue;
                return int.TryParse(Text, NumberStyles.Integer, CultureInfo.CurrentCulture, out iValue) ? iValue : 0;
            }
            set { Text = value.ToString(CultureInfo.CurrentCulture); }
        }

        /// <summary>The text as a decimal number; 0 when it is not one.</summary>
        public double DecimalValue
        {
            get
            {
                double dValue;
                return double.TryParse(Text, NumberStyles.Float, CultureInfo.CurrentCulture, out dValue) ? dValue : 0;
            }
            set { Text = value.ToString(CultureInfo.CurrentCulture); }
        }
    }
}
