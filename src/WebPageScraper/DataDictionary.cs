using System.Collections.Generic;

namespace Agilent.TMFramework.Connectivity.WebPageScraper
{
    /// <summary>
    /// A string-to-string dictionary whose getters return defaults instead of throwing when a key
    /// is absent.
    /// </summary>
    public sealed class DataDictionary : Dictionary<string, string>
    {
        /// <summary>
        /// Attempts to look up the specified string value.  A lookup with a null or empty string
        /// key returns an empty string.  If an underlying stored value is null, it will be converted
        /// to empty string.  Failed lookups also return an empty string as the result.
        /// </summary>
        /// <param name="key">The key to lookup in the dictionary.</param>
        /// <returns>The stored dictionary value if found or an empty string if no value was found
        /// in the dictionary.</returns>
        public string SafeGet(string key)
        {
            // A null key is checked first because ContainsKey throws ArgumentNullException for
            // null.
            if (key == null)
            {
                // A null key always returns an empty string
                return string.Empty;
            }
            else if (this.ContainsKey(key))
            {
                // The stored value is returned, with null converted to an empty string.
                return this[key] ?? string.Empty;
            }
            else
            {
                // A missing key gives an empty string, so callers cannot tell it apart from a
                // stored empty value.
                return string.Empty;
            }
        }

        /// <summary>
        /// Attempts to convert the specified key's string value to a bool.
        /// Works with boolean strings.  Defaults to false if key not found
        /// or if the key's value doesn't convert to boolean.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool GetBoolean(string key)
        {
            string strValue = SafeGet(key);
            // A missing key or empty value counts as false without being parsed.
            if (strValue.Length == 0)
            {
                return false;
            }
            else
            {
                bool boolValue = false;
                bool convertSucceeded = false;
                // bool.TryParse accepts "true" and "false" in any case, with surrounding
                // whitespace, and nothing else. For example, "1" gives false.
                convertSucceeded = bool.TryParse(strValue, out boolValue);
                if (!convertSucceeded)
                {
                    return false;
                }
                else
                {
                    return boolValue;
                }
            }
        }

        /// <summary>
        /// Attempts to convert the specified key's string value to an integer.
        /// Defaults to int.MinValue if the key is not found or if the value
        /// cannot be converted to an int.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public int GetInteger(string key)
        {
            string strValue = SafeGet(key);
            if (strValue.Length == 0)
            {
                // int.MinValue is the sentinel for "absent", so a real stored int.MinValue cannot
                // be told apart from a missing key.
                return int.MinValue;
            }
            else
            {
                int intValue = 0;
                bool convertSucceeded = false;
                // int.TryParse uses the current culture and fails on overflow. For example,
                // "99999999999" gives int.MinValue.
                convertSucceeded = int.TryParse(strValue, out intValue);
                if (!convertSucceeded)
                {
                    return int.MinValue;
                }
                else
                {
                    return intValue;
                }
            }
        }
    }
}
