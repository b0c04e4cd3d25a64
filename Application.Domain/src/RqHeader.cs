/*
 * Carries a merchant id and a password as plain string elements.
 */
using System.Xml.Serialization;

namespace Application.Domain
{
	 public class RqHeader
	 {
		 public string MerchantId { get; set; }
		 public string Password { get; set; }
	 }
}
