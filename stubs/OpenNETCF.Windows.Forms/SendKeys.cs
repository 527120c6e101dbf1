// Stand-in for OpenNETCF's SendKeys on Windows CE, with only what this project calls: it hands the
// keys on to System.Windows.Forms.SendKeys, which Mono implements.
namespace OpenNETCF.Windows.Forms
{
    public static class SendKeys
    {
        public static void Send(string keys)
        {
            // Mono's text box takes a {TAB} ahead of the characters sent with it, so the keys go
            // in pieces that each end at a {TAB}, and each piece is typed before the next is sent.
            string[] pieces = keys.Split(new string[] { "{TAB}" }, System.StringSplitOptions.None);
            for (int i = 0; i < pieces.Length; i++)
            {
                if (pieces[i].Length > 0)
                    System.Windows.Forms.SendKeys.SendWait(pieces[i]);
                if (i < pieces.Length - 1)
                    System.Windows.Forms.SendKeys.SendWait("{TAB}");
            }
        }
    }
}
