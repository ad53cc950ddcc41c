/*
 * Shows a measuring unit as formatted text inside the template's TextBlock. MeasuringUnit2String
 * turns the unit into a string, and UpdateContent splits that string into Runs. A '^' switches
 * superscript on or off, and an apostrophe switches subscript on or off. The text is rebuilt
 * whenever Unit changes and again in OnApplyTemplate, because a change made before the template is
 * applied finds no TextBlock and is skipped.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using ZusiMeter.ZusiMeterGaugesLib.Converter;
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;

namespace ZusiMeter.ZusiMeterGaugesLib.Gauges
{
    [TemplatePart(Name = "PART_Content", Type = typeof(TextBlock))]
    public class UnitDisplay : Control
    {
        #region Static properties

        /// <summary>
        /// One converter instance is shared by every UnitDisplay.
        /// </summary>
        private static readonly MeasuringUnit2String _unitToString = new MeasuringUnit2String();
        #endregion

        #region Control templates

        private TextBlock _content;
        #endregion

        #region Dependency properties

        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation",
                typeof(Orientation),
                typeof(UnitDisplay),
                new PropertyMetadata(Orientation.Horizontal));

        public static readonly DependencyProperty UnitProperty =
            DependencyProperty.Register("Unit",
                typeof(MeasuringUnit),
                typeof(UnitDisplay),
                new PropertyMetadata(MeasuringUnit.None, OnUnitChanged));

        public static readonly DependencyProperty TextAlignmentProperty =
            DependencyProperty.Register("TextAlignment", typeof(TextAlignment), typeof(UnitDisplay),
                new FrameworkPropertyMetadata(TextAlignment.Right)); 
        #endregion

        #region Properties

        [Category("Darstellung")]
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        [Category("Instrument")]
        public MeasuringUnit Unit
        {
            get { return (MeasuringUnit)GetValue(UnitProperty); }
            set { SetValue(UnitProperty, value); }
        }

        public TextAlignment TextAlignment
        {
            get { return (TextAlignment)GetValue(TextAlignmentProperty); }
            set { SetValue(TextAlignmentProperty, value); }
        }
        #endregion

        #region Constructors

        static UnitDisplay()
        {
            // Eine abgeleitete Klasse muss den Standardstil überschreiben
            DefaultStyleKeyProperty.OverrideMetadata(typeof(UnitDisplay),
                new FrameworkPropertyMetadata(typeof(UnitDisplay)));
        }
        #endregion

        #region Apply template

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (Template == null) return;

            _content = Template.FindName("PART_Content", this) as TextBlock;
            UpdateContent(Unit);
        }
        #endregion

        #region Event handling + helper

        private static void OnUnitChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as UnitDisplay).OnUnitChanged((MeasuringUnit)e.NewValue);
        }

        private void OnUnitChanged(MeasuringUnit value)
        {
            UpdateContent(value);
        }

        private void UpdateContent(MeasuringUnit value)
        {
            if (_content == null) return;

            string text = (string)_unitToString.Convert(value, typeof(string), null, System.Globalization.CultureInfo.CurrentCulture);
            
            // For example, "m/s^2^" becomes a plain Run "m/s" followed by a superscript Run "2".
            // The marker characters themselves are never shown.
            List<Run> runs = new List<Run>();
            StringBuilder sb = new StringBuilder();
            bool isSuper = false;
            bool isSub = false;

            foreach (char ch in text)
            {
                // A marker closes the text gathered so far into a Run styled by the flags in force
                // before the marker, then flips its own flag. Two markers in a row therefore
                // produce no empty Run.
                if (ch == '^' || ch == '\'')
                {
                    if (sb.Length > 0)
                    {
                        Run run = new Run(sb.ToString());
                        // If both flags are on, superscript wins.
                        if (isSuper)
                        {
                            run.Typography.Variants = FontVariants.Superscript;
                        }
                        else if (isSub)
                        {
                            run.Typography.Variants = FontVariants.Subscript;
                        }
                        runs.Add(run);
                        sb.Clear();
                    }
                    // The two flags are independent, so a '^' inside a subscript section starts
                    // superscript without ending the subscript.
                    if (ch == '^') isSuper = !isSuper;
                    if (ch == '\'') isSub = !isSub;
                }
                else
                {
                    sb.Append(ch);
                }
            }

            // Text after the last marker is flushed here. A marker that is never closed leaves
            // this tail in its raised or lowered style.
            if (sb.Length > 0)
            {
                Run run = new Run(sb.ToString());
                if (isSuper)
                {
                    run.Typography.Variants = FontVariants.Superscript;
                }
                else if (isSub)
                {
                    run.Typography.Variants = FontVariants.Subscript;
                }
                runs.Add(run);
            }

            // An empty string leaves the TextBlock empty.
            _content.Inlines.Clear();
            if (runs.Count > 0) _content.Inlines.AddRange(runs);
        }
        #endregion
    }
}
