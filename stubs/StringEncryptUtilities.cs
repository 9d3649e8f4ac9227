// Stand-in for the maker's string decoder. The strings that PostRequest hides stay hidden:
// this decodes nothing and returns an empty string for every input, so each posting call
// fails at once into its own error path.
namespace Administration.helper
{
    public class StringEncryptUtilities
    {
        public static string ConvertToString(string encoded)
        {
            return string.Empty;
        }
    }
}
