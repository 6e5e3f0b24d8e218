// Stand-in for the IGAWorks display-ad listener interface (IgawDisplayAd.Common; not IGAWorks' code): the calls an ad view
// makes back; with the Android bridge's stand-in no ad ever fills, so none of them comes.
namespace IgawDisplayAd.Common
{
    public interface IEventCallbackListener
    {
        void AdLoadSuccess();
        void AdLoadFailed(int errorCode, string errorMessage);
        void AdClose();
    }
}
