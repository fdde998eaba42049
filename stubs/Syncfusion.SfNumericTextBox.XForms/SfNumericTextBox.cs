// Stand-in for the Syncfusion.SfNumericTextBox.XForms assembly (SfNumericTextBox), written from the app's callers in src/.
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Syncfusion.SfNumericTextBox.XForms
{
    /// <summary>An entry whose Value follows the number typed, read with Culture, and shows Value by FormatString.</summary>
    public class SfNumericTextBox : Entry
    {
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(object), typeof(SfNumericTextBox), null, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((SfNumericTextBox)bindable).ShowValue());

        bool typing;

        public SfNumericTextBox()
        {
            TextChanged += (sender, e) =>
            {
                double number;
                if (!double.TryParse(Text, NumberStyles.Any, Culture, out number)
                    || (Value != null && Convert.ToDouble(Value, Culture) == number))
                    return;
                typing = true;
                Value = number;
                typing = false;
            };
        }

        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public string FormatString { get; set; }

        public CultureInfo Culture { get; set; } = CultureInfo.CurrentCulture;

        /// <summary>
        /// Only stored in this stub; the Syncfusion box draws its border in this color.
        /// </summary>
        public Color BorderColor { get; set; }

        void ShowValue()
        {
            if (typing)
                return;
            var number = Value as IFormattable;
            Text = number == null ? Value?.ToString() : number.ToString(FormatString, Culture);
        }
    }
}
