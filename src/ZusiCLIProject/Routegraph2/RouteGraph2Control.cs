using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using ZusiKlassenLib.Strecke;

namespace ZusiCLIProject.Routegraph2
{
    /// <summary>
    /// Draws a timetable's route in UTM km, north up, with its station names and the train's
    /// marker. The mouse wheel zooms around the pointer.
    /// </summary>
    public class RouteGraph2Control : Border
    {
        private readonly Canvas _canvas = new Canvas();
        private readonly MatrixTransform _view = new MatrixTransform();
        private readonly Path _gleise = new Path { Stroke = Brushes.Black };
        private readonly ZugMarkierung _markierung = new ZugMarkierung { Visibility = Visibility.Hidden };
        // Canvas coordinates are UTM km less this point, so that the view works with small numbers.
        private Point _ursprung;
        private Point _zug;
        private Rect _fitPending = Rect.Empty;

        public RouteGraph2Control()
        {
            Background = Brushes.White;
            ClipToBounds = true;
            _canvas.RenderTransform = _view;
            Panel.SetZIndex(_gleise, (int)ZWert.Gleis);
            Panel.SetZIndex(_markierung, (int)ZWert.Markierung);
            _canvas.Children.Add(_gleise);
            _canvas.Children.Add(_markierung);
            Child = _canvas;

            SizeChanged += (s, e) => Fit(_fitPending);
            MouseWheel += OnMouseWheel;
        }

        /// <summary>
        /// Shows a route in place of the one shown before and fits it into the view.
        /// </summary>
        public void LoadRoute(Streckennetz netz)
        {
            foreach (var alt in _canvas.Children.OfType<BeschriftungText>().ToList())
            {
                _canvas.Children.Remove(alt);
            }
            _ursprung = netz.Gleise.Count > 0 ? new Point(netz.Gleise.Min(g => Math.Min(g.X1, g.X2)), netz.Gleise.Min(g => Math.Min(g.Y1, g.Y2))) : _zug;

            var geometrie = new StreamGeometry();
            using (var ctx = geometrie.Open())
            {
                foreach (var g in netz.Gleise)
                {
                    ctx.BeginFigure(ZuCanvas(g.X1, g.Y1), false, false);
                    ctx.LineTo(ZuCanvas(g.X2, g.Y2), true, false);
                }
            }
            geometrie.Freeze();
            _gleise.Data = geometrie;

            foreach (var b in netz.Betriebsstellen)
            {
                var text = new BeschriftungText(b.Name);
                Place(text, ZuCanvas(b.X, b.Y));
                Panel.SetZIndex(text, (int)ZWert.Beschriftung);
                _canvas.Children.Add(text);
            }
            Place(_markierung, ZuCanvas(_zug.X, _zug.Y));
            Fit(netz.Gleise.Count > 0 ? geometrie.Bounds : new Rect(-1, -1, 2, 2));
        }

        /// <summary>
        /// Moves the train's marker to (x, y) in UTM km and turns it to <paramref name="angle"/>,
        /// the rotation about the z axis in radians, counter-clockwise from east.
        /// </summary>
        public void UpdateRGMarkerPosition(double x, double y, double angle)
        {
            _zug = new Point(x, y);
            _markierung.Drehung = angle;
            _markierung.Visibility = Visibility.Visible;
            if (_gleise.Data == null)
            {
                // No route shown yet: the view is centred on the train once.
                _gleise.Data = Geometry.Empty;
                _ursprung = _zug;
                Fit(new Rect(-1, -1, 2, 2));
            }
            Place(_markierung, ZuCanvas(x, y));
            _markierung.AssignInverseTransform(_view);
        }

        private Point ZuCanvas(double x, double y) => new Point(x - _ursprung.X, y - _ursprung.Y);

        private static void Place(UIElement element, Point p)
        {
            Canvas.SetLeft(element, p.X);
            Canvas.SetTop(element, p.Y);
        }

        /// <summary>Shows the rectangle (canvas coordinates) in the middle of the view.</summary>
        private void Fit(Rect r)
        {
            _fitPending = r;
            if (r.IsEmpty || ActualWidth <= 0 || ActualHeight <= 0)
            {
                return;
            }
            _fitPending = Rect.Empty;
            double s = 0.9 * Math.Min(ActualWidth / Math.Max(r.Width, 0.01), ActualHeight / Math.Max(r.Height, 0.01));
            double mx = (r.Left + r.Right) / 2;
            double my = (r.Top + r.Bottom) / 2;
            // y points north in the route and down on the screen.
            SetView(new Matrix(s, 0, 0, -s, ActualWidth / 2 - s * mx, ActualHeight / 2 + s * my));
        }

        private void SetView(Matrix m)
        {
            _view.Matrix = m;
            _gleise.StrokeThickness = 2 / m.M11;
            foreach (var element in _canvas.Children.OfType<IIgnoreTransformation>())
            {
                element.AssignInverseTransform(_view);
                element.SetLod(m.M11);
            }
        }

        private void OnMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var p = e.GetPosition(this);
            double f = e.Delta > 0 ? 1.25 : 1 / 1.25;
            var m = _view.Matrix;
            m.ScaleAt(f, f, p.X, p.Y);
            SetView(m);
        }
    }

    /// <summary>
    /// A station name; it keeps its size on the screen and is hidden when the view is zoomed far out.
    /// </summary>
    public class BeschriftungText : TextBlock, IIgnoreTransformation
    {
        /// <summary>Screen pixels per km below which the names are hidden.</summary>
        private const double MinMassstab = 5;

        public BeschriftungText(string name)
        {
            Text = name;
        }

        public void AssignInverseTransform(Transform transform)
        {
            var m = transform.Value;
            m.Invert();
            m.OffsetX = 0;
            m.OffsetY = 0;
            RenderTransform = new MatrixTransform(m);
        }

        public void SetLod(double value) => Visibility = value < MinMassstab ? Visibility.Hidden : Visibility.Visible;
    }

    /// <summary>
    /// The train's marker: an arrow in the direction of travel that keeps its size on the screen.
    /// </summary>
    public class ZugMarkierung : Shape, IIgnoreTransformation
    {
        private static readonly Geometry Pfeil = Geometry.Parse("M 12,0 L -8,-7 L -4,0 L -8,7 Z");

        public ZugMarkierung()
        {
            Fill = Brushes.Red;
            Stroke = Brushes.DarkRed;
        }

        /// <summary>Rotation in radians, counter-clockwise from east.</summary>
        public double Drehung { get; set; }

        protected override Geometry DefiningGeometry => Pfeil;

        public void AssignInverseTransform(Transform transform)
        {
            var m = transform.Value;
            m.Invert();
            m.OffsetX = 0;
            m.OffsetY = 0;
            // The arrow is turned on the screen, where y points down, before the inverse view
            // brings it into the canvas.
            var r = Matrix.Identity;
            r.Rotate(-Drehung * 180 / Math.PI);
            RenderTransform = new MatrixTransform(r * m);
        }

        /// <summary>The marker is shown at every zoom level.</summary>
        public void SetLod(double value)
        {
        }
    }
}
