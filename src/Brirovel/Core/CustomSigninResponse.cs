/*
 * Holds a sign-in result: a public address and an access token.
 */
using UnityEngine;
namespace Brirovel.Core
{
    public class CustomSigninResponse
    {
        public string publicAddress;
        public string accessToken;
    }
}
