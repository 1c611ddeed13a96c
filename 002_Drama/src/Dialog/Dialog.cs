/// <summary>
/// The Dialog namespace FriendUtil imports. Nothing the game calls lives in it (DialogMessage,
/// UIDialogData and DialogBase are global), so it only has to exist.
/// </summary>
namespace Dialog
{
}
