using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;
using Microsoft.Win32;
using Xceed.Wpf.Toolkit.PropertyGrid;
using ZusiMeter.Classes;
using ZusiMeter.Controls;
using ZusiMeter.ZusiMeterGaugesLib.GaugeTemplates;
using ZusiMeter.ZusiMeterGaugesLib.Interfaces;

namespace ZusiMeter;

/// <summary>
/// Editing the layout: a click on a gauge selects it and shows it in the property grid (a click
/// beside the gauges shows the layout's background), each change of a gauge can be undone, and
/// Save writes the layout to a .zml file.
/// </summary>
public partial class MainWindow
{
    private readonly UndoGaugeManager _undoManager = new UndoGaugeManager();

    /// <summary>
    /// The file the layout was read from; Save offers it first.
    /// </summary>
    private string _layoutFile;

    private IGaugeControl _selectedGauge;

    /// <summary>
    /// Own command rather than ApplicationCommands.Undo, which a focused text box of the property
    /// grid would take for its text.
    /// </summary>
    public static readonly RoutedUICommand UndoCommand = new RoutedUICommand("_Rückgängig", "Undo", typeof(MainWindow),
        new InputGestureCollection { new KeyGesture(Key.Z, ModifierKeys.Control) });

    public event EventHandler<SelectedGaugeChangedEventArgs> SelectedGaugeChanged;

    private void InitializeEditing()
    {
        LayoutBorder.PreviewMouseLeftButtonDown += Layout_PreviewMouseLeftButtonDown;
        SelectedGaugeChanged += (s, e) => PropertyGrid.SelectedObject = (object)e.Gauge ?? Layout.LayoutBackground;
        PropertyGrid.SelectedObject = Layout.LayoutBackground;
        PropertyGrid.PropertyValueChanged += PropertyGrid_PropertyValueChanged;
        CommandBindings.Add(new CommandBinding(UndoCommand, (s, e) => Undo(), (s, e) => e.CanExecute = _undoManager.CanUndo));
        CommandBindings.Add(new CommandBinding(ApplicationCommands.Save, (s, e) => SaveLayout()));
    }

    /// <summary>
    /// The gauge under the mouse becomes the selected one (none beside the gauges); the click
    /// still reaches the gauge.
    /// </summary>
    private void Layout_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        var control = Layout.Children.OfType<FrameworkElement>()
            .Where(c => new Rect(c.TranslatePoint(new Point(), Layout), c.RenderSize).Contains(e.GetPosition(Layout)))
            .OfType<IGaugeControl>()
            .FirstOrDefault();
        if (control == _selectedGauge)
            return;
        _selectedGauge = control;
        SelectedGaugeChanged?.Invoke(this, new SelectedGaugeChangedEventArgs(control));
    }

    /// <summary>
    /// Keeps the gauge, the property and its previous value, so Undo can set it back.
    /// </summary>
    private void PropertyGrid_PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
    {
        if (e.OriginalSource is PropertyItem item && item.Instance is Control control)
            _undoManager.Add(new UndoItem<Control>(UndoActionType.PropertyChanged, control, (item.PropertyDescriptor, e.OldValue)));
    }

    private void Undo()
    {
        var item = _undoManager.Undo();
        if (item?.Action == UndoActionType.PropertyChanged)
        {
            var (property, value) = ((PropertyDescriptor, object))item.State;
            property.SetValue(item.Object, value);
        }
    }

    /// <summary>
    /// Writes the root element with the version and the background, then every gauge through
    /// the template that made it, at its grid cell. Columns are already in the doubled grid of
    /// version 1.1.
    /// </summary>
    private void SaveLayout()
    {
        var dialog = new SaveFileDialog { Filter = "Layout (*.zml)|*.zml", FileName = _layoutFile };
        if (dialog.ShowDialog(this) != true)
            return;

        try
        {
            using (var writer = XmlWriter.Create(dialog.FileName, new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) }))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("Layout");
                writer.WriteAttributeString("version", 1.1f.ToString(CultureInfo.InvariantCulture));
                Layout.LayoutBackground.Save(writer);
                foreach (var control in Layout.Children.OfType<FrameworkElement>())
                {
                    if (control is IGaugeControl gauge && GaugeTemplateBase.GetGaugeTemplate(control) is IGaugeTemplate template)
                        template.Save(writer, gauge, Grid.GetColumn(control), Grid.GetRow(control));
                }
                writer.WriteEndElement();
            }
            _layoutFile = dialog.FileName;
        }
        catch (Exception ex)
        {
            MessageBox.Show(this, $"Das Layout {dialog.FileName} kann nicht gespeichert werden:\n{ex.Message}", Title,
                MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
