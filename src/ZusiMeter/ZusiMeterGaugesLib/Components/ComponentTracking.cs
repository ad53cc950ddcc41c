/*
 * Collects the UTM reference, zone, local x and y coordinates and rotation from incoming data. It
 * combines them into one position and moves the markers on the map control and the route graph
 * control held by DataManager.Instance. A left click asks the main window to open the tracking
 * window. The train file name received as program data is turned into the path of a .fpn file.
 * That path is stored in DataManager and passed to the main window's route graph update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ZusiFahrpultLib;
using ZusiFahrpultLib.ZusiRemote;
using ZusiKlassenLib;
using ZusiMeter.Data;
using ZusiMeter.Miscellaneous;

#pragma warning disable CS1591 // Fehlender Sichtbarkeitsmodifizierer oder XML-Kommentar

namespace ZusiMeter.ZusiMeterGaugesLib.Components
{
    public class Tracking : Sovoma.ObservableObject, IUpdateable
    {
        #region constructors

        public Tracking() : base() { }

        /// <summary>
        /// The float is cast to uint, so the fraction is dropped: 12.7 becomes 12.
        /// </summary>
        internal Tracking(ZusiRemoteControlCommonAttribute attr) : this() => _value = (uint)attr.GetValue<float>();

        #endregion constructors

        private uint _value;

        /// <summary>
        /// Copies only from another Tracking; any other source leaves the value unchanged.
        /// </summary>
        public void Update(IUpdateable source)
        {
            if (source is Tracking tracking)
            {
                _value = tracking._value;
            }
        }
    }

    [DisplayName("Baugruppe Tracking")]
    public class ComponentTracking : ComponentControl
    {
        /// <summary>
        /// Only the keys are used here: GetAdditionalIDs returns them so these values are
        /// requested.
        /// </summary>
        private readonly Dictionary<ZFtdID, Tracking> _additionalIDs = new Dictionary<ZFtdID, Tracking>
        {
            {ZFtdID.UTM_RefX, new Tracking() },
{ZFtdID.UTM_RefY, new Tracking() },
{ZFtdID.UTM_Zone, new Tracking() },
{ZFtdID.UTM_Zone2, new Tracking() },
{ZFtdID.xKoordinate, new Tracking() },
{ZFtdID.yKoordinate, new Tracking() },
{ZFtdID.Drehwinkel_z_Achse, new Tracking() }
        };
        /// <summary>
        /// The next three fields hold the UTM reference and zone; they keep their last values until
        /// new ones arrive.
        /// </summary>
        public int _utmX = 0;
        public int _utmY = 0;
        public int _zone = 0;
        public char _zoneField = ' ';
        public string _zone2 = "";
        /// <summary>
        /// Local offsets that are divided by 1000 and added to the UTM reference.
        /// </summary>
        public int _xkoordinate = 0;
        public int _ykoordinate = 0;
        public double _drehwinkel_z = 0;

        public string _zugDatei = "";

        public static readonly DependencyProperty FtdIDProperty;

        /// <summary>
        /// Set on press and cleared on release or leave, so holding the button opens the window
        /// only once.
        /// </summary>
        private bool _lmbDown;
        private int _curValue;

        #region properties

        [Category("Component")]
        public override ZFtdID FtdID
        {
            get => (ZFtdID)GetValue(FtdIDProperty);
            set => SetValue(FtdIDProperty, value);
        }

        #endregion properties

        #region constructors

        static ComponentTracking()
        {
            // Defaults to UTM_Zone.
            FtdIDProperty = DependencyProperty.Register("FtdID", typeof(ZFtdID), typeof(ComponentTracking), new PropertyMetadata(ZFtdID.UTM_Zone));

            DefaultStyleKeyProperty.OverrideMetadata(typeof(ComponentTracking), new FrameworkPropertyMetadata(typeof(ComponentTracking)));
        }

        public ComponentTracking() : base()
        {
            MouseLeftButtonDown += new MouseButtonEventHandler(ComponentTracking_MouseLeftButtonDown);
            MouseLeftButtonUp += new MouseButtonEventHandler(ComponentTracking_MouseLeftButtonUp);
            // A button released outside sends no up event here, so leaving ends the press.
            MouseLeave += (s, e) => _lmbDown = false;
        }

        #endregion constructors

        public override IEnumerable<ZusiFahrpultLib.ZFtdID> GetAdditionalIDs() => _additionalIDs.Keys;

        /// <summary>
        /// Requests the train file so SetProgData receives it.
        /// </summary>
        public override IEnumerable<ZProgID> GetProgIDs() => new ZProgID[] { ZProgID.Zugdatei };

        private void ComponentTracking_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!_lmbDown)
            {
                _lmbDown = true;
                // The main window handler gets the sender and null event arguments.
                DataManager.Instance.main_window.OnOpenTrackingWindow(sender, null);
            }
        }

        public override bool SetFtdData(FtdDataReceivedEventArgs e)
        {
            // Only x, y and rotation set this; new reference or zone values alone move no marker.
            bool positionReceived = false;

            // A null argument leaves all stored values unchanged.
            if (e != null)
            {
                foreach (FtdIdValuePair v in e.Values)
                {
                    switch (v.ID)
                    {
                        case ZFtdID.UTM_RefX:
                            _utmX = v.GetValue<int>();
                            break;
                        case ZFtdID.UTM_RefY:
                            _utmY = v.GetValue<int>();
                            break;
                        case ZFtdID.UTM_Zone:
                            _zone = v.GetValue<int>();
                            break;
                        case ZFtdID.UTM_Zone2:
                            _zone2 = "U";
                            break;
                        case ZFtdID.xKoordinate:
                            _xkoordinate = v.GetValue<int>();
                            positionReceived = true;
                            break;
                        case ZFtdID.yKoordinate:
                            _ykoordinate = v.GetValue<int>();
                            positionReceived = true;
                            break;
                        case ZFtdID.Drehwinkel_z_Achse:
                            _drehwinkel_z = v.GetValue<double>();
                            positionReceived = true;
                            break;
                        case ZFtdID.zKoordinate:
                            break;
                        default:
                            break;
                    }

                }
                // Markers are moved once per batch, after all values of that batch have been
                // stored, so x, y and rotation from one batch are used together.
                // The UTM reference and zone are kept while no tracking window is open.
                if (positionReceived && DataManager.Instance.routeGraph2Control != null)
                {
                    // map control - update map with current position
                    Point position = UTM2LatLon();
                    // The Point holds longitude in X and latitude in Y, so the marker gets
                    // latitude first, then longitude.
                    DataManager.Instance.osmGmapControl.UpdateMarkerPosition(position.Y, position.X);
                    // routeGrap2Control update
                    double signalX = _utmX + (_xkoordinate / 1000.0d);
                    double signalY = _utmY + (_ykoordinate / 1000.0d);
                    DataManager.Instance.routeGraph2Control.UpdateRGMarkerPosition(signalX, signalY, _drehwinkel_z);
                }
            }



            return false;
        }

        public System.Windows.Point UTM2LatLon()
        {
            // Example: _utmX 500 and _xkoordinate 1234 give 501.234, which becomes 501234 in the
            // call below.
            double computeX = _utmX + (_xkoordinate / 1000.0d);
            double computeY = _utmY + (_ykoordinate / 1000.0d);
            // Zusi's routes lie in the northern hemisphere.
            int iNorthHemi = 1;
            double lat = 0;
            double lon = 0;
            UTM.UtmToLatLon(computeX * 1000.0d,
                           computeY * 1000.0d,
                           _zone,
                           iNorthHemi,
                           out lat,
                           out lon);
            // X is longitude and Y is latitude.
            return new System.Windows.Point(lon, lat);
        }

        private void ComponentTracking_MouseLeftButtonUp(object s, MouseButtonEventArgs e) => _lmbDown = false;

        public override void SetProgData(ProgDataReceivedEventArgs e)
        {
            // Takes the first Zugdatei value; if it is missing or not a string, trainFile is null
            // and nothing happens.
            var trainFile = e.Values.Cast<ProgIdValuePair>().Where(p => p.ID == ZProgID.Zugdatei)
                .Select(p => p.Value).FirstOrDefault() as string;
            if (trainFile != null)
            {
                // Names under this temporary timetable prefix are skipped and leave the route
                // graph file unchanged.
                if (!trainFile.StartsWith(@"Temp\ZusiStart\TempTimetable\ZusiStartTempTimeTable"))
                {
                    if (trainFile.StartsWith("Temp"))
                    {
                        // For example, Temp\A\B.trn becomes Timetables\A\B.trn; Replace changes
                        // every occurrence of Temp\, not only the first.
                        trainFile = trainFile.Replace(@"Temp\", @"Timetables\");
                    }

                    // The data directory is tried first. The official path is used when the file
                    // is not found there, even if it is missing from the official path as well.
                    string fname = Zusi.DataPath[DataPathType.DataDir] + trainFile;
                    if (!File.Exists(fname))
                    {
                        fname = Zusi.DataPath[DataPathType.Official] + trainFile;
                    }
                    // Example: ...\Route\Service\Train.trn gives the folder ...\Route\Service,
                    // folderName Service and parent ...\Route, so the result is
                    // ...\Route\Service.fpn.
                    string folder = System.IO.Path.GetDirectoryName(fname);
                    DirectoryInfo directory = new DirectoryInfo(folder);
                    string folderName = directory.Name;
                    string parent = directory.Parent.FullName;
                    DataManager.Instance.routeGraphOpenFile = parent + @"\" + folderName + ".fpn";

                    DataManager.Instance.main_window.UpdateRouteGraph2(parent + @"\" + folderName + ".fpn");
                }
            }
        }
    }
}
