// The namespace Dialog. The first commit names it in a using directive (FriendUtil) but uses none of
// its types, so it is declared here, empty, for that directive to resolve.
namespace Dialog
{
}
