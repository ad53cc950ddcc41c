using System;
using System.Xml.Linq;

namespace ZusiMeter.ZusiMeterGaugesLib.Common
{
    public class ZMLReadDocumentEventArgs : EventArgs
    {
        public ZMLReadDocumentEventArgs(XElement layout)
        {
            Layout = layout;
            Namespace = layout.Name.Namespace;
        }

        /// <summary>
        /// The root element of the layout file.
        /// </summary>
        public XElement Layout { get; }

        /// <summary>
        /// The namespace of the root element.
        /// </summary>
        public XNamespace Namespace { get; }
    }
}
