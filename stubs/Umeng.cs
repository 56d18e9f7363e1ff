// Stand-in for the Umeng analytics Unity SDK (namespace Umeng): nothing is sent anywhere; each call
// prints what it was given as one line.
using System;
using System.Globalization;

namespace Umeng
{
    public class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Console.WriteLine($"[umeng] session start appKey={appKey} channel={channelId}");
        }

        public static void SetLogEnabled(bool value)
        {
            Console.WriteLine($"[umeng] log enabled={value}");
        }

        public static void onPause()
        {
            Console.WriteLine("[umeng] pause");
        }

        public static void onResume()
        {
            Console.WriteLine("[umeng] resume");
        }

        public static void onKillProcess()
        {
            Console.WriteLine("[umeng] kill process");
        }

        protected static string Number(double value) => value.ToString(CultureInfo.InvariantCulture);
    }

    public class GA : Analytics
    {
        public enum PaySource
        {
            GooglePay,
        }

        public enum BonusSource
        {
            GameReward,
        }

        public static void Pay(double cash, PaySource source, double coin)
        {
            Console.WriteLine($"[umeng] pay cash={Number(cash)} source={source} coin={Number(coin)}");
        }

        public static void Bonus(double coin, BonusSource source)
        {
            Console.WriteLine($"[umeng] bonus coin={Number(coin)} source={source}");
        }
    }
}
