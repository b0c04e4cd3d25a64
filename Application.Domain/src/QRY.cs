/*
 * Holds card and restaurant strings, written as elements named Card and Restaurant.
 */
using System.Xml.Serialization;

namespace Application.Domain
{
    public class QRY
    {
        public string Card { get; set; }

        public string Restaurant { get; set; }
    }
}
