/*
 * Pulls the access token, user id and lifetime out of a VK sign-in redirect URL into a
 * VkSignInDto, unwrapping repeated URL encoding before it reads the parameters.
 */
using Dto;
using System;
using System.Web;

namespace Utils {
    public static class AuthTools {
        public static VkSignInDto ResolveVkAuthLink(string redirectLink) {
            redirectLink = HttpUtility.UrlDecode(redirectLink);
            redirectLink = HttpUtility.UrlDecode(redirectLink);
            redirectLink = HttpUtility.UrlDecode(redirectLink);

            // The fourth decode plus replacing '#' with '&' turns the fragment into query pairs,
            // so for "x#access_token=abc&user_id=42&expires_in=0" ParseQueryString finds all three
            // keys.
            redirectLink = HttpUtility.UrlDecode(redirectLink).Replace('#', '&');

            var token = HttpUtility.ParseQueryString(redirectLink).Get("access_token");
            // A missing user_id or expires_in converts to 0, while a non-numeric value throws
            // FormatException.
            var id = Convert.ToInt64(HttpUtility.ParseQueryString(redirectLink).Get("user_id"));
            var expIn = Convert.ToInt32(HttpUtility.ParseQueryString(redirectLink).Get("expires_in"));

            return new VkSignInDto() { Id = id, Token = token, ExpiresIn = expIn };
        }
    }
}
