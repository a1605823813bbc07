using System;

namespace GPOJack.CLASSES
{
	// One policy audit event of the Security log. The events grid shows these properties as its
	// columns, in this order, and reads the fourth as the event ID.
	public class PolicyEvent
	{
		public DateTime TimeCreated { get; set; }

		public string DomainController { get; set; }

		public string User { get; set; }

		public int EventId { get; set; }

		public string Action { get; set; }

		public string Object { get; set; }
	}
}
