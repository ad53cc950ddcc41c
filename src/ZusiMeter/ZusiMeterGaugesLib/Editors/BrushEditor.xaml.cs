/*
 * Provides a property-grid editor for a LayoutBackground. ResolveEditor remembers the edited
 * instance and binds Value one-way to its Background. Setting IsDialogOpen to true opens a
 * BrushEditorDialog filled from that instance. When the dialog is accepted, the chosen texture or
 * color is written back to the instance and can also be stored as the default dial or text
 * background; a bubbling routed event then lets ancestors react. IsDialogOpen is reset to false
 * afterwards, so the same toggle can open the dialog again.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Xceed.Wpf.Toolkit.PropertyGrid;
using Xceed.Wpf.Toolkit.PropertyGrid.Editors;
using ZusiMeter.ZusiMeterGaugesLib.Common;

namespace ZusiMeter.ZusiMeterGaugesLib.Editors
{
    /// <summary>
    /// Interaction logic for BrushEditor.xaml
    /// </summary>
    public partial class BrushEditor : UserControl, ITypeEditor
    {
        /// <summary>
        /// Acts as a one-shot trigger: only a change to true does any work, and the handler sets it
        /// back to false when it finishes.
        /// </summary>
        public static readonly DependencyProperty IsDialogOpenProperty = DependencyProperty.Register("IsDialogOpen",
                                                                                                     typeof(bool),
                                                                                                     typeof(BrushEditor),
                                                                                                     new PropertyMetadata(false, OnIsDialogOpenChanged));

        /// <summary>
        /// Mirrors the edited instance's Background through the one-way binding made in
        /// ResolveEditor; nothing in this class assigns it directly.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value",
                                                                                             typeof(Brush),
                                                                                             typeof(BrushEditor),
                                                                                             new PropertyMetadata(null));

        /// <summary>
        /// Raised from this editor, bubbling upwards, after an accepted dialog with
        /// DefaultSettingOptions set has stored a new default dial background.
        /// </summary>
        public static readonly RoutedEvent DefaultDialBackgroundSettingsChangedEvent = EventManager.RegisterRoutedEvent("DefaultDialBackgroundSettingsChanged",
                                                                                                                        RoutingStrategy.Bubble,
                                                                                                                        typeof(RoutedEventHandler),
                                                                                                                        typeof(BrushEditor));
        /// <summary>
        /// Text counterpart of the dial event above, raised after a new default text background is
        /// stored.
        /// </summary>
        public static readonly RoutedEvent DefaultTextBackgroundSettingsChangedEvent = EventManager.RegisterRoutedEvent("DefaultTextBackgroundSettingsChanged",
                                                                                                                        RoutingStrategy.Bubble,
                                                                                                                        typeof(RoutedEventHandler),
                                                                                                                        typeof(BrushEditor));


        public bool IsDialogOpen
        {
            get { return (bool)GetValue(IsDialogOpenProperty); }
            set { SetValue(IsDialogOpenProperty, value); }
        }

        public Brush Value
        {
            get { return (Brush)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }


        /// <summary>
        /// The background being edited. It is null when ResolveEditor received an instance of
        /// another type, and then opening the dialog does nothing.
        /// </summary>
        private LayoutBackground _instance;


        public BrushEditor()
        {
            InitializeComponent();
        }


        public FrameworkElement ResolveEditor(PropertyItem propertyItem)
        {
            // The as-cast yields null for any other instance type; no binding is made then, but
            // the control is still returned.
            _instance = propertyItem.Instance as LayoutBackground;
            if (_instance is not null)
            {
                Binding bind = new Binding("Background")
                {
                    Source = _instance,
                    Mode = BindingMode.OneWay
                };
                BindingOperations.SetBinding(this, BrushEditor.ValueProperty, bind);
            }

            return this;
        }


        /// <summary>
        /// Forwards the WPF change callback to the instance handler; a sender that is not a
        /// BrushEditor is skipped by the null-conditional call.
        /// </summary>
        private static void OnIsDialogOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as BrushEditor)?.OnIsDialogOpenChanged((bool)e.NewValue);
        }


        /// <summary>
        /// Opening shows the dialog for the edited background, filled with its settings; an
        /// accepted dialog sets the new background (and, if asked, makes it the default for dial
        /// or text layouts). The toggle button is released again either way.
        /// </summary>
        private void OnIsDialogOpenChanged(bool isOpen)
        {
            // Only the change to true opens the dialog. Resetting to false in the finally block
            // re-enters this method and stops here.
            if (!isOpen) return;

            try
            {
                // This return still runs the finally block, so the toggle is released even when
                // there is no instance.
                if (_instance is null) return;

                // Text mode decides which default slot is used and whether a chosen color stays
                // Text. Burlwood and UserImage count as textures, and every other mode counts as a
                // plain color.
                bool isTextMode = _instance.BackgroundMode == BackgroundMode.Text;
                bool isTexture = _instance.BackgroundMode == BackgroundMode.Burlwood || _instance.BackgroundMode == BackgroundMode.UserImage;
                // Property order matters here, because each input set on the dialog rebuilds its
                // preview brush. UseTexture comes last, so a color background switches to the
                // color preview only after Color is in place.
                var dlg = new BrushEditorDialog
                {
                    Owner = Window.GetWindow(this),
                    IsTextMode = isTextMode,
                    DefaultSettingOptionsDial = !isTextMode,
                    DefaultSettingOptionsText = isTextMode,
                    Filename = _instance.Filename,
                    UseDefaultTexture = _instance.BackgroundMode != BackgroundMode.UserImage,
                    UseDefaultColor = isTextMode && _instance.Color is null,
                    Color = _instance.Color,
                    UseTexture = isTexture,
                };
                // The color radio button is checked for every non-texture mode, matching the
                // UseTexture value given above.
                dlg.rbtnColor.IsChecked = !isTexture;

                // Cancel or close (a false or null result) leaves the instance unchanged.
                if (dlg.ShowDialog() != true) return;

                if (dlg.UseTexture)
                {
                    // With the built-in texture, the instance's Filename is left as it was.
                    if (!dlg.UseDefaultTexture) _instance.Filename = dlg.Filename;
                    _instance.BackgroundMode = dlg.UseDefaultTexture ? BackgroundMode.Burlwood : BackgroundMode.UserImage;
                }
                else
                {
                    _instance.Color = dlg.Color;
                    // A color chosen in text mode stays Text and becomes Color elsewhere, so a
                    // dial background edited here never turns into Text mode.
                    _instance.BackgroundMode = isTextMode ? BackgroundMode.Text : BackgroundMode.Color;
                }

                if (dlg.DefaultSettingOptions)
                {
                    // The default is built from the instance after the updates above, so it
                    // records the mode, color and file just applied.
                    var setting = new BackgroundSetting(_instance.BackgroundMode, _instance.Color, _instance.Filename);
                    if (isTextMode)
                    {
                        // The slot is chosen by the mode the dialog was opened in, not by the
                        // DefaultSettingOptionsText or DefaultSettingOptionsDial flags.
                        BackgroundSettings.DefaultTextBackground = setting;
                        RaiseEvent(new RoutedEventArgs(DefaultTextBackgroundSettingsChangedEvent, this));
                    }
                    else
                    {
                        BackgroundSettings.DefaultDialBackground = setting;
                        RaiseEvent(new RoutedEventArgs(DefaultDialBackgroundSettingsChangedEvent, this));
                    }
                }
            }
            finally
            {
                IsDialogOpen = false;
            }
        }
    }
}
