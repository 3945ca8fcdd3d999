/*
 * Finds the first phone number or web address in free text with regular expressions. Each finder
 * returns whether one was found and hands back the matched text through an out parameter, using
 * FindPattern for the match itself.
 */
using System;
using System.Text.RegularExpressions;

namespace GalleRia.Core
{
    public static class Parse
    {
        public static bool FindPhoneNumber(string text, out string found)
        {
            found = "";
            // Matches ten digits in 3-3-4 groups with optional parentheses, dashes and spaces,
            // such as (555) 123-4567 or 5551234567.
            return FindPattern(@"\(?\d{3}\)?-? *\d{3}-? *-?\d{4}", text, out found);
        }

        public static bool FindWebAddress(string text, out string found)
        {
            found = "";

            // Look for any web address
            if (FindPattern(@"\b(https?:\/\/(?:www\.)?[^\s\.]+\.[^\s]{2,}|www\.[^\s]+\.[^\s]{2,})\b", text, out found))
            {
                // Make sure the address is well formed
                try
                {
                    new Uri(found);
                    return true;
                }
                catch (Exception)
                {
                    found = String.Format("http://{0}", found);
                    try {
                        new Uri(found);
                        return true;
                    }
                    catch (Exception)
                    {
                        // That didn't work, get outta here.
                        return false;
                    }
                }
            }
            return false;
        }
        static bool FindPattern(string pattern, string text, out string found)
        {
            found = "";
            if (string.IsNullOrEmpty(text)) 
                return false;
            // Only the first match is returned; null or empty text yields false with found left
            // empty.
            Regex r = new Regex(pattern);
            if (r.IsMatch(text))
            {
                Match m = r.Match(text);
                found = text.Substring(m.Index, m.Length);
                return true;
            }
            else return false;
        }
    }
}
