using GooglePlayGames.Native.PInvoke;

namespace Com.Google.Android.Gms.Common.Api
{
		public interface ResultCallback<R> where R : Result {
				// Called to handle a Result synchronously.
				void onResult(R obj);
		}
}
