/*
 * Reads a Root element whose GetCardInfoEx child fills CardInfoEx, like CardInfoExRs.
 */
using System.Xml.Serialization;

namespace Application.Domain
{
	[XmlRoot("Root")]
	public class CardInfoRs
	{
		[XmlElement("GetCardInfoEx")]
		public CardInfoEx CardInfoEx { get; set; }
	}
}
