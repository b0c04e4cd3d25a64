/*
 * Holds an identifier, its type and a restaurant as three string elements.
 */
namespace Application.Domain
{
	 public class CustomerIdentifier
	 {
		 public string IDType { get; set; }
		 public string ID { get; set; }
	     public string Restaurant { get; set; }
	 }
}
