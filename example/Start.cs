using UnityEngine;
using Yodo1Unity;

// The host's part: what the engine and the publisher's services would set, then the launch scene.
Yodo1U3dUtils.ChannelCode = "HUAWEI";
Yodo1U3dUtils.OnlineParams[Yodo1SDKManager.ISOPENREDEEMCODE] = "true";
Yodo1U3dUtils.OnlineParams[Yodo1SDKManager.NoviceGiftSwitchKey] = "true";
Yodo1U3dPayment.Products.Add(new Yodo1U3dProductData { ProductId = "coin_pack_small", ProductType = 0, Price = 6, Currency = "CNY" });
Yodo1U3dPayment.Products.Add(new Yodo1U3dProductData { ProductId = "unlock_all_props", ProductType = 1, Price = 30, Currency = "CNY" });

GameObject launcher = new GameObject();
launcher.AddComponent<UCLauncher>();
launcher.AddComponent<ItemManager>();
launcher.AddComponent<Yodo1SDKManager>();

Yodo1U3dUtils.PressAlertButton();
Time.Advance(1f);
