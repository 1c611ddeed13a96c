// Namespaces the game's files import (using Drama.Command; using Drama.Command.Application;)
// without using a type from them.
namespace Drama.Command
{
}

namespace Drama.Command.Application
{
}
