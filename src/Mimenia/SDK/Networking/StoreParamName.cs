namespace Mimenia.SDK.Networking
{
    // Both spellings are in use (ServerConfig: user_id, zipLoader: USER_ID); they send the same form field.
    public enum StoreParamName
    {
        user_id,
        USER_ID
    }
}
