/*
 * Maps a reply read with XmlSerializer from a Root element that holds a GetCardInfoEx child.
 * CardInfoExRs reads every attribute of that child, while CardNotFoundRs reads only Result. Every
 * field but Result is kept as a string, so number-like values such as Summa or Bonus reach callers
 * unparsed, and an absent attribute stays null.
 */
using System.Xml.Serialization;

namespace Application.Domain
{
	[XmlRoot("GetCardInfoEx")]
	public class CardInfoEx
	{
		[XmlAttribute("CardCode")]
		public string CardCode { get; set; }

		[XmlAttribute("Account")]
		public string Account { get; set; }

		[XmlAttribute("Deleted")]
		public string Deleted { get; set; }

		[XmlAttribute("Locked")]
		public string Locked { get; set; }

		[XmlAttribute("Seize")]
		public string Seize { get; set; }

		[XmlAttribute("Discount")]
		public string Discount { get; set; }

		[XmlAttribute("Bonus")]
		public string Bonus { get; set; }

		[XmlAttribute("Summa")]
		public string Summa { get; set; }

		[XmlAttribute("DiscLimit")]
		public string DiscLimit { get; set; }

		[XmlAttribute("Holder")]
		public string Holder { get; set; }

		[XmlAttribute("Sum2")]
		public string Sum2 { get; set; }

		[XmlAttribute("Sum3")]
		public string Sum3 { get; set; }

		[XmlAttribute("Sum4")]
		public string Sum4 { get; set; }

		[XmlAttribute("Sum5")]
		public string Sum5 { get; set; }

		[XmlAttribute("Sum6")]
		public string Sum6 { get; set; }

		[XmlAttribute("Sum7")]
		public string Sum7 { get; set; }

		[XmlAttribute("Sum8")]
		public string Sum8 { get; set; }

		[XmlAttribute("DopInfo")]
		public string DopInfo { get; set; }

		[XmlAttribute("WhyLock")]
		public string WhyLock { get; set; }

		[XmlAttribute("ScrMessage")]
		public string ScrMessage { get; set; }

		[XmlAttribute("PrnMessage")]
		public string PrnMessage { get; set; }

		/// <summary>
		/// Result is the only int attribute, so XmlSerializer throws if its text is not a valid
		/// integer.
		/// </summary>
		[XmlAttribute("Result")]
		public int Result { get; set; }
	}

	public class CardNotFound
	{
		[XmlAttribute("Result")]
		public int Result { get; set; }
	}

	[XmlRoot("Root")]
	public class CardInfoExRs
	{
		[XmlElement("GetCardInfoEx")]
		public CardInfoEx CardInfoEx { get; set; }
	}

	/// <summary>
	/// Its element names match CardInfoExRs, so one reply body can be read with either type.
	/// </summary>
	[XmlRoot("Root")]
	public class CardNotFoundRs
	{
		[XmlElement("GetCardInfoEx")]
		public CardNotFound CardNotFound { get; set; }
	}
}
