/*
 * Two property bags: OVHQueryBody carries a charset, receivers, a message, a priority and a reply
 * flag, and OVHResponseBody carries credits removed, valid and invalid receivers and ids.
 */
namespace Hermes
{
    class OVHQueryBody
    {
        public string charset { get; set; }
        public string[] receivers { get; set; }
        public string message { get; set; }
        public string priority { get; set; }
        public bool senderForResponse { get; set; }
    }  
    class OVHResponseBody
    {
        public int totalCreditsRemoved { get; set; }
        public string[] invalidReceivers { get; set; }
        public string[] validReceivers { get; set; }
        public int[] ids { get; set; }
    }
}
