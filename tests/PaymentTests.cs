/*
 * Drives purchases through the manager's static Pay. Each test then checks what the manager tells
 * on goCall, the receipts given to anti-addiction, the items granted and the stub payment lists.
 * Every test starts from the Launch reset with the agreement already confirmed. It then sets
 * WillPay, network reachability or lost orders to pick the branch under test.
 */
using UnityEngine;
using Xunit;
using Yodo1.AntiAddiction;
using Yodo1Unity;

public class PaymentTests : Launch
{
    public PaymentTests()
    {
        // xUnit builds a new instance for each test, so every test launches fresh after the base
        // reset.
        Start();
    }

    [Fact]
    public void PaidPayTellsSuccessAndReportsReceiptInFen()
    {
        Yodo1U3dPayment.WillPay = true;

        Yodo1SDKManager.Pay("coin");

        Receipt receipt = Assert.Single(Yodo1U3dAntiAddiction.Receipts);
        Assert.Equal(new[] { "pay_success," + receipt.OrderId }, told);
        Assert.Equal("coin", receipt.ProductId);
        // The price of 6 is reported as 600, a hundred times the product price.
        Assert.Equal(600, receipt.Amount);
        Assert.Equal("CNY", receipt.Currency);
    }

    [Fact]
    public void UnpaidPayTellsFailAndLostOrderGivesOneItem()
    {
        // A pending lost order is delivered even though this purchase fails. Vip gets one item,
        // coin gets none and the lost list ends empty.
        Yodo1U3dPayment.LostOrders.Add(new Yodo1U3dProductData { ProductId = "vip" });

        Yodo1SDKManager.Pay("coin");

        Assert.Equal(new[] { "pay_fail," }, told);
        Assert.Equal(1, ItemManager.Instance.items["vip"]);
        Assert.False(ItemManager.Instance.items.ContainsKey("coin"));
        Assert.Empty(Yodo1U3dPayment.LostOrders);
    }

    [Fact]
    public void UnknownProductOrNoNetworkAlertsThenTellsFail()
    {
        Yodo1SDKManager.Pay("missing");
        // An unknown id only shows an alert at first. The pay_fail message is told once the alert
        // button is pressed.
        Assert.Equal("没有查询到此物品", TopAlert);
        Assert.Empty(told);
        Yodo1U3dUtils.PressAlertButton();
        Assert.Equal(new[] { "pay_fail," }, told);

        // With no network, the alert comes before any payment. Even with WillPay set, nothing is
        // paid and a second pay_fail follows the press.
        Application.internetReachability = NetworkReachability.NotReachable;
        Yodo1U3dPayment.WillPay = true;
        Yodo1SDKManager.Pay("coin");
        Assert.Equal("没有网络连接", TopAlert);
        Yodo1U3dUtils.PressAlertButton();
        Assert.Equal(new[] { "pay_fail,", "pay_fail," }, told);
        Assert.Empty(Yodo1U3dPayment.PaidProducts);
    }

    [Fact]
    public void PriceOverLimitAlertsAndNeverBuys()
    {
        Yodo1U3dPayment.WillPay = true;

        Yodo1SDKManager.Pay("vip");

        // Vip at 68 is refused with an alert quoting its price. Nothing is bought and nothing is
        // told.
        Assert.Contains("68", TopAlert);
        Assert.Empty(Yodo1U3dPayment.PaidProducts);
        Assert.Empty(told);
    }

    [Fact]
    public void RestoredProductsGiveOneItemEach()
    {
        Yodo1U3dPayment.WillPay = true;
        Yodo1SDKManager.Pay("coin");
        Yodo1SDKManager.Pay("coin");

        // Both paid coins come back from restore at one item each, giving 2.
        Yodo1U3dPayment.RestorePurchases();

        Assert.Equal(2, ItemManager.Instance.items["coin"]);
    }

    [Fact]
    public void VivoRetryBuysLastProductAfterOneSecondAndGivesOneItem()
    {
        Yodo1SDKManager.Pay("coin");
        // The callback switches payType to Other and retries the last product after one second.
        // With WillPay false the retry also fails, which adds a second pay_fail.
        Yodo1SDKManager.Instance.vivoCallBack();
        Assert.Equal(Yodo1SDKManager.PayType.Other, Yodo1SDKManager.payType);
        Time.Advance(1f);
        Assert.Equal(new[] { "pay_fail,", "pay_fail," }, told);

        Yodo1U3dPayment.WillPay = true;
        Yodo1SDKManager.Instance.vivoCallBack();
        // At 0.5 s the retry has not run yet. Only after the full second is the coin paid, given
        // one item, and payType set to Message.
        Time.Advance(0.5f);
        Assert.Empty(Yodo1U3dPayment.PaidProducts);
        Time.Advance(0.5f);

        Assert.Equal("coin", Assert.Single(Yodo1U3dPayment.PaidProducts).ProductId);
        Assert.Equal(1, ItemManager.Instance.items["coin"]);
        Assert.Equal(Yodo1SDKManager.PayType.Message, Yodo1SDKManager.payType);
    }
}
