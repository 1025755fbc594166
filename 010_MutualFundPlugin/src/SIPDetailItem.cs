/*
 * Plain holder for SIP amount limits and instalment counts; its auto-properties raise no change
 * notifications.
 */
namespace MutualFundPlugin
{
	public class SipDetailItem
	{
		public double SipMinAmt { get; set; }

		public double SipMaxAmt { get; set; }

		public double SipIncAmt { get; set; }

		public long SipMinInst { get; set; }

		public long SipMaxInst { get; set; }

	}
}
