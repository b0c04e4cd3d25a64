/*
 * Holds one transaction record nested in TRRESPONSE as five attributes. ext_id and num must parse
 * as integers, while slip and value stay raw strings.
 */
using System.Xml.Serialization;

namespace Application.Domain
{
	 public class TRANSACTIONEX
	 {
		 [XmlAttribute("cardcode")]
		 public string cardcode { get; set; }

		 [XmlAttribute("ext_id")]
		 public int ext_id { get; set; }

		 [XmlAttribute("num")]
		 public int num { get; set; }

		 [XmlAttribute("slip")]
		 public string slip { get; set; }

		 [XmlAttribute("value")]
		 public string value { get; set; }
	 }
}
