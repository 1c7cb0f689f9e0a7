/*
 * Maps a Data XML element: URL, Port, Partner and Alias are attributes, and Value holds the
 * element's text content.
 */
using System.Xml.Serialization;

namespace ObvaZo.Mobile.CxPool.Model.Settings
{
    [XmlRoot("Data")]
    public class Data
    {

        [XmlAttribute("URL")]
        public string URL { get; set; }
        [XmlAttribute("Port")]
        public int Port { get; set; }
        [XmlAttribute("Partner")]
        public string Partner { get; set; }
        [XmlAttribute("Alias")]
        public string Alias { get; set; }
        [XmlText]
        public string Value { get; set; }
    }


}
