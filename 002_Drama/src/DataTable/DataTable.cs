/// <summary>
/// Namespace of the data tables; the island's scene names it.
/// </summary>
namespace DataTable
{
}
