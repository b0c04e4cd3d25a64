/*
 * Bundles the header, customer and transaction with two pool arrays. XmlSerializer writes each
 * array as an element that wraps one child per entry.
 */
using System.Xml.Serialization;

namespace Application.Domain
{
	 public class TransactionRq
	 {
		 public RqHeader RqHeader { get; set; }

		 public CustomerIdentifier CustomerIdentifier { get; set; }

		 public Transaction Transaction { get; set; }

		 public DiscountPool[] DiscountPoolList { get; set; }

		 public RedeemPool[] RedeemPoolList { get; set; }
	 }
}
