using OmsProtos;
using SyvaDex;

namespace FrontEnd.Tests.SyvaDex
{
    /// <summary>
    /// NorenTargetSubIdViewModel: the stored target sub-ID list of an account, fetched from the
    /// server config and saved back under the account it belongs to.
    /// </summary>
    public class NorenTargetSubIdTests
    {
        [Fact]
        public void A_fetched_list_is_saved_under_the_account_it_came_for()
        {
            var vm = new NorenTargetSubIdViewModel { AccountId = "ACC1" };

            vm.OnGetTargetSubIdList(new ConfigData { Group = "NorenTargetSubId", Name = "ACC2", Data = "S1,S2" });

            Assert.Equal(new[] { "S1", "S2" }, vm.TargetSubIdList);
            Assert.Equal("ACC2", vm.AccountId);
        }
    }
}
