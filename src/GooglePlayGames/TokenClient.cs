/*
 * Declares an internal account token client: getters for email, auth code and id token, setters
 * choosing what to request and how, asynchronous token fetches, and sign-out.
 */
using System;

namespace GooglePlayGames
{
	internal interface TokenClient
	{
		string GetEmail();

		string GetAuthCode();

		string GetIdToken();

		void GetAnotherServerAuthCode(bool reAuthenticateIfNeeded, Action<string> callback);

		void Signout();

		void SetRequestAuthCode(bool flag, bool forceRefresh);

		void SetRequestEmail(bool flag);

		void SetRequestIdToken(bool flag);

		void SetWebClientId(string webClientId);

		void SetAccountName(string accountName);

		void AddOauthScopes(params string[] scopes);

		void SetHidePopups(bool flag);

		void FetchTokens(bool silent, Action<int> callback);
	}
}
