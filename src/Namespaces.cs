// Namespaces that a using of the game names but that no type of the build fills yet.
namespace Mimenia.SDK.Paths
{
    /// <summary>
    /// An empty internal static class is enough for the compiler to treat the namespace as
    /// existing; being internal, it adds nothing visible outside this assembly.
    /// </summary>
    internal static class NamespacePlaceholder
    {
    }
}

namespace Mimenia.SDK.Data
{
    /// <summary>
    /// Each placeholder shares the same simple name, which does not clash because every full name
    /// includes a different namespace.
    /// </summary>
    internal static class NamespacePlaceholder
    {
    }
}

namespace Mimenia.SDK.Goals
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Mimenia.SDK.Forest
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Mimenia.SDK.Connectors
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Mimenia.SDK.Assets
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Mimenia.SDK.Animation
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Mimenia.SDK.Utils
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Mimenia.SDK.Handlers.Save
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Mimenia.SDK.Pings
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Tools
{
    /// <summary>
    /// Top-level namespaces like this one sit outside the Mimenia.SDK tree, to match usings written
    /// with that bare name.
    /// </summary>
    internal static class NamespacePlaceholder
    {
    }
}

namespace Enterprise
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace FarmEtap
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace HouseEntity
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace UnityStandardAssets.ImageEffects
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Mimenia.SDK.Types
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Mimenia.SDK.Entities.Components
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace SimpleJSON
{
    /// <summary>
    /// Namespace declarations merge across files, so real types placed in this namespace elsewhere
    /// would sit beside the placeholder without conflict.
    /// </summary>
    internal static class NamespacePlaceholder
    {
    }
}

namespace Mimenia.SDK.Loading
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Mimenia.SDK.Entities.Tiles
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Mimenia.SDK.Entities.Buildings
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Mimenia.SDK.Attributes
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Mimenia.SDK.Helpers.Background
{
    /// <summary>
    /// Removing a placeholder while a using still names its namespace, and no other type fills it,
    /// stops the build.
    /// </summary>
    internal static class NamespacePlaceholder
    {
    }
}
