/*
 * Stores itself in the static Instance on Awake and handles the agreement result: when updated, it
 * shows an alert carrying the terms and privacy links from the SDK manager and calls its Login
 * once the button is pressed; otherwise it calls Login straight away.
 */
using UnityEngine;
using Yodo1Unity;

/// <summary>
/// Launch scene: asks the player to accept an updated agreement, then logs in.
/// </summary>
public class UCLauncher : MonoBehaviour
{
    public static UCLauncher Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void AgreementUpdate(bool isUpdate)
    {
        if (isUpdate)
        {
            string content = string.Format("请阅读并同意《用户协议》{0} 和《隐私政策》{1}", Yodo1SDKManager.Instance.GetTermsLink(), Yodo1SDKManager.Instance.GetPolicyLink());
            Yodo1U3dUtils.ShowAlert("用户协议和隐私政策", content, "同意", string.Empty, string.Empty, this, AlertAgreeDelegate);
        }
        else
        {
            Yodo1SDKManager.Instance.Login(string.Empty);
        }
    }

    private void AlertAgreeDelegate(string _msg)
    {
        Yodo1SDKManager.Instance.Login(string.Empty);
    }
}
