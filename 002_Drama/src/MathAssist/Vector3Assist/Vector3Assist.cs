// The namespace MathAssist.Vector3Assist. The first commit names it in a using directive but uses
// none of its members, so it is declared here, empty, for that directive to resolve.
namespace MathAssist.Vector3Assist
{
}
