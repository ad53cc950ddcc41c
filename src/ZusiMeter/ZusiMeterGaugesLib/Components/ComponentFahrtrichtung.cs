/*
 * WPF component for the direction lamps. Three bool dependency properties, M, V and Z, mirror the
 * simulator values LM_FahrtrichtungM, LM_FahrtrichtungVor and LM_FahrtrichtungZurueck. FtdID
 * defaults to the M value and GetAdditionalIDs names the other two, so together they list every ID
 * that SetFtdData maps onto a property.
 */
using ZusiFahrpultLib;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace ZusiMeter.ZusiMeterGaugesLib.Components
{
    [DisplayName("Baugruppe Fahrtrichtung")]
    public class ComponentFahrtrichtung : ComponentControl
    {
        public static DependencyProperty FtdIDProperty;
        public static DependencyProperty MProperty;
        public static DependencyProperty VProperty;
        public static DependencyProperty ZProperty;

        [Category("Component")]
        public override ZFtdID FtdID
        {
            get { return (ZFtdID)GetValue(FtdIDProperty); }
            set { SetValue(FtdIDProperty, value); }
        }

        [Category("Component")]
        public bool M
        {
            get { return (bool)GetValue(MProperty); }
            set { SetValue(MProperty, value); }
        }

        [Category("Component")]
        public bool V
        {
            get { return (bool)GetValue(VProperty); }
            set { SetValue(VProperty, value); }
        }

        [Category("Component")]
        public bool Z
        {
            get { return (bool)GetValue(ZProperty); }
            set { SetValue(ZProperty, value); }
        }

        static ComponentFahrtrichtung()
        {
            // The default FtdID is the M lamp; if FtdID is changed, GetAdditionalIDs still names
            // only Vor and Zurueck.
            FtdIDProperty = DependencyProperty.Register(nameof(FtdID), typeof(ZFtdID), typeof(ComponentFahrtrichtung), new PropertyMetadata(ZFtdID.LM_FahrtrichtungM));
            // All three lamps start as false until data arrives.
            MProperty = DependencyProperty.Register(nameof(M), typeof(bool), typeof(ComponentFahrtrichtung), new PropertyMetadata(false));
            VProperty = DependencyProperty.Register(nameof(V), typeof(bool), typeof(ComponentFahrtrichtung), new PropertyMetadata(false));
            ZProperty = DependencyProperty.Register(nameof(Z), typeof(bool), typeof(ComponentFahrtrichtung), new PropertyMetadata(false));

            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ComponentFahrtrichtung), new FrameworkPropertyMetadata(typeof(ComponentFahrtrichtung)));
        }

        public override IEnumerable<ZFtdID> GetAdditionalIDs()
        {
            return [ZFtdID.LM_FahrtrichtungVor, ZFtdID.LM_FahrtrichtungZurueck];
        }

        public override bool SetFtdData(FtdDataReceivedEventArgs e)
        {
            foreach (var pair in e.Values)
            {
                // IDs other than the three lamps are ignored; if one batch carries the same ID
                // twice, the later value wins because each assignment overwrites the previous one.
                switch (pair.ID)
                {
                    case ZFtdID.LM_FahrtrichtungM:
                        // GetValue<bool> converts the pair's payload, and setting the dependency
                        // property notifies bindings in the template.
                        M = pair.GetValue<bool>();
                        break;
                    case ZFtdID.LM_FahrtrichtungVor:
                        V = pair.GetValue<bool>();
                        break;
                    case ZFtdID.LM_FahrtrichtungZurueck:
                        Z = pair.GetValue<bool>();
                        break;
                }
            }
            return false;
        }
    }
}
