/*
 * Covers the launch path from the agreement alert through channel login to the game scene, plus
 * the alerts and scene changes when a step fails. Each test changes one reset setting before
 * calling Start, such as the channel, reachability, login outcome or play time. It then reads
 * TopAlert, the active build index or the submitted user. Build index 0 is the start scene and 1
 * is the game scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Yodo1.AntiAddiction;
using Yodo1Unity;

public class StartTests : Launch
{
    [Fact]
    public void StartReachesGameSceneOnceAgreementIsConfirmed()
    {
        // Without confirming, the scene stays at index 0 and the top alert carries both the terms
        // value and the policy value.
        Start(confirmAgreement: false);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Contains(Yodo1U3dUtils.TermsLink, TopAlert);
        Assert.Contains(Yodo1U3dUtils.PolicyLink, TopAlert);

        Yodo1U3dUtils.PressAlertButton();

        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        // Once confirmed, the reset channel code and the device id, joined by a dash, are
        // submitted as the user id.
        Assert.Equal("HUAWEI-" + Yodo1U3dUtils.DeviceId, Yodo1U3dAccount.SubmittedUser.UserId);
    }

    [Fact]
    public void SecondManagerDestroysItself()
    {
        Start();
        Yodo1SDKManager first = Yodo1SDKManager.Instance;
        GameObject second = new GameObject();

        // The new manager finds Instance already set and destroys its own GameObject. Unity's
        // overloaded == makes a destroyed object compare equal to null, which the second assertion
        // relies on.
        second.AddComponent<Yodo1SDKManager>();

        Assert.Same(first, Yodo1SDKManager.Instance);
        Assert.True(second == null);
    }

    [Theory]
    [InlineData("UC", false)]
    [InlineData("OPPO", true)]
    public void LoginByDeviceOnUcAndByChannelElsewhere(string channel, bool byChannel)
    {
        Yodo1U3dUtils.ChannelCode = channel;
        Start();
        // The first case submits the bare device id, and the second prefixes the channel code and
        // a dash.
        string expected = byChannel ? channel + "-" + Yodo1U3dUtils.DeviceId : Yodo1U3dUtils.DeviceId;
        Assert.Equal(expected, Yodo1U3dAccount.SubmittedUser.UserId);
    }

    [Fact]
    public void OfflineLoginAlertsAndQuitsOncePressed()
    {
        Application.internetReachability = NetworkReachability.NotReachable;
        Start();
        Assert.Equal("没有网络连接，请打开网络后重新启动游戏。", TopAlert);

        // Pressing the offline alert quits the application and leaves the start scene active.
        Yodo1U3dUtils.PressAlertButton();

        Assert.True(Application.QuitCalled);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void CancelledLoginAlertLoadsStartScene()
    {
        Yodo1U3dAccount.ChannelLoginCancelled = true;
        // Starting from scene 2 shows that pressing the alert loads scene 0 rather than staying on
        // the current scene.
        SceneManager.LoadScene(2);
        Start();
        Assert.Equal("登录失败，请重新登录", TopAlert);

        Yodo1U3dUtils.PressAlertButton();

        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void LoginWithoutUserAlertsUserDataError()
    {
        Yodo1U3dAccount.LoginWithoutUser = true;
        Start();

        Assert.Equal("用户数据异常，请重新登录", TopAlert);
    }

    [Fact]
    public void CertificationEndGameForcesExit()
    {
        // A play time of 0 ends the game during startup. The force-exit flag is set, the alert is
        // shown and the start scene stays active.
        Yodo1U3dAntiAddiction.PlayTime = 0f;
        Start();

        Assert.True(Yodo1SDKManager.IsForceExit);
        Assert.Equal("认证失败，退出游戏...", TopAlert);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void LogoutFromGameSceneLoadsStartScene()
    {
        Start();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);

        // Logging out of the channel while scene 1 is active returns to scene 0.
        Yodo1U3dAccount.LogoutFromChannel();

        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void SpriteNodeKeyCopiesLocalPositionAndRotation()
    {
        GameObject node = new GameObject();
        node.transform.localPosition = new Vector3(1f, 2f, 3f);
        // This quaternion has unit length, since 0.36 + 0.64 = 1, so the exact value should come
        // back unchanged.
        node.transform.localRotation = new Quaternion(0f, 0.6f, 0f, 0.8f);

        SpriteNodeKey key = new SpriteNodeKey(node.transform);

        Assert.Equal(new Vector3(1f, 2f, 3f), key.pos);
        Assert.Equal(new Quaternion(0f, 0.6f, 0f, 0.8f), key.rot);
    }
}
