/*
 * Holds one window background choice, a mode plus an optional color or image file name, and turns
 * it into a WPF Brush exposed through the read-only Background dependency property. Every path
 * that changes the mode, color or file name ends in UpdateBrush, which builds the brush for the
 * current mode. A new brush raises BackgroundChanged through the property's change callback, and a
 * mode change also raises BackgroundModeChanged. The _locked flag lets Initialize set the mode
 * without building a brush from half-updated fields, then build it once at the end. Save writes
 * the Background/mode/Value shape that Initialize(XElement) reads back.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;
using System.Xml.Linq;
using ZusiMeter.ZusiMeterGaugesLib.Editors;

namespace ZusiMeter.ZusiMeterGaugesLib.Common
{
    [DisplayName("Fenster-Hintergrund")]
    public class LayoutBackground : DependencyObject
    {
        /// <summary>
        /// The property is registered read-only, so only this class can set it, through the key.
        /// The change callback runs only when the new value differs from the old, so assigning the
        /// same brush instance again raises no BackgroundChanged.
        /// </summary>
        private static readonly DependencyPropertyKey _backgroundKey = DependencyProperty.RegisterReadOnly(
            "Background",
            typeof(System.Windows.Media.Brush),
            typeof(LayoutBackground),
            new PropertyMetadata
                (
                    null,
                    new PropertyChangedCallback(OnBackgroundChanged)
                )
            );

        public static readonly DependencyProperty BackgroundProperty = _backgroundKey.DependencyProperty;

        private BackgroundMode _backgroundMode = BackgroundMode.Burlwood;
        private System.Windows.Media.Color? _color = null;
        private string _filename = null;

        /// <summary>
        /// While this flag is true, the BackgroundMode setter skips UpdateBrush. Both Initialize
        /// overloads set it around the mode assignment so the brush is built once from the final
        /// color and file name.
        /// </summary>
        private bool _locked = false;

        public LayoutBackground()
        {
            UpdateBrush();
        }

        public LayoutBackground(XElement x)
        {
            Initialize(x);
        }

        /// <summary>
        /// For any mode other than the default Burlwood, assigning BackgroundMode runs UpdateBrush
        /// before value is stored; the final UpdateBrush then rebuilds the brush from the stored
        /// value. Burlwood and Text ignore value. For Color, a bare hex string such as "FF336699"
        /// becomes "#FF336699" before parsing.
        /// </summary>
        public LayoutBackground(BackgroundMode mode, string value)
        {
            BackgroundMode = mode;
            switch (mode)
            {
                case BackgroundMode.UserImage:
                    _filename = value;
                    break;
                case BackgroundMode.Color:
                    string v = value.StartsWith("#") ? value : "#" + value;
                    _color = (System.Windows.Media.Color?)System.Windows.Media.ColorConverter.ConvertFromString(v);
                    break;
            }
            UpdateBrush();
        }

        public LayoutBackground(System.Windows.Media.Color color)
        {
            // The color is stored before the mode changes away from its Burlwood default, so the
            // setter's UpdateBrush already builds the solid brush.
            _color = color;
            BackgroundMode = BackgroundMode.Color;
        }

        /// <summary>
        /// Event for a background change in the view.
        /// </summary>
        public event EventHandler BackgroundChanged;
        /// <summary>
        /// Event for a change of the background mode.
        /// </summary>
        public event EventHandler BackgroundModeChanged;

        [DescriptionAttribute("Ändert den Hintergrund des Fensters")]
        [DisplayName("Textur/Farbe")]
        [Editor(typeof(BrushEditor), typeof(BrushEditor))]
        public System.Windows.Media.Brush Background
        {
            get { return (System.Windows.Media.Brush)GetValue(BackgroundProperty); }
            private set { SetValue(_backgroundKey, value); }
        }

        public BackgroundMode BackgroundMode
        {
            get { return _backgroundMode; }
            set
            {
                if (_backgroundMode != value)
                {
                    _backgroundMode = value;
                    if (!_locked)
                    {
                        UpdateBrush();
                    }
                    OnBackgroundModeChanged();
                }
            }
        }

        public System.Windows.Media.Color? Color
        {
            get { return _color; }
            set
            {
                if (_color != value)
                {
                    _color = value;
                    UpdateBrush();
                }
            }
        }

        public string Filename
        {
            get { return _filename; }
            set
            {
                // File names are compared case-insensitively, so changing only the letter case of
                // the path keeps the old brush; two nulls count as equal.
                if (String.Compare(_filename, value, ignoreCase: true) != 0)
                {
                    _filename = value;
                    UpdateBrush();
                }
            }
        }

        /// <summary>
        /// Returns null when the name is empty or the file does not exist. OnLoad caching reads the
        /// whole image during EndInit, so the stream can be closed right afterwards. With Stretch
        /// None and an absolute viewport equal to the bitmap's Width and Height, the brush repeats
        /// the image at its own size.
        /// </summary>
        public static System.Windows.Media.Brush GetUserImage(string filename)
        {
            if ((!String.IsNullOrEmpty(filename)) && (File.Exists(filename)))
            {
                BitmapImage bmp = new BitmapImage();
                using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read))
                {
                    bmp.BeginInit();
                    bmp.CacheOption = BitmapCacheOption.OnLoad;
                    bmp.StreamSource = fs;
                    bmp.EndInit();
                }
                ImageBrush img = new ImageBrush(bmp)
                {
                    Stretch = Stretch.None,
                    TileMode = TileMode.Tile,
                    Viewport = new Rect(0, 0, bmp.Width, bmp.Height),
                    ViewportUnits = BrushMappingMode.Absolute
                };
                return img;
            }
            return null;
        }

        /// <summary>
        /// Initialisiert Hintergrund-Einstellung anhand einer Hintergrund-Einstellung.
        /// </summary>
        /// <param name="bs">Hintergrund-Einstellung.</param>
        public void Initialize(BackgroundSetting bs)
        {
            // The fields are written directly, bypassing their setters, so no brush is built yet.
            // The lock then keeps the mode setter from building one, and the single UpdateBrush
            // uses all three values.
            _color = bs.Color;
            _filename = bs.Filename;
            _locked = true;
            BackgroundMode = bs.BackgroundMode;
            _locked = false;
            UpdateBrush();
        }

        /// <summary>
        /// Initialisiert Hintergrund-Einstellung anhand eines XElements.
        /// </summary>
        /// <param name="x">the XElement.</param>
        public void Initialize(XElement x)
        {
            // The finally block releases the lock even if parsing throws, for example when the
            // mode attribute is missing and Attribute returns null. The closing UpdateBrush runs
            // only when parsing succeeds.
            _locked = true;
            try
            {
                string m = x.Attribute("mode").Value;
                if (m == "userimage")
                {
                    BackgroundMode = BackgroundMode.UserImage;
                }
                else if (m == "color")
                {
                    BackgroundMode = BackgroundMode.Color;
                }
                else if (m == "text")
                {
                    BackgroundMode = BackgroundMode.Text;
                }
                else
                {
                    // Any unrecognized mode string falls back to Burlwood, including a different
                    // letter case such as "Color".
                    BackgroundMode = BackgroundMode.Burlwood;
                }
                if ((_backgroundMode == BackgroundMode.UserImage) ||
                    (_backgroundMode == BackgroundMode.Color) ||
                    (_backgroundMode == BackgroundMode.Text))
                {
                    XElement eValue = x.Element("Value");
                    if (eValue != null)
                    {
                        string v = eValue.Value;
                        // An absent or empty Value leaves the previous file name or color in
                        // place. Both Color and Text parse the value as a color; for example,
                        // "FF000000" becomes "#FF000000".
                        if (!String.IsNullOrEmpty(v))
                        {
                            if (_backgroundMode == BackgroundMode.UserImage)
                            {
                                _filename = v;
                            }
                            else
                            {
                                if (!v.StartsWith("#"))
                                {
                                    v = "#" + v;
                                }
                                _color = (System.Windows.Media.Color?)System.Windows.Media.ColorConverter.ConvertFromString(v);
                            }
                        }
                    }
                }
            }
            finally
            {
                _locked = false;
            }
            UpdateBrush();
        }

        public void Save(XmlWriter writer)
        {
            writer.WriteStartElement("Background");
            // Lowercasing the enum name gives "userimage", "color", "text" or "burlwood", the
            // exact strings Initialize(XElement) compares against.
            writer.WriteAttributeString("mode", _backgroundMode.ToString().ToLower());
            if (_backgroundMode != BackgroundMode.Burlwood)
            {
                writer.WriteStartElement("Value");
                if (_backgroundMode == BackgroundMode.UserImage)
                {
                    writer.WriteString(_filename);
                }
                else
                {
                    // With a color set, the nullable color's ToString yields "#AARRGGBB", which
                    // Initialize reads back unchanged. With no color it yields an empty string,
                    // which Initialize treats as no value.
                    writer.WriteString(_color.ToString());
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// The dependency-property callback is static, so it forwards to the instance to raise the
        /// instance's event.
        /// </summary>
        private static void OnBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as LayoutBackground).OnBackgroundChanged();
        }

        private void OnBackgroundChanged()
        {
            if (BackgroundChanged != null)
            {
                BackgroundChanged(this, EventArgs.Empty);
            }
        }

        private void OnBackgroundModeChanged()
        {
            if (BackgroundModeChanged != null)
            {
                BackgroundModeChanged(this, EventArgs.Empty);
            }
        }

        private void UpdateBrush()
        {
            // Color mode with no color yet produces a transparent brush, while Text mode without a
            // color falls back to BackgroundSetting.DefaultTextBackground.
            switch (_backgroundMode)
            {
                case BackgroundMode.Burlwood:
                    Background = BackgroundSetting.BurlwoodBackground;
                    break;
                case BackgroundMode.UserImage:
                    Background = GetUserImage(_filename);
                    break;
                case BackgroundMode.Color:
                    Background = new SolidColorBrush(_color.HasValue ? _color.Value : Colors.Transparent);
                    break;
                case BackgroundMode.Text:
                    if (_color.HasValue)
                    {
                        Background = new SolidColorBrush(_color.Value);
                    }
                    else
                    {
                        Background = BackgroundSetting.DefaultTextBackground;
                    }
                    break;
            }
        }
    }
}
