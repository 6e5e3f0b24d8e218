/*
 * Collects string arguments by parameter name; makeRequest writes each one as a form field.
 */
using System.Collections.Generic;

namespace Mimenia.SDK.Networking
{
    public class MessageArgs
    {
        readonly Dictionary<StoreParamName, string> _pairs = new Dictionary<StoreParamName, string>();

        public MessageArgs()
        {
        }

        public void Add(StoreParamName key, string value)
        {
            // Assigning by index means a repeated key replaces its earlier value instead of
            // throwing.
            _pairs[key] = value;
        }

        public IEnumerable<KeyValuePair<StoreParamName, string>> Pairs
        {
            get { return _pairs; }
        }
    }
}
