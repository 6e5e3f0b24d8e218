using System;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     The values shared by every entry of a filter; no entry reads any yet.
    /// </summary>
    [Serializable]
    public class FilterValuesGlobalData
    {
    }
}
