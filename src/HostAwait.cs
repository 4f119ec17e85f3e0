/*
 * Runs a poker host lobby that listens on TCP port 5768 on every interface and accepts exactly the
 * number of players passed to the constructor, handing each connection to a thread-pool worker.
 * Each worker sends a millisecond stamp, requires it echoed back, then serves LOGIN and REGISTER
 * commands against the user database. The accept loop runs on the UI thread through await, while
 * every worker shares the one DatabaseInteration instance. The constructor creates the listener,
 * socket array and database object that Load relies on.
 */
using System;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace PokerGameNEAProj
{
    public partial class HostAwait : Form
    {
        /// <summary>
        /// Counts the players still to be accepted; Load decrements it to zero.
        /// </summary>
        int players;
        TcpListener tcpListener;
        /// <summary>
        /// Only the latest client and socket are held here; every accepted socket is also kept in
        /// AllSockets.
        /// </summary>
        TcpClient tcpClient;
        Socket socket;
        /// <summary>
        /// One slot per expected player, filled in accept order.
        /// </summary>
        Socket[] AllSockets;
        DatabaseInteration dbi;

        /// <summary>
        /// A playersDue of zero gives an empty array, and Load's loop never runs, so the listener
        /// starts and stops at once.
        /// </summary>
        public HostAwait(int playersDue)
        {
            InitializeComponent();
            players = playersDue;
            tcpListener = new TcpListener(IPAddress.Any, 5768);
            AllSockets = new Socket[playersDue];
            dbi = new DatabaseInteration();
        }

        private async void HostAwait_Load(object sender, EventArgs e)
        {
            int playersDue = players;
            tcpListener.Start();
            // Each accept is awaited, so the form is shown at once and the label counts down the
            // players still awaited.
            AwaitLBL.Text = "Awaiting " + players + " More Players";
            while (players > 0)
            {
                tcpClient = await tcpListener.AcceptTcpClientAsync();
                socket = tcpClient.Client;
                // playersDue - players counts up from 0, so the first client lands in slot 0 and
                // the last in slot playersDue - 1.
                AllSockets[playersDue - players] = socket;
                // The socket travels as the work item's state object and HandleClient casts it
                // back; workers run off the UI thread, so they leave the form's controls alone.
                ThreadPool.QueueUserWorkItem(HandleClient, socket);
                players -= 1;
                AwaitLBL.Text = "Awaiting " + players + " More Players";
            }
            // Stopping after the last accept refuses later clients, while the sockets already
            // accepted stay open.
            tcpListener.Stop();
            this.Hide();
            this.Show();
        }

        private void HandleClient(Object obj)
        {
            Socket socket = (Socket)obj;

            // Millisecond is 0 to 999, so the stamp is one to three ASCII digits: 42 gives "42",
            // two bytes.
            var stamp = DateTime.Now.Millisecond.ToString();
            byte[] msg = Encoding.ASCII.GetBytes(stamp);
            byte[] buffer = new byte[1024];


            // A dropped connection or a failed database call ends this client's service, not the
            // host, and the socket is closed however the service ends.
            try
            {
                socket.Send(msg);
                // The echo must come back into msg, the same-length array that was sent, so a reply
                // longer than the stamp is cut off; only the bytes read are compared against stamp.
                int echoed = socket.Receive(msg);
                string recieved = Encoding.ASCII.GetString(msg, 0, echoed);

                if (stamp != recieved)
                {
                    return;
                }

                while (socket.Connected)
                {

                    // A return of 0 means the peer shut down. Each read is parsed as one whole
                    // command of up to 1024 bytes.
                    int count = socket.Receive(buffer);
                    if (count == 0)
                    {
                        break;
                    }
                    NetworkCMD cmd = new NetworkCMD(Encoding.ASCII.GetString(buffer, 0, count));
                    // Unparseable messages are skipped with no reply.
                    if (cmd.Command == null)
                    {
                        continue;
                    }
                    // ToUpper makes command names case-insensitive; unknown commands get no reply.
                    switch (cmd.Command.ToUpper())
                    {
                    

                        case "LOGIN":
                            {
                                //Username/Password check

                                if (!HasArgs(cmd, 2))
                                {
                                    socket.Send(Encoding.ASCII.GetBytes("Invalid"));
                                    break;
                                }

                                // Args[1] is hashed and compared with the Password column of the
                                // first row; an unknown username returns no rows and gets
                                // "Invalid".
                                string username = cmd.Args[0], password = Hashing.HashStr(cmd.Args[1]);
                                DataTable dt = dbi.GetUserData(new string[] { "Password" }, username);

                                if (dt.Rows.Count > 0 && dt.Rows[0]["Password"].ToString() == password)
                                {
                                    socket.Send(Encoding.ASCII.GetBytes("Valid"));
                                }
                                else
                                {
                                    socket.Send(Encoding.ASCII.GetBytes("Invalid"));
                                }

                                break;
                            }
                        case "REGISTER":
                            {
                                // Unlike LOGIN, too few arguments here gets no reply at all.
                                if (!HasArgs(cmd, 3))
                                {
                                    break;
                                }

                                var cur_usernames = dbi.ReturnCol("Username", "USERTABLE");
                                var cur_emails = dbi.ReturnCol("Email", "USERTABLE");

                                // Args[0] is checked as the username and Args[2] as the email; the
                                // username check comes first, so a clash on both replies "U".
                                if (cur_usernames.Contains(cmd.Args[0]))
                                {
                                    //username is taken
                                    socket.Send(Encoding.ASCII.GetBytes("U"));
                                }
                                else if (cur_emails.Contains(cmd.Args[2]))
                                {
                                    //this email has already got a username
                                    socket.Send(Encoding.ASCII.GetBytes("E"));
                                }
                                else
                                {
                                    dbi.RegisterUser(cmd.Args);
                                    socket.Send(Encoding.ASCII.GetBytes("R"));
                                }

                                break;
                            }
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                socket.Close();
            }
        }

        /// <summary>
        /// True only when Args exists and holds at least required items; extra arguments are
        /// allowed.
        /// </summary>
        private static bool HasArgs(NetworkCMD cmd, int required)
        {
            return cmd.Args != null && cmd.Args.Count() >= required;
        }
    }
}
