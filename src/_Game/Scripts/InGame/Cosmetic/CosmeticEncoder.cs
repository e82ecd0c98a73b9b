/*
 * Converts cosmetic state to and from plain text. Each item is written as comma-separated fields
 * that start with its name, and callers join several items with '/'. The decoders split on '/' and
 * then on ',' and read the fields by position. Flags are stored as Y/N text, and anything other
 * than "Y" reads back as false. There are three layouts: name plus flags for saved data, name plus
 * flags plus cost for remote data, and name plus one Y/N plus an order number for end-game
 * rewards.
 */
using System;
using System.Collections.Generic;

namespace _Game.Scripts.InGame.Cosmetic
{
    public static class CosmeticEncoder
    {
        /// <summary>
        /// Separates items in a list, so a name containing '/' would be split apart when decoded.
        /// </summary>
        private const char VariationSeperator = '/';
        /// <summary>
        /// Separates the fields within one item, so names must not contain commas either;
        /// GetVaritionName cuts at the first one.
        /// </summary>
        private const char ValueSeperator = ',';

        /// <summary>
        /// Saved form: the name, a comma, then the text the flags produce.
        /// </summary>
        public static string GetVariationKey(string objectName, CosmeticFlags flags)
        {
            string stringFlags = flags.BoolToString();

            return $"{objectName}{ValueSeperator}{stringFlags}";
        }

        /// <summary>
        /// Returns everything before the first comma, so a key starting "Hat," gives "Hat". A key
        /// with no comma makes IndexOf return -1, and the range then throws.
        /// </summary>
        public static string GetVaritionName(string targetKey)
        {
            int seperatorIndex = targetKey.IndexOf(ValueSeperator);

            return targetKey[..seperatorIndex];
        }

        /// <summary>
        /// Expects each item as a name followed by five Y/N fields at positions 1 to 5. Extra
        /// fields are ignored, and fewer make the indexing throw.
        /// </summary>
        public static Dictionary<string, CosmeticFlags> GetCosmeticFlags(string key)
        {
            Dictionary<string, CosmeticFlags> result = new Dictionary<string, CosmeticFlags>();


            // Each '/' piece becomes one entry; an empty or missing key gives none. A name that
            // appears twice makes Add throw.
            string[] entries = key?.Split(VariationSeperator, StringSplitOptions.RemoveEmptyEntries) ?? Array.Empty<string>();

            int length = entries.Length;


            for (int index = 0; index < length; index++)
            {
                string[] pairs = entries[index].Split(ValueSeperator);

                result.Add(pairs[0], new CosmeticFlags(pairs[1].StringToBool(),
                    pairs[2].StringToBool(),
                    pairs[3].StringToBool(),
                    pairs[4].StringToBool(),
                    pairs[5].StringToBool()));
            }

            return result;
        }

        /// <summary>
        /// Only an exact uppercase "Y" is true; "N", lowercase text, null and any other value all
        /// give false.
        /// </summary>
        public static bool StringToBool(this string target)
        {
            return target switch
            {
                "Y" => true,
                "N" => false,
                _ => false
            };
        }

        /// <summary>
        /// Inverse of StringToBool: true becomes "Y" and false becomes "N".
        /// </summary>
        public static string BoolToString(this bool target)
        {
            return target switch
            {
                true => "Y",
                false => "N",
            };
        }

        /// <summary>
        /// Remote form: the saved form with the cost appended as the last field.
        /// GetRemoteCosmeticCost expects the cost at position 6, after the name and five flag
        /// fields.
        /// </summary>
        public static string GetRemoteVariationKey(string objectName, CosmeticFlags flags, int cost)
        {
            string stringFlags = flags.BoolToString();

            return $"{objectName}{ValueSeperator}{stringFlags}{ValueSeperator}{cost}";
        }


        public static Dictionary<string, CosmeticFlags> GetRemoteCosmeticFlags(string key)
        {
            Dictionary<string, CosmeticFlags> result = new Dictionary<string, CosmeticFlags>();

            // Unlike GetCosmeticFlags, a null key throws here and empty pieces are kept, so an
            // empty key or a trailing '/' yields an entry too short to index.
            string[] entries = key.Split(VariationSeperator);

            int length = entries.Length;


            for (int index = 0; index < length; index++)
            {
                string[] pairs = entries[index].Split(ValueSeperator);

                result.Add(pairs[0], new CosmeticFlags(pairs[1].StringToBool(),
                    pairs[2].StringToBool(),
                    pairs[3].StringToBool(),
                    pairs[4].StringToBool(),
                    pairs[5].StringToBool()));
            }

            return result;
        }

        /// <summary>
        /// Same layout as the remote flags, but only the name and the cost at position 6 are read.
        /// A non-numeric cost makes int.Parse throw, and a repeated name makes Add throw.
        /// </summary>
        public static Dictionary<string, int> GetRemoteCosmeticCost(string key)
        {
            Dictionary<string, int> result = new Dictionary<string, int>();

            string[] entries = key.Split(VariationSeperator);

            int length = entries.Length;


            for (int index = 0; index < length; index++)
            {
                string[] pairs = entries[index].Split(ValueSeperator);

                result.Add(pairs[0], int.Parse(pairs[6]));
            }

            return result;
        }

        /// <summary>
        /// End-reward form: the name, Y or N, then the order number. For example, "Cap", true and 3
        /// give "Cap,Y,3".
        /// </summary>
        public static string GetVariationEndGameRewardKey(string objectName, bool enableEndGameReward, int order)
        {
            string stringBool = enableEndGameReward.BoolToString();

            return $"{objectName}{ValueSeperator}{stringBool}{ValueSeperator}{order}";
        }


        /// <summary>
        /// Reads the end-reward form back into two maps keyed by name, one for the flag and one for
        /// the order. A short entry, a non-numeric order or a repeated name throws.
        /// </summary>
        public static Tuple<Dictionary<string, bool>, Dictionary<string, int>> TryGetVariationOrder(
            string key)
        {
            Dictionary<string, bool> booleanResult = new Dictionary<string, bool>();
            Dictionary<string, int> intResult = new Dictionary<string, int>();

            string[] entries = key.Split(VariationSeperator);

            int length = entries.Length;


            for (int index = 0; index < length; index++)
            {
                string[] pairs = entries[index].Split(ValueSeperator);


                booleanResult.Add(pairs[0], pairs[1].StringToBool());
                intResult.Add(pairs[0], int.Parse(pairs[2]));
            }

            return new Tuple<Dictionary<string, bool>, Dictionary<string, int>>(booleanResult, intResult);
        }
    }
}
