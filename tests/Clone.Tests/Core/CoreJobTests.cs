using System.Collections.Generic;
using System.Net.Security;
using Clone.Core.App.Backend;
using Clone.Core.App.Numbers;
using Clone.Core.Net.Live;
using Clone.Core.Net.Messages;
using Clone.Core.Net.Wire;
using Clone.Core.Olympus;
using Clone.Stubs.GameServer;
using Xunit;

namespace Clone.Tests.Core
{
    public class CoreJobTests
    {
        [Fact]
        public void GameMessageIsFramedAndSplitBack()
        {
            var msg = new NetworkTestReqDef { usDelay = 321, usNetType = 2, ucFps = 60 };
            byte[] frame = GameWire.Frame(msg);
            // Two identical frames are placed back to back.
            var twice = new byte[frame.Length * 2];
            frame.CopyTo(twice, 0);
            frame.CopyTo(twice, frame.Length);

            var splitter = new FrameSplitter();
            var frames = new List<byte[]>();
            // The bytes are pushed as 7 and then the rest. Frames cut at any point must be joined
            // again, and exactly two must come out.
            frames.AddRange(splitter.Push(twice, 0, 7));
            frames.AddRange(splitter.Push(twice, 7, twice.Length - 7));

            Assert.Equal(2, frames.Count);
            var map = new MsgClassMap("test").Add<NetworkTestReqDef>();
            // The second frame is decoded, to show that the split did not shift its bytes.
            var back = Assert.IsType<NetworkTestReqDef>(GameWire.DecodeFrame(frames[1], map));
            Assert.Equal(321, back.usDelay);
            Assert.Equal(60, back.ucFps);
        }

        [Fact]
        public void TlsAcceptsAPinnedIssuingCaAndRefusesAPinnedLeaf()
        {
            using var ca = new LocalCa();
            var caPinned = new TlsOptions("localhost", ca.PrimaryPin, ca.BackupPin);
            // This pins the leaf's own key instead of the CA's.
            var leafPinned = new TlsOptions("localhost", TlsOptions.SpkiSha256(ca.Leaf), ca.BackupPin);

            // Chain errors are passed in. A pin matching the issuing CA still accepts the leaf,
            // while a pin on the leaf itself does not.
            Assert.True(caPinned.Validate(ca.Leaf, TestCerts.ChainOfLeaf(ca), SslPolicyErrors.RemoteCertificateChainErrors, out string why), why);
            Assert.False(leafPinned.Validate(ca.Leaf, TestCerts.ChainOfLeaf(ca), SslPolicyErrors.RemoteCertificateChainErrors, out why));
            Assert.Equal("no pinned CA in the certificate chain", why);
        }

        [Fact]
        public void ProductionSettingsTakeAFullOverrideAndRefuseAHostWithoutPins()
        {
            using var ca = new LocalCa();
            // Host, port and both pins together make a usable override.
            var full = ProductionSettings.Parse(new[] { "-apiHost", "localhost", "-apiPort", "8443", "-pinPrimary", ca.PrimaryPin, "-pinBackup", ca.BackupPin });
            Assert.True(full.Usable, full.Error);
            Assert.Equal("localhost", full.Host);
            Assert.Equal(8443, full.HttpPort);

            // A host without pins gives no TLS options at all, and the error names the missing
            // flag.
            var bare = ProductionSettings.Parse(new[] { "-apiHost", "localhost" });
            Assert.False(bare.Usable);
            Assert.Null(bare.Tls);
            Assert.Contains("-pinPrimary", bare.Error);
        }

        [Fact]
        public void PasswordRoundTripsUnderOneRandomKey()
        {
            // Keys made from two seeds differ, so decrypting with the second key must not give the
            // plain text back.
            string key = PasswordCodec.MakeRandomKey(1765000000);
            string cipher = PasswordCodec.Encrypt("pässw0rd", key);
            Assert.NotEqual("pässw0rd", cipher);
            Assert.Equal("pässw0rd", PasswordCodec.TryDecrypt(cipher, key));
            Assert.NotEqual("pässw0rd", PasswordCodec.TryDecrypt(cipher, PasswordCodec.MakeRandomKey(1765000001)));
        }

        [Fact]
        public void ServerReplyReadsTheEnvelopeAndMarksTextThatIsNotJson()
        {
            // The envelope's ret, msg and data are read. A ret of -1003 is not a success.
            var ok = ServerReply.Parse("{\"ret\":-1003,\"msg\":\"token\",\"data\":{\"serverIp\":\"h\",\"serverPort\":21000}}");
            Assert.Equal(-1003, ok.Ret);
            Assert.False(ok.Success);
            Assert.Equal("token", ok.Msg);
            Assert.Equal("h", ok.Text("serverIp"));
            Assert.Equal(21000L, ok.Long("serverPort"));

            // Text that is not JSON reads as ret int.MinValue with no data.
            var bad = ServerReply.Parse("<html>502</html>");
            Assert.Equal(int.MinValue, bad.Ret);
            Assert.False(bad.Success);
            Assert.Null(bad.Data);
        }

        [Fact]
        public void ReplayRecordDecodesFromItsHexBlobs()
        {
            var cells = new int[ZeusBoard.Cells];
            var mult = new int[ZeusBoard.Cells];
            // Symbols run 3 to 11 and repeat. Only cell 7 has a multiplier, 250.
            for (int i = 0; i < cells.Length; i++) cells[i] = 3 + i % 9;
            mult[7] = 250;
            var round = new ZeusRoundInfo { RoundNum = 2, RoundWin = 1500, SpinWin = 4000, Board = new ZeusBoard(cells, mult) };
            string[] blobs = new ZeusReplayRecord(new[] { 10, 20, 30 }, 50, 900, new[] { round }).Encode();

            var back = ZeusReplayRecord.Decode(blobs);
            Assert.Equal(new[] { 10, 20, 30 }, back.BigWinGrade);
            Assert.Equal(900, back.BetJq);
            Assert.Equal(1500, back.Records[0].RoundWin);
            Assert.Equal(250, back.Records[0].Board.Multiplier(7));
            // Reading index 29 needs a board of at least 30 cells.
            Assert.Equal(cells[29], back.Records[0].Board.Symbol(29));
        }

        [Fact]
        public void AmountIsScaledForDisplayAndRevertedBack()
        {
            // 1234 × 100 = 123400. Reverting 123499 divides by 100 and drops the 99.
            Assert.Equal(123400, NumberUtil.GetDisplayJQ(1234, 100));
            Assert.Equal(1234, NumberUtil.RevertDisplayJQ(123499, 100));
            Assert.Equal("1,234,567", NumberUtil.GetCommaString(1234567L));
        }
    }
}
