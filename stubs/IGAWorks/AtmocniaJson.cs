// Stand-in for the JSON library bundled with the IGAWorks plugins (AtmocniaJson; not its code): the game only names the
// namespace, so it holds no more than a placeholder.
namespace AtmocniaJson
{
    internal static class NamespacePlaceholder
    {
    }
}
