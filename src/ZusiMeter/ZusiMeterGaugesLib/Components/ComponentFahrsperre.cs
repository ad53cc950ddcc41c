/*
 * WPF component for the Fahrsperre part of train protection. It holds one AtcFahrsperre as its
 * DataContext and merges each incoming StatusZugbeeinflussung value of that type into it through
 * Update. It also exposes two read-only uint dependency properties, CounterIntentionalPassing and
 * CounterUnintentionalPassing. Both start at 0 and can be written only through their private keys
 * inside this class.
 */
using ZusiFahrpultLib;
using ZusiFahrpultLib.ATC;
using ZusiMeter.ZusiMeterGaugesLib.Interfaces;
using System.ComponentModel;
using System.Windows;

namespace ZusiMeter.ZusiMeterGaugesLib.Components
{
    [DisplayName("Baugruppe Zugbeeinflussung")]
    public class ComponentFahrsperre : ComponentControl
    {
        public static DependencyProperty FtdIDProperty;

        /// <summary>
        /// Keeping the key private is what makes the counter read-only from outside: writing needs
        /// the key, while the public DependencyProperty serves only reads and bindings.
        /// </summary>
        private static readonly DependencyPropertyKey _counterIntentionalPassingKey;
        public static DependencyProperty CounterIntentionalPassingProperty;

        private static readonly DependencyPropertyKey _counterUnintentionalPassingKey;
        public static DependencyProperty CounterUnintentionalPassingProperty;

        private readonly AtcFahrsperre _atc = new AtcFahrsperre();

        [Category("Component")]
        public override ZFtdID FtdID
        {
            get => (ZFtdID)GetValue(FtdIDProperty);
            set => SetValue(FtdIDProperty, value);
        }

        public uint CounterIntentionalPassing
        {
            get { return (uint)GetValue(CounterIntentionalPassingProperty); }
            private set { SetValue(_counterIntentionalPassingKey, value); }
        }

        public uint CounterUnintentionalPassing
        {
            get { return (uint)GetValue(CounterUnintentionalPassingProperty); }
            private set { SetValue(_counterUnintentionalPassingKey, value); }
        }

        static ComponentFahrsperre()
        {
            FtdIDProperty = DependencyProperty.Register(nameof(FtdID), typeof(ZFtdID), typeof(ComponentFahrsperre), new PropertyMetadata(ZFtdID.StatusZugbeeinflussung));

            // RegisterReadOnly returns a key; its DependencyProperty is taken once here so getters
            // and bindings have a plain property identifier.
            _counterIntentionalPassingKey = DependencyProperty.RegisterReadOnly(nameof(CounterIntentionalPassing), typeof(uint), typeof(ComponentFahrsperre), new PropertyMetadata(0u));
            CounterIntentionalPassingProperty = _counterIntentionalPassingKey.DependencyProperty;

            _counterUnintentionalPassingKey = DependencyProperty.RegisterReadOnly(nameof(CounterUnintentionalPassing), typeof(uint), typeof(ComponentFahrsperre), new PropertyMetadata(0u));
            CounterUnintentionalPassingProperty = _counterUnintentionalPassingKey.DependencyProperty;

            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ComponentFahrsperre), new FrameworkPropertyMetadata(typeof(ComponentFahrsperre)));
        }

        public ComponentFahrsperre()
        {
            // The control binds to this single instance for its whole life, which is why
            // SetFtdData updates it rather than assigning a new object.
            DataContext = _atc;
        }

        public override bool SetFtdData(FtdDataReceivedEventArgs e)
        {
            foreach (var pair in e.Values)
            {
                // Shares the StatusZugbeeinflussung ID with ComponentETCS; the type test picks out
                // AtcFahrsperre values and skips any other payload on that ID.
                if (pair.ID == ZFtdID.StatusZugbeeinflussung && pair.Value is AtcFahrsperre atc)
                {
                    _atc.Update(atc);
                }
            }

            return false;
        }
    }
}
