/*
 * Shows one of two pantograph data objects at a time and lets a left click switch between them.
 * Values for either pantograph ID update that pantograph's object, whether or not it is shown. The
 * shown object is the DataContext, so bindings follow the switch, and MiddleFrameLit is true while
 * the second pantograph is shown.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ZusiFahrpultLib;
using ZusiMeter.Miscellaneous;

#pragma warning disable CS1591 // Fehlender Sichtbarkeitsmodifizierer oder XML-Kommentar

namespace ZusiMeter.ZusiMeterGaugesLib.Components
{
    [DisplayName("Baugruppe Stromabnehmer")]
    public class ComponentStromabnehmer : ComponentControl
    {
        /// <summary>
        /// Both objects are created once and only updated in place, so a DataContext pointing at
        /// one of them keeps seeing new values.
        /// </summary>
        private readonly Dictionary<ZFtdID, Stromabnehmer> _pantographs = new Dictionary<ZFtdID, Stromabnehmer>
        {
            {ZFtdID.Stromabnehmer1, new Stromabnehmer() },
            {ZFtdID.Stromabnehmer2, new Stromabnehmer() }
        };
        /// <summary>
        /// Set on press and cleared on release or leave, so holding the button switches only once.
        /// </summary>
        private bool _lmbDown;
        /// <summary>
        /// Always 0 or 1; it selects the key position in _pantographs.
        /// </summary>
        private int _shownIndex;

        /// <summary>
        /// Only this class can set the property, through this key; outside code can only read it.
        /// </summary>
        private static readonly DependencyPropertyKey _keyMiddleFrameLit;
        public static readonly DependencyProperty MiddleFrameLitProperty;

        #region properties

        public bool MiddleFrameLit
        {
            get => (bool)GetValue(MiddleFrameLitProperty);
            private set => SetValue(_keyMiddleFrameLit, value);
        }

        [Browsable(false)]
        public override ZFtdID FtdID
        {
            // Reports the first pantograph key; the setter ignores assignments, so the ID cannot
            // be changed.
            get => _pantographs.Keys.ElementAt(0);
            set
            {
            }
        }

        #endregion properties

        #region constructors

        static ComponentStromabnehmer()
        {
            _keyMiddleFrameLit = DependencyProperty.RegisterReadOnly("MiddleFrameLit",
                typeof(bool),
                typeof(ComponentStromabnehmer),
                new PropertyMetadata(false));

            MiddleFrameLitProperty = _keyMiddleFrameLit.DependencyProperty;

            DefaultStyleKeyProperty.OverrideMetadata(typeof(ComponentStromabnehmer), new FrameworkPropertyMetadata(typeof(ComponentStromabnehmer)));
        }

        public ComponentStromabnehmer() : base()
        {
            MouseLeftButtonDown += ComponentStromabnehmer_MouseLeftButtonDown;
            MouseLeftButtonUp += ComponentStromabnehmer_MouseLeftButtonUp;
            // A button released outside sends no up event here, so leaving ends the press.
            MouseLeave += (s, e) => _lmbDown = false;

            // Starts on the first pantograph, matching _shownIndex 0 and MiddleFrameLit false.
            DataContext = _pantographs[ZFtdID.Stromabnehmer1];
        }

        #endregion constructors

        /// <summary>
        /// Requests both pantograph IDs so data for each one arrives here.
        /// </summary>
        public override IEnumerable<ZFtdID> GetAdditionalIDs() => _pantographs.Keys;

        public override bool SetFtdData(FtdDataReceivedEventArgs e)
        {
            foreach (FtdIdValuePair p in e.Values)
            {
                // Values for other IDs, or values that are not a Stromabnehmer, are skipped.
                if (_pantographs.ContainsKey(p.ID) && p.Value is Stromabnehmer stromabnehmer)
                {
                    _pantographs[p.ID].Update(stromabnehmer);
                }
            }
            return false;
        }

        private void ComponentStromabnehmer_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!_lmbDown)
            {
                _lmbDown = true;

                // Toggles between 0 and 1: 0 + 1 = 1, and (1 + 1) & 1 = 0.
                _shownIndex = (_shownIndex + 1) & 1;
                DataContext = _pantographs[_pantographs.Keys.ElementAt(_shownIndex)];

                MiddleFrameLit = (_shownIndex == 1);
            }
        }

        private void ComponentStromabnehmer_MouseLeftButtonUp(object s, MouseButtonEventArgs e) => _lmbDown = false;
    }
}
