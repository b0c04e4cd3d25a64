/*
 * Pairs a pool id with a double count of units to redeem.
 */
using System.Xml.Serialization;

namespace Application.Domain
{
	 public class RedeemPool
	 {
		 public string PoolId { get; set; }

		 public double PoolUnitsToRedeem { get; set; }
	 }
}
