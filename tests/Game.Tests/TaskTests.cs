using System;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using static Game.Tests.ShopTests;

namespace Game.Tests
{
    // Tasks and rank lists from the host's start against the server stand-in.
    public class TaskTests
    {
        /// <summary>
        /// Any ArgumentException from Run becomes an empty string, so the Contains checks return
        /// false instead of throwing.
        /// </summary>
        static string Shown(HostApp app, string path) { try { return app.Run("show " + path); } catch (ArgumentException) { return ""; } }

        [Fact]
        public void TasksBadgeListClaimAndUnfinishedCannotBeClaimed()
        {
            // a new process has no task list yet (an account switch in an earlier test leaves an empty one, which stops the request)
            TaskDataManager.getInstance().allTaskDataList = null;
            using (HostApp app = Hall(out string name))
            {
                Until(app, () => Shown(app, "taskHint").Contains("number label=\"1\""), "hall badge");
                BaseConfig.Instance().taskShowTask();
                Until(app, () => Shown(app, "task/main/content_dayTask").Contains("每日对局"), "day tasks");
                // The rows are the day-task list's children in order: row 0 is claimable, and row
                // 1 shows no progress yet.
                var rows = HostApp.Find("task/main/content_dayTask").transform.Cast<Transform>().ToList();
                Assert.Equal("进行中\n0/3", rows[1].Find("process").GetComponent<UILabel>().text);
                Assert.False(rows[1].Find("GetButton").gameObject.activeSelf);
                Assert.Equal(2, HostApp.Find("task/main/content_lifeTask").transform.childCount);
                // The balance is read before clicking, so the check below needs the server to have
                // added exactly 1000.
                int coins = Srv().Accounts[name].Money;
                UICamera.Click(rows[0].Find("GetButton").gameObject);
                Until(app, () => Shown(app, "task/prizeMessageObject").Contains("恭喜获得 1000金币"), "prize");
                Assert.True(rows[0].Find("hasGet").gameObject.activeSelf);
                Assert.Equal(coins + 1000, Srv().Accounts[name].Money);
                // This server command, with these arguments, has to make row 1's claim button
                // appear without reopening the screen.
                Srv().Command("task " + name + " 102 3");
                Until(app, () => rows[1].Find("GetButton").gameObject.activeSelf, "finished task pushed");
            }
        }

        [Fact]
        public void RankListsShowOwnRowFirstAllRowsOfLongListsAndUseTheCache()
        {
            // Accounts are added only up to 20, so a server that already holds more is left as it
            // is.
            for (int i = Srv().Accounts.Count; i < 20; i++) Srv().AddAccount("rank" + i, "123456", "玩家" + i);
            Srv().Command("rankrefresh");   // an earlier test's list (fewer accounts) may still be in the process's cache
            using (HostApp app = Hall(out string name))
            {
                UIRankList.Show(0);
                Until(app, () => Application.loadedLevelName == "RankList", "rank scene");
                // For example, with 20 accounts listed is 20, rows is 22, and the wait below needs
                // at least 23 children, since ItemTpl itself sits under the same parent.
                int listed = Math.Min(Srv().Accounts.Count, 50); // the client asks for 50 rows
                int rows = listed + 2;   // the title, my own row, then every account listed
                Until(app, () => HostApp.Find("RankList/Pages/gold/ItemTpl").transform.parent.childCount >= rows + 1, "gold rows");
                Assert.True(RankListData.Instance.GoldRank[0].IsSelf);
                Assert.Equal(name, RankListData.Instance.GoldRank[0].UserName);
                // GoldRank holds the own row plus every listed account, but not the title.
                Assert.Equal(listed + 1, RankListData.Instance.GoldRank.Count);
                app.Run("click RankList/Tabs/record");
                Until(app, () => Shown(app, "RankList/Pages/record").Contains("DataWinRate"), "record rows");
                // This is the baseline for the wait after the second open, which needs at least
                // two more.
                int asked = Count(8, 1);
                BaseConfig.Instance().EnterShop();
                app.Run("wait 0.5");
                UIRankList.Show(0);
                Until(app, () => Count(8, 1) >= asked + 2, "second open");
                app.Run("wait 1");
                // After reopening, the list still has listed + 1 entries, so the second load did
                // not add to the first.
                Assert.Equal(listed + 1, RankListData.Instance.GoldRank.Count);
            }
        }
    }
}
