/*
 * Pairs a pool id with a double amount, both serialized as elements.
 */
using System.Xml.Serialization;

namespace Application.Domain
{
	 public class DiscountPool
	 {
		 public string PoolId { get; set; }

		 public double Summa { get; set; }
	 }
}
