/// <summary>
/// Namespace of the pop-up menus; the fleet's menus name it.
/// </summary>
namespace MenuPopUp
{
}
