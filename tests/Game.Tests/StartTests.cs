using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class StartTests
{
    [Fact]
    public void ReturningPlayerReachesTheMainMenu()
    {
        TestGame.Boot();
        Assert.Equal("GameMainPage", PageManager.Instance.GetCurPageName());
        Assert.Equal(39, UserRoleManager.Instance.userRoleInfo.srvData.id);
    }
}
