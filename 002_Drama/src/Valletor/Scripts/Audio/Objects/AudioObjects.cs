// The audio objects namespace of the tracking package. Some files name it in a using directive
// and use nothing from it, so it is declared empty.
namespace Valletor.Scripts.Audio.Objects
{
}
