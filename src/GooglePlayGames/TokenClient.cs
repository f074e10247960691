using GooglePlayGames.BasicApi;
using GooglePlayGames;

namespace GooglePlayGames {
    /* package */ internal interface TokenClient
    {
        // String: Email
        // <returns>The email.If it wasn't selected or otherwise available, it will be null.</returns>
        string GetEmail();

        /**
       * Retrieves the name under which the email address was selected. Only available if the email
       * address was selected.
       *
       * @param callback If non-null, this will be called when the email is available. If GetEmail() was
       *                 called after selection, this will be called on the next frame. Otherwise it will be
       *                 called when silent sign-in completes.
       */
        void GetEmail(System.Action<CommonStatusCodes, string> callback);

        // String: Access Token
        // <returns>The access token. If the permission wasn't granted, it will be null.</returns>
        string GetAccessToken();

        // <summary>Retrieves the id token.</summary>
        // <param name="serverClientId">Server client identifier.</param>
        // <param name="idTokenCallback">Id token callback.</param>
        // <returns>The id token. If the serverClientId isn't set properly or the request wasn't
        // granted, it will be null.</returns>
        void GetIdToken(string serverClientId, System.Action<string> idTokenCallback);

        // <summary>Sets user visible description for the required permissions.</summary>
        // This rationale will be show to the user when re-prompting them for your app's required
        // permissions. Be sure to ask for both Email and AccessToken. <param name="rationale"></param>
        void SetRationale(string rationale);
    }
}
