/*
 * Request modes; makeRequest sends the mode's name as the "mode" field.
 */
namespace Mimenia.SDK.Networking
{
    public enum ServerModeName
    {
        SAVE,
        LOAD
    }
}
