// The namespace of the game's data serializer. The first commit names it in a using directive but
// uses none of its types, so it is declared here, empty, for that directive to resolve.
namespace dbSerializer
{
}
