using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Application.Domain
{
	/// <summary>
	/// Closed guest check. Cards and Transactions carry no XML attributes, so they serialize as
	/// child elements named after the properties.
	/// </summary>
	[XmlRoot("CHECK")]
	public class CHECK
	{
		[XmlAttribute("stationcode")]
		public int StationCode { get; set; }

		[XmlAttribute("restaurantcode")]
		public long RestaurantCode { get; set; }

		[XmlAttribute("cashservername")]
		public string CashServerName { get; set; }

		[XmlAttribute("chmode")]
		public int chMode { get; set; }

		[XmlAttribute("generateddatetime")]
		public DateTime GeneratedDateTime { get; set; }

		public List<string> Cards { get; set; }

		[XmlElement("CHECKDATA")]
		public CHECKDATA CheckData { get; set; }

		public List<TRANSACTION> Transactions { get; set; }
	}

	/// <summary>
	/// Each list is read from a wrapper element holding named items, for example CHECKPAYMENTS
	/// containing PAYMENT elements.
	/// </summary>
	public class CHECKDATA
	{
		[XmlAttribute("checknum")]
		public int CheckNum { get; set; }

		/// <summary>
		/// TableName is an int, so a table name that is not a number cannot be read.
		/// </summary>
		[XmlAttribute("tablename")]
		public int TableName { get; set; }

		/// <summary>
		/// StartService and CloseDateTime need xsd:dateTime text, or reading fails.
		/// </summary>
		[XmlAttribute("startservice")]
		public DateTime StartService { get; set; }

		[XmlAttribute("closedatetime")]
		public DateTime CloseDateTime { get; set; }

		[XmlAttribute("ordernum")]
		public string OrderNum { get; set; }

		[XmlAttribute("guests")]
		public int Guests { get; set; }

		[XmlAttribute("orderguid")]
		public string OrderGuid { get; set; }

		[XmlAttribute("checkguid")]
		public string CheckGuid { get; set; }

		[XmlAttribute("order_cat")]
		public int OrderCat { get; set; }

		[XmlAttribute("order_type")]
		public int OrderType { get; set; }

		[XmlArray("CHECKPERSONS")]
		[XmlArrayItem("PERSON", typeof(PERSON))]
		public List<PERSON> Persons { get; set; }

		[XmlArray("CHECKLINES")]
		[XmlArrayItem("LINE", typeof(LINE))]
		public List<LINE> Lines { get; set; }

		[XmlArray("CHECKCATEGS")]
		[XmlArrayItem("CATEG", typeof(CATEGORY))]
		public List<CATEGORY> Categories { get; set; }

		[XmlArray("CHECKDISCOUNTS")]
		[XmlArrayItem("DISCOUNT", typeof(DISCOUNT))]
		public List<DISCOUNT> Discounts { get; set; }

		[XmlArray("CHECKTAXES")]
		[XmlArrayItem("TAX", typeof(TAX))]
		public List<TAX> Taxes { get; set; }

		[XmlArray("CHECKPAYMENTS")]
		[XmlArrayItem("PAYMENT", typeof(PAYMENT))]
		public List<PAYMENT> Payments { get; set; }
	}

	/// <summary>
	/// A single payment on the check. CardCode is a long, so a card code with letters or an empty
	/// value makes deserialization fail.
	/// </summary>
	public class PAYMENT
	{
		[XmlAttribute("id")]
		public string Id { get; set; }

		[XmlAttribute("code")]
		public int Code { get; set; }

		[XmlAttribute("name")]
		public string Name { get; set; }

		[XmlAttribute("paytype")]
		public int PayType { get; set; }

		[XmlAttribute("interface")]
		public int Interface { get; set; }

		[XmlAttribute("cardcode")]
		public long CardCode { get; set; }

		[XmlAttribute("ownerinfo")]
		public string OwnerInfo { get; set; }

		[XmlAttribute("exttransactioninfo")]
		public string ExtTransactionInfo { get; set; }

		/// <summary>
		/// bSum and Sum are both read from the XML as separate attributes; no relation between them
		/// is computed or checked here.
		/// </summary>
		[XmlAttribute("bsum")]
		public double bSum { get; set; }

		[XmlAttribute("sum")]
		public double Sum { get; set; }
	}

	/// <summary>
	/// A guest of the check, one per PERSON element of CHECKPERSONS.
	/// </summary>
	public class PERSON
	{
	}

	/// <summary>An ordered item of the check, one per LINE element of CHECKLINES.</summary>
	public class LINE
	{
	}

	/// <summary>
	/// A menu category of the check, one per CATEG element of CHECKCATEGS.
	/// </summary>
	public class CATEGORY
	{
	}

	/// <summary>
	/// A discount on the check, one per DISCOUNT element of CHECKDISCOUNTS.
	/// </summary>
	public class DISCOUNT
	{
	}

	/// <summary>
	/// A tax on the check, one per TAX element of CHECKTAXES.
	/// </summary>
	public class TAX
	{
	}
}
