using GooglePlayGames.Native.PInvoke;

namespace Com.Google.Android.Gms.Common.Api
{
        public interface Result {
                 // Returns the status from attempting the requested operation.
                Status getStatus();
      }

}
