/*
 * Carries a transaction type, an invoice number, and gross and refund amounts, all as strings.
 */
using System.Xml.Serialization;

namespace Application.Domain
{
	 public class Transaction
	 {
		 public string TxnType { get; set; }

		 public string InvoiceNo { get; set; }

		 public string GrossTransactionAmount { get; set; }

		 public string RefundAmount { get; set; }
	 }
}
