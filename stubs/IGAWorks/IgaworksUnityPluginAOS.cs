// Stand-in for the IGAWorks Unity plugin for Android (IgaworksUnityAOS; not IGAWorks' code): nothing is sent, and no LiveOps
// pop-up, coupon or deep link ever comes back.
namespace IgaworksUnityAOS
{
    public static class IgaworksUnityPluginAOS
    {
        public enum Gender
        {
            MALE,
            FEMALE
        }

        public delegate void onSendCouponSucceed(string msg, int itemKey, string itemName, long quantity);
        public delegate void onSendCouponFailed(string msg);
        public delegate void onReceiveDeeplinkData(string deeplink);
        public delegate void onLiveOpsCancelPopupBtnClick();
        public delegate void onLiveOpsPopupClick();

        public static onSendCouponSucceed OnSendCouponSucceed;
        public static onSendCouponFailed OnSendCouponFailed;
        public static onReceiveDeeplinkData OnReceiveDeeplinkData;
        public static onLiveOpsCancelPopupBtnClick OnLiveOpsCancelPopupBtnClick;
        public static onLiveOpsPopupClick OnLiveOpsPopupClick;

        public static void InitPlugin() { }

        public static class Common
        {
            public static void startApplication() { }
            public static void setUserId(string id) { }
            public static void startSession() { }
            public static void endSession() { }
        }

        public static class LiveOps
        {
            public static void initialize() { }
            public static void setLiveOpsPopupEventListener() { }
            public static void requestPopupResource() { }
            public static void setTargetingData(string key, int value) { }
            public static void pause() { }
            public static void resume() { }
            public static void showPopUp(string space) { }
            public static void destroyPopup() { }
            public static void destroyAllPopups() { }
        }

        public static class Adbrix
        {
            public static void firstTimeExperience(string name) { }
            public static void setAge(int age) { }
            public static void setGender(Gender gender) { }
            public static void buy(string product) { }
        }

        public static class Coupon
        {
            public static void showCouponDialog(bool reward) { }
        }
    }
}
