/*
 * Pairs a request header with a customer identifier, each serialized as an element.
 */
using System.Xml.Serialization;

namespace Application.Domain
{
	public class CardInfoRq
	{
		public RqHeader RqHeader { get; set; }

		public CustomerIdentifier CustomerIdentifier { get; set; }
	}
}
