// Stand-in for the SponsorPay plug-in's types (SponsorPay.SponsorPayPlugin, SponsorPay.RequestError), only named by the game.
namespace SponsorPay
{
	public class SponsorPayPlugin
	{
	}

	public class RequestError
	{
	}
}
