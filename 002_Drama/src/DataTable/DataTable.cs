// The namespace DataTable. The first commit names it in using directives but uses none of its types,
// so it is declared here, empty, for those directives to resolve.
namespace DataTable
{
}
