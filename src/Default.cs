namespace Administration.helper
{
    public class Default
    {
        /// <summary>
        /// Language sent to the service: cn or en, default cn.
        /// </summary>
        public static string _DefaultLanguage = "cn";
    }
}
