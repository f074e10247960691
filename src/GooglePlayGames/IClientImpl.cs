/*
 * Internal platform hooks. They build a platform configuration, create a TokenClient for a player
 * id with a reset flag, and fetch player stats through a status-and-stats callback.
 */
using Com.Google.Android.Gms.Games.Stats;

namespace GooglePlayGames {
    /* package */ internal interface IClientImpl
    {
        GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration();
        TokenClient CreateTokenClient(string playerId, bool reset);
        void GetPlayerStats(System.IntPtr apiClientPtr, System.Action<GooglePlayGames.BasicApi.CommonStatusCodes, GooglePlayGames.BasicApi.PlayerStats> callback);
    }
}
