using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace PokerGameNEAProj.Tests
{
    // One HostAwait for the whole run, made as Program makes it: it listens on the fixed port 5768 and
    // its Load waits for as many connections as the tests below make.
    public class HostFixture
    {
        public volatile HostAwait Form;

        public HostFixture()
        {
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Users.db"));
            Thread thread = new Thread(() => Application.Run(Form = new HostAwait(4))) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }
    }

    [CollectionDefinition("Host")]
    public class HostCollection : ICollectionFixture<HostFixture> { }

    [Collection("Host")]
    public class HostAwaitTests
    {
        HostFixture host;

        public HostAwaitTests(HostFixture host) { this.host = host; }

        // The host may not be listening yet when the first test connects. A reply that never comes
        // fails the test instead of hanging it.
        static Socket Connect()
        {
            for (int tries = 0; ; tries++)
            {
                try
                {
                    return new TcpClient("127.0.0.1", 5768) { ReceiveTimeout = 5000 }.Client;
                }
                catch (SocketException) when (tries < 100)
                {
                    Thread.Sleep(100);
                }
            }
        }

        static string Receive(Socket socket)
        {
            byte[] buffer = new byte[1024];
            return Encoding.ASCII.GetString(buffer, 0, socket.Receive(buffer));
        }

        // Connects and sends the stamp back, as a game client does.
        static Socket Join()
        {
            Socket socket = Connect();
            socket.Send(Encoding.ASCII.GetBytes(Receive(socket)));
            return socket;
        }

        static string Ask(Socket socket, string command)
        {
            socket.Send(Encoding.ASCII.GetBytes(command));
            return Receive(socket);
        }

        // The label as the window's own thread reads it, or null where that thread does not answer.
        string Label()
        {
            SpinWait.SpinUntil(() => host.Form != null && host.Form.IsHandleCreated, 5000);
            IAsyncResult read = host.Form.BeginInvoke((Func<string>)(() => host.Form.Controls[0].Text));
            return read.AsyncWaitHandle.WaitOne(5000) ? (string)host.Form.EndInvoke(read) : null;
        }

        [Fact]
        public void WindowCountsDownThePlayersStillAwaited()
        {
            string awaited = Label();
            Assert.Matches("^Awaiting [1-4] More Players$", awaited);
            using (Socket socket = Join())
            {
                string next = "Awaiting " + (awaited[9] - '1') + " More Players";
                Assert.True(SpinWait.SpinUntil(() => Label() == next, 5000), Label());
            }
        }

        [Fact]
        public void HandshakeClosesAClientThatEchoesOtherBytes()
        {
            using (Socket socket = Connect())
            {
                string stamp = Receive(socket);
                socket.Send(Encoding.ASCII.GetBytes(new string('x', stamp.Length)));
                Assert.Equal(0, socket.Receive(new byte[16]));
            }
        }

        [Fact]
        public void RegisterRepliesRegisteredOrWhatIsTaken()
        {
            using (Socket socket = Join())
            {
                Assert.Equal("R", Ask(socket, "REGISTER carol c4rol carol@example.com"));
                Assert.Equal("U", Ask(socket, "REGISTER carol other dave@example.com"));
                Assert.Equal("E", Ask(socket, "REGISTER dave other carol@example.com"));
            }
        }

        [Fact]
        public void LoginIsValidOnlyWithTheRegisteredPassword()
        {
            using (Socket socket = Join())
            {
                Assert.Equal("R", Ask(socket, "REGISTER alice pa55 alice@example.com"));
                Assert.Equal("Valid", Ask(socket, "LOGIN alice pa55"));
                Assert.Equal("Invalid", Ask(socket, "LOGIN alice wrong"));
                Assert.Equal("Invalid", Ask(socket, "LOGIN nobody pa55"));
                Assert.Equal("Invalid", Ask(socket, "LOGIN alice"));
            }
        }
    }
}
