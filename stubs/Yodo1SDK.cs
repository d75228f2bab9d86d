// Stand-in for the Yodo1 publisher SDK and its services (channel accounts, online parameters,
// billing, ads, redeem codes, real-name and play-time checks), which can't be had here. Written from
// the calls in src/: replies come back at once, on the caller's thread, and the host sets what the
// services would know. Not the publisher's code.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;
using Yodo1.AntiAddiction;

namespace Yodo1Unity
{
    public class Yodo1U3dConstants
    {
        public enum GameType { OFFLINE, ONLINE }
        public enum LoginType { Channel, Device }
        public enum AccountEvent { Success, Failed }
        public enum PayEvent { PaySuccess, PayFail }
        public enum PayType { PayTypeChannel }
    }

    public class Yodo1U3dInitConfig
    {
        public string AppKey;
        public string RegionCode;
        public Yodo1U3dConstants.GameType GameType;
    }

    public class Yodo1U3dUser
    {
        public string PlayerId { get; set; }
        public string UserId { get; set; }

        public string toJson()
        {
            return JsonSerializer.Serialize(this);
        }
    }

    public class Yodo1U3dProductData
    {
        public string ProductId;
        public int ProductType;
        public double Price;
        public string Currency;
    }

    public class Yodo1U3dActivationCodeData
    {
        public string Code;
        public bool IsValid;
        public string Rewards;
    }

    public class Yodo1U3dImpubicProtectConfig
    {
        public float PlayTime { get; set; }
        public double SinglePurchaseLimit { get; set; }

        public string GetJsonString()
        {
            return JsonSerializer.Serialize(this);
        }
    }

    public static class Yodo1U3dSDK
    {
        public static Yodo1U3dInitConfig Config { get; private set; }
        public static bool AgreementUpdated { get; set; } = true;
        public static int LimitAge { get; set; } = 12;
        private static Action<Yodo1U3dActivationCodeData> activityVerifyDelegate;

        public static void InitWithConfig(Yodo1U3dInitConfig config)
        {
            Config = config;
            Debug.Log(string.Format("[Yodo1 stand-in] SDK init: app key {0}, region {1}, game type {2}", config.AppKey, config.RegionCode, config.GameType));
        }

        public static void QueryUserAgreementAndPrivacyInfo(Action<bool, int, string, string> callback)
        {
            callback(AgreementUpdated, LimitAge, Yodo1U3dUtils.getTermsLink(), Yodo1U3dUtils.getPolicyLink());
        }

        public static void setActivityVerifyDelegate(Action<Yodo1U3dActivationCodeData> callback)
        {
            activityVerifyDelegate = callback;
        }

        internal static void ActivityVerified(Yodo1U3dActivationCodeData data)
        {
            activityVerifyDelegate?.Invoke(data);
        }

        public static void SetTagForUnderAgeOfConsent(bool underAge)
        {
            Debug.Log("[Yodo1 stand-in] under age of consent: " + underAge);
        }
    }

    public static class Yodo1U3dUtils
    {
        public class Alert
        {
            public string Title;
            public string Message;
            public string Button;
            public Action<string> Callback;
        }

        public static string ChannelCode { get; set; } = string.Empty;
        public static string DeviceId { get; set; } = Guid.NewGuid().ToString("N");
        public static string TermsLink { get; set; } = "https://example.com/terms";
        public static string PolicyLink { get; set; } = "https://example.com/privacy";
        public static Dictionary<string, string> OnlineParams { get; } = new Dictionary<string, string>();
        public static Dictionary<string, string> ActivationCodes { get; } = new Dictionary<string, string>();
        public static List<Alert> Alerts { get; } = new List<Alert>();
        private static Action<string> exitCallback;

        public static string GetPublishChannelCode()
        {
            return ChannelCode;
        }

        public static string getDeviceId()
        {
            return DeviceId;
        }

        public static string getTermsLink()
        {
            return TermsLink;
        }

        public static string getPolicyLink()
        {
            return PolicyLink;
        }

        public static bool BoolParams(string key, bool defaultValue)
        {
            return OnlineParams.TryGetValue(key, out string value) && bool.TryParse(value, out bool result) ? result : defaultValue;
        }

        public static string StringParams(string key, string defaultValue)
        {
            return OnlineParams.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void ShowAlert(string title, string message, string positiveButton, string negativeButton, string neutralButton, MonoBehaviour receiver, Action<string> callback)
        {
            Alerts.Add(new Alert { Title = title, Message = message, Button = positiveButton, Callback = callback });
            Debug.Log(string.Format("[Yodo1 stand-in] alert {0}: {1} [{2}]", title, message, positiveButton));
        }

        /// <summary>
        /// The host presses the button of the alert on top, as the player would.
        /// </summary>
        public static void PressAlertButton()
        {
            Alert alert = Alerts[Alerts.Count - 1];
            Alerts.RemoveAt(Alerts.Count - 1);
            Debug.Log("[Yodo1 stand-in] pressed " + alert.Button);
            alert.Callback?.Invoke(alert.Button);
        }

        public static void exit(MonoBehaviour receiver, Action<string> callback)
        {
            exitCallback = callback;
            Debug.Log("[Yodo1 stand-in] channel exit dialog opened");
        }

        /// <summary>
        /// The host answers the open exit dialog as the player: confirming replies code 1.
        /// </summary>
        public static void AnswerExit(bool confirm)
        {
            Action<string> callback = exitCallback;
            exitCallback = null;
            callback(JsonSerializer.Serialize(new Dictionary<string, int> { { "code", confirm ? 1 : 0 } }));
        }

        public static void VerifyActivationCode(string code)
        {
            bool isValid = !string.IsNullOrEmpty(code) && ActivationCodes.ContainsKey(code);
            Yodo1U3dSDK.ActivityVerified(new Yodo1U3dActivationCodeData { Code = code, IsValid = isValid, Rewards = isValid ? ActivationCodes[code] : null });
        }

        public static void ShowMoreGame()
        {
            Debug.Log("[Yodo1 stand-in] the more-games page of channel " + ChannelCode + " opens");
        }
    }

    public static class Yodo1U3dAccount
    {
        public static bool ChannelLoginCancelled { get; set; }
        public static bool LoginWithoutUser { get; set; }
        public static Yodo1U3dUser SubmittedUser { get; private set; }
        private static Action<Yodo1U3dConstants.AccountEvent, Yodo1U3dUser> loginDelegate;
        private static Action<Yodo1U3dConstants.AccountEvent> logoutDelegate;

        public static void SetLoginDelegate(Action<Yodo1U3dConstants.AccountEvent, Yodo1U3dUser> callback)
        {
            loginDelegate = callback;
        }

        public static void SetLogoutDelegate(Action<Yodo1U3dConstants.AccountEvent> callback)
        {
            logoutDelegate = callback;
        }

        public static void Login(Yodo1U3dConstants.LoginType loginType, string extra)
        {
            Debug.Log("[Yodo1 stand-in] " + loginType + " login on channel " + Yodo1U3dUtils.ChannelCode);
            if (loginType == Yodo1U3dConstants.LoginType.Channel && ChannelLoginCancelled)
            {
                loginDelegate(Yodo1U3dConstants.AccountEvent.Failed, null);
                return;
            }
            string id = loginType == Yodo1U3dConstants.LoginType.Device ? Yodo1U3dUtils.DeviceId : Yodo1U3dUtils.ChannelCode + "-" + Yodo1U3dUtils.DeviceId;
            loginDelegate(Yodo1U3dConstants.AccountEvent.Success, LoginWithoutUser ? null : new Yodo1U3dUser { PlayerId = id, UserId = id });
        }

        public static void SubmitUser(Yodo1U3dUser user)
        {
            SubmittedUser = user;
            Debug.Log("[Yodo1 stand-in] user submitted: " + user.toJson());
        }

        /// <summary>
        /// The player logs out from the channel's own UI.
        /// </summary>
        public static void LogoutFromChannel()
        {
            SubmittedUser = null;
            logoutDelegate(Yodo1U3dConstants.AccountEvent.Success);
        }
    }

    public static class Yodo1U3dPayment
    {
        public static List<Yodo1U3dProductData> Products { get; } = new List<Yodo1U3dProductData>();
        public static List<Yodo1U3dProductData> PaidProducts { get; } = new List<Yodo1U3dProductData>();
        public static List<Yodo1U3dProductData> LostOrders { get; } = new List<Yodo1U3dProductData>();
        public static bool WillPay { get; set; }
        private static Action<Yodo1U3dConstants.PayEvent, string, string, string, string, Yodo1U3dConstants.PayType> purchaseDelegate;
        private static Action<bool, List<Yodo1U3dProductData>> productsDelegate;
        private static Action<bool, List<Yodo1U3dProductData>> lossOrderDelegate;
        private static Action<bool, List<Yodo1U3dProductData>> restoreDelegate;

        public static void SetPurchaseDelegate(Action<Yodo1U3dConstants.PayEvent, string, string, string, string, Yodo1U3dConstants.PayType> callback)
        {
            purchaseDelegate = callback;
        }

        public static void SetRequestProductsInfoDelegate(Action<bool, List<Yodo1U3dProductData>> callback)
        {
            productsDelegate = callback;
        }

        public static void SetLossOrderIdPurchasesDelegate(Action<bool, List<Yodo1U3dProductData>> callback)
        {
            lossOrderDelegate = callback;
        }

        public static void SetRestorePurchasesDelegate(Action<bool, List<Yodo1U3dProductData>> callback)
        {
            restoreDelegate = callback;
        }

        public static void SetSendGoodsOverDelegate(Action<bool, string> callback)
        {
        }

        public static void SetSendGoodsFailDelegate(Action<bool, string> callback)
        {
        }

        public static void RequestProductsInfo()
        {
            Debug.Log("[Yodo1 stand-in] products: " + string.Join(", ", Products.ConvertAll(product => product.ProductId + " " + product.Price + " " + product.Currency)));
            productsDelegate(true, new List<Yodo1U3dProductData>(Products));
        }

        /// <summary>
        /// A billing stand-in: the player never pays unless a test has set WillPay.
        /// </summary>
        public static void Purchase(string productId, Yodo1U3dConstants.PayType payType, string extra)
        {
            Debug.Log("[Yodo1 stand-in] purchase " + productId + (WillPay ? ": paid" : ": unpaid"));
            if (!WillPay)
            {
                purchaseDelegate(Yodo1U3dConstants.PayEvent.PayFail, null, null, productId, extra, payType);
                return;
            }
            PaidProducts.Add(Products.Find(product => product.ProductId == productId) ?? new Yodo1U3dProductData { ProductId = productId });
            purchaseDelegate(Yodo1U3dConstants.PayEvent.PaySuccess, Guid.NewGuid().ToString("N"), Guid.NewGuid().ToString("N"), productId, extra, payType);
        }

        public static void QueryLossOrder()
        {
            List<Yodo1U3dProductData> lost = new List<Yodo1U3dProductData>(LostOrders);
            LostOrders.Clear();
            lossOrderDelegate(true, lost);
        }

        /// <summary>
        /// The player restores purchases from the store's UI.
        /// </summary>
        public static void RestorePurchases()
        {
            restoreDelegate(true, new List<Yodo1U3dProductData>(PaidProducts));
        }
    }

    public static class Yodo1U3dImpubicProtect
    {
        public enum Indentify { Unknown }
        public enum VerifiedStatus { Unknown }

        public static void QueryImpubicProtectConfig(Action<int, string, Yodo1U3dImpubicProtectConfig> callback)
        {
            callback(0, "success", new Yodo1U3dImpubicProtectConfig { PlayTime = Yodo1U3dAntiAddiction.PlayTime, SinglePurchaseLimit = Yodo1U3dAntiAddiction.SinglePurchaseLimit });
        }

        public static void QueryPlaytime(Action<long, long> callback)
        {
            callback((long)Yodo1U3dAntiAddiction.PlayedTime, (long)Yodo1U3dAntiAddiction.RemainingTime);
        }
    }

    public static class Yodo1U3dAnalytics
    {
        public static void customEvent(string eventName, Dictionary<string, object> properties)
        {
            Debug.Log("[Yodo1 stand-in] analytics event " + eventName);
        }
    }
}

namespace Yodo1Ads
{
    public class Yodo1U3dAdsConstants
    {
        public enum AdEvent { AdEventClose, AdEventFinish, AdEventClick, AdEventShowSuccess, AdEventShowFail }
    }

    public static class Yodo1U3dAdsSDK
    {
        internal static Action<Yodo1U3dAdsConstants.AdEvent, string> interstitialDelegate;
        internal static Action<Yodo1U3dAdsConstants.AdEvent, string> rewardVideoDelegate;

        public static void setInterstitialAdDelegate(Action<Yodo1U3dAdsConstants.AdEvent, string> callback)
        {
            interstitialDelegate = callback;
        }

        public static void SetSplashAdvertDelegate(Action<Yodo1U3dAdsConstants.AdEvent> callback)
        {
        }

        public static void setRewardVideoDelegate(Action<Yodo1U3dAdsConstants.AdEvent, string> callback)
        {
            rewardVideoDelegate = callback;
        }

        public static void SetNativeAdDelegate(Action<Yodo1U3dAdsConstants.AdEvent> callback)
        {
        }
    }

    public static class Yodo1U3dAds
    {
        public static bool VideoLoads { get; set; } = true;
        private static bool initialized;

        public static void InitializeSdk()
        {
            initialized = true;
            Debug.Log("[Yodo1 stand-in] ads loaded");
        }

        public static bool VideoIsReady()
        {
            return initialized && VideoLoads;
        }

        public static void ShowVideo()
        {
            Play(Yodo1U3dAdsSDK.rewardVideoDelegate, VideoIsReady(), Yodo1U3dAdsConstants.AdEvent.AdEventShowSuccess, Yodo1U3dAdsConstants.AdEvent.AdEventFinish, Yodo1U3dAdsConstants.AdEvent.AdEventClose);
        }

        public static void ShowInterstitial()
        {
            Play(Yodo1U3dAdsSDK.interstitialDelegate, initialized, Yodo1U3dAdsConstants.AdEvent.AdEventShowSuccess, Yodo1U3dAdsConstants.AdEvent.AdEventClose);
        }

        private static void Play(Action<Yodo1U3dAdsConstants.AdEvent, string> callback, bool loaded, params Yodo1U3dAdsConstants.AdEvent[] events)
        {
            if (!loaded)
            {
                callback(Yodo1U3dAdsConstants.AdEvent.AdEventShowFail, "no ad loaded");
                return;
            }
            foreach (Yodo1U3dAdsConstants.AdEvent adEvent in events)
            {
                callback(adEvent, null);
            }
        }
    }
}

namespace Yodo1JSON
{
    public static class JSONObject
    {
        public static object Deserialize(string json)
        {
            return JsonSerializer.Deserialize<Dictionary<string, object>>(json);
        }
    }
}

namespace Yodo1.AntiAddiction
{
    public enum Yodo1U3dEventAction { ContinueGame, EndGame }
    public enum Yodo1U3dProductType { Consumable, NonConsumable }

    public record Receipt(string ProductId, Yodo1U3dProductType ProductType, double Amount, string Currency, string OrderId);

    public delegate void InitDelegate(bool result, string content);
    public delegate void TimeLimitNotifyDelegate(Yodo1U3dEventAction action, int eventCode, string title, string content);
    public delegate void PlayerDisconnectionDelegate(string title, string content);

    public static class Yodo1U3dAntiAddiction
    {
        public static float PlayTime { get; set; } = 5400f;
        public static double SinglePurchaseLimit { get; set; } = 50;
        public static List<Receipt> Receipts { get; } = new List<Receipt>();
        private static InitDelegate initCallBack;
        private static TimeLimitNotifyDelegate timeLimitNotifyCallBack;
        private static PlayerDisconnectionDelegate playerDisconnectionCallBack;
        private static string certifiedUserId;
        private static float onlineSince = -1f;

        public static float PlayedTime => onlineSince < 0f ? 0f : Time.time - onlineSince;
        public static float RemainingTime => Math.Max(0f, PlayTime - PlayedTime);

        public static void SetInitCallBack(InitDelegate callback)
        {
            initCallBack = callback;
        }

        public static void SetTimeLimitNotifyCallBack(TimeLimitNotifyDelegate callback)
        {
            timeLimitNotifyCallBack = callback;
        }

        public static void SetPlayerDisconnectionCallBack(PlayerDisconnectionDelegate callback)
        {
            playerDisconnectionCallBack = callback;
        }

        /// <summary>
        /// The play-time service pushes a notice: time running low (ContinueGame) or up (EndGame).
        /// </summary>
        public static void NotifyTimeLimit(Yodo1U3dEventAction action, int eventCode, string title, string content)
        {
            timeLimitNotifyCallBack(action, eventCode, title, content);
        }

        /// <summary>
        /// The play-time service reports that it lost the player's connection.
        /// </summary>
        public static void Disconnect(string title, string content)
        {
            playerDisconnectionCallBack(title, content);
        }

        public static void Init()
        {
            initCallBack(true, "anti-addiction stand-in ready");
        }

        public static void VerifyCertificationInfo(string userId, Action<Yodo1U3dEventAction> callback)
        {
            certifiedUserId = userId;
            bool allowed = !string.IsNullOrEmpty(userId) && RemainingTime > 0f;
            Debug.Log("[Yodo1 stand-in] real-name check of " + userId + ": " + (allowed ? "verified" : "refused"));
            callback(allowed ? Yodo1U3dEventAction.ContinueGame : Yodo1U3dEventAction.EndGame);
        }

        public static bool IsGuestUser()
        {
            return certifiedUserId == Yodo1Unity.Yodo1U3dUtils.DeviceId;
        }

        public static void Online(Action<bool, string> callback)
        {
            bool allowed = RemainingTime > 0f;
            if (allowed && onlineSince < 0f)
            {
                onlineSince = Time.time;
            }
            callback(allowed, allowed ? "在线" : "游戏时间已用完");
        }

        public static void Offline(Action<bool, string> callback)
        {
            bool allowed = RemainingTime > 0f;
            onlineSince = -1f;
            callback(allowed, allowed ? "离线" : "游戏时间已用完");
        }

        public static void VerifyPurchaseYuan(double price, string currency, Action<bool, string> callback)
        {
            bool allowed = price <= SinglePurchaseLimit;
            callback(allowed, allowed ? string.Empty : string.Format("单笔充值不能超过{0}{1}，本次{2}{1}", SinglePurchaseLimit, currency, price));
        }

        public static void ReportProductReceipt(string productId, Yodo1U3dProductType productType, double amount, string currency, string orderId)
        {
            Receipts.Add(new Receipt(productId, productType, amount, currency, orderId));
            Debug.Log("[Yodo1 stand-in] receipt: " + Receipts[Receipts.Count - 1]);
        }
    }
}
