/*
 * Renders a scaled-down preview of a saved gauge layout inside a Grid. ShowPreview clears the grid
 * and parses the file. The parse handler picks a background, sets the cell size from its mode and
 * creates a template per gauge element. It then sizes the rows and columns to fit the templates
 * and places each gauge through InsertGauge. The cell-size fields written there are read by
 * CalcZoom, which runs after parsing and on every resize to shrink the content into the nearest
 * Border ancestor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Sovoma.WPF;
using Sovoma.WPF.Common;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;
using ZusiMeter.ZusiMeterGaugesLib.Common;
using ZusiMeter.ZusiMeterGaugesLib.Interfaces;
using Sovoma;

namespace ZusiMeter.ZusiMeterGaugesLib.Controls
{
    public class LayoutPreview : Grid
    {
        #region Members

        private readonly LayoutBackground _background = new LayoutBackground();
        private double _colWidth;
        private double _rowHeight;

        #endregion Members

        #region Statics

        /// <summary>
        /// Attached to each template object to carry its own copy of the grid position from parsing
        /// to InsertGauge; templates must therefore be DependencyObjects, or the casts throw.
        /// </summary>
        private static readonly DependencyProperty InsertPositionProperty = DependencyProperty.RegisterAttached("InsertPosition", typeof(Coordinate?), typeof(LayoutPreview),
            new PropertyMetadata(null));

        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(LayoutPreview),
            new PropertyMetadata(false));

        /// <summary>
        /// Read-only key, so Zoom can be set only from inside this class, by CalcZoom.
        /// </summary>
        private static readonly DependencyPropertyKey _zoomKey = DependencyProperty.RegisterReadOnly("Zoom", typeof(double), typeof(LayoutPreview), new PropertyMetadata(1.0));

        public static readonly DependencyProperty ZoomProperty = _zoomKey.DependencyProperty;

        private static Coordinate? GetInsertPosition(DependencyObject d)
        {
            return (Coordinate?)d.GetValue(InsertPositionProperty);
        }

        private static void SetInsertPosition(DependencyObject d, Coordinate? value)
        {
            d.SetValue(InsertPositionProperty, value);
        }

        #endregion Statics

        #region Constructors

        static LayoutPreview()
        {
            // Makes a theme style keyed on this type apply by default.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LayoutPreview), new FrameworkPropertyMetadata(typeof(LayoutPreview)));
        }

        public LayoutPreview()
        {
            // Available space changes with size, so the fit factor is recomputed on every resize.
            SizeChanged += (s, e) => CalcZoom();
        }

        #endregion Constructors

        #region Properties

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        public double Zoom
        {
            get { return (double)GetValue(ZoomProperty); }
            private set { SetValue(_zoomKey, value); }
        }

        public LayoutBackground LayoutBackground
        {
            get { return _background; }
        }

        #endregion Properties

        /// <summary>
        /// Clearing first makes the parse handler start from zero rows and columns, which its while
        /// loops rely on.
        /// </summary>
        public void ShowPreview(string layoutFile)
        {
            Children.Clear();
            RowDefinitions.Clear();
            ColumnDefinitions.Clear();

            var file = new ZMLFile(layoutFile);
            file.ParseDocument += ZmlFile_ParseDocument;
            file.Parse();
        }

        private void InsertGauge(IGaugeTemplate gt)
        {
            Coordinate? position = GetInsertPosition((DependencyObject)gt);
            if (position != null)
            {
                // Templates whose gauge isn't a Control are skipped, as are those without a stored
                // position.
                Control c = gt.GetGauge() as Control;
                if (c != null)
                {
                    // A read-only preview shows its gauges disabled.
                    c.IsEnabled = !IsReadOnly;

                    Grid.SetColumn(c, position.Value.C);
                    Grid.SetColumnSpan(c, gt.SizeX);

                    Grid.SetRow(c, position.Value.R);
                    Grid.SetRowSpan(c, gt.SizeY);

                    Children.Add(c);
                }
            }
        }

        private void ZmlFile_ParseDocument(object sender, ZMLReadDocumentEventArgs e)
        {
            // Read with default(float), that is 0, passed as the fallback; the value is handed to
            // the template factory for every gauge element.
            float version = e.Layout.GetAttrValue("version", default(float));

            XElement backElem = e.Layout.Element("Background");
            if (backElem != null)
            {
                // Layout contains a Background
                _background.Initialize(backElem);
            }
            else
            {
                // Without a Background element the displayMode attribute decides, compared
                // case-insensitively; anything other than text, including the empty fallback,
                // yields the dial background.
                string displayMode = e.Layout.GetAttrValue("displayMode", "").ToLower();
                if (displayMode == "text")
                {
                    _background.Initialize(BackgroundSettings.DefaultTextBackground);
                }
                else
                {
                    _background.Initialize(BackgroundSettings.DefaultDialBackground);
                }
            }

            // Text background has the larger grid!
            if (_background.BackgroundMode == BackgroundMode.Text)
            {
                _colWidth = 75;
                _rowHeight = 20;

                // Text layouts are always handed to the template factory as version 1.1, whatever
                // the attribute said.
                version = 1.1f;
            }
            else
            {
                _colWidth = 50;
                _rowHeight = 50;
            }

            List<IGaugeTemplate> templates = new List<IGaugeTemplate>();

            // Determine size of grid
            int maxColumn = -1;
            // Each maximum is one past the last occupied cell, which equals the number of
            // definitions needed; -1 means no gauges were found, so no definitions are added.
            int maxRow = -1;

            foreach (XElement elem in e.Layout.Elements())
            {
                if (elem.Name.LocalName == "Background")
                {
                    // Background isn't a gauge!
                    continue;
                }

                IGaugeTemplate template = GaugeTemplates.GaugeTemplateFactory.CreateTemplate(e.Namespace, elem, version);
                if (template != null)
                {
                    // Example: Column 2 with SizeX 3 covers columns 2 to 4, giving 5.
                    int col = template.Column + template.SizeX;
                    if (col > maxColumn)
                        maxColumn = col;

                    int row = template.Row + template.SizeY;
                    if (row > maxRow)
                        maxRow = row;

                    // Create a copy of the position
                    // so the gauge can modify it without touching
                    // the settings itself
                    Coordinate pos = new Coordinate(template.Row, template.Column);
                    SetInsertPosition((DependencyObject)template, pos);

                    templates.Add(template);
                }
            }

            GridLength rowHeight = new GridLength(_rowHeight);
            while (RowDefinitions.Count < maxRow)
            {
                RowDefinitions.Add(new RowDefinition { Height = rowHeight });
            }

            GridLength colWidth = new GridLength(_colWidth);
            while (ColumnDefinitions.Count < maxColumn)
            {
                ColumnDefinitions.Add(new ColumnDefinition { Width = colWidth });
            }

            // Now render the list
            templates.ForEach(t => InsertGauge(t));

            CalcZoom();
        }

        private void CalcZoom()
        {
            // Without a Border ancestor, Zoom keeps its previous value.
            Border border = this.GetVisualAncestor<Border>();
            if (border != null)
            {
                Thickness p = border.Padding;
                Thickness t = border.BorderThickness;

                // Space inside the border: the actual size minus padding and border thickness on
                // both sides.
                double avail_x = border.ActualWidth - p.Left - p.Right - t.Left - t.Right;
                double avail_y = border.ActualHeight - p.Top - p.Bottom - t.Top - t.Bottom;

                // Each axis ratio is capped at 1.0, so the preview only shrinks. With 400 px free
                // over 10 columns of 50, the width gives 0.8; 600 px over 4 rows of 50 gives 3,
                // capped to 1; so Zoom is 0.8.
                Zoom = Math.Min(Math.Min(avail_x / (ColumnDefinitions.Count * _colWidth), 1.0), Math.Min(avail_y / (RowDefinitions.Count * _rowHeight), 1.0));
            }
        }
    }
}
