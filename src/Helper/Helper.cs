/*
 * Fills numbered placeholders in a message: %1% takes the first array element, %2% the second, and
 * so on.
 */
namespace MSMTray.Helper
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Text.RegularExpressions;

    static class Helper
    {
        public static string replaceMessage(String message, String[] parm)
        {
            int count = parm.Count();
            for (int parmCounter = 0; parmCounter < count; parmCounter++)
            {
                // "A %1% B %2%" with {"x","y"} gives "A x B y"; values go in order, so a value
                // containing %2% is itself replaced in the next round, and placeholders without an
                // element stay.
                foreach (Match match in Regex.Matches(message, "%" + (parmCounter + 1) + "%"))
                {
                    message = message.Replace(match.Value, parm[parmCounter]);
                }
            }

            return message;
        }
    }
}
