/*
 * Reads a Root reply holding a TransactionsEx result and an OutBuf; either stays null if absent.
 */
using System.Xml.Serialization;

namespace Application.Domain
{
	 [XmlRoot("Root")]
	 public class TransactionRs
	 {
		 [XmlElement("TransactionsEx")]
		 public TransactionResult Result { get; set; }

		 [XmlElement("OutBuf")]
		 public OutBuf OutBuf { get; set; }
	 }
}
