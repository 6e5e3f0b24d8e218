// Stand-in for the IGAWorks Unity plugin for Android (IgaworksUnityAOS; not IGAWorks' code): nothing is sent; each call is
// kept as an event line, and no LiveOps pop-up, coupon or deep link ever comes back.
using System.Collections.Generic;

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

        /// <summary>Every call made, in order: "Adbrix.buy gems_1"</summary>
        public static readonly List<string> Events = new List<string>();

        static void Keep(string call, params object[] args)
        {
            Events.Add(args.Length == 0 ? call : call + " " + string.Join(" ", args));
        }

        public static void InitPlugin() { Keep("InitPlugin"); }

        public static class Common
        {
            public static void startApplication() { Keep("Common.startApplication"); }
            public static void setUserId(string id) { Keep("Common.setUserId", id); }
            public static void startSession() { Keep("Common.startSession"); }
            public static void endSession() { Keep("Common.endSession"); }
        }

        public static class LiveOps
        {
            public static void initialize() { Keep("LiveOps.initialize"); }
            public static void setLiveOpsPopupEventListener() { Keep("LiveOps.setLiveOpsPopupEventListener"); }
            public static void requestPopupResource() { Keep("LiveOps.requestPopupResource"); }
            public static void setTargetingData(string key, int value) { Keep("LiveOps.setTargetingData", key, value); }
            public static void pause() { Keep("LiveOps.pause"); }
            public static void resume() { Keep("LiveOps.resume"); }
            public static void showPopUp(string space) { Keep("LiveOps.showPopUp", space); }
            public static void destroyPopup() { Keep("LiveOps.destroyPopup"); }
            public static void destroyAllPopups() { Keep("LiveOps.destroyAllPopups"); }
        }

        public static class Adbrix
        {
            public static void firstTimeExperience(string name) { Keep("Adbrix.firstTimeExperience", name); }
            public static void setAge(int age) { Keep("Adbrix.setAge", age); }
            public static void setGender(Gender gender) { Keep("Adbrix.setGender", gender); }
            public static void buy(string product) { Keep("Adbrix.buy", product); }
        }

        public static class Coupon
        {
            public static void showCouponDialog(bool reward) { Keep("Coupon.showCouponDialog", reward); }
        }
    }
}
