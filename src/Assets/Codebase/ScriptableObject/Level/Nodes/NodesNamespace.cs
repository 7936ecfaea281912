// The node modifiers here say "using Nodes;"; the namespace holds nothing else.
namespace Nodes
{
}
