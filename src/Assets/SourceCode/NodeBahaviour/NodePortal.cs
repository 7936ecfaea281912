using NodeModules.Portal;

namespace NodeModules
{
}
