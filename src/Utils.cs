/*
 * Formats money with culture-independent comma grouping, and checks whether a user name matches
 * the signed-in account, ignoring case.
 */
using System;
using System.Globalization;

public static class Utils
{
    public static string ConvertMoneyToString(long value)
    {
        // The "0" placeholder makes zero print as "0", so 1234567 gives "1,234,567" and -1500
        // gives "-1,500".
        return value.ToString("#,0", CultureInfo.InvariantCulture);
    }

    public static bool IsMine(string userName)
    {
        // It returns false early when Singleton<Config>.IsActive is false, before Instance is
        // read.
        if (string.IsNullOrEmpty(userName) || !Singleton<Config>.IsActive)
        {
            return false;
        }
        var config = Singleton<Config>.Instance;
        // A match on either the UserInfo display name or the UserData user name is enough. A null
        // UserInfo or UserData.data skips only that one check.
        return (config.UserInfo != null && string.Equals(config.UserInfo.displayName, userName, StringComparison.OrdinalIgnoreCase))
            || (config.UserData?.data != null && string.Equals(config.UserData.data.userName, userName, StringComparison.OrdinalIgnoreCase));
    }
}
