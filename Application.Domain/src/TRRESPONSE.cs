/*
 * Holds an error code and its text as attributes, plus an optional nested TRANSACTION record.
 */
using System.Xml.Serialization;

namespace Application.Domain
{
	 public class TRRESPONSE
	 {
		 [XmlAttribute("error_code")]
		 public int error_code { get; set; }

		 [XmlAttribute("err_text")]
		 public string err_text { get; set; }

		 [XmlElement("TRANSACTION")]
		 public TRANSACTIONEX TRANSACTION { get; set; }
	 }
}
