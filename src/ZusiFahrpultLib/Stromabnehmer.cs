namespace ZusiFahrpultLib
{
    /// <summary>
    /// Pantograph state from the bit-coded value of Stromabnehmer1/2: the low four bits tell which
    /// pantographs (1…4) are up.
    /// </summary>
    public class Stromabnehmer : ZusiRemoteObject
    {
        private int _oben;

        /// <summary>Bit n set: pantograph n+1 is up.</summary>
        public int Oben { get => _oben; private set => SetValue(ref _oben, value); }

        public Stromabnehmer() { }

        internal Stromabnehmer(float value)
        {
            int bits = (int)value;
            _oben = bits & 0x0F;
        }

        public override void Update(IUpdateable source)
        {
            if (source is Stromabnehmer other)
            {
                Oben = other.Oben;
            }
        }
    }
}
