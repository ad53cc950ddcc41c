using System;
using System.ComponentModel;

namespace ZusiFahrpultLib.ATC
{
    /// <summary>
    /// Status Zugbeeinflussung (node 101): the Bauart with its settings and running data.
    /// </summary>
    public class AtcObject : ZusiRemoteObject
    {
        private string _bauart = string.Empty;
        protected ZusiRemoteObject _settings;
        protected ZusiRemoteObject _runningData;

        public string Bauart { get => _bauart; private set => SetValue(ref _bauart, value ?? string.Empty); }
        public ZusiRemoteObject RunningData => _runningData;

        public AtcObject()
        {
        }

        public AtcObject(ZusiRemoteObject settings, ZusiRemoteObject runningData)
        {
            _settings = settings;
            _runningData = runningData;
        }

        protected AtcObject(string bauart)
        {
            _bauart = bauart ?? string.Empty;
        }

        internal AtcObject(string bauart, ZusiRemoteObject settings, ZusiRemoteObject runningData) : this(settings, runningData)
        {
            _bauart = bauart ?? string.Empty;
        }

        /// <summary>
        /// Takes the Bauart, then merges running data of the same type into the one held here (or
        /// into a new one of the source's type) and raises "RunningData" when anything in it changed.
        /// </summary>
        public override void Update(IUpdateable source)
        {
            if (source is AtcObject other && !ReferenceEquals(other, this))
            {
                Bauart = other.Bauart;
                Merge(ref _runningData, other._runningData, nameof(RunningData));
            }
        }

        private void Merge(ref ZusiRemoteObject mine, ZusiRemoteObject received, string propertyName)
        {
            if (received == null)
                return;

            if (mine == null || mine.GetType() != received.GetType())
            {
                // A copy of its own: several panels take over the same received object.
                mine = (ZusiRemoteObject)Activator.CreateInstance(received.GetType());
                mine.Update(received);
                RaisePropertyChanged(propertyName);
                return;
            }

            bool changed = false;
            PropertyChangedEventHandler handler = (s, e) => changed = true;
            mine.PropertyChanged += handler;
            mine.Update(received);
            mine.PropertyChanged -= handler;
            if (changed)
                RaisePropertyChanged(propertyName);
        }
    }
}
