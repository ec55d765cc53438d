// Stand-in for the Tapjoy plugin (TapjoyUnity.Tapjoy): the service is never reached. Its start-up connect
// fails (a handler added to OnConnectFailure hears it at once), the offer wall opens nothing, the balance is
// always 0 and spending fails for want of balance.
using System;

namespace TapjoyUnity
{
	public sealed class Tapjoy
	{
		static Action connectFailure;

		public static event Action OnConnectSuccess;
		public static event Action OnConnectFailure
		{
			add { connectFailure += value; value(); }
			remove { connectFailure -= value; }
		}
		public static event Action<string, int> OnGetCurrencyBalanceResponse;
		public static event Action<string> OnGetCurrencyBalanceResponseFailure;
		public static event Action<string, int> OnSpendCurrencyResponse;
		public static event Action<string> OnSpendCurrencyResponseFailure;

		public static void ShowOffers() { }

		public static void GetCurrencyBalance()
		{
			if (OnGetCurrencyBalanceResponse != null)
			{
				OnGetCurrencyBalanceResponse("Points", 0);
			}
		}

		public static void SpendCurrency(int amount)
		{
			if (OnSpendCurrencyResponseFailure != null)
			{
				OnSpendCurrencyResponseFailure("Balance too low");
			}
		}
	}
}
