using System.Collections.Generic;
using System.Linq;
using Clone.Core.App.Backend;
using Clone.Core.App.Wallet;
using Clone.Core.Billionaire;
using Clone.Core.Net.CmdIO;
using Clone.Core.Net.Messages;
using Clone.Core.Net.Mock;
using Clone.Core.Net.Olympus;
using Clone.Core.Net.Wire;
using Clone.Core.Olympus;
using Xunit;

namespace Clone.Tests.Mock
{
    public class MockJobTests
    {
        /// <summary>
        /// One fixed random key serves both encrypting and checking, so the encrypted passwords
        /// repeat from run to run.
        /// </summary>
        const string Key = "1765000000";

        static ServerReply Send(MockHttpBackend backend, string path, params string[] pairs)
        {
            var query = new Dictionary<string, string>();
            // Arguments alternate name and value. An odd count reads past the end and throws.
            for (int i = 0; i < pairs.Length; i += 2) query[pairs[i]] = pairs[i + 1];
            return ServerReply.Parse(backend.Send(new HttpRequest(path, query)).Body);
        }

        static ServerReply AccountLogin(MockHttpBackend backend, string name, string pwd)
        {
            return Send(backend, "login/login.do", "loginType", "4", "createNewAccount", "0", "accountName", name,
                "randomKey", Key, "userPassword", PasswordCodec.Encrypt(pwd, Key));
        }

        [Fact]
        public void ChangePasswordRefusesAWrongOldPasswordAndTheNewOneLogsIn()
        {
            var backend = new MockHttpBackend();
            backend.AddAccount("alice", "old-pass");
            ServerReply login = AccountLogin(backend, "alice", "old-pass");
            // The same session pairs are used for both change attempts.
            string[] session = { "userId", login.Text("userId"), "userToken", login.Text("userToken") };

            ServerReply wrong = Send(backend, "account/changePassword.do", session.Concat(new[] { "randomKey", Key,
                "accountPassword", PasswordCodec.Encrypt("not-it", Key), "accountNewPassword", PasswordCodec.Encrypt("new-pass", Key) }).ToArray());
            Assert.Equal(MockAccountCodes.OldPasswordWrong, wrong.Ret);

            ServerReply right = Send(backend, "account/changePassword.do", session.Concat(new[] { "randomKey", Key,
                "accountPassword", PasswordCodec.Encrypt("old-pass", Key), "accountNewPassword", PasswordCodec.Encrypt("new-pass", Key) }).ToArray());
            Assert.True(right.Success, right.Msg);
            Assert.True(AccountLogin(backend, "alice", "new-pass").Success);
            // After the change the old password is refused.
            Assert.Equal(ServerReturnCode.MockWrongPassword, AccountLogin(backend, "alice", "old-pass").Ret);
        }

        [Fact]
        public void AGuestRegistersThenLogsInWithItsPasswordAndGetsItsHall()
        {
            var backend = new MockHttpBackend();
            // Registering returns a generated password, which the second login encrypts with the
            // same key.
            ServerReply guest = Send(backend, "login/login.do", "loginType", "0", "createNewAccount", "1", "randomKey", Key);
            Assert.True(guest.Success, guest.Msg);

            ServerReply again = Send(backend, "login/login.do", "loginType", "0", "createNewAccount", "0", "randomKey", Key,
                "userId", guest.Text("userId"), "userPassword", PasswordCodec.Encrypt(guest.Text("userPassword"), Key));
            Assert.True(again.Success, again.Msg);
            Assert.Equal(guest.Text("userId"), again.Text("userId"));

            // The first login's token was replaced by the second's.
            Assert.Equal(ServerReturnCode.UserTokenError,
                Send(backend, "login/gameLogin.do", "userId", guest.Text("userId"), "userToken", guest.Text("userToken")).Ret);
            ServerReply hall = Send(backend, "user/getHallData.do", "userId", again.Text("userId"), "userToken", again.Text("userToken"));
            Assert.True(hall.Data.TryGet("userData", out object userData));
            Assert.True(((JsonObject)userData).TryGet("JQ", out object jq));
            // The hall's JQ must match the backend wallet.
            Assert.Equal(backend.Wallet.Gold, jq);
        }

        sealed class Received : CmdIOLayer
        {
            public readonly List<NetMsg> Msgs = new List<NetMsg>();

            public Received() : base(new CmdQueue(), null) { }

            /// <summary>
            /// Only these four message types are kept, in the order they arrive.
            /// </summary>
            protected override void OnFillHandleList(HandlePacker p)
            {
                p.Handle<SitDownResDef>(Msgs.Add);
                p.Handle<ClientPlayerInfoDef>(Msgs.Add);
                p.Handle<BillionaireBaseInfoNoticeDef>(Msgs.Add);
                p.Handle<BillionaireInfoNoticeDef>(Msgs.Add);
            }
        }

        [Fact]
        public void ABillionaireSpinThroughTheMockIoDebitsTheBetAndCreditsTheRulePay()
        {
            var wallet = new FakeWallet(1000000, 0, 0, 1);
            var layer = new Received();
            var io = new MockCmdIO(layer, new BillionaireMockCmdServer(new BillionaireMockServer(wallet, 17)), 42, () => 0);
            io.StartIO();
            io.Send(new SitDownReqDef());
            // Sit-down yields three messages. The round notice of the spin below is therefore the
            // fourth, at index 3.
            Assert.Equal(3, io.Pump());
            Assert.Equal(0, Assert.IsType<SitDownResDef>(layer.Msgs[0]).cResult);
            Assert.Equal(1000000, Assert.IsType<ClientPlayerInfoDef>(layer.Msgs[1]).iJQ);

            io.Send(new NewSlotGameStartReqDef { iGameType = 0, iUnitBet = 1, llBetJQ = 200 });
            Assert.Equal(1, io.Pump());
            var round = Assert.IsType<BillionaireInfoNoticeDef>(layer.Msgs[3]);
            // The first 20 result entries are scored again by the rule, so the wallet check does
            // not trust the server's figure.
            long pay = BillionaireWinRule.Evaluate(round.iResult.Take(20).ToArray(), 200).TotalPay;
            Assert.True(pay > 0);
            Assert.Equal(1000000 - 200 + pay, wallet.Gold);
        }

        [Fact]
        public void AnOlympusSpinThroughTheMockPlugDebitsTheBetAndCreditsTheRulePay()
        {
            var wallet = new FakeWallet(1000000, 0, 0, 1);
            var plug = new ZeusPlug(new ZeusMockServer(wallet, 101), 42, () => 0);
            plug.Open();
            plug.Resume();
            plug.SendSitDown();
            plug.Pump();
            var views = new List<ZeusCmdView>();
            while (plug.TryNext(out ZeusCmdView v)) views.Add(v);
            Assert.Equal(0, views.Single(v => v.Kind == ZeusCmdKind.SitDown).SitDownResult);
            ZeusPayTable pay = ZeusPayTable.ClientDefault().WithItemInfo(views.Single(v => v.Kind == ZeusCmdKind.ItemInfo).ItemRows);
            var bet = new ZeusBetState(ZeusBetConfig.FromBaseInfo(views.Single(v => v.Kind == ZeusCmdKind.BaseInfo).BaseInfo.BaseInfo));

            var rounds = new List<ZeusRoundInfo>();
            // Starts are sent until a round wins nothing. The count check below requires at least
            // one winning round before that.
            do
            {
                Assert.True(plug.SendStart(0, bet, out bool refused) && !refused);
                plug.Pump();
                Assert.True(plug.TryNext(out ZeusCmdView v));
                rounds.Add(v.Round);
            } while (rounds[rounds.Count - 1].RoundWin > 0);

            Assert.True(rounds.Count > 1);
            foreach (ZeusRoundInfo r in rounds)
                Assert.Equal(ZeusWinRule.Parse(r.Board, pay).ItemPrizeSum * bet.UnitBet, r.RoundWin);
            ZeusRoundInfo last = rounds[rounds.Count - 1];
            // Credit is the big-win amount over the summed round wins and the last board's
            // multiplier sum, plus the scatter win. Only one total bet is debited across the whole
            // chain.
            long credit = ZeusBigWin.AmountTested(0, rounds.Sum(r => r.RoundWin), last.Board.MultiplierSum(), 0) + last.ScatterWin;
            Assert.Equal(1000000 - bet.TotalBet + credit, wallet.Gold);
            // No start in the chain carried the wrong game type.
            Assert.Equal(0, plug.GameTypeMismatches);
        }

        [Fact]
        public void AFreeSpinRequestInTheMainGameIsCountedAsAGameTypeMismatch()
        {
            var plug = new ZeusPlug(new ZeusMockServer(new FakeWallet(1000000, 0, 0, 1), 5), 42, () => 0);
            plug.Open();
            var bet = new ZeusBetState(ZeusBetConfig.TempMockLadder());

            // A free-spin type during the main game is still sent and not refused. It is only
            // counted, and the mismatch message names the type expected.
            Assert.True(plug.SendStart(1, bet, out bool refused) && !refused);
            Assert.Equal(1, plug.GameTypeMismatches);
            Assert.Contains("expected 0", plug.LastGameTypeMismatch);
        }
    }
}
