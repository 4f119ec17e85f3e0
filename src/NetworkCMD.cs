using System;
using System.Linq;

namespace PokerGameNEAProj
{
    public class NetworkCMD
    {
        public string Command;
        public string[] Args;

        // A message is its words separated by white space: the first is the command, the rest its arguments.
        public NetworkCMD(string message)
        {
            string[] words = message.Split(new char[0], StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 0)
            {
                Command = words[0];
                Args = words.Skip(1).ToArray();
            }
        }
    }
}
