using System;
using System.Xml.Linq;

namespace ZusiMeter.ZusiMeterGaugesLib.Common
{
    /// <summary>
    /// A layout file (.zml): Parse reads it and hands its root element to ParseDocument.
    /// </summary>
    public class ZMLFile
    {
        private readonly string _path;

        public ZMLFile(string path)
        {
            _path = path;
        }

        public event EventHandler<ZMLReadDocumentEventArgs> ParseDocument;

        /// <summary>
        /// A missing or malformed file throws (IOException, XmlException) before any handler runs.
        /// </summary>
        public void Parse()
        {
            XDocument doc = XDocument.Load(_path);
            ParseDocument?.Invoke(this, new ZMLReadDocumentEventArgs(doc.Root));
        }
    }
}
