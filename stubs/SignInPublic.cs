// Stand-in for the maker's sign-in service: it only holds the signed-in user's id,
// empty until the calling program sets it, as its sign-in would.
namespace HMark.SignIn
{
    public class SignInPublic
    {
        public static string userId = "";
    }
}
