// Two first-commit files use this namespace; nothing in it is referenced.
namespace Bridge.Plugins.Telemetry
{
}
