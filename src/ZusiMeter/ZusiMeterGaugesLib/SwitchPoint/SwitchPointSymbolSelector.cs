/*
 * Chooses the WPF template that draws a switch point: a Weiche's position selects a straight,
 * trunk or heart symbol, and for trunk the side comes from its construction type.
 */
using System.Windows;
using System.Windows.Controls;
using ZusiFahrpultLib;

namespace ZusiMeter.ZusiMeterGaugesLib.SwitchPoint;

public class SwitchPointSymbolSelector : DataTemplateSelector
{
    public DataTemplate ArcLeftTrunk { get; set; }
    public DataTemplate ArcRightTrunk { get; set; }
    public DataTemplate LeftTrunk { get; set; }
    public DataTemplate RightTrunk { get; set; }
    public DataTemplate Straight { get; set; }
    public DataTemplate Heart { get; set; }

    public override DataTemplate? SelectTemplate(object item, DependencyObject container)
    {
        DataTemplate? switchTemplate = null;

        if (item is Weiche switchPoint)
        {
            // Only GrundstellungSpitz and Spitz get their own symbols; any other position shows
            // Heart.
            switchTemplate = switchPoint.Lage switch
            {
                WeichenLage.GrundstellungSpitz => Straight,
                WeichenLage.Spitz => GetTrunkTemplate(switchPoint.Bauart),
                _ => Heart
            };
        }

        // Null, from a non-Weiche item or an unmapped construction type, falls back to the base
        // selector.
        return switchTemplate ?? base.SelectTemplate(item, container);
    }

    /// <summary>
    /// Hand and EOW types, plain or DKW, share one template per side; other types give null.
    /// </summary>
    private DataTemplate? GetTrunkTemplate(WeichenBauart bauart) => bauart switch
    {
        WeichenBauart.HandweicheLinks or
        WeichenBauart.EOWLinks or
        WeichenBauart.HandDKWLinks or
        WeichenBauart.EOWDKWLinks => LeftTrunk,

        WeichenBauart.HandweicheRechts or
        WeichenBauart.EOWRechts or
        WeichenBauart.HandDKWRechts or
        WeichenBauart.EOWDKWRechts => RightTrunk,

        _ => null
    };
}
