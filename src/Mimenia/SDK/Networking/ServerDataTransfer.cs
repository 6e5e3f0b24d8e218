using UnityEngine;

namespace Mimenia.SDK.Networking
{
    public static class ServerDataTransfer
    {
        // Form fields: "mode" = the mode's name (SAVE, LOAD); each arg under its StoreParamName lower-cased (user_id).
        public static WWWForm makeRequest(ServerModeName mode, MessageArgs args)
        {
            var form = new WWWForm();
            form.AddField("mode", mode.ToString());
            if (args != null)
            {
                foreach (var pair in args.Pairs)
                {
                    form.AddField(pair.Key.ToString().ToLowerInvariant(), pair.Value ?? string.Empty);
                }
            }
            return form;
        }
    }
}
