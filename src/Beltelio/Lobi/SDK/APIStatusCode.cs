/*
 * Result codes for calls; zero is success, and failures are numbered from 100.
 */
namespace Beltelio.Lobi.SDK
{
	public enum APIStatusCode
	{
		Success = 0,
		NetworkError = 100,
		ResponseError = 101,
		FatalError = 102,
	}
}
