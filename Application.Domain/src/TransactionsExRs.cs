/*
 * Maps the same Root layout as TransactionRs, so either type reads the same reply.
 */
using System.Xml.Serialization;

namespace Application.Domain
{
	 [XmlRoot("Root")]
	 public class TransactionsExRs
	 {
		 [XmlElement("TransactionsEx")]
		 public TransactionResult Result { get; set; }

		 [XmlElement("OutBuf")]
		 public OutBuf OutBuf { get; set; }
	 }
}
