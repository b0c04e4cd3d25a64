/*
 * Wraps a TRRESPONSE element and gives it an integer OutKind attribute.
 */
using System.Xml.Serialization;

namespace Application.Domain
{
	 public class OutBuf
	 {
		 [XmlAttribute("OutKind")]
		 public int OutKind { get; set; }

		 [XmlElement("TRRESPONSE")]
		 public TRRESPONSE TRRESPONSE { get; set; }
	 }
}
