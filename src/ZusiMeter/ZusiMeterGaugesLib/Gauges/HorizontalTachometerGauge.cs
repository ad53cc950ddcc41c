namespace ZusiMeter.ZusiMeterGaugesLib.Gauges;

using System;
using System.Windows;

using ZusiFahrpultLib;

using ZusiMeter.ZusiMeterGaugesLib.Converter;
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;
using ZusiMeter.ZusiMeterGaugesLib.Interfaces;

/// <summary>
/// Represents a horizontal speed gauge control.
/// </summary>
/// <seealso cref="HorizontalGauge" />
public class HorizontalTachometerGauge : HorizontalGauge, IDialRange
{
    /// <summary>
    /// Identifies the <see cref="SelectedMaximum" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty SelectedMaximumProperty;
    /// <summary>
    /// Selectable full-scale speeds; SelectedMaximum is an index into this table, not a speed.
    /// </summary>
    private static readonly double[] _maxima;
    /// <summary>
    /// Registered so their values are kept in _additionalIDs for the indicator marker; the indexers
    /// below depend on these two speed IDs being present.
    /// </summary>
    private static readonly ZFtdID[] _ids;

    private readonly NumToIndicatorColorConverter _numToIndicatorColorConverter = new();

    /// <summary>
    /// Gets or sets the selected maximum.
    /// </summary>
    /// <value>
    /// The selected maximum.
    /// </value>
    [System.ComponentModel.Category("Tachometer")]
    public uint SelectedMaximum
    {
        get => (uint)GetValue(SelectedMaximumProperty);
        set => SetValue(SelectedMaximumProperty, value);
    }

    /// <summary>
    /// Initializes the <see cref="HorizontalTachometerGauge" /> class.
    /// </summary>
    static HorizontalTachometerGauge()
    {
        _maxima = new[] { 100.0, 120.0, 140.0, 160.0, 200.0, 250.0, 300.0 };
        _ids = new[] { ZFtdID.ZurueckgelegterGesamtweg, ZFtdID.StreckenMaxGeschwindigkeit, ZFtdID.AFBSollgeschwindigkeit };

        SelectedMaximumProperty = DependencyProperty.Register(
            "SelectedMaximum", typeof(uint), typeof(HorizontalTachometerGauge),
            new PropertyMetadata(0u, OnSelectedMaximumChanged, OnCoerceSelectedMaximum));

        DefaultStyleKeyProperty.OverrideMetadata(typeof(HorizontalTachometerGauge),
            new FrameworkPropertyMetadata(typeof(HorizontalTachometerGauge)));
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="HorizontalTachometerGauge" /> class.
    /// </summary>
    public HorizontalTachometerGauge()
    {
        SetAdditionalIDs(_ids);
    }

    /// <summary>
    /// Sets the marker colour and value for the new indicator type.
    /// </summary>
    /// <param name="value">The new indicator.</param>
    protected override void OnIndicatorChanged(IndicatorType value)
    {
        base.OnIndicatorChanged(value);

        // Marked dirty first so the redraw takes up the colour and value set below.
        OnDirty();

        IndicatorColor = (System.Windows.Media.Brush)_numToIndicatorColorConverter.Convert((int)value, typeof(System.Windows.Media.Brush), null, null);

        // Off and any other type leave IndicatorValue as it was; only the colour changes.
        switch (value)
        {
            case IndicatorType.TrackMaxSpeed:
                IndicatorValue = _additionalIDs[ZFtdID.StreckenMaxGeschwindigkeit];
                break;

            case IndicatorType.AFBTargetSpeed:
                IndicatorValue = _additionalIDs[ZFtdID.AFBSollgeschwindigkeit];
                break;
        }
    }

    private static object OnCoerceSelectedMaximum(DependencyObject d, object baseValue)
    {
        return (d as HorizontalTachometerGauge).OnCoerceSelectedMaximum((uint)baseValue);
    }

    private uint OnCoerceSelectedMaximum(uint baseValue)
    {
        // Clamps the index to 0..6 so _maxima[value] in the change handler can never go out
        // of range; e.g. 9 becomes 6.
        return (uint)Math.Max(0, Math.Min(_maxima.Length - 1, (int)baseValue));
    }

    private static void OnSelectedMaximumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        (d as HorizontalTachometerGauge).OnSelectedMaximumChanged((uint)e.NewValue);
    }

    private void OnSelectedMaximumChanged(uint value)
    {
        OnDirty();

        Maximum = _maxima[value];
        // Only the 100 scale labels every tick; larger scales label every second tick.
        LabelingFrequency = (uint)((value == 0) ? 1 : 2);
        // Indexes 0 to 3 (100 to 160) use 10 per tick, 200 and above use 20, so e.g. 300 with 20
        // per tick and every second labelled gives labels every 40.
        TickFrequency = (value < 4) ? 10 : 20;
    }

    /// <summary>
    /// Sets the FTD data.
    /// </summary>
    /// <param name="e">The <see cref="FtdDataReceivedEventArgs"/> instance containing the event data.</param>
    /// <returns><c>true</c> when one or more values are adjusted otherwise <c>false</c>.</returns>
    override public bool SetFtdData(FtdDataReceivedEventArgs e)
    {
        // The base call runs first; the reads below expect it to have stored the new values in
        // _additionalIDs.
        var rc = base.SetFtdData(e);

        // The marker follows only the ID that matches the current indicator type; other incoming
        // values are still stored but not shown.
        foreach (var pair in e.Values)
        {
            if (pair.ID == ZFtdID.StreckenMaxGeschwindigkeit)
            {
                if (Indicator == IndicatorType.TrackMaxSpeed)
                {
                    IndicatorValue = _additionalIDs[pair.ID];
                }
            }
            else if (pair.ID == ZFtdID.AFBSollgeschwindigkeit)
            {
                if (Indicator == IndicatorType.AFBTargetSpeed)
                {
                    IndicatorValue = _additionalIDs[pair.ID];
                }
            }
        }

        return rc;
    }
}
