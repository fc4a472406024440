/*
 * Checks that Game.Boot ends on the login scene with the contract popup under Canvas/top. It
 * checks both a normal boot and one where ServerManager.urlHead points at an address with no
 * server behind it.
 */
using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void BootEndsOnLoginWithTheAgreementShown()
    {
        Game.Boot();
        Assert.NotNull(Game.Find("Canvas/scene/LoginCtl").GetComponent<LoginCtl>());
        Assert.NotNull(Game.Find("Canvas/top/Contract").GetComponent<PopContractCtl>());
    }

    [Fact]
    public void BootWithNoServerStillEndsOnLogin()
    {
        ServerManager.urlHead = "http://127.0.0.1:1";
        try
        {
            Game.Boot();
            Assert.NotNull(Game.Find("Canvas/scene/LoginCtl").GetComponent<LoginCtl>());
            Assert.NotNull(Game.Find("Canvas/top/Contract"));
        }
        finally { ServerManager.urlHead = null; }
    }
}
