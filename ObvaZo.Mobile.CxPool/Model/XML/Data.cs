/*
 * Holds an XML element named Data for XmlSerializer, mapping its URL, Partner and Alias attributes
 * and its text content to string properties.
 */
using System.Xml.Serialization;

namespace ObvaZo.Mobile.CxPool.Model.XML
{
	[XmlRootAttribute( "Data" )]
	public class Data
	{
		[XmlAttribute( "URL" )]
		public string URL { get; set; }

		[XmlAttribute( "Partner" )]
		public string Partner { get; set; }

		[XmlAttribute( "Alias" )]
		public string Alias { get; set; }

		/// <summary>
		/// The element's own text, not a child element, is read into Value.
		/// </summary>
		[XmlText]
		public string Value { get; set; }
	}
}
