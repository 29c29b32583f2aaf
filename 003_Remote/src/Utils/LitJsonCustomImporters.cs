/*
 * Registers LitJson importers that JsonMapper uses whenever a JSON integer has to become one of
 * these target types.
 */
using System;
using hg.LitJson;
using Remote.WebServices.Responses.DataModels;

namespace Utils
{
    public class LitJsonCustomImporters
    {
        /// <summary>
        /// JsonMapper's importer table is static, so constructing one instance affects all later
        /// mapping, and the importers do nothing until then.
        /// </summary>
        public LitJsonCustomImporters()
        {
            JsonMapper.RegisterImporter((int value) => NewUserCustomData(value));
            JsonMapper.RegisterImporter((int value) => NewUserChallengeCustomData(value));
            JsonMapper.RegisterImporter ((int value) => LongFromInt (value));
        }

        /// <summary>
        /// The integer itself is ignored, and the result is an empty default object.
        /// </summary>
        public static UserCustomData NewUserCustomData(int value)
        {
            return new UserCustomData();
        }

        public static UserChallengeCustomData NewUserChallengeCustomData(int value)
        {
            return new UserChallengeCustomData();
        }

        public static long LongFromInt (int value) {
            // For example, 42 is widened to 42L.
            return Convert.ToInt64(value);
        }
    }
}
