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
        /// The editor's toggle button binds here, so checking it is what opens the dialog.
        /// </summary>
        public static readonly DependencyProperty IsDialogOpenProperty = DependencyProperty.Register("IsDialogOpen",
                                                                                                     typeof(bool),
                                                                                                     typeof(BrushEditor),
                                                                                                     new PropertyMetadata(false, OnIsDialogOpenChanged));

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value",
                                                                                             typeof(Brush),
                                                                                             typeof(BrushEditor),
                                                                                             new PropertyMetadata(null));

        /// <summary>
        /// Bubbling events that let a parent react when the chosen brush becomes the default for
        /// dials or text.
        /// </summary>
        public static readonly RoutedEvent DefaultDialBackgroundSettingsChangedEvent = EventManager.RegisterRoutedEvent("DefaultDialBackgroundSettingsChanged",
                                                                                                                        RoutingStrategy.Bubble,
                                                                                                                        typeof(RoutedEventHandler),
                                                                                                                        typeof(BrushEditor));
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


        private LayoutBackground _instance;


        public BrushEditor()
        {
            InitializeComponent();
        }


        /// <summary>
        /// The property grid calls this per property; only LayoutBackground instances get a preview
        /// binding, other instances return the editor with no Value shown.
        /// </summary>
        public FrameworkElement ResolveEditor(PropertyItem propertyItem)
        {
            _instance = propertyItem.Instance as LayoutBackground;
            if (_instance is not null)
            {
                // One-way so the preview follows the instance; writing back is left to the dialog
                // logic.
                Binding bind = new Binding("Background")
                {
                    Source = _instance,
                    Mode = BindingMode.OneWay
                };
                BindingOperations.SetBinding(this, BrushEditor.ValueProperty, bind);
            }

            return this;
        }


        private static void OnIsDialogOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as BrushEditor)?.OnIsDialogOpenChanged((bool)e.NewValue);
        }
    }
}
