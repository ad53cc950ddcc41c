/*
 * Lets the user choose a background as a texture (the built-in burlwood or a user image file) or
 * as a solid color, and previews the result in the read-only Brush property. Color, Filename,
 * UseTexture, UseDefaultTexture and UseDefaultColor each call UpdateBrush when they change, so
 * Brush is recomputed whenever one of these inputs moves. The caller sets these inputs after
 * construction and reads them back once ShowDialog returns true. The Accept command closes the
 * dialog with a true result and is enabled only while Brush is not null. The first non-null brush
 * assigned is also kept in _initialBrush.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ZusiMeter.ZusiMeterGaugesLib.Common;
using Microsoft.Win32;

namespace ZusiMeter.ZusiMeterGaugesLib.Editors
{
    /// <summary>
    /// Interaction logic for BrushEditorDialog.xaml
    /// </summary>
    public partial class BrushEditorDialog : Window
    {
        /// <summary>
        /// Read-only, so only UpdateBrush sets the preview. Its Transparent default raises no
        /// change callback, so _initialBrush catches the first brush actually assigned.
        /// </summary>
        private static readonly DependencyPropertyKey _brushKey = DependencyProperty.RegisterReadOnly("Brush",
                                                                                                      typeof(Brush),
                                                                                                      typeof(BrushEditorDialog),
                                                                                                      new PropertyMetadata(Brushes.Transparent, OnBrushChanged));

        public static readonly DependencyProperty BrushProperty = _brushKey.DependencyProperty;

        /// <summary>
        /// Nullable so that "no color" can be represented; a null Color in color mode yields a null
        /// Brush, which disables Accept.
        /// </summary>
        public static readonly DependencyProperty ColorProperty = DependencyProperty.Register("Color",
                                                                                              typeof(Color?),
                                                                                              typeof(BrushEditorDialog),
                                                                                              new PropertyMetadata(Colors.Transparent, (d, e) => (d as BrushEditorDialog).UpdateBrush()));

        /// <summary>
        /// BrushEditor reads this after acceptance to decide whether the chosen background also
        /// becomes the stored default.
        /// </summary>
        public static readonly DependencyProperty DefaultSettingOptionsProperty = DependencyProperty.Register("DefaultSettingOptions",
                                                                                                              typeof(bool),
                                                                                                              typeof(BrushEditorDialog),
                                                                                                              new PropertyMetadata(false));

        /// <summary>
        /// BrushEditor sets exactly one of this flag and DefaultSettingOptionsText, based on
        /// whether the edited background is in Text mode.
        /// </summary>
        public static readonly DependencyProperty DefaultSettingOptionsDialProperty = DependencyProperty.Register("DefaultSettingOptionsDial",
                                                                                                                  typeof(bool),
                                                                                                                  typeof(BrushEditorDialog),
                                                                                                                  new PropertyMetadata(true));

        public static readonly DependencyProperty DefaultSettingOptionsTextProperty = DependencyProperty.Register("DefaultSettingOptionsText",
                                                                                                                  typeof(bool),
                                                                                                                  typeof(BrushEditorDialog),
                                                                                                                  new PropertyMetadata(false));

        /// <summary>
        /// Path of a user image. A change shows in the preview only while UseTexture is on and
        /// UseDefaultTexture is off.
        /// </summary>
        public static readonly DependencyProperty FilenameProperty = DependencyProperty.Register("Filename",
                                                                                                       typeof(string),
                                                                                                       typeof(BrushEditorDialog),
                                                                                                       new PropertyMetadata(null, (d, e) => (d as BrushEditorDialog).UpdateBrush()));

        public static readonly DependencyProperty IsTextModeProperty = DependencyProperty.Register("IsTextMode",
                                                                                                   typeof(bool),
                                                                                                   typeof(BrushEditorDialog),
                                                                                                   new PropertyMetadata(false));

        /// <summary>
        /// Defaults to true. While it is true and UseTexture is false, UpdateBrush overwrites Color
        /// with the default text background's color.
        /// </summary>
        public static readonly DependencyProperty UseDefaultColorProperty = DependencyProperty.Register("UseDefaultColor",
                                                                                                        typeof(bool),
                                                                                                        typeof(BrushEditorDialog),
                                                                                                        new PropertyMetadata(true, (d, e) => (d as BrushEditorDialog).UpdateBrush()));

        public static readonly DependencyProperty UseDefaultTextureProperty = DependencyProperty.Register("UseDefaultTexture",
                                                                                                          typeof(bool),
                                                                                                          typeof(BrushEditorDialog),
                                                                                                          new PropertyMetadata(true, (d, e) => (d as BrushEditorDialog).UpdateBrush()));

        /// <summary>
        /// Defaults to true, so UpdateBrush takes the texture branch until a caller turns it off.
        /// </summary>
        public static readonly DependencyProperty UseTextureProperty = DependencyProperty.Register("UseTexture",
                                                                                                   typeof(bool),
                                                                                                   typeof(BrushEditorDialog),
                                                                                                   new PropertyMetadata(true, (d, e) => (d as BrushEditorDialog).UpdateBrush()));
        /// <summary>
        /// Accept command with a German caption; the underscore marks its access key.
        /// </summary>
        public static readonly RoutedUICommand CommandAccept = new RoutedUICommand("Ü_bernehmen", 
                                                                                   "CommandAccept", 
                                                                                   typeof(BrushEditorDialog));


        public Brush Brush
        {
            get { return (Brush)GetValue(BrushProperty); }
            private set { SetValue(_brushKey, value); }
        }

        public Color? Color
        {
            get { return (Color?)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        public bool DefaultSettingOptions
        {
            get { return (bool)GetValue(DefaultSettingOptionsProperty); }
            set { SetValue(DefaultSettingOptionsProperty, value); }
        }

        public bool DefaultSettingOptionsDial
        {
            get { return (bool)GetValue(DefaultSettingOptionsDialProperty); }
            set { SetValue(DefaultSettingOptionsDialProperty, value); }
        }

        public bool DefaultSettingOptionsText
        {
            get { return (bool)GetValue(DefaultSettingOptionsTextProperty); }
            set { SetValue(DefaultSettingOptionsTextProperty, value); }
        }

        public string Filename
        {
            get { return (string)GetValue(FilenameProperty); }
            set { SetValue(FilenameProperty, value); }
        }

        public bool IsTextMode
        {
            get { return (bool)GetValue(IsTextModeProperty); }
            set { SetValue(IsTextModeProperty, value); }
        }

        public bool UseDefaultColor
        {
            get { return (bool)GetValue(UseDefaultColorProperty); }
            set { SetValue(UseDefaultColorProperty, value); }
        }

        public bool UseDefaultTexture
        {
            get { return (bool)GetValue(UseDefaultTextureProperty); }
            set { SetValue(UseDefaultTextureProperty, value); }
        }

        public bool UseTexture
        {
            get { return (bool)GetValue(UseTextureProperty); }
            set { SetValue(UseTextureProperty, value); }
        }


        /// <summary>
        /// First non-null brush seen by OnBrushChanged.
        /// </summary>
        private Brush _initialBrush = null;


        public BrushEditorDialog()
        {
            InitializeComponent();

            // Executing Accept closes the window with a true result; OnCanAccept decides when that
            // is allowed.
            CommandBindings.Add(new CommandBinding(CommandAccept,
                                                   (s, e) =>
                                                   {
                                                       DialogResult = true;
                                                   },
                                                   OnCanAccept));
        }


        private void OnCanAccept(object sender, CanExecuteRoutedEventArgs e)
        {
            // Accept stays disabled while there is no preview brush, for example in color mode
            // with a null Color.
            e.CanExecute = Brush is not null;
        }


        private static void OnBrushChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as BrushEditorDialog).OnBrushChanged((Brush)e.NewValue);
        }


        private void OnBrushChanged(Brush value)
        {
            // The ??= assignment keeps the first non-null brush and ignores later changes.
            _initialBrush ??= value;
        }


        /// <summary>
        /// Example of opening for a Color background: setting Filename builds the burlwood brush,
        /// because both texture flags are still true. UseDefaultColor = false and the new Color
        /// take the texture branch again. Only UseTexture = false, set last, builds a
        /// SolidColorBrush from Color. Callbacks fire only on real value changes.
        /// </summary>
        private void UpdateBrush()
        {
            if (UseTexture)
            {
                Brush = UseDefaultTexture ? BackgroundSetting.BurlwoodBackground : LayoutBackground.GetUserImage(Filename);
            }
            else
            {
                if (UseDefaultColor)
                {
                    // Setting Color re-enters UpdateBrush through its change callback. The inner
                    // call sets Brush, and the next line sets it again from the same color. The
                    // default text background must be a SolidColorBrush here; any other brush type
                    // makes the as-cast null and the Color access throw.
                    Color = (BackgroundSetting.DefaultTextBackground as SolidColorBrush).Color;
                }
                Brush = Color is not null ? new SolidColorBrush(Color.Value) : null;
            }
        }
    }
}
