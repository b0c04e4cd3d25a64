/*
 * Holds a single integer Result attribute, read from a TransactionsEx element.
 */
using System.Xml.Serialization;

namespace Application.Domain
{
	 public class TransactionResult
	 {
		 [XmlAttribute("Result")]
		 public int Result { get; set; }
	 }
}
