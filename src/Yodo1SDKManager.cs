/*
 * A singleton Unity component that connects the game to the Yodo1 SDK for start-up, login,
 * anti-addiction limits, ads, payments, redemption codes and remote switches. Awake keeps the
 * first instance and runs InitSDK, which registers every callback and requests the product list
 * that fills productData. A purchase goes from Pay to VerifyPaymentAmount, which asks
 * anti-addiction for approval, then to Purchase. PurchaseDelegate reports the result to
 * subscribers through the static goCall event. Login success passes through certification and
 * Online before scene 1 loads. Time-limit and playtime-over callbacks share ForceExitMsg and
 * IsForceExit to drive the forced-exit prompt.
 */
using Yodo1Unity;
using Yodo1JSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Yodo1Ads;
using Yodo1.AntiAddiction;

public class Yodo1SDKManager : MonoBehaviour
{
    public delegate void GoCall(string msg);

    /// <summary>
    /// Raised by PurchaseDelegate and AlertPayFailDelegate with a comma-joined message, either
    /// "pay_success,&lt;orderId&gt;" or "pay_fail," with an empty second part.
    /// </summary>
    public static event GoCall goCall;                                              //注册回调函数

    /// <summary>
    /// Message is set by InitGameData and by payFailCallChannel. Other is set by the one-button
    /// switch and by vivoCallBack.
    /// </summary>
    public enum PayType
    {
        Message,        //配置消费
        Other
    };

    private bool isUseChannelPay = false;           //是否使用三方计费

    private const string ON_VALUE = "on";
    private string Yodo1_APP_KEY = "YOUR_APP_KEY";
    private string GameRegionCode = "YOUR_REGION_CODE";
    internal string t_ChannelName = string.Empty;

    //官方:PAY_SUCCESS
    public const string PAY_SUCCESS = "pay_success";
    //官方:PAY_FAIL
    public const string PAY_FAIL = "pay_fail";


    private bool m_isOpenThirdPay;                                  //是否开启渠道消费
    private static string mProductId;                               //奖品Id
    public static PayType payType = PayType.Message;   //计费类型

    /// <summary>
    /// Keyed by product id and filled by RequestProductsInfoDelegate. Pay and PayForGift read
    /// prices from it, and PurchaseDelegate reads type, price and currency. An id is refused by Pay
    /// with an alert until the product reply containing it has arrived.
    /// </summary>
    private Dictionary<string, Yodo1U3dProductData> productData = new Dictionary<string, Yodo1U3dProductData>();
    public static Yodo1SDKManager Instance;                         //游戏Manager单例

    private bool isOpenRedeemCode = false;
    public const string ISOPENREDEEMCODE = "ISOPENREDEEMCODE";//是否开启兑换码

    //是否开启渠道支付
    public const string ISOPENCHANNELTHIRDPAY = "ISOPENCHANNELTHIRDPAY";
    //单个支付按钮渠道支付
    public const string ISOPENCHANNELTHIROPAYFORONEBTN = "ISOPENCHANNELTHIROPAYFORONEBTN";
    /// <summary>
    /// Re-reads both switches on every access and has side effects. When the one-button switch is
    /// on, it forces the result to true, clears m_isOpenThirdPay and sets the static payType to
    /// Other, whatever ISOPENCHANNELTHIRDPAY says. Example: with both switches off it returns false
    /// and leaves payType untouched.
    /// </summary>
    public bool IsUseChannelPay
    {
        get
        {
            isUseChannelPay = Yodo1U3dUtils.BoolParams(ISOPENCHANNELTHIRDPAY, false);
            //单个支付按钮渠道支付标示
            if (Yodo1U3dUtils.BoolParams(ISOPENCHANNELTHIROPAYFORONEBTN, false))
            {
                isUseChannelPay = true;
                m_isOpenThirdPay = false;
                payType = PayType.Other;
            }
            return isUseChannelPay;
        }
    }

    /// <summary>
    /// Does the same switch reads as IsUseChannelPay but returns the third-pay flag. The one-button
    /// switch overrides it to false even when ISOPENCHANNELTHIRDPAY is on, and also sets payType to
    /// Other.
    /// </summary>
    public bool isOpenThirdPay
    {
        get
        {
            m_isOpenThirdPay = Yodo1U3dUtils.BoolParams(ISOPENCHANNELTHIRDPAY, false);
            //单个支付按钮渠道支付标示
            if (Yodo1U3dUtils.BoolParams(ISOPENCHANNELTHIROPAYFORONEBTN, false))
            {
                isUseChannelPay = true;
                m_isOpenThirdPay = false;
                payType = PayType.Other;
            }
            return m_isOpenThirdPay;
        }
    }

    /// <summary>
    /// Queried from the SDK on every access, with false as the fallback. The isOpenRedeemCode field
    /// plays no part in the result.
    /// </summary>
    public bool IsOpenRedeemCode
    {
        get
        {
            return  Yodo1U3dUtils.BoolParams(ISOPENREDEEMCODE, false);
        }
    }

    private bool isOpenCustomerService;
    public const string CustomerServiceSwitch = "CustomerServiceSwitch";//打开咪咕客服
    public bool IsOpenCustomerService
    {
        get
        {
            return Yodo1U3dUtils.BoolParams(CustomerServiceSwitch, false);
        }
   }


    private bool isRodeo4399ButtonSwitch;
    public const string Rodeo4399ButtonSwitch = "Rodeo4399ButtonSwitch";//判断是否需要4399游戏按钮
    public bool IsRodeo4399ButtonSwitch
    {
        get
        {
            return Yodo1U3dUtils.BoolParams(Rodeo4399ButtonSwitch, false);
        }
    }

    private bool m_noviceGiftSwitch;
    public const string NoviceGiftSwitchKey = "NoviceGiftSwitch";//新手礼包开关状态
    /// <summary>
    /// Like the other switch properties, it asks the SDK each time instead of caching, so a changed
    /// parameter takes effect on the next read.
    /// </summary>
    public bool NoviceGiftSwitch
    {
        get
        {
            return Yodo1U3dUtils.BoolParams(NoviceGiftSwitchKey, false);
        }
    }
    /// <summary>
    /// A second copy destroys its own GameObject and returns before any setup. Only the kept
    /// instance therefore initializes the SDK and registers callbacks.
    /// </summary>
    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            // Keeps the manager alive across the scene 0 and scene 1 loads that the login, logout
            // and exit flows perform.
            DontDestroyOnLoad(this);
            Instance = this;
        }
        // payType is reset before InitSDK registers callbacks that may read or change it.
        InitGameData();     //初始化游戏数据
        InitSDK();          //初始化第三方SDK
    }



    private void InitGameData()
    {
        payType = PayType.Message;
    }

    //初始化所有第三方SDK
    private void InitSDK()
    {

        // Configures the SDK with the app key, region and offline game type before any account, ad
        // or payment call in this method.
        Yodo1U3dSDK.InitWithConfig(new Yodo1U3dInitConfig()
        {
            AppKey = Yodo1_APP_KEY,
            RegionCode = GameRegionCode,
            GameType = Yodo1Unity.Yodo1U3dConstants.GameType.OFFLINE,
        });

        //渠道账户回调
        Yodo1U3dAccount.SetLoginDelegate(LoginDelegate);
        Yodo1U3dAccount.SetLogoutDelegate(LogoutDelegate);

        //广告回调
        Yodo1U3dAdsSDK.setInterstitialAdDelegate(InterstitialAdDelegate);
        Yodo1U3dAdsSDK.SetSplashAdvertDelegate(SplashAdvertDelegate);
        Yodo1U3dAdsSDK.setRewardVideoDelegate(RewardVideoDelegate);
        Yodo1U3dAdsSDK.SetNativeAdDelegate(NativeAdDelegate);//新增原生广告回调

        //支付事件
        Yodo1U3dPayment.SetPurchaseDelegate(PurchaseDelegate);
        Yodo1U3dPayment.SetRequestProductsInfoDelegate(RequestProductsInfoDelegate);
        Yodo1U3dPayment.SetLossOrderIdPurchasesDelegate(LossOrderIdPurchasesDelegate);
        Yodo1U3dPayment.SetRestorePurchasesDelegate(RestorePurchasesDelegate);

        //兑换码
        Yodo1U3dSDK.setActivityVerifyDelegate(ActivityVerifyDelegate);
        // Issued after RequestProductsInfoDelegate is registered so that the reply fills
        // productData. Until the reply arrives, Pay treats every id as unknown.
        Yodo1U3dPayment.RequestProductsInfo();


        // The two delivery-report delegates only log success or the error text.
        Yodo1U3dPayment.SetSendGoodsOverDelegate(SendGoodsOverDelegate);
        Yodo1U3dPayment.SetSendGoodsFailDelegate(SendGoodsFailDelegate);

        // The query result is forwarded to UCLauncher.Instance, so that launcher must exist when
        // the callback fires.
        QueryTermsAndPrivacy();

        Yodo1U3dAds.InitializeSdk();

        //防沉迷sdk
        Yodo1U3dAntiAddiction.SetInitCallBack((bool result, string content) =>
        {
            if (result)
            {
                Debug.LogFormat("Initialization status(初始化状态):Success(成功).");
            }
            else
            {
                Debug.LogFormat("Initialization status(初始化状态):fail(失败).");
            }
            Debug.LogFormat("InitCallBack result = {0}, content = {1}", result, content);
        });

        // ContinueGame only shows the message, but its OK button still goes through
        // AlertExitGameDelegate and the SDK exit flow. EndGame stores the text in ForceExitMsg. If
        // a run has started, it polls CheckGameState every 0.3 s so the prompt waits until play
        // stops; otherwise it prompts at once.
        Yodo1U3dAntiAddiction.SetTimeLimitNotifyCallBack((Yodo1U3dEventAction action, int eventCode, string title, string content) =>
        {
            Debug.LogFormat("TimeLimitNotifyCallBack action = {0},eventCode = {1}, title = {2}, context = {3}", action, eventCode, title, content);
            if (action == Yodo1U3dEventAction.ContinueGame)
            {
                Debug.Log(string.Format("[yodo1-games-sdk] RemainTimeTipsDelegate, title:{0}, content:{1}", title, content));
                Yodo1U3dUtils.ShowAlert("提示", content, "确定", string.Empty,string.Empty,this, AlertExitGameDelegate);
            }
            else if (action == Yodo1U3dEventAction.EndGame)
            {
                ForceExitMsg = content;
                if (SkiGameManager.Instance != null)
                {
                    if (SkiGameManager.Instance.Started)
                    {
                        InvokeRepeating("CheckGameState", 0f, 0.3f);
                    }
                    else
                    {
                        ForceExitGameTips();
                    }
                }
                else
                {
                    ForceExitGameTips();
                }
            }
        });

        // A disconnection reports the player online again, and a successful result reloads scene 1
        // through GameContinue.
        Yodo1U3dAntiAddiction.SetPlayerDisconnectionCallBack((string title, string content) =>
        {
            Debug.LogFormat("PlayerDisconnectionCallBack title = {0}, context = {1}", title, content);
            Online();
        });

        // Init runs last, after all anti-addiction callbacks are attached.
        Yodo1U3dAntiAddiction.Init();
    }

    private void QueryTermsAndPrivacy()
    {
        Yodo1U3dSDK.QueryUserAgreementAndPrivacyInfo((bool isUpdate, int limitAge, string termsUrl, string privacyUrl) =>
          {

              Debug.Log(string.Format("[yodo1-games-sdk] QueryUserAgreementAndPrivacyInfo, isUpdate:{0}, limitAge:{1}, termsUrl:{2}, privacyUrl:{3}", isUpdate, limitAge, termsUrl, privacyUrl));
              UCLauncher.Instance.AgreementUpdate(isUpdate);
          });
    }

    /// <summary>
    ///  登录方法
    /// </summary>
    /// <param name="type"></param>
    public void Login(string type)
    {
        // With no network, both branches show the same alert, whose OK quits the app. Channels
        // outside CompulsoryNetworkingArray also submit a user keyed by the device id. With a
        // network, the two listed channel codes use device login and all others use channel login;
        // type is passed through in both cases.
        if (!NetworkReachable ())
        {
            Debug.Log("是否成功： " + CompulsoryNetworking());
            if (CompulsoryNetworking())
            {
                Yodo1U3dUtils.ShowAlert("提示", "没有网络连接，请打开网络后重新启动游戏。", "确定", string.Empty, string.Empty, this,AlertForceEndDelegate);
            }
            else
            {
                Yodo1U3dUtils.ShowAlert("提示", "没有网络连接，请打开网络后重新启动游戏。", "确定", string.Empty, string.Empty, this, AlertForceEndDelegate);
                Yodo1U3dAccount.SubmitUser(new Yodo1U3dUser() { PlayerId = Yodo1U3dUtils.getDeviceId() });
            }
        }
        else
        {
            Debug.Log("登陆方式:" + Yodo1U3dUtils.GetPublishChannelCode());
            if (Yodo1U3dUtils.GetPublishChannelCode().Equals("UC") || Yodo1U3dUtils.GetPublishChannelCode().Equals("WANDOUJIA"))
            {
                Debug.Log("登陆方式：设备登陆");
                Yodo1U3dAccount.Login(Yodo1Unity.Yodo1U3dConstants.LoginType.Device, type);
            }
            else
            {
                Debug.Log("登陆方式：渠道登陆");
                Yodo1U3dAccount.Login(Yodo1Unity.Yodo1U3dConstants.LoginType.Channel, type);
            }
        }
        
    }

    /// <summary>
    /// Closes the app when the no-network alert is confirmed.
    /// </summary>
    void AlertForceEndDelegate(string _msg)
    {
        Application.Quit();
    }

    //需要强制要求联网的渠道
    private string[] CompulsoryNetworkingArray = { "OPPO", "4399" };

    /// <summary>
    /// 获取当前渠道是否需要强制联网
    /// </summary>
    public bool CompulsoryNetworking()
    {
        // Compares the publish channel code with each array entry using exact, case-sensitive
        // equality.
        for (int i = 0; i < CompulsoryNetworkingArray.Length; i++)
        {
            if (Yodo1U3dUtils.GetPublishChannelCode().Equals(CompulsoryNetworkingArray[i]))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Only NotReachable counts as offline, so carrier and local-network reachability both return
    /// true.
    /// </summary>
    public bool NetworkReachable()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }
        return true;
    }

    private Yodo1U3dUser gameUser;

    /// <summary>
    /// On success with a non-null user, it stores and submits the user and then asks anti-addiction
    /// to verify certification. ContinueGame calls Online, which loads scene 1 on success. EndGame
    /// sets IsForceExit, so regaining focus repeats the exit alert. A failed event or a null user
    /// shows an alert that returns to scene 0.
    /// </summary>
    private void LoginDelegate(Yodo1Unity.Yodo1U3dConstants.AccountEvent accountEvent, Yodo1U3dUser user)
    {
        if (accountEvent == Yodo1Unity.Yodo1U3dConstants.AccountEvent.Success)
        {
            if (user != null)
            {
                Debug.Log("[yodo1-games-sdk] login success, " + user.toJson());
                gameUser = user;
                //游戏无法区分游客与账户转换时的用户，建议可以通过从游客注销到登录的回调方法中判断，如果当前时游客假登录，在游戏中做好提示。
                Yodo1U3dAccount.SubmitUser(gameUser);
                Yodo1U3dAntiAddiction.VerifyCertificationInfo(gameUser.UserId, (Yodo1U3dEventAction eventAction) =>
                {
                    // 需要拉起实名制
                    if (eventAction == Yodo1U3dEventAction.ContinueGame)
                    {
                        Debug.LogFormat("IsGuestUser = {0}", Yodo1U3dAntiAddiction.IsGuestUser());
                        Online();
                    }
                    else if (eventAction == Yodo1U3dEventAction.EndGame)
                    {
                        Debug.Log("[yodo1-games-sdk] 需要停止游戏...");
                        ForceExitMsg = "认证失败，退出游戏...";
                        IsForceExit = true;
                        Yodo1U3dUtils.ShowAlert("提示", ForceExitMsg, "确定", string.Empty, string.Empty, this, AlertExitGameDelegate);
                    }
                });

            }
            else
            {
                Debug.Log("[yodo1-games-sdk] user data disorder");
                Yodo1U3dUtils.ShowAlert("提示", "用户数据异常，请重新登录", "确定", string.Empty, string.Empty, this, AlertLoginFailDelegate);
            }
        }
        else
        {
            Debug.Log("[yodo1-games-sdk] login failed");
            Yodo1U3dUtils.ShowAlert("提示", "登录失败，请重新登录", "确定", string.Empty, string.Empty, this, AlertLoginFailDelegate);
        }

    }

    /// <summary>
    /// Only a successful result loads scene 1. A failed result is logged and the current scene
    /// stays.
    /// </summary>
    private void Online()
    {
        Yodo1U3dAntiAddiction.Online(delegate (bool result, string content)
        {
            Debug.LogFormat("Online result = {0}, content = {1}", result, content);
            if (result)
            {
                GameContinue();
            }
        });
    }

    /// <summary>
    /// Logs the result of reporting the player offline; a success triggers no further step.
    /// </summary>
    private void Offline()
    {
        Yodo1U3dAntiAddiction.Offline(delegate (bool result, string content)
        {
            Debug.LogFormat("Offline result = {0}, content = {1}", result, content);
            if (result)
            {

            }
        });
    }

    /// <summary>
    /// Returns to scene 0 unless it is already active, so a logout from the start scene does not
    /// reload it. Failure only shows an alert with no button callback.
    /// </summary>
    private void LogoutDelegate(Yodo1Unity.Yodo1U3dConstants.AccountEvent accountEvent)
    {
        if (accountEvent == Yodo1Unity.Yodo1U3dConstants.AccountEvent.Success)
        {
            Debug.Log("[yodo1-games-sdk] Logout success");
            if (SceneManager.GetActiveScene().buildIndex != 0)
                SceneManager.LoadScene(0);
        }
        else if (accountEvent == Yodo1Unity.Yodo1U3dConstants.AccountEvent.Failed)
        {
            Yodo1U3dUtils.ShowAlert("提示", "注销失败，请重新尝试", "确定", string.Empty, string.Empty, this, null);
        }
    }

    /// <summary>
    /// 重新登录
    /// </summary>
    private void AlertLoginFailDelegate(string _msg)
    {
        // Reloads the start scene so the login flow can begin again.
        SceneManager.LoadScene(0);
    }


    #region 防沉迷回调
    /// <summary>
    /// A result code of 1 tags under-age consent and enters the game after a 1 s delay, which
    /// ForceExitGameTips can cancel. A code of 2 forces UserAge to 1 and enters at once. Any other
    /// code stores the age and does nothing else.
    /// </summary>
    private void IndentifyUserDelegate(int reslutCode, Yodo1U3dImpubicProtect.Indentify indentify, Yodo1U3dImpubicProtect.VerifiedStatus verifiedStatus, int age)
    {
        Debug.Log(string.Format("[yodo1-games-sdk] IndentifyUserDelegate, reslutCode:{0}, indentify:{1}, verifiedStatus:{2},age:{3}", reslutCode, indentify.ToString(), verifiedStatus.ToString(), age));
        UserAge = age;

        if (reslutCode == 1)
        {
            //渠道方要求数据收集
            Yodo1U3dSDK.SetTagForUnderAgeOfConsent(true);
            //进入游戏场景
            Invoke("GameContinue", 1f);
        }
        else if (reslutCode == 2)
        {
            UserAge = 1;
            GameContinue();
        }
    }

    /// <summary>
    /// 防沉迷剩余游戏时间回调
    /// </summary>
    private void RemainTimeTipsDelegate(string title, string content)
    {
        // Even this informational notice leads into the SDK exit flow when the player confirms it.
        Debug.Log(string.Format("[yodo1-games-sdk] RemainTimeTipsDelegate, title:{0}, content:{1}", title, content));
        Yodo1U3dUtils.ShowAlert("提示", content, "确定", string.Empty, string.Empty, this, AlertExitGameDelegate);
    }

    /// <summary>
    /// Hands control to the SDK exit dialog. The app quits only if exitCallback receives code "1".
    /// </summary>
    void AlertExitGameDelegate(string _msg)
    {
        Yodo1U3dUtils.exit(Instance, exitCallback);
    }

    /// <summary>
    /// Scene 1 is the game scene reached after login, certification and going online.
    /// </summary>
    private void GameContinue()
    {
        SceneManager.LoadScene(1);
    }

    /// <summary>
    /// 查询剩余时间
    /// </summary>
    public void QueryRemainingTime()
    {
        // The result only reaches ConsumePlaytimeDelegate, which logs it.
        Yodo1U3dImpubicProtect.QueryPlaytime(ConsumePlaytimeDelegate);
    }

    /// <summary>
    /// 实时返回剩余游戏时间
    /// </summary>
    private void ConsumePlaytimeDelegate(long playedTime, long remainingTime)
    {
        Debug.Log(string.Format("[yodo1-games-sdk] ConsumePlaytimeDelegate, playedTime:{0}, remainingTime:{1}", playedTime, remainingTime));
    }

    /// <summary>
    /// 剩余游戏时间归零，退出游戏
    /// </summary>
    private void PlaytimeOverDelegate(int resultCode, string msg, long playedTime)
    {
        // Routes the same way as the EndGame time-limit notice: it stores the message and either
        // waits for play to stop or prompts immediately.
        Debug.Log(string.Format("[yodo1-games-sdk] PlaytimeOverDelegate, resultCode:{0}, msg:{1}, playedTime: {2}", resultCode, msg, playedTime));
        ForceExitMsg = msg;
        if (SkiGameManager.Instance != null)
        {
            if (SkiGameManager.Instance.Started)
            {
                InvokeRepeating("CheckGameState", 0f, 0.3f);
            }
            else
            {
                ForceExitGameTips();
            }
        }
        else
        {
            ForceExitGameTips();
        }
    }

    /// <summary>
    /// Runs every 0.3 s while a started run is in progress and stops its own repetition before
    /// showing the prompt, so the alert appears once.
    /// </summary>
    void CheckGameState()
    {
        if (SkiGameManager.Instance.NotPlaying)
        {
            CancelInvoke("CheckGameState");
            ForceExitGameTips();
        }
    }

    /// <summary>
    /// IsForceExit is set first so that OnApplicationFocus re-shows the prompt after the app
    /// regains focus. Cancelling a pending GameContinue stops a delayed scene 1 load from following
    /// the exit prompt.
    /// </summary>
    void ForceExitGameTips()
    {
        IsForceExit = true;
        CancelInvoke("GameContinue");
        Yodo1U3dUtils.ShowAlert("提示", ForceExitMsg, "确定", string.Empty, string.Empty, this, AlertForceExitTipsButtonDelegate);
    }

    /// <summary>
    /// Loads scene 0 before starting the SDK exit, so if the player declines the exit they are left
    /// in the start scene.
    /// </summary>
    private void AlertForceExitTipsButtonDelegate(string msg)
    {
        if (SceneManager.GetActiveScene().buildIndex != 0)
        {
            SceneManager.LoadScene(0);
        }
        Yodo1U3dUtils.exit(Instance, exitCallback);
    }

    /// <summary>
    /// 获取防沉迷配置信息
    /// </summary>
    public void QueryImpubicProtectConfig()
    {
        // Only logs the returned configuration as JSON.
        Yodo1U3dImpubicProtect.QueryImpubicProtectConfig(delegate (int resultCode, string msg, Yodo1U3dImpubicProtectConfig config)
        {
            Debug.Log(string.Format("[yodo1-games-sdk] QueryImpubicProtectConfig, resultCode:{0}, msg:{1}, config:{2}", resultCode, msg, config.GetJsonString()));
        });
    }

    /// <summary>
    /// 验证支付
    /// </summary>
    public void VerifyPaymentAmount(double price)
    {
        // The price goes to anti-addiction in yuan with currency CNY. On approval, the product
        // bought is Instance.currentProductId as it stands when the callback fires, which is the
        // id stored by the latest Pay or PayForGift call. A refusal shows the reason, and its OK
        // reports "pay_fail,".
        var currency = "CNY";
        Yodo1U3dAntiAddiction.VerifyPurchaseYuan(price, currency, delegate (bool isAllow, string content)
        {
            Debug.LogFormat("VerifyPurchase isAllow = {0}, context = {1}", isAllow, content);
            if (isAllow)
            {
                //待计费点通过计费检查后，开始支付计费
                Yodo1U3dPayment.Purchase(Instance.currentProductId, Yodo1Unity.Yodo1U3dConstants.PayType.PayTypeChannel, null);
            }
            else
            {
                Yodo1U3dUtils.ShowAlert("提醒", content, "确定", string.Empty, string.Empty, this, AlertPayFailDelegate);
            }

        });
    }

    /// <summary>
    /// Applies the same approval rule as the callback inside VerifyPaymentAmount, taking a plain
    /// bool and message.
    /// </summary>
    private void VerifyPaymentDelegate(bool resultCode, string msg)
    {
        if (resultCode)
        {
            //待计费点通过计费检查后，开始支付计费
            Yodo1U3dPayment.Purchase(Instance.currentProductId, Yodo1Unity.Yodo1U3dConstants.PayType.PayTypeChannel, null);
        }
        else
        {
            Yodo1U3dUtils.ShowAlert("提醒", msg, "确定", string.Empty, string.Empty, this, AlertPayFailDelegate);
        }
    }

    /// <summary>
    /// Lets subscribers unlock their pay flow with "pay_fail,". Nothing happens when goCall has no
    /// subscribers.
    /// </summary>
    private void AlertPayFailDelegate(string msg)
    {
        if (goCall != null)
            goCall(PAY_FAIL + ",");
    }

    /// <summary>
    /// 丢失订单回调
    /// </summary>
    private void LossOrderIdPurchasesDelegate(bool success, List<Yodo1U3dProductData> products)
    {
        // Grants one of each returned product through ItemManager and logs each id at error level.
        // Nothing is granted when success is false or the list is null.
        if (success && products != null)
        {
            foreach (Yodo1U3dProductData product in products)
            {
                ItemManager.Instance.RedeemCodeAddItem(product.ProductId, 1);
                Debug.LogError("Loss Order productId:" + product.ProductId);
            }
        }
    }

    /// <summary>
    /// 恢复丢失订单
    /// </summary>
    private void RestorePurchasesDelegate(bool success, List<Yodo1U3dProductData> products)
    {
        // Grants one of each restored product, under the same success and non-null conditions as
        // the lost-order handler.
        if (success && products != null)
        {
            foreach (Yodo1U3dProductData product in products)
            {
                ItemManager.Instance.RedeemCodeAddItem(product.ProductId, 1);
            }
        }
    }

    #endregion

    #region YodoAd相关回调


    private void InterstitialAdDelegate(Yodo1Ads.Yodo1U3dAdsConstants.AdEvent adEvent, string error)
    {
        Debug.Log("dbg------InterstitialAdDelegate--adEvent:-----" + adEvent);
    }


    private void SplashAdvertDelegate(Yodo1Ads.Yodo1U3dAdsConstants.AdEvent adEvent)
    {
        Debug.Log("yodo1sdk------SplashAdvertDelegate--adEvent:-----" + adEvent);
    }


    /// <summary>
    /// One-shot callback stored by ShowVideoAd. It is cleared after one invocation, so each show
    /// reports at most once.
    /// </summary>
    private static System.Action<bool> VideoADCallback;
    private void RewardVideoDelegate(Yodo1Ads.Yodo1U3dAdsConstants.AdEvent adEvent, string error)
    {
        Debug.Log("yodo1sdk------RewardVideoDelegate--adEvent:-----" + adEvent);
        switch (adEvent)
        {
            // A finished video reports true. Click and show-success events are ignored, and any
            // other event reports false.
            case Yodo1Ads.Yodo1U3dAdsConstants.AdEvent.AdEventFinish:
                if (VideoADCallback != null)
                {
                    VideoADCallback(true);
                    VideoADCallback = null;
                }
                break;

            case Yodo1Ads.Yodo1U3dAdsConstants.AdEvent.AdEventClick:
            case Yodo1Ads.Yodo1U3dAdsConstants.AdEvent.AdEventShowSuccess:
                //do nothing here
                break;
            default:
                if (VideoADCallback != null)
                {
                    VideoADCallback(false);
                    VideoADCallback = null;
                }
                break;
        }
    }

    private void NativeAdDelegate(Yodo1Ads.Yodo1U3dAdsConstants.AdEvent adEvent)
    {
        Debug.Log("dbg------NativeAdDelegate--adEvent:-----" + adEvent);
    }
    #endregion YodoAd相关回调

    #region Payment
    /// <summary>
    /// Shared by the time-limit, playtime-over and login EndGame paths, and shown by every
    /// forced-exit alert.
    /// </summary>
    private static string ForceExitMsg = string.Empty;
    internal string currentProductId;

    /// <summary>
    /// Reports through goCall first, then sends the receipt to anti-addiction. Any status other
    /// than PaySuccess reports "pay_fail," and asks the SDK to query lost orders.
    /// </summary>
    private void PurchaseDelegate(Yodo1Unity.Yodo1U3dConstants.PayEvent status, string orderId, string channelOrderId, string productId, string extra, Yodo1Unity.Yodo1U3dConstants.PayType payType)
    {
        Debug.Log("status : " + status + ",productId : " + productId + ", orderId : " + orderId + "，payType：" + payType);
        if (status == Yodo1Unity.Yodo1U3dConstants.PayEvent.PaySuccess)
        {
            //获取物品
            if (goCall != null)
                goCall(PAY_SUCCESS + "," + orderId);
            else
            {
                Debug.LogError("Pay Success but game callback is null");
            }
            // productId must be a key in productData, or the indexer throws. The price is
            // multiplied by 100, for example 6 becomes 600.
            Yodo1U3dAntiAddiction.ReportProductReceipt(productId, (Yodo1U3dProductType)productData[productId].ProductType, productData[productId].Price * 100, productData[productId].Currency, orderId);
        }
        else
        {
            if (goCall != null)
                goCall(PAY_FAIL + ",");

            //查询丢失订单
            Debug.LogError("----query lose order----");
            Yodo1U3dPayment.QueryLossOrder();
        }
    }
    #endregion
    #region VIVO
    /// <summary>
    /// Removing the handler before adding it leaves ItemManager subscribed exactly once. payType is
    /// set to Other, and the current product is paid again after one second.
    /// </summary>
    public void vivoCallBack()
    {
        goCall -= ItemManager.Instance.PayCallback;
        goCall += ItemManager.Instance.PayCallback;
        payType = PayType.Other;
        StartCoroutine(payFailCallChannel(currentProductId));
    }
    #endregion

    #region 兑换码
    /// <summary>
    /// Holds a single pending caller; a second VerifyActivationCode call before the reply replaces
    /// the first.
    /// </summary>
    private System.Action<Yodo1U3dActivationCodeData> activationCodeCallback;

    /// <summary>
    /// The callback is cleared after use, so later verify replies without a new request are only
    /// logged.
    /// </summary>
    private void ActivityVerifyDelegate(Yodo1U3dActivationCodeData data)
    {
        Debug.Log("reward:" + data.Rewards);
        if (activationCodeCallback != null)
        {
            activationCodeCallback(data);
            activationCodeCallback = null;
        }
    }

    /// <summary>
    /// 兑换码验证
    /// </summary>
    /// <param name="_activationCode"></param>
    public void VerifyActivationCode(string _activationCode, Action<Yodo1U3dActivationCodeData> _callback)
    {
        activationCodeCallback = _callback;
        Yodo1U3dUtils.VerifyActivationCode(_activationCode);
    }

    public static bool isFromRedeemCode = false;
    #endregion
    internal bool unlockAllTheProps = false;

    /// <summary>
    /// vivo渠道支付失败执行重试支付
    /// </summary>
    IEnumerator payFailCallChannel(string _productid)
    {
        // Waits 1 s, then calls Pay. After that it resets payType to Message unless channel pay is
        // on, and reading IsUseChannelPay may itself set payType to Other.
        yield return new WaitForSeconds(1.0f);
        Pay(_productid);

        if (!IsUseChannelPay)
        {
            payType = PayType.Message;
        }
    }


    /// <summary>
    /// 通过开关key获取开关状态
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static bool GetSwitchByKey(string key)
    {
        // A missing key falls back to "off". After dots become underscores, only the exact,
        // case-sensitive value "on" returns true.
        string result = Yodo1U3dUtils.StringParams(key, "off");
        result = result.Replace('.', '_');
        if (!string.IsNullOrEmpty(result) && result.Equals(ON_VALUE))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 通过KEY获取对应开关的值
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static string GetSwitchByKeyValue(string key)
    {
        // Null and empty values both become string.Empty, so callers never receive null.
        string result = Yodo1U3dUtils.StringParams(key, null);
        if (string.IsNullOrEmpty(result))
        {
            return string.Empty;
        }
        return result;
    }

    /// <summary>
    /// True only for the three listed channel codes, matched exactly.
    /// </summary>
    public static bool isShowMoreGame()
    {
        string channel = Yodo1U3dUtils.GetPublishChannelCode();
        if (channel.Equals("CMCC") || channel.Equals("CT") || channel.Equals("CU"))
        {
            return true;
        }
        return false;
    }

    public static void ShowMoreGame()
    {
        Yodo1U3dUtils.ShowMoreGame();
    }

    /// <summary>
    /// When the flag on SkiGameManager is set, an interstitial is requested before the SDK exit
    /// dialog opens.
    /// </summary>
    public void ShowExitGame()
    {
        if (SkiGameManager.Instance.m_isShowAd_Exit)
        {
            Debug.Log("游戏退出广告展示");
            showInterstitialAd();
        }

        
        Yodo1U3dUtils.exit(Instance, exitCallback);
    }

    private void exitCallback(string msg)
    {
        // Expects a JSON object with a "code" field. Example: {"code":"1"} gives code "1" and
        // quits, while any other code leaves the game running.
        Dictionary<string, object> values = (Dictionary<string, object>)JSONObject.Deserialize(msg);
        string code = values["code"].ToString();
        Debug.Log("exitCallback, msg = " + code);
        if (code.Equals("1"))
        {
            Application.Quit();
        }
    }

    /// <summary>
    /// 请求SDK支付
    /// </summary>
    /// <param name="_productId"></param>
    public static void Pay(string _productId)
    {
        // When offline, the pay-fail alert is shown, and confirming it raises "pay_fail,".
        if (!Instance.NetworkReachable())
        {
            Yodo1U3dUtils.ShowAlert("提醒", "没有网络连接", "确定", string.Empty, string.Empty, Instance, Instance.AlertPayFailDelegate);
            return;
        }
        // Stored before verification because the approval callback reads currentProductId instead
        // of receiving the id.
        Instance.currentProductId = _productId;
        if (Instance.productData.ContainsKey(_productId))
        {
            Instance.VerifyPaymentAmount(Instance.productData[_productId].Price);
        }
        else
        {
            Yodo1U3dUtils.ShowAlert("Warning", "没有查询到此物品", "Ok", string.Empty, string.Empty, Instance, Instance.AlertPayFailDelegate);
        }

        Debug.Log("_productId: " + _productId + " payType: " + payType);
    }

    /// <summary>
    /// Each product is added under its id with Dictionary.Add, so ids in a reply must be unique and
    /// not already present.
    /// </summary>
    private void RequestProductsInfoDelegate(bool success, List<Yodo1U3dProductData> products)
    {
        if (products != null)
        {
            foreach (Yodo1U3dProductData product in products)
            {
                productData.Add(product.ProductId, product);
            }
        }
    }

    private void SendGoodsOverDelegate(bool success, string error)
    {
        if (success)
        {
            Debug.Log("[yodo1-games-sdk] 发货发送成功！");
        }
        else
        {
            Debug.Log("[yodo1-games-sdk] 发货发送失败！" + error);
        }
    }


    private void SendGoodsFailDelegate(bool success, string error)
    {
        if (success)
        {
            Debug.Log("[yodo1-games-sdk] 发货失败发送成功！");
        }
        else
        {
            Debug.Log("[yodo1-games-sdk] 发货失败发送失败！" + error);
        }
    }

    /// <summary>
    /// 请求SDK支付
    /// </summary>
    /// <param name="_productId"></param>
    public static void PayForGift(string _productId)
    {
        // Follows the same path as Pay (network check, id stored, price verified) but does not log
        // the pay type.
        if (!Instance.NetworkReachable())
        {
            Yodo1U3dUtils.ShowAlert("提醒", "没有网络连接", "确定", string.Empty, string.Empty, Instance, Instance.AlertPayFailDelegate);
            return;
        }
        Instance.currentProductId = _productId;
        if (Instance.productData.ContainsKey(_productId))
        {
            Instance.VerifyPaymentAmount(Instance.productData[_productId].Price);
        }
        else
        {
            Yodo1U3dUtils.ShowAlert("Warning", "没有查询到此物品", "Ok", string.Empty, string.Empty, Instance, Instance.AlertPayFailDelegate);
        }
    }



    public static void EventWithJson(string _event, string label)
    {
        Yodo1U3dAnalytics.customEvent(_event, null);
    }

    public static string getChannelName()
    {
        return Yodo1U3dUtils.GetPublishChannelCode();
    }

    public static void showInterstitialAd()
    {
        Yodo1U3dAds.ShowInterstitial();
    }

    public static bool VideoIsReady()
    {
        return Yodo1U3dAds.VideoIsReady();
    }

    public static void ShowVideoAd(Action<bool> _callback)
    {
        // Replaces any pending callback, so only the latest caller learns the result of the video.
        VideoADCallback = _callback;
        Yodo1U3dAds.ShowVideo();
    }
    public string GetTermsLink()
    {
        return Yodo1U3dUtils.getTermsLink();
    }

    public string GetPolicyLink()
    {
        return Yodo1U3dUtils.getPolicyLink();
    }

    private static int UserAge;

    /// <summary>
    /// When focus returns during a forced exit, the exit alert is shown again after 1 s. Losing
    /// focus cancels that pending alert so it does not fire in the background.
    /// </summary>
    private void OnApplicationFocus(bool focus)
    {
        if (focus && IsForceExit)
        {
            Invoke("ForceExitGame", 1.0f);
        }
        else if (!focus)
        {
            CancelInvoke("ForceExitGame");
        }
    }

    /// <summary>
    /// Set by ForceExitGameTips and by the login EndGame branch. Nothing in this class resets it to
    /// false.
    /// </summary>
    public static bool IsForceExit = false;

    void ForceExitGame()
    {
        Yodo1U3dUtils.ShowAlert("提示", ForceExitMsg, "确定",string.Empty,string.Empty,this, AlertExitGameDelegate);
    }
}
