// Namespaces that a using of the game names but that no type of the build fills yet.
namespace Mimenia.SDK.Config
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Mimenia.SDK.GUI
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Mimenia.SDK.Data
{
    internal static class NamespacePlaceholder
    {
    }
}
