/*
 * Tests the static hooks of RemoteCommServer: the ReceiveCommandEvent subscribers and the
 * CheckIfDeviceOpen delegate. Both are static, so they are reset in finally and cannot leak into
 * later tests.
 */
using ElveRo.PG5.RemoteCommunication;
using Xunit;

namespace RemoteCommunication.Tests
{
    public class RemoteCommServerTests
    {
        // R1: the arguments reach the subscriber, and the open question is answered by the delegate.
        [Fact]
        public void ForwardsArgumentsAndAsksWhetherADeviceIsOpen()
        {
            var server = new RemoteCommServer();
            bool sent, open;
            // With no delegate and no subscriber, sending reports false and IsDeviceOpen returns
            // false.
            RemoteCommServer.CheckIfDeviceOpen = null;
            server.SendCommandLineArguments(new[] { "a" }, out sent);
            Assert.False(sent);
            Assert.False(server.IsDeviceOpen("x.saiadev", out open));

            string[] received = null;
            ReceiveCommandEventHandler handler = (s, e) => received = e.CommandLineArguments;
            RemoteCommServer.ReceiveCommandEvent += handler;
            RemoteCommServer.CheckIfDeviceOpen = path => path == "open.saiadev";
            try
            {
                server.SendCommandLineArguments(new[] { "/open", "file.saiadev" }, out sent);
                Assert.True(sent);
                Assert.Equal(new[] { "/open", "file.saiadev" }, received);
                // The return value says whether the question could be asked; open carries the
                // delegate's answer.
                Assert.True(server.IsDeviceOpen("open.saiadev", out open));
                Assert.True(open);
                Assert.True(server.IsDeviceOpen("other.saiadev", out open));
                Assert.False(open);
            }
            finally
            {
                RemoteCommServer.ReceiveCommandEvent -= handler;
                RemoteCommServer.CheckIfDeviceOpen = null;
            }
        }
    }
}
