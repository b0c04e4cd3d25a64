/*
 * Reads a Transactions root whose repeated TransactionsEx children each become one TRANSACTION,
 * kept in document order.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Application.Domain
{
	[XmlRoot("Transactions")]
	public class TRANSACTIONS
	{
		/// <summary>
		/// XmlElement on a list makes the items direct siblings under the root, with no wrapping
		/// container element.
		/// </summary>
		[XmlElement("TransactionsEx", typeof(TRANSACTION))]
		public List<TRANSACTION> Transactions { get; set; }
	}

	public class TRANSACTION
	{
		[XmlAttribute("Card")]
		public string Card { get; set; }

		[XmlAttribute("PersonID")]
		public int PersonID { get; set; }

		[XmlAttribute("Account")]
		public int Account { get; set; }

		[XmlAttribute("Kind")]
		public int Kind { get; set; }

		[XmlAttribute("Summa")]
		public double Summa { get; set; }

		[XmlAttribute("Restaurant")]
		public int Restaurant { get; set; }

		/// <summary>
		/// RKDate must use the xs:dateTime text form, because XmlSerializer reads DateTime
		/// attributes that way and throws otherwise.
		/// </summary>
		[XmlAttribute("RKDate")]
		public DateTime RKDate { get; set; }

		[XmlAttribute("RKUnit")]
		public int RKUnit { get; set; }

		[XmlAttribute("RKCheck")]
		public int RKCheck { get; set; }
	}
}
