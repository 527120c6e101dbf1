// Stand-in for OpenNETCF's SendKeys on Windows CE, with only what this project calls: it hands the
// keys on to System.Windows.Forms.SendKeys, which Mono implements.
namespace OpenNETCF.Windows.Forms
{
    public static class SendKeys
    {
        public static void Send(string keys)
        {
            System.Windows.Forms.SendKeys.Send(keys);
        }
    }
}
