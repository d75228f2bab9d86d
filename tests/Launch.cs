/*
 * Shared base for the test classes, resetting all the static state that the tests read. The static
 * constructor hooks the message list onto the manager's outgoing calls once. Each constructor then
 * restores every static host setting the tests touch. Start builds the launcher object the tests
 * drive. Because this state is static, the assembly attribute below stops xUnit from running test
 * classes in parallel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Yodo1.AntiAddiction;
using Yodo1Ads;
using Yodo1Unity;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Puts the host settings back to a first launch, then starts the launch scene as the example does.
/// </summary>
public abstract class Launch
{
    protected GameObject launcher;
    /// <summary>
    /// Collects every message sent through goCall, in order. The constructor clears it so each test
    /// sees only its own messages.
    /// </summary>
    protected static readonly List<string> told = new List<string>();

    static Launch()
    {
        // A static constructor runs once, so there is a single subscription. Subscribing per
        // instance would record each message several times.
        Yodo1SDKManager.goCall += told.Add;
    }

    protected Launch()
    {
        // Removes a manager left over from an earlier test. Otherwise the new launcher's manager
        // would be the second one and would destroy itself.
        if (Yodo1SDKManager.Instance != null)
        {
            Object.Destroy(Yodo1SDKManager.Instance.gameObject);
        }
        Yodo1SDKManager.IsForceExit = false;
        SceneManager.LoadScene(0);
        Application.QuitCalled = false;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Yodo1U3dUtils.ChannelCode = "HUAWEI";
        Yodo1U3dUtils.OnlineParams.Clear();
        Yodo1U3dUtils.Alerts.Clear();
        Yodo1U3dAccount.ChannelLoginCancelled = false;
        Yodo1U3dAccount.LoginWithoutUser = false;
        Yodo1U3dAds.VideoLoads = true;
        SkiGameManager.Instance = null;
        Yodo1U3dAntiAddiction.PlayTime = 5400f;
        told.Clear();
        Yodo1U3dAntiAddiction.Receipts.Clear();
        Yodo1U3dPayment.WillPay = false;
        Yodo1U3dPayment.PaidProducts.Clear();
        Yodo1U3dPayment.LostOrders.Clear();
        Yodo1U3dPayment.Products.Clear();
        // The tests rely on these two products: coin at 6 for the success cases and vip at 68 for
        // the price-limit case.
        Yodo1U3dPayment.Products.Add(new Yodo1U3dProductData { ProductId = "coin", Price = 6, Currency = "CNY" });
        Yodo1U3dPayment.Products.Add(new Yodo1U3dProductData { ProductId = "vip", Price = 68, Currency = "CNY" });
    }

    protected void Start(bool confirmAgreement = true)
    {
        launcher = new GameObject();
        launcher.AddComponent<UCLauncher>();
        launcher.AddComponent<ItemManager>();
        launcher.AddComponent<Yodo1SDKManager>();
        // Pressing the button answers the agreement alert shown on start. Tests that inspect that
        // alert pass false.
        if (confirmAgreement)
        {
            Yodo1U3dUtils.PressAlertButton();
        }
    }

    /// <summary>
    /// Returns the message of the last alert in the list, which is the one most recently shown.
    /// </summary>
    protected static string TopAlert => Yodo1U3dUtils.Alerts[Yodo1U3dUtils.Alerts.Count - 1].Message;
}
