// Stand-in for Extended.Wpf.Toolkit's ColorPicker (not served by any registry here): a text box that
// shows SelectedColor as "#AARRGGBB" or a colour name and takes any text ColorConverter understands.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Xceed.Wpf.Toolkit
{
    public class ColorPicker : TextBox
    {
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register("SelectedColor",
            typeof(Color?), typeof(ColorPicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((ColorPicker)d).OnSelectedColorChanged((Color?)e.NewValue)));

        public Color? SelectedColor
        {
            get { return (Color?)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        private bool _updating;

        private void OnSelectedColorChanged(Color? color)
        {
            if (_updating)
                return;
            _updating = true;
            Text = color?.ToString() ?? string.Empty;
            _updating = false;
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (_updating)
                return;
            _updating = true;
            try
            {
                SelectedColor = string.IsNullOrWhiteSpace(Text) ? null : (Color)ColorConverter.ConvertFromString(Text.Trim());
            }
            catch (System.FormatException)
            {
                // Unfinished input keeps the last colour.
            }
            _updating = false;
        }
    }
}
