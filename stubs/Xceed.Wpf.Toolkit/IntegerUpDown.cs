// Stand-in for Extended.Wpf.Toolkit's IntegerUpDown (not served by any registry here): a text box
// holding an int? Value; the Up/Down keys step it by one.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Xceed.Wpf.Toolkit
{
    public class IntegerUpDown : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value",
            typeof(int?), typeof(IntegerUpDown),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((IntegerUpDown)d).OnValueChanged((int?)e.NewValue)));

        public int? Value
        {
            get { return (int?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        private bool _updating;

        private void OnValueChanged(int? value)
        {
            if (_updating)
                return;
            _updating = true;
            Text = value?.ToString() ?? string.Empty;
            _updating = false;
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (_updating)
                return;
            _updating = true;
            if (string.IsNullOrWhiteSpace(Text))
                Value = null;
            else if (int.TryParse(Text, out int value))
                Value = value;
            _updating = false;
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Up || e.Key == Key.Down)
            {
                // With no Minimum or Maximum here, Up at int.MaxValue wraps to int.MinValue; the
                // toolkit's IntegerUpDown stops at its Maximum, which defaults to int.MaxValue.
                Value = (Value ?? 0) + (e.Key == Key.Up ? 1 : -1);
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }
    }
}
